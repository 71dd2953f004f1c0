// Stand-in for the Unity engine (no renderer): UnityAction delegates and UnityEvent (persistent and runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        // Persistent listeners are those a scene or prefab file holds; Instantiate keeps them.
        readonly List<UnityAction> persistent = new List<UnityAction>(), runtime = new List<UnityAction>();

        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void RemoveAllListeners() => runtime.Clear();

        // The stand-in's own: adds a listener as the inspector would.
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        // Persistent listeners first, then runtime ones.
        public void Invoke()
        {
            foreach (UnityAction call in persistent.ToArray())
            {
                call();
            }
            foreach (UnityAction call in runtime.ToArray())
            {
                call();
            }
        }

        // Instantiate's copy: persistent listeners only; a listener that is a method of an object
        // inside the cloned hierarchy is bound to that object's clone, as Unity does.
        internal UnityEvent CopyPersistent(Func<Object, Object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (UnityAction call in persistent)
            {
                Object target = call.Target as Object;
                Object clone = target is null ? null : remap(target);
                copy.persistent.Add(ReferenceEquals(clone, target) ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), clone, call.Method));
            }
            return copy;
        }
    }
}
