// Stand-in for UnityEngine.UI's Slider (engine not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        [SerializeField]
        private float m_MaxValue = 1;
        [SerializeField]
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        // Clamped to 0..max; a change fires onValueChanged.
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // The lower bound is always 0 here; Unity clamps to minValue, which starts at 0.
            float v = Mathf.Clamp(input, 0, m_MaxValue);
            if (v == m_Value)
            {
                return;
            }
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
