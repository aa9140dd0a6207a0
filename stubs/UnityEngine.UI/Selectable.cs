// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, Slider and InputField. They
// keep the values set; a click is onClick.Invoke(), and setting a Toggle's isOn to a new value invokes
// onValueChanged as Unity does.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool interactableField = true;

        public bool interactable
        {
            get { return interactableField; }
            set { interactableField = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent onClickField = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickField; }
            set { onClickField = value; }
        }
    }

    public class Toggle : Selectable
    {
        public enum ToggleTransition
        {
            None,
            Fade
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] bool isOnField;

        public bool isOn
        {
            get { return isOnField; }
            set
            {
                if (isOnField == value) return;
                isOnField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float valueField;

        /// Kept in Unity's default range, 0 to 1.
        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string textField = string.Empty;

        public string text
        {
            get { return textField; }
            set { textField = value ?? string.Empty; }
        }
    }
}
