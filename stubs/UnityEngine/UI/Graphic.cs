// Stands in for Unity's UI (UnityEngine.UI): the drawn elements Graphic, Text, Image and RawImage.
// Nothing is drawn; they hold what would be shown.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        // null is kept as an empty string, as in Unity
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        // A plain estimate without a font: a full-width character is fontSize wide, a narrow one
        // half that; the widest line counts. Rich text tags take no room.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines())
                {
                    float w = 0f;
                    foreach (char c in line) w += c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F) ? 0.5f : 1f;
                    if (w > widest) widest = w;
                }
                return widest * m_FontSize;
            }
        }

        // one fontSize per line
        public virtual float preferredHeight
        {
            get { return m_Text.Length == 0 ? 0f : Lines().Length * m_FontSize; }
        }

        string[] Lines()
        {
            return Regex.Replace(m_Text, "<[^<>]*>", "").Split('\n');
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [System.NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // what is shown: the override when there is one, else the sprite
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // the RectTransform takes the shown sprite's size in pixels
        public virtual void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            RectTransform rt = rectTransform;
            if (shown == null || rt == null) return;
            rt.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }
}
