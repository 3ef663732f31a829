// Stand-in for UnityEngine's IMGUI Event and EventType (engine not available here).
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8
    }

    // No input reaches OnGUI: the current event is always a repaint.
    public class Event
    {
        private static Event repaint = new Event { type = EventType.Repaint };

        public EventType type;

        public static Event current
        {
            get { return repaint; }
        }
    }
}
