/*
 * Extends coreExpanderBase for a Toggle and adds static helpers that read or set which toggles
 * under a ToggleGroup are on. Toggles are matched by child order, by GameObject name, or by a
 * number after an underscore in the name. With a null group the helpers do nothing or return null,
 * false or -1. Helpers that call SetAllTogglesOff first leave every toggle off when no child
 * matches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;


namespace CoreSystem
{
	/// <summary>
	/// Core toggle expander.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Toggle))]
	[AddComponentMenu("Core/Expander/coreToggleExpander")]
	public class coreToggleExpander : coreExpanderBase<Toggle>{

		[SerializeField]
		private bool SetSelectOn;

		[SerializeField]
		protected bool m_SetUnlock;

		/// <summary>
		/// Gets a value indicating whether this instance is toggle.Toggle is known as RadioButton.
		/// </summary>
		/// <value><c>true</c> if this instance is toggle; otherwise, <c>false</c>.</value>
		public bool IsToggle{
			get{
				return m_ButtonTarget.group ==null;
			}

		}



		public bool isOn{
			get{
				return m_ButtonTarget.isOn;
			}
			set{ 
				m_ButtonTarget.isOn =value ;
			}
		}

		void Update(){

			// Inside a group, and unless m_SetUnlock is set, enabledEvent is kept equal to !isOn
			// every frame, so it is false on the toggle that is on and true on the others.
			if (!IsToggle && !m_SetUnlock) {
				if (enabledEvent != !m_ButtonTarget.isOn ) {
					enabledEvent =  !m_ButtonTarget.isOn ;
				}

			}
		}


		public override void OnSelect (BaseEventData eventData)
		{
			base.OnSelect (eventData);

			if (SetSelectOn) {
				m_ButtonTarget.isOn=true;
			}
		}



		public static Toggle GetToggle(ToggleGroup tg,string nm){
			if (tg == null) {
				return null;
			}

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();

			return tgl.FirstOrDefault(a=>a.gameObject.name==nm);

		}

		public static void SetToggleGroup(ToggleGroup tg,string nm){
			if (tg == null) {
				return ;
			}

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();
			// Every child whose name matches is turned on and all others are turned off, so
			// duplicate names leave several toggles on.
			foreach (Toggle x in tgl) {
				if (x.gameObject.name == nm) {
					x.isOn=true;
					Debug.Log ("SetToggleGroup= "+nm);
				} else {
					x.isOn=false;
				}
			}
		}

		public static bool GetToggleGroupBool(ToggleGroup tg){
			if (tg == null) {
				return false;
			}
			
			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();
			// Reads the second child toggle, matching SetToggleGroup(tg, bool), where true selects
			// index 1, so the group needs at least two child toggles.
			if (tgl [1].isOn) {
				return true;
			}

			return false;
		}

		public static void SetToggleGroup(Transform tf,string ts,string nm){

			if (tf == null) {
				return;
			}

			if (string.IsNullOrEmpty (ts)) {
				return;
			}

			Transform t = tf.Find (ts);
			if (t == null) {
				return;
			}

			// The child at path ts must have a ToggleGroup component, and only the first toggle
			// named nm is turned on.
			t.GetComponent<ToggleGroup> ().SetAllTogglesOff ();

			Toggle[] tgl = t.GetComponentsInChildren<Toggle>();

			Debug.Log ("SetToggleGroup("+t.name+").get= "+tgl.Length);
			foreach (Toggle x in tgl) {

				if(x.gameObject.name==nm){
					x.isOn=true;
					return;
				}
			}
			return;
		}



		public static int GetToggle(ToggleGroup tg){
			if (tg == null) {
				return -1;
			}

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();

			// The index follows GetComponentsInChildren order, so it pairs with SetToggleGroup(tg,
			// int); -1 means no toggle is on.
			for (int intG = 0; intG < tgl.Length; intG++) {
				if (tgl [intG].isOn) {
					return intG;
				}

			}


			return -1;
		}

		public static void SetToggleGroup(ToggleGroup tg,int nm){
			if (tg == null) {
				return ;
			}

			tg.SetAllTogglesOff();

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();
			Debug.Log ("SetToggleGroup("+tg.name+").get= "+tgl.Length);
			// An index out of range (past the end, or -1 from GetToggle) leaves every toggle off.
			if (tgl.Length > 0 && nm >= 0 && nm < tgl.Length) {
				tgl [nm].isOn=true;
			}
		}


		public static void SetToggleGroup2(ToggleGroup tg,int nm){
			if (tg == null) {
				return ;
			}

			tg.SetAllTogglesOff();

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();
			Debug.Log ("SetToggleGroup("+tg.name+").get= "+tgl.Length);
			foreach(Toggle t in tgl){
				// Each name is split on '_' and its second piece is parsed, so "Tab_3" matches nm
				// 3. Every toggle checked before the match needs such a name, or int.Parse throws.
				string[] g = t.name.Split (new char[]{'_'});
				if (nm == int.Parse( g[1])) {
					t.isOn = true;
					return;
				}
			}
			return ;
		}

		public static void SetToggleGroup(ToggleGroup tg,bool nm){
			if (tg == null) {
				return ;
			}

			tg.SetAllTogglesOff();
			int i = nm ? 1: 0 ;
			// Inactive toggles are counted here; false turns on index 0 and true turns on index 1.
			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>(true);
			if (tgl.Length > 0 && i<tgl.Length) {
				tgl [i].isOn=true;
			}
		}

		public static void SetToggleGroup(ToggleGroup tg,int nm,string[] str){
			if (tg == null) {
				return ;
			}

			tg.SetAllTogglesOff();

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();

			foreach (Toggle x in tgl) {
				if (x.gameObject.name == str[nm]) {
					x.isOn=true;
					return ;
				}
			}
			return ;
		}


		public static void SetToggleGroup(ToggleGroup tg,bool nm,string[] str){
			if (tg == null) {
				return ;
			}

			tg.SetAllTogglesOff();

			// str needs at least two names, since false picks str[0] and true picks str[1].
			int i = nm ? 1: 0 ;

			Toggle[] tgl = tg.GetComponentsInChildren<Toggle>();

			foreach (Toggle x in tgl) {
				if (x.gameObject.name == str[i]) {
					x.isOn=true;
					return ;
				}
			}
			return ;
		}





	}//end class
}//end Core
