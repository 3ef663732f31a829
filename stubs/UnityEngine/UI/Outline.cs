// Stand-in for UnityEngine.UI's Outline (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}
