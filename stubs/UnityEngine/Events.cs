// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent, which really calls its listeners
// and the persistent calls a scene holds) and the editor's UnityEventTools, which the Player's scenes use to hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added with AddListener; Instantiate copies them with their targets remapped like persistent calls.
        internal List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
        protected void RemoveCall(Delegate call)
        {
            int i = m_Calls.FindIndex(d => d.Equals(call));
            if (i >= 0) m_Calls.RemoveAt(i);
        }
        // Calls the scene holds (set in the editor): RemoveAllListeners leaves them, and they run first.
        internal List<Delegate> m_PersistentCalls = new List<Delegate>();

        protected Delegate[] Calls() => m_PersistentCalls.Concat(m_Calls).ToArray();
        public void RemoveAllListeners() => m_Calls.Clear();
        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }
}

namespace UnityEditor.Events
{
    // The editor's tool that writes a persistent call into a scene's event.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call) =>
            unityEvent.m_PersistentCalls.Add(call);
    }
}
