// Stand-in for UnityEngine.UI's Button (engine not available here).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A click from the host.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable())
            {
                onClick.Invoke();
            }
        }
    }
}
