// Stands in for Unity's UI core (UnityEngine.Canvas and CanvasGroup): settings holders. A group's
// interactable and blocksRaycasts are read by Selectable and by EventSystem's clicks.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        // off: the Selectables below are not interactable
        public bool interactable { get; set; } = true;

        // off: clicks pass through the objects below
        public bool blocksRaycasts { get; set; } = true;
    }
}
