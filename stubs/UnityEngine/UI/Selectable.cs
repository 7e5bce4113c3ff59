// Stand-in for uGUI's controls (UnityEngine.UI): Button, Toggle (and its ToggleGroup), Slider, Scrollbar, ScrollRect keep their values; a click fires Button's and Toggle's events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A click (EventSystem.Click, or the host's own onClick.Invoke()) fires onClick, as Unity's input module does.
    public partial class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) onClick.Invoke();
        }
    }

    public partial class Toggle : UIBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] internal ToggleGroup m_Group = null;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                // In a group one toggle is on: switching one on switches the others off; the last one on stays on
                // unless the group allows none.
                bool grouped = m_Group != null && IsActive();
                if (grouped && !value && !m_Group.allowSwitchOff && !m_Group.AnyOn(this)) return;
                m_IsOn = value;
                if (grouped && value) m_Group.SwitchOff(this);
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) isOn = !isOn;
        }
    }

    // The toggles whose group it is (active ones): at most one on.
    public partial class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal void SwitchOff(Toggle except)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t != except && t.m_Group == this) t.isOn = false;
        }

        internal bool AnyOn(Toggle except)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t != except && t.m_Group == this && t.isOn) return true;
            return false;
        }
    }

    public partial class Slider : UIBehaviour
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public partial class Scrollbar : UIBehaviour
    {
        public float size = 0.2f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public Scrollbar verticalScrollbar;
        public RectTransform content;
    }
}
