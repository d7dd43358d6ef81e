// Stand-ins for Unity's UI components and events, and the EventSystem that the host sets on each click.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    // While it is disabled, the host's clicks, taps and typing do nothing.
    public class GraphicRaycaster : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool on;
        private ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Turning a toggle on turns the others in its group off first.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on)
                {
                    return;
                }

                if (value && toggleGroup != null)
                {
                    foreach (Toggle other in toggleGroup.toggles)
                    {
                        if (other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }

                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                // The toggle stays in any earlier group's list, and null throws here, where Unity
                // removes it from the old group and accepts null.
                toggleGroup = value;
                toggleGroup.toggles.Add(this);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class InputField : Selectable
    {
        private string value = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get { return value; }
            set
            {
                // A null value is stored as null, where Unity's setter turns it into an empty
                // string.
                if (value != this.value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject;
    }
}
