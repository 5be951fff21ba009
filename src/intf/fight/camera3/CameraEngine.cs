/*
 * Runs the camera each frame. A temporary current process overrides a global one, and a list of
 * actions wraps around the chosen process. Each Update calls every action's UpdateBefore, then the
 * process update, then every action's UpdateAfter. It then applies the result to the FocusCamera
 * and afterwards removes finished actions. A current process may carry a kill time, after which
 * the engine falls back to the global process.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CameraEngine
{
    public CameraProcessBase globalProcess { get; private set; }
    public CameraProcessBase currentProcess { get; private set; }

    /// <summary>
    /// A value of zero or less means the current process never expires on its own.
    /// </summary>
    float currentKillTime;
    float currentRunTime;

    private readonly LinkedList<CameraActionBase> actions = new LinkedList<CameraActionBase>();
    private FocusCamera camera;

    public CameraEngine(FocusCamera camera)
    {
        this.camera = camera;
    }

    public bool IsInCurrentProcess()
    {
        return currentProcess != null;
    }

    public void SetGlobalCamera(CameraProcessBase process)
    {
        if (globalProcess != null)
        {
            globalProcess.OnExit();
        }

        if (currentProcess != null)
        {
            // Installing a global process also ends any current one, so the new global takes
            // effect at once.
            KillProcess(currentProcess);
        }

        globalProcess = process;
        if (globalProcess != null)
        {
            globalProcess.Setup(camera);
        }
    }

    public void SetCurrentCamera(CameraProcessBase process, float killTime = -1)
    {
        if (currentProcess != null)
        {
            currentProcess.OnExit();
        }

        currentProcess = process;
        if (currentProcess != null)
        {
            currentProcess.Setup(camera);
        }

        currentKillTime = killTime;
        currentRunTime = 0;
    }

    public void Update(int count, float deltaTime)
    {
        // The process may be null, in which case actions still run and receive null.
        CameraProcessBase process = currentProcess ?? globalProcess;

        List<CameraActionBase> deleteList = new List<CameraActionBase>();
        // Iterating a copy lets actions be added or removed from inside callbacks without breaking
        // the loop.
        var actionCopy = actions.ToList();
        foreach (var action in actionCopy)
        {
            action.UpdateBefore(count, deltaTime, process);
        }

        if (process != null)
        {
            process.Update(count, deltaTime);
            if (process == currentProcess)
            {
                // Only the current process's running time counts toward its kill time.
                currentRunTime += deltaTime;
            }
        }

        foreach (var action in actionCopy)
        {
            action.UpdateAfter(count, deltaTime, process);

            if (action.delete)
            {
                deleteList.Add(action);
            }
        }

        // The camera is applied after UpdateAfter, so speed boosts are already removed and
        // override actions have already written their values.
        camera.UpdateCamera(count, deltaTime);

        foreach (var delAction in deleteList)
        {
            DelAction(delAction);
        }

        // For example, with killTime 2 and deltaTime 0.5, run time reaches 2 on the fourth frame,
        // the current process is cleared, and the global process drives the next frame.
        if (currentKillTime > 0 && currentRunTime >= currentKillTime)
        {
            SetCurrentCamera(null);
        }
    }

    public void AddAction(CameraActionBase action)
    {
        actions.AddLast(action);
    }

    public void DelAction(CameraActionBase action)
    {
        actions.Remove(action);
    }

    internal void ClearAction()
    {
        actions.Clear();
    }

    internal void KillProcess(CameraProcessBase process)
    {
        // Does nothing unless the given process is the current one.
        if (currentProcess == process)
        {
            SetCurrentCamera(null);
        }
    }
}
