using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider of an option panel (the Slider on this object or under it): a value the user sets is
/// reported to the panel (IOptionHandler.OnSetParam with the object's name); SetSelect only
/// shows a value.
/// </summary>
public class SliderSelector : MonoBehaviour
{
	[SerializeField]
	private Slider _slider;

	private bool m_hooked;
	private bool m_setting;

	Slider slider
	{
		get
		{
			if (_slider == null) _slider = GetComponentInChildren<Slider>();
			if (_slider != null && !m_hooked)
			{
				m_hooked = true;
				_slider.onValueChanged.AddListener(OnValueChanged);
			}
			return _slider;
		}
	}

	void Start()
	{
		Slider s = slider;
	}

	public void SetSelect(float v)
	{
		if (slider == null) return;
		m_setting = true;
		slider.value = v;
		m_setting = false;
	}

	void OnValueChanged(float v)
	{
		if (m_setting) return;
		IOptionHandler h = GetComponentInParent<IOptionHandler>();
		if (h != null)
		{
			h.OnSetParam(gameObject.name, v);
		}
	}
}
