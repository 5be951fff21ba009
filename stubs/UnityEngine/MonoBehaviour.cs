// Unity engine stand-in: UnityEngine.MonoBehaviour (coroutines, Invoke), Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken { get; set; }
        internal bool started { get; set; }
        internal bool enableCalled { get; set; }
        internal List<Coroutine> coroutines { get; } = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // For a null routine this stub throws ArgumentNullException, where Unity throws
            // NullReferenceException.
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, null);
            coroutines.Add(co);
            EngineLoop.StepCoroutine(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? EngineLoop.FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (!(r is IEnumerator e)) return null;
            Coroutine co = StartCoroutine(e);
            if (co != null) co.methodName = methodName;
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.methodName == methodName) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal object waitFor;
        internal float resumeTime;
        internal int lastStepFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            stack.Push(routine);
            this.methodName = methodName;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
