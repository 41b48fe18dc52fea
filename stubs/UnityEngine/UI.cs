// Stand-in for the Unity engine: UnityEngine.UI components' state.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // The field shows its text in its text component.
    public class InputField : Selectable
    {
        public Text textComponent;
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                this.value = value ?? "";
                if (textComponent != null)
                {
                    textComponent.text = this.value;
                }
            }
        }
    }

    // Setting isOn to another value sends onValueChanged, as a tap does.
    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool state = true;

        public bool isOn
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    // Setting value to another option sends onValueChanged, as choosing from the list does.
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int selected;

        public int value
        {
            get { return selected; }
            set
            {
                // Any number is stored as it is in this stub, while Unity clamps the value to the
                // range of the options list.
                if (selected != value)
                {
                    selected = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
