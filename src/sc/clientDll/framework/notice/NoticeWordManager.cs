/*
 * Queues notice effect actions by priority and plays them one at a time. Push groups actions into
 * one queue per sequence number, keeps the queue list sorted ascending, and when the list was
 * empty schedules a delayed check that starts playback. Each action runs with _isPlaying set; the
 * caller must call PlayFinish when it ends, which runs the next action from the lowest sequence
 * and drops queues that have emptied. Without PlayFinish nothing else plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Effect ids, with -1 meaning no effect.
/// </summary>
class NoticeWordConst
{
    //完成任务
    public const int EFFECT_FINISH_TASK = 0;
    //系统开启
    public const int EFFECT_SYSTEM_OPEN = 1;
    //任务奖励
    public const int EFFECT_AWARD_GET = 2;
    //升级特效
    public const int EFFECT_LEVEL_UP = 3;

    public const int EFFECT_ESTIMATE_PROMOTE = 4;

    public const int EFFECT_NO = -1;

}

/// <summary>
/// A plain FIFO queue tagged with its sequence; ordering across queues comes from sorting the list
/// in NoticeWordManager.
/// </summary>
class PriorityQueue<R, T> : Queue<T>
{
    public R sequence;
    public PriorityQueue(R seq) { sequence = seq; }
}

class NoticeWordManager
{
    List<PriorityQueue<int, Action>> actionList = new List<PriorityQueue<int, Action>>();
    Dictionary<int, PriorityQueue<int, Action>> actionDictionary = new Dictionary<int, PriorityQueue<int, Action>>();

    bool _isPlaying = false;

    int _currentSequence = -1;
    int _delayUid = 0;

    private static NoticeWordManager _instance;

    public static NoticeWordManager Instance()
    {
        if (_instance == null)
        {
            _instance = new NoticeWordManager();
        }

        return _instance;
    }

    /// <summary>
    /// 添加将要播放的action
    /// </summary>
    /// <param name="sequence">文字显示的优先级，越小显示越靠前;0代表最优先显示</param>
    public void Push(int sequence, Action action)
    {
        // A queue that just played its last action stays listed until the next PlayFinish, so
        // pushes during playback skip the timer and wait for PlayFinish instead.
        if (actionList.Count == 0)
        {
            // Cancels a pending check so only the newest one stays scheduled.
            ClearDelayTime();
            _delayUid = TimerUtils.ins.AddTask(0.5f, () =>
            {
                CheckCanPlay();
            }, 1);
        }

        if (!actionDictionary.ContainsKey(sequence))
        {
            actionDictionary.Add(sequence, new PriorityQueue<int, Action>(sequence));
            actionList.Add(actionDictionary[sequence]);
        }

        actionDictionary[sequence].Enqueue(action);

        // Each sequence has one queue, so sort keys are unique. Example: Push(2,a) then Push(0,b)
        // gives [0:{b}, 2:{a}], so b plays first.
        actionList.Sort(OnSortCustom);
    }

    private void ClearDelayTime()
    {
        if (_delayUid != 0)
        {
            TimerUtils.ins.DelTask(_delayUid);
            _delayUid = 0;
        }
    }

    private int OnSortCustom(PriorityQueue<int, Action> x, PriorityQueue<int, Action> y)
    {
        int xx = x.sequence;
        int yy = y.sequence;

        if (xx > yy)
        {
            return 1;
        }
        else if (xx < yy)
        {
            return -1;
        }
        else
            return 0;
    }

    /// <summary>
    /// Drops the whole group, including actions not yet played.
    /// </summary>
    public void RemoveBySequence(int sequence)
    {
        if (actionDictionary.ContainsKey(sequence))
        {
            PriorityQueue<int, Action> value = actionDictionary[sequence];
            actionList.Remove(value);
            actionDictionary.Remove(sequence);
        }
    }

    int flag;
    //播放文字动画
    private void CheckCanPlay()
    {
        if (!_isPlaying)
        {
            PlayForward();
        }
    }

    private void PlayForward()
    {
        if (actionList.Count <= 0)
            return;

        bool canPlayLeading = true;
        if (_currentSequence != -1)
        {
            canPlayLeading = CheckIsLastSequenceOver();
        }

        if (canPlayLeading)
        {
            PlayByPriority();
        }
    }

    private void PlayByPriority()
    {
        // Empty front queues are removed and the loop tries the next; the first non-empty queue
        // plays one action and returns.
        while (actionList.Count > 0)
        {
            PriorityQueue<int, Action> queue = actionList[0];

            if (queue.Count > 0)
            {
                // Set before invoking, so an action that calls PlayFinish at once moves straight
                // on to the next action.
                _isPlaying = true;
                Action action = queue.Dequeue();
                action();
                return;
            }
            else
            {
                _currentSequence = -1;
                RemoveBySequence(queue.sequence);
            }
        }
    }

    /// <summary>
    /// Plays the next action from the current sequence's queue and returns false, or removes that
    /// queue once empty and returns true so the caller moves to the next priority.
    /// </summary>
    private bool CheckIsLastSequenceOver()
    {
        bool result = false;
        foreach (PriorityQueue<int, Action> queue in actionList)
        {
            int sequence = queue.sequence;
            if (sequence == _currentSequence)
            {
                if (queue.Count > 0)
                {
                    _isPlaying = true;
                    Action action = queue.Dequeue();
                    action();
                    result = false;
                }
                else
                {
                    result = true;
                    _currentSequence = -1;
                    RemoveBySequence(queue.sequence);
                }
                break;
            }
        }
        return result;
    }

    public void PlayFinish()
    {
        // Ignored when nothing is playing, so a stray call does not start an extra action.
        if (_isPlaying)
        {
            _isPlaying = false;

            PlayForward();
        }
    }
}
