// Stand-in for Unity's MonoBehaviour: Invoke/InvokeRepeating/CancelInvoke by method name, coroutines
// (run to the first yield at once, then resumed by Engine.Step), WaitForSeconds in scaled game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action update, fixedUpdate, lateUpdate;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Inv { owner = this, name = methodName, at = Engine.time + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this && (i.dead = true));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName && (i.dead = true));

        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.Method(GetType(), methodName, 1) ?? Engine.Method(GetType(), methodName, 0);
            return Start((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }
        Coroutine Start(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, name = name };
            c.stack.Push(routine);
            Engine.cos.Add(c);
            c.Advance();
            return c;
        }
        // Stops the coroutines started by this name.
        public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.cos) if (c.owner == this && c.name == methodName) c.done = true; }
        internal void StopAllCoroutines() { foreach (Coroutine c in Engine.cos) if (c.owner == this) c.done = true; }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;      // resumes no earlier than this frame
        internal double at;      // and no earlier than this game time
        internal Coroutine wait; // or when this one is done

        internal bool Due => wait != null ? wait.done : Engine.frame >= frame && Engine.time >= at - 1e-6;

        // Runs until the next yield: null waits a frame, WaitForSeconds scaled time, an IEnumerator runs nested, a Coroutine is waited for.
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.Log(e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                frame = Engine.frame + 1;
                at = y is WaitForSeconds w ? Engine.time + w.seconds : 0;
                wait = y as Coroutine;
                return;
            }
        }
    }
}
