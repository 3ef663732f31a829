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

        // Setting a new value fires onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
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
