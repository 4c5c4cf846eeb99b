using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button (coreTabExpander): buttonEnabled marks the chosen tab (its _enabledObject, e.g. a
/// highlight, is shown); SetColorLock locks the button, greyed and not interactable.
/// </summary>
public class LockedButton2 : MonoBehaviour
{
	[SerializeField]
	private Button _button;
	[SerializeField]
	private GameObject _enabledObject;
	[SerializeField]
	private Color _lockColor = Color.gray;

	private bool m_buttonEnabled;

	public Button ButtonTarget
	{
		get
		{
			if (_button == null) _button = GetComponent<Button>();
			return _button;
		}
	}

	public bool buttonEnabled
	{
		get { return m_buttonEnabled; }
		set
		{
			m_buttonEnabled = value;
			if (_enabledObject != null) _enabledObject.SetActive(value);
		}
	}

	public void SetColorLock(bool b)
	{
		ButtonTarget.interactable = !b;
		if (ButtonTarget.image != null)
		{
			ButtonTarget.image.color = b ? _lockColor : Color.white;
		}
	}
}
