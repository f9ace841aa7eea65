// Stand-in for the Unity engine: events, the UI parts and the text that the game uses.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TCall> where TCall : Delegate
    {
        protected readonly List<TCall> _calls = new List<TCall>();

        public void AddListener(TCall call) => _calls.Add(call);

        public void RemoveListener(TCall call) => _calls.Remove(call);

        public void RemoveAllListeners() => _calls.Clear();
    }

    /// <summary>
    /// Invoking calls the listeners that were there when it began.
    /// </summary>
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => Array.ForEach(_calls.ToArray(), call => call());
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => Array.ForEach(_calls.ToArray(), call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
