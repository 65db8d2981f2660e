// Stand-in for Unity's UI controls (UnityEngine.UI): Button, Dropdown, Toggle, Slider hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        [SerializeField] Image img;
        // Unity's targetGraphic: the Image on the same object unless set.
        public Image image { get => img != null ? img : GetComponent<Image>(); set => img = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        public int value;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> o) => options.AddRange(o);
        public void RefreshShownValue() { }
    }

    public class Toggle : Selectable { public bool isOn; }

    public class Slider : Selectable
    {
        public float value;
        public void SetValueWithoutNotify(float v) => value = v;
    }
}
