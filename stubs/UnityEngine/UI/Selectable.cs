// Stand-in for UnityEngine.UI's Selectable (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        public Transition transition = Transition.ColorTint;
        public bool interactable = true;

        // What Unity checks before a press is taken.
        protected bool IsPressable()
        {
            return isActiveAndEnabled && interactable;
        }
    }
}
