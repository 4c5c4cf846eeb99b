using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button that chooses one of several settings: a click or Submit moves to the next one (a
/// right click to the one before), wrapping around, shows its label (SetTextSelect) and reports
/// (object name, choice) through the change event. SetSelect only shows a choice, it reports
/// nothing. Without labels there are two choices, 0 and 1 (off / on).
/// </summary>
public class SideSelectorButton : Selectable, IPointerClickHandler, ISubmitHandler
{
	[Serializable]
	public class SideSelectorEvent : UnityEvent<string, float> { }

	[SerializeField]
	protected string[] _texts;
	[SerializeField]
	protected Text _text;
	[SerializeField]
	protected SideSelectorEvent _OnChange = new SideSelectorEvent();

	public int select;

	int Count { get { return (_texts != null && _texts.Length > 0) ? _texts.Length : 2; } }

	Text label
	{
		get
		{
			if (_text == null) _text = GetComponentInChildren<Text>();
			return _text;
		}
	}

	public void SetTextSelect(string[] s)
	{
		_texts = s;
		Draw();
	}

	public void SetSelect(int n)
	{
		select = n;
		Draw();
	}

	public void SetSelect(bool b)
	{
		SetSelect(b ? 1 : 0);
	}

	/// <summary>
	/// Moves d choices on (wrapping) and reports the change.
	/// </summary>
	public void Step(int d)
	{
		int n = ((select + d) % Count + Count) % Count;
		if (n == select) return;
		select = n;
		Draw();
		OnChange();
	}

	protected virtual void OnChange()
	{
		_OnChange.Invoke(gameObject.name, select);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!IsActive() || !IsInteractable()) return;
		Step(eventData.button == PointerEventData.InputButton.Right ? -1 : 1);
	}

	public void OnSubmit(BaseEventData eventData)
	{
		if (!IsActive() || !IsInteractable()) return;
		Step(1);
	}

	void Draw()
	{
		if (label == null) return;
		label.text = (_texts != null && select >= 0 && select < _texts.Length) ? _texts[select] : select.ToString();
	}
}
