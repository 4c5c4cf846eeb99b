using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Shows a value: its Text (the first Text on or under this object unless one is set) holds
	/// value1, followed by "/max1" once a max is given and "/value2" once a second value is given,
	/// or the _format with {0} value1, {1} max1, {2} value2; a gauge Image, if set, fills
	/// value1 / max1. A second Text (text2) and an Image (an icon) come with it.
	/// </summary>
	[AddComponentMenu("Core/valueControl")]
	public class valueControl : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text;
		[SerializeField]
		private Text m_Text2;
		[SerializeField]
		private Image m_Image;
		[SerializeField]
		private Image m_Gauge;
		[SerializeField]
		private string m_Format;

		private float m_value1;
		private float m_value2;
		private float m_max1;
		private bool m_hasValue2;
		private bool m_hasMax;
		private bool m_drawn;

		public Text TextTarget
		{
			get
			{
				if (m_Text == null) m_Text = GetComponentInChildren<Text>();
				return m_Text;
			}
		}

		public Image targetImage
		{
			get
			{
				if (m_Image == null) m_Image = GetComponent<Image>();
				return m_Image;
			}
		}

		public string text
		{
			get { return (TextTarget != null) ? TextTarget.text : string.Empty; }
			set { if (TextTarget != null) TextTarget.text = value; }
		}

		public string text2
		{
			get { return (m_Text2 != null) ? m_Text2.text : string.Empty; }
			set { if (m_Text2 != null) m_Text2.text = value; }
		}

		public Color color
		{
			get { return (TextTarget != null) ? TextTarget.color : Color.white; }
			set { if (TextTarget != null) TextTarget.color = value; }
		}

		public float value1
		{
			get { return m_value1; }
			set { m_value1 = value; Draw(); }
		}

		public float value2
		{
			get { return m_value2; }
			set { m_value2 = value; m_hasValue2 = true; Draw(); }
		}

		public float max1
		{
			get { return m_max1; }
			set { m_max1 = value; m_hasMax = true; Draw(); }
		}

		public void Set(string s)
		{
			text = s;
		}

		public void Set(double v)
		{
			value1 = (float)v;
		}

		public void Set(double v, double max)
		{
			m_value1 = (float)v;
			max1 = (float)max;
		}

		/// <summary>
		/// Sets value1, drawing only when it changed (or was never drawn).
		/// </summary>
		public void Check(double v)
		{
			if (!m_drawn || m_value1 != (float)v)
			{
				value1 = (float)v;
			}
		}

		public void SetActive(bool b)
		{
			gameObject.SetActive(b);
		}

		public void SetImage(string file)
		{
			SetImage(BinaryLoad.Load<Sprite>(file));
		}

		/// <summary>
		/// A sprite of a sheet, e.g. ("ics", name) for a unit icon.
		/// </summary>
		public void SetImage(string sheet, string name)
		{
			SetImage(BinaryLoad.LoadSpriteMultiple(sheet, name));
		}

		void SetImage(Sprite s)
		{
			if (targetImage == null) return;
			targetImage.sprite = s;
			targetImage.enabled = true;
		}

		public void ResetImage()
		{
			if (targetImage == null) return;
			targetImage.sprite = null;
			targetImage.enabled = false;
		}

		public void enableImage(bool b)
		{
			if (targetImage != null) targetImage.enabled = b;
		}

		void Draw()
		{
			m_drawn = true;
			if (TextTarget != null)
			{
				string f = m_Format;
				if (string.IsNullOrEmpty(f))
				{
					f = "{0}" + (m_hasMax ? "/{1}" : "") + (m_hasValue2 ? "/{2}" : "");
				}
				TextTarget.text = string.Format(f, m_value1, m_max1, m_value2);
			}
			if (m_Gauge != null)
			{
				m_Gauge.fillAmount = (m_max1 > 0) ? Mathf.Clamp01(m_value1 / m_max1) : 0f;
			}
		}
	}
}
