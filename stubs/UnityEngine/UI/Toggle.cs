// Stand-in for UnityEngine.UI's Toggle (engine not available here).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public ToggleGroup group;

        // Setting a new value fires onValueChanged; in a group, turning one on turns the others off and the last one on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value || (!value && group != null && !group.AnyOtherOn(this)))
                {
                    return;
                }
                m_IsOn = value;
                if (value && group != null)
                {
                    group.TurnOthersOff(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        // A click from the host flips it.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable())
            {
                isOn = !isOn;
            }
        }
    }
}
