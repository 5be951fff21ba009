/*
 * Runs callbacks after a delay, once or repeatedly, on the ticks of the tick manager it registers
 * with when the singleton is first accessed, so the static manager must be set before then. Each
 * Update collects due tasks and removes finished ones under the lock. It then runs the due
 * callbacks after both the lock and the scan have ended, so callbacks can add or delete tasks
 * without disturbing the scan.
 */
using Interface.Base;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerUtils : ITick
{
    private  class TimerTask
    {
        public float time;
        public float nextTime;
        public Action callBack;
        public int times;
        public int id;
    }

    private List<TimerTask> removeList = new List<TimerTask>();
    private List<TimerTask> excuteList = new List<TimerTask>();


    private readonly List<TimerTask> tasks = new List<TimerTask>();
    public static Manager manager;
    private int id = 0;

    private static TimerUtils _ins;
    public static TimerUtils ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new TimerUtils();
                manager.tickManager.AddTick(_ins);
            }
            return _ins;
        }
    }

    public int Id
    {
        get { return id; } 
    }

    /// <summary>
    /// times counts the remaining runs: 3 fires three times and then the task is dropped, while a
    /// negative count never reaches 0 and repeats until DelTask. Ids start at 1, and the warning
    /// fires only when the counter equals 10000000.
    /// </summary>
    public int AddTask(float time, Action callBack, int times = 1)
    {
        TimerTask task = new TimerTask()
        {
            time = time,
            nextTime = Time.time + time,
            callBack = callBack,
            times = times,
            id = ++id
        };
        if (id == 10000000)
        {
            DebugUtil.LogError("[Warning]TimerUtils Id >= 10000000");
        }
        lock (tasks)
        {
            tasks.Add(task);
        }
        
        return task.id;
    }

    public void DelTask(int id)
    {
        lock (tasks)
        {
            TimerTask task = null;
            foreach (var t in tasks)
            {
                if (t.id == id)
                {
                    task = t;
                    break;
                }
            }
            if (task != null)
            {
                tasks.Remove(task);
            }
        }
    }

    public void ClearAllTasks()
    {
        lock (tasks)
        {
            tasks.Clear();
        }
    }
    void ITick.Update(int count, float deltaTime)
    {
        lock (tasks)
        {
            UpdateTasks();
            RemoveTasks();
        }
        
        ExcuteTasks();
        excuteList.Clear();
        removeList.Clear();
    }

    private void ExcuteTasks()
    {
        if (excuteList == null)
            return;
        foreach (TimerTask task in excuteList)
        {
            try
            {
                // A task deleted by an earlier callback in the same pass still runs here; an
                // exception is logged and the remaining callbacks continue.
                task.callBack();
            }
            catch (Exception ex)
            {
                DebugUtil.LogError("TimerUtils Excute: "+ ex);
            }
        }
    }

    private void RemoveTasks()
    {
        if (removeList == null)
            return;
        foreach (TimerTask task in removeList)
        {
            tasks.Remove(task);
        }
    }

    private void UpdateTasks()
    {
        float t = Time.time;
        foreach (TimerTask task in tasks)
        {
            if (t >= task.nextTime)
            {
                // The next run is timed from this tick rather than the scheduled time, and a task
                // fires at most once per Update however many intervals have passed.
                task.nextTime = t + task.time;
                excuteList.Add(task);
                if (task.times > 0) task.times--;
            }
            // A task created with times 0 is removed on its first Update, running only if it is
            // already due.
            if (task.times == 0) removeList.Add(task);
        }
    }
}
