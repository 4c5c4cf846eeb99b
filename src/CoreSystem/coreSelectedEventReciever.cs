/*
 * Connects a Selectable to a coreSelectedEventExpander. It registers itself there on Awake, and
 * when selected it reports itself through SetSelect so the expander remembers it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Core selected event reciever.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("Core/Expander/coreSelectedEventReciever")]
	public class coreSelectedEventReciever : MonoBehaviour , ISelectHandler {
	
		[SerializeField]
		private coreSelectedEventExpander _reciever;

		void Awake(){
			if (_reciever != null) {
				_reciever.AddSelect (GetComponent<Selectable>());
			}
		}

		public void OnSelect (BaseEventData eventData)
		{
			if (_reciever != null) {
				_reciever.SetSelect (GetComponent<Selectable>());

			}


		}

		public void SetReciever(coreSelectedEventExpander rc){
			_reciever = rc;
		}


	
	}
}
