// Stand-in for UnityEngine.Events: UnityAction and UnityEvent keep runtime listeners and run them on Invoke, in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added at run time exist here. Unity's UnityEvent also invokes the
        /// persistent listeners set in the inspector.
        /// </summary>
        [NonSerialized] private readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) listeners.Add(call); }
        protected Delegate[] Calls() => listeners.ToArray();
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
