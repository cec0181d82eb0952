// Stands in for the Unity engine: the UI's texts, buttons, toggles and their listeners.
using System;

namespace UnityEngine.UI
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;

        public void Invoke(T value) => listeners?.Invoke(value);
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();

        // Listeners added at run time are not copied.
        internal override Component Clone(GameObject owner)
        {
            Button copy = (Button)base.Clone(owner);
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Toggle : Component
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
