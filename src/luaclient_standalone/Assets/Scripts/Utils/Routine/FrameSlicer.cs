/*
 * Spreads work across frames using static state. Update must be called once per frame: it runs the
 * actions Delay scheduled for the current frame, then one action from each queue created by Slice,
 * then advances the frame counter. Queues are kept per FrameActionType in creation order, and a
 * queue that empties is removed so that the next Slice of that type creates a new one.
 */
using Assets.Scripts.Utils.Routine.Data;
using System;
using System.Collections.Generic;

public class FrameSlicer
{
    /// <summary>
    /// Counts Update calls; Delay targets are absolute values of this counter.
    /// </summary>
    static long frameId = 0;

    static List<IdentifiedQueue<FrameActionType, Action>> actionList = new List<IdentifiedQueue<FrameActionType, Action>>();
    static Dictionary<FrameActionType, IdentifiedQueue<FrameActionType, Action>> actionDictionary = new Dictionary<FrameActionType, IdentifiedQueue<FrameActionType, Action>>();
    static Dictionary<long, Queue<Action>> delayedFrameAction = new Dictionary<long, Queue<Action>>();

    /// <summary>
    /// Scratch list reused each Update to collect emptied queues, cleared after use.
    /// </summary>
    static List<IdentifiedQueue<FrameActionType, Action>> expire = new List<IdentifiedQueue<FrameActionType, Action>>();

    /// <summary>
    /// Schedules action for frame frameId + frameNumber. Example: called between Updates with
    /// frameId at 11 and frameNumber 2, it runs in the Update where frameId is 13, the second
    /// Update after the call. Actions for the same frame run in the order they were queued.
    /// </summary>
    public static void Delay(Action action, int frameNumber)
    {
        long frame = frameId + frameNumber;
        if (!delayedFrameAction.ContainsKey(frame))
            delayedFrameAction.Add(frame, new Queue<Action>());

        delayedFrameAction[frame].Enqueue(action);
    }

    public static void Delay(Action action)
    {
        Delay(action, 1);
    }

    /// <summary>
    /// Appends to the queue for type. Each type runs at most one action per Update, so n actions
    /// queued here take n frames.
    /// </summary>
    public static void Slice(FrameActionType type, Action action)
    {
        if (!actionDictionary.ContainsKey(type))
        {
            actionDictionary.Add(type, new IdentifiedQueue<FrameActionType, Action>(type));
            actionList.Add(actionDictionary[type]);
        }
        actionDictionary[type].Enqueue(action);
    }

    public static void Slice<T>(FrameActionType type, IEnumerable<T> set, Action<T> wapper)
    {
        if (!actionDictionary.ContainsKey(type))
        {
            actionDictionary.Add(type, new IdentifiedQueue<FrameActionType, Action>(type));
            actionList.Add(actionDictionary[type]);

        }
        foreach (T element in set)
        {
            // Each closure captures its own element, so wapper gets each item once, one per frame,
            // in enumeration order.
            actionDictionary[type].Enqueue(() => wapper(element));
        }
    }

    /// <summary>
    /// Any pending actions of that type are discarded.
    /// </summary>
    public static void RemoveSlice(FrameActionType type)
    {
        if (actionDictionary.ContainsKey(type))
        {
            IdentifiedQueue<FrameActionType, Action> queue = actionDictionary[type];
            actionList.Remove(queue);
            actionDictionary.Remove(type);
        }
    }

    public static void Update()
    {
        ExcuteDelayAction();
        ExcuteSliceAction();

        // Incremented last, so Delay calls made from within these actions count from the current
        // frame.
        frameId++;
    }

    static void ExcuteSliceAction()
    {
        if (actionList.Count > 0)
        {
            // Iterates a copy so that actions may call Slice or RemoveSlice; the Contains check
            // skips a queue removed earlier in the same pass.
            new List<IdentifiedQueue<FrameActionType, Action>>(actionList).ForEach(action =>
            {
                if (action.Count > 0 && actionList.Contains(action))
                {
                    action.Dequeue()();
                }
            });

            // Queues emptied this frame are removed from both collections after all have run.
            actionList.ForEach(action =>
            {
                if (action.Count <= 0)
                {
                    expire.Add(action);
                }
            });

            actionList.RemoveAll(queue => expire.Contains(queue));

            expire.ForEach(action => actionDictionary.Remove(action.id));
            expire.Clear();
        }
    }

    static void ExcuteDelayAction()
    {
        // Only the entry for the exact current frame is run and removed; entries for frames
        // already passed are never reached.
        if (delayedFrameAction.ContainsKey(frameId))
        {
            Queue<Action> queue = delayedFrameAction[frameId];
            while (queue.Count > 0)
            {
                queue.Dequeue()();
            }
            delayedFrameAction.Remove(frameId);
        }
    }
}
