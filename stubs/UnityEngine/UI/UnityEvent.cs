// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime listeners only, called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized in Unity, so Instantiate does not carry them to a copy.
        List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ??= new List<UnityAction>()).Add(call); }
        public void RemoveListener(UnityAction call) { calls?.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls?.Clear(); }
        public void Invoke()
        {
            if (calls == null) return;
            foreach (var c in calls.ToArray()) c?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) { (calls ??= new List<UnityAction<T0>>()).Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls?.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls?.Clear(); }
        public void Invoke(T0 arg0)
        {
            if (calls == null) return;
            foreach (var c in calls.ToArray()) c?.Invoke(arg0);
        }
    }
}
