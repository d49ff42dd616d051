// Stand-in for the Unity engine's UI: buttons and texts with no drawing. See the README.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>
        /// A player's click: it reaches the listeners only while the button is interactable.
        /// </summary>
        public void Click()
        {
            if (interactable)
                onClick.Invoke();
        }
    }

    public class Text : Component
    {
        public string text = "";
    }
}
