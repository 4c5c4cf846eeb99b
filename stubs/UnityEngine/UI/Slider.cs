// Stands in for Unity's UI (UnityEngine.UI.Slider): a value between minValue and maxValue;
// onValueChanged fires when it changes; Left / Right step it when no neighbour lies that way.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }

        float stepSize
        {
            get { return (m_MaxValue - m_MinValue) * 0.1f; }
        }

        // a horizontal slider, left to right
        internal override void OnMove(string dir)
        {
            if (!IsActive() || !IsInteractable())
            {
                base.OnMove(dir);
                return;
            }
            if (dir == "Left" && navigation.selectOnLeft == null)
                Set(value - stepSize);
            else if (dir == "Right" && navigation.selectOnRight == null)
                Set(value + stepSize);
            else
                base.OnMove(dir);
        }
    }
}
