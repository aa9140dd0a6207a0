// Stand-in for Unity's events (UnityEngine.Events): UnityAction delegates and UnityEvent invoking the
// listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>
        /// Only listeners added by AddListener run here, while Unity's Invoke also calls the
        /// persistent listeners set in the inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (Delegate call in listeners.ToArray()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in listeners.ToArray()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
