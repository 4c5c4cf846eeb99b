/*
 * Remembers which Selectable in a group is current and restores it when this Selectable is
 * selected. Child coreSelectedEventReciever components register themselves by GameObject name
 * through AddSelect and report selections through SetSelect. SetSelect stores the name in the
 * static _backendSelects slot given by _staticCount and raises _OnSelect. On select, the stored
 * name is looked up again, a navigation neighbour is used when nothing usable is found, and focus
 * goes to the result through CoreModalControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Core selected event expander.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("Core/Expander/coreSelectedEventExpander")]
	public class coreSelectedEventExpander : Selectable {

		[SerializeField]
		protected coreButtonEvent _OnSelect;

		[SerializeField]
		int _staticCount;

		/// <summary>
		/// Keyed by GameObject name, so when two registered objects share a name, only the one
		/// added last is kept.
		/// </summary>
		Dictionary<string,Selectable> _selectLists = new Dictionary<string, Selectable>();


		public Selectable SelectSelectable;
		[SerializeField]
		protected PositionSide _IsDefault;


		public void AddSelect(Selectable s){
			_selectLists[s.gameObject.name]= s;
		}

		/// <summary>
		/// This array is static and shared by every instance, and each instance uses only the slot
		/// at _staticCount, which must lie in 0 to 24.
		/// </summary>
		public static string[] _backendSelects = new string[0x19];

		public override void OnSelect (BaseEventData eventData)
		{
			
			base.OnSelect (eventData);
			Debug.Log ("_backendSelects["+_staticCount+"]="+_backendSelects[_staticCount]);

			SelectSelectable= GetSelectObjectBack(SelectSelectable);


			// A null or inactive target falls back to ScanNavigation.
			if(SelectSelectable == null){
				SelectSelectable =ScanNavigation ();


			} else if(!SelectSelectable.gameObject.activeSelf){
				SelectSelectable =ScanNavigation ();

			}


			if(SelectSelectable!=null)			CoreModalControl.SetfocusActiveSelect (SelectSelectable.gameObject);

		}

		public IEnumerator ThrowEventInvoke(){
			yield return new WaitForEndOfFrame ();
			if (SelectSelectable != null) {
				SelectSelectable.Select ();
			}
		}



		public void SetSelect(GameObject s){
			SetSelect (s.GetComponent<Selectable>());
		}
		public void SetSelect(Selectable s){
			_backendSelects[_staticCount]=s.gameObject.name;


			SelectSelectable=s;

			SelectedEvent(SelectSelectable);

		}


		public Selectable GetSelectObjectBack(Selectable s){
			// Slot 0 is never restored from, so an instance with _staticCount 0 always returns the
			// value passed in.
			if (_staticCount > 0 && !string.IsNullOrEmpty (_backendSelects [_staticCount])) {
				Selectable b;
				_selectLists.TryGetValue (_backendSelects [_staticCount], out b);
				if (b != null) {
					return b;
				} else {
					return s;
				}
			}
			return s;

		}

		public Selectable GetSelectObjectBack(){
			return GetSelectObjectBack(null);
		}

		public void SetSelect(){
			if(SelectSelectable!=null)	SelectedEvent(SelectSelectable);


		}

		public void SetSelect(PositionSide p){
			// Follows the current target's navigation link in direction p and keeps the target
			// when there is no link that way. SelectedEvent fires either way, and SelectSelectable
			// must already be set.
			switch (p) {
			case PositionSide.Up:
				SelectSelectable = SelectSelectable.navigation.selectOnUp != null ? SelectSelectable.navigation.selectOnUp : SelectSelectable;
				break;
			case PositionSide.Down:
				SelectSelectable = SelectSelectable.navigation.selectOnDown != null ? SelectSelectable.navigation.selectOnDown : SelectSelectable;
				break;
			case PositionSide.Left:
				SelectSelectable = SelectSelectable.navigation.selectOnLeft != null ? SelectSelectable.navigation.selectOnLeft : SelectSelectable;
				break;
			case PositionSide.Right:
				SelectSelectable = SelectSelectable.navigation.selectOnRight != null ? SelectSelectable.navigation.selectOnRight : SelectSelectable;
				break;
			}
			SelectedEvent(SelectSelectable);

		}


		public void SetSelectFoucs(PositionSide p){

			SetSelect (p);
			CoreModalControl.SetfocusActiveSelect(SelectSelectable.gameObject);

		}

		/// <summary>
		/// First takes the neighbour on the _IsDefault side of this Selectable's own navigation. If
		/// that is empty, it takes the first non-null of Up, Down, Left and Right, and returns null
		/// when all four are empty.
		/// </summary>
		protected Selectable ScanNavigation() {

			Selectable navigationSelectable = null;
			switch (_IsDefault) {
			case PositionSide.Up:
				navigationSelectable = navigation.selectOnUp;
				break;
			case PositionSide.Down:
				navigationSelectable = navigation.selectOnDown;
				break;
			case PositionSide.Left:
				navigationSelectable = navigation.selectOnLeft;
				break;
			case PositionSide.Right:
				navigationSelectable = navigation.selectOnRight;
				break;
			}


			if (navigationSelectable == null) {
				if (navigation.selectOnUp != null) {
					navigationSelectable = navigation.selectOnUp;
				} else if (navigation.selectOnDown != null) {
					navigationSelectable = navigation.selectOnDown;
				} else if (navigation.selectOnLeft != null) {
					navigationSelectable = navigation.selectOnLeft;
				} else if (navigation.selectOnRight != null) {
					navigationSelectable = navigation.selectOnRight;
				}
			}



			return navigationSelectable;
		}

		protected void SelectedEvent(Selectable s) {


			// The target must carry a coreExpanderEventBase, because its buttonIndex is copied
			// into the event data.
			if (_OnSelect !=null && s != null) {
				coreButtonEventData b = new coreButtonEventData ();
				b.selectTarget = s.gameObject;
				b.buttonIndex =s.GetComponent<coreExpanderEventBase>().buttonIndex;
				_OnSelect.Invoke (b);

			}

		}

		public void SetSelectSelectable(Selectable s){
			SelectSelectable = s;
		}
		public void SetSelectSelectable(GameObject s){
			SelectSelectable = s.GetComponent<Selectable>();
		}

		/// <summary>
		/// Acts only when a left neighbour exists, and then also runs that neighbour's
		/// ExecuteClick, so the neighbour must implement ICallButtonEvent.
		/// </summary>
		public void SetSelectSLeft(){
			
			Selectable ss = SelectSelectable.navigation.selectOnLeft;
			if (ss != null) {
				SelectSelectable = ss; 
				SelectedEvent(SelectSelectable);
				ss.GetComponent<ICallButtonEvent> ().ExecuteClick ();
			}
		}	

		public void SetSelectSRight(){

			Selectable ss = SelectSelectable.navigation.selectOnRight;
			if (ss != null) {
				SelectSelectable = ss; 
				SelectedEvent(SelectSelectable);
				ss.GetComponent<ICallButtonEvent> ().ExecuteClick ();
			}
		}

	}
}
