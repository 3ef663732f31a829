// Stand-in for UnityEngine.UI's Text (engine not available here).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
