// Stand-in for UnityEngine.UI's Image (engine not available here).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        [SerializeField]
        private float m_FillAmount = 1;

        // Kept in 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0, 1); }
        }
    }
}
