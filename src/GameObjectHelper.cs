/*
 * Base behaviour with shortcuts to the EventSystem, the sound manager and the modal controller,
 * plus getters for components on the same object. Each getter calls GetComponent until it gets a
 * non-null reference and then returns that stored reference. If the component is missing, the
 * lookup repeats on every access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Linq = System.Linq;

public class GameObjectHelper : MonoBehaviour
{

	/// <summary>
	/// Plain stored position. Nothing in this class reads or sets it.
	/// </summary>
	public Vector2 storPosition
	{
		get;
		set;
	}

	/// <summary>
	/// Reads EventSystem.current on each access, so it follows whichever EventSystem is current.
	/// </summary>
	public EventSystem eventSystem
	{
		get
		{
			return EventSystem.current;
		}
	}

	private CanvasGroup m_canvasGroup;
	public CanvasGroup canvasGroup
	{
		get
		{
			m_canvasGroup = m_canvasGroup ?? this.GetComponent<CanvasGroup>();
			return m_canvasGroup;
		}
	}

	private RectTransform m_rectTransform;
	public RectTransform rectTransform
	{
		get
		{
			m_rectTransform = m_rectTransform ?? this.GetComponent<RectTransform>();
			return m_rectTransform;
		}
	}

	public CoreSystem.SoundManager5 soundManager
	{
		get
		{
			return CoreSystem.SoundManager5.Instance;
		}
	}

	private UnityEngine.UI.GraphicRaycaster m_raphicRaycaster;
	public UnityEngine.UI.GraphicRaycaster graphicRaycaster
	{
		get {
			m_raphicRaycaster = m_raphicRaycaster ?? this.GetComponent<UnityEngine.UI.GraphicRaycaster>();
			return m_raphicRaycaster;
		}
	}

	private SpriteRenderer m_spriteRenderer;
	public SpriteRenderer spriteRenderer
	{
		get {
			m_spriteRenderer = m_spriteRenderer ?? this.GetComponent<SpriteRenderer>();
			return m_spriteRenderer;
		}
	}

	private UnityEngine.UI.Text	m_text;
	public Text text
	{
		get {
			m_text = m_text ?? this.GetComponent<Text>();
			return m_text;
		}
	}

	private UnityEngine.UI.Image	m_image;
	public Image image
	{
		get {
			m_image = m_image ?? this.GetComponent<Image>();
			return m_image;
		}
	}

	public CoreModalControl modalControl
	{
		get {
			return CoreModalControl.Instance;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
