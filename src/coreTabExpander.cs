/*
 * Manages a row of LockedButton2 tabs in which only the button at _SelectButton is enabled. The
 * other buttons are linked left to right, and optionally up to _ToUp and down to _ToDown.
 * OnCallBack makes the clicked button current, rebuilds navigation and forwards the event to
 * _OnClick.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;


public class coreTabExpander : MonoBehaviour 
{
	[SerializeField]
	List<LockedButton2> _button ;
	[SerializeField]
	private int _SelectButton;
	[SerializeField]
	private bool _LockButton;
	[SerializeField]
	private GameObject _ToUp;
	[SerializeField]
	private GameObject _ToDown;
	[SerializeField]
	coreButtonEvent _OnClick;
	public List<LockedButton2> button{ 
		get{
			return _button;
		}
	}

	public bool LockButton{ 
		get{
			return _LockButton;
		}
	}



	void Awake () {
		
		SetButtonState ();
		SetNavigation();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void SetButtonState(){
		SetButtonState(_SelectButton);
	}

	public void SetButtonState(int n){
		_SelectButton =n ;
		for (int j = 0; j < _button.Count; j++) {
			// Only the selected index gets buttonEnabled set to true, so an index outside the list
			// leaves every button false.
			_button [j].buttonEnabled = (j == _SelectButton) ? true : false;

		}
	}

	public void SetNavigation(){
		
		List<GameObject > g = new List<GameObject> ();
		for (int j = 0; j < _button.Count; j++) {
			// The selected button and any inactive or non-interactable button are left out of the
			// chain and have their navigation reset.
			if (j != _SelectButton && _button [j].gameObject.activeSelf && _button[j].ButtonTarget.interactable) {
				g.Add (_button [j].gameObject);
			} else {
				NavigationSetters.ResetNavigation(_button[j].gameObject);
			}
		}
		NavigationSetters.HorizontalSetter(g);

		if (_ToUp) {
			NavigationSetters.SideSetter(g,_ToUp,PositionSide.Up, g.Count);
		}
		if (_ToDown) {
			NavigationSetters.SideSetter(g,_ToDown,PositionSide.Down, g.Count);
		}

	}



	public void OnLock(bool b){
		_LockButton = b;
		foreach(LockedButton2 x in _button){
			x.SetColorLock(_LockButton);
		}
	}

	public void OnCallBack(coreButtonEventData ev){

		// The state is set before SetNavigation runs, because SetNavigation reads _SelectButton to
		// decide which button to skip.
		SetButtonState (ev.buttonIndex);
		SetNavigation ();

		_OnClick.Invoke (ev);
	}


}
