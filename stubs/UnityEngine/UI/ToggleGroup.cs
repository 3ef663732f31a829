// Stand-in for UnityEngine.UI's ToggleGroup (engine not available here): of the active toggles that name it, one stays on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in GetComponentsInChildren<Toggle>())
            {
                if (t != toggle && t.group == this && t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        internal void TurnOthersOff(Toggle toggle)
        {
            foreach (Toggle t in GetComponentsInChildren<Toggle>())
            {
                if (t != toggle && t.group == this)
                {
                    t.isOn = false;
                }
            }
        }
    }
}
