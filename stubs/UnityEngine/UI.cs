// Stand-in for the Unity engine's UI (not Unity itself): texts, outlines and buttons. Nothing is
// drawn; the scenes wire each button's onClick as a scene file would.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f);
    }

    public class Outline : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners) call();
            }
        }
    }
}
