// Stand-in of the Unity engine for this build (not Unity): behaviours, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so turning it on or off calls nothing, whereas in Unity setting
        /// enabled calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A yield target that keeps the coroutine waiting while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mName;
        internal bool mDone;
        internal object mWait;
        internal float mUntil;
        internal int mAfterFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> mInvokes = new List<InvokeEntry>();

        internal class InvokeEntry
        {
            public string method;
            public float next;
            public float rate;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object, whereas Unity logs an error and
            // does not start it.
            return Engine.StartRoutine(this, routine, null);
        }

        /// <summary>By method name; a method that returns no IEnumerator is just called.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            object ret = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            return ret is IEnumerator e ? Engine.StartRoutine(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in mCoroutines)
                if (c.mName == methodName) c.mDone = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in mCoroutines)
                if (c.mRoutine == routine) c.mDone = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.mDone = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in mCoroutines) c.mDone = true;
        }

        public void Invoke(string methodName, float time)
        {
            mInvokes.Add(new InvokeEntry { method = methodName, next = Time.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            mInvokes.Add(new InvokeEntry { method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            mInvokes.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
