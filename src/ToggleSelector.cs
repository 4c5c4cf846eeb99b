using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles of an option panel (those under this object, named like "Confirmation_0"): a toggle the
/// user flips is reported to the panel as (toggle name, 1 or 0); SetSelect(i, b) only shows it.
/// </summary>
public class ToggleSelector : MonoBehaviour
{
	[SerializeField]
	private Toggle[] _toggles;

	private bool m_hooked;
	private bool m_setting;

	Toggle[] toggles
	{
		get
		{
			if (_toggles == null || _toggles.Length == 0) _toggles = GetComponentsInChildren<Toggle>();
			if (!m_hooked)
			{
				m_hooked = true;
				foreach (Toggle t in _toggles)
				{
					Toggle x = t;
					x.onValueChanged.AddListener(b => OnValueChanged(x, b));
				}
			}
			return _toggles;
		}
	}

	void Start()
	{
		Toggle[] t = toggles;
	}

	public void SetSelect(int n, bool b)
	{
		if (n < 0 || n >= toggles.Length) return;
		m_setting = true;
		toggles[n].isOn = b;
		m_setting = false;
	}

	void OnValueChanged(Toggle t, bool b)
	{
		if (m_setting) return;
		IOptionHandler h = GetComponentInParent<IOptionHandler>();
		if (h != null)
		{
			h.OnSetParam(t.gameObject.name, b ? 1f : 0f);
		}
	}
}
