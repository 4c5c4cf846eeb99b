/*
 * Sets up Unity UI navigation between the Selectable entries in _select when the component wakes.
 * It uses NavigationSetters in a horizontal, vertical or matrix layout, and SetNavigation can be
 * called again after the array changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Core navigation set expander.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("Core/Expander/coreNavigationSetExpander")]
	public class coreNavigationSetExpander : MonoBehaviour{
		[SerializeField]
		Selectable[] _select;
		[SerializeField]
		bool _loop;
		[SerializeField]
		private int _row;
		[SerializeField]
		Navigation _navigation;

		[SerializeField]
		PositionSides _selectSide = PositionSides.Horizontal;
		public enum PositionSides
		{
			Vertical,
			Horizontal,
			Matrix,
		}

		// Use this for initialization
		void Awake () {
			SetNavigation();
		}


		public void SetNavigation(){
			// With zero or one entry there is nothing to link, so any existing navigation is left
			// unchanged.
			if(_select.Length <= 1)return;

			// When _loop is on, the last and first entries are passed to the setter as the two end
			// targets; otherwise both are null. Matrix mode ignores them and uses _row and
			// _navigation instead.
			Selectable su = _loop ? _select[_select.Length-1] : null;
			Selectable sd = _loop ? _select[0] : null;
			switch(_selectSide){
			case PositionSides.Horizontal:
				NavigationSetters.HorizontalSetter (_select, su,sd);
				break;
			case PositionSides.Vertical :
				NavigationSetters.VerticalSetter (_select, su,sd);
				break;
			case PositionSides.Matrix :
				NavigationSetters.SetterSelectable(_select,_row);
				NavigationSetters.SideSetterSelectable(_select, _navigation,false);
				break;
			}
		}
		
	}//class
}
