/*
 * Runs callbacks at a fixed interval measured in real time since startup, passing each call the
 * interval and the current time. The first Add creates the one shared Timer, registers it with the
 * tick manager and creates the shared lists; later calls only append a task and return the next
 * id. Each Update from the tick manager fires due tasks and drops those whose count reaches zero,
 * and Remove deletes tasks by id.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using System;

public class Timer : ITick
{
    public static int Add(float intervalI, Action<float,float> callbackI, int countI)
    {
        if (instance == null)
        {
            instance = new Timer();
			Manager.Instance.tickManager.AddTick(instance);
            task = new List<TimerTask>();
            toRemove = new List<TimerTask>();
        }
        id++;
        TimerTask newTask = new TimerTask();
        newTask.Callback = callbackI;
        newTask.Count = countI;
        newTask.Interval = intervalI;
        newTask.IntervalId = id;
        newTask.LastUpdate = GetCurrentTime();
        task.Add(newTask);
        return id;
    }

    public static int Add(float intervalI, Action<float, float> callbackI)
    {
        return Add(intervalI, callbackI, -1);
    }

    public static void Remove(int intervalId)
    {
        if (task != null && task.Count > 0)
            task.RemoveAll((t) => t.IntervalId == intervalId);
    }

    private static int id;
    private static Timer instance = null;
    private static List<TimerTask> task = null;
    private static List<TimerTask> toRemove;

    static float GetCurrentTime()
    {
        return Time.realtimeSinceStartup;
    }

    public void Update(int count, float deltaTime)
    {
        float now = GetCurrentTime();
        lock (task)
        {
            for (int i = 0; i < task.Count; i++)
            {
                TimerTask t = task[i];
                // A count of -1, as the two-argument Add sets, steps away from zero when
                // decremented, so such a task repeats until removed.
                if (now - t.LastUpdate - t.Interval >= 0 && t.Count != 0)
                {
                    t.Callback(t.Interval, now);
                    // When updates lag, the next due time moves to at most one interval behind
                    // now; e.g. interval 1, last 0 and now 5.2 set last to 4.2, so one more call
                    // follows instead of five.
                    t.LastUpdate = Mathf.Max(t.LastUpdate + t.Interval, now - t.Interval);
                    t.Count --;
                }
                if (t.Count == 0)
                {
                    toRemove.Add(t);
                }
            }
            task.RemoveAll(toRemove.Contains);
        }
        toRemove.Clear();
    }
}

class TimerTask
{
    public float LastUpdate;
    public int IntervalId;
    public float Interval;
    public Action<float, float> Callback;
    public int Count;
}
