/*
 * While its own GameObject is the EventSystem's current selection, this toggle expander polls the
 * Vertical and Horizontal axes and the HomeMode, ResetMode, LeftButton and RightButton buttons
 * each frame, then invokes the matching UnityEvent. Only one input is handled per frame, in that
 * order of priority. m_KeyLock makes a held input fire once, because it is cleared only in a
 * selected frame where none of these inputs is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Toggle))]
	[AddComponentMenu("Core/Expander/coreToggleKeyExpander")]
	public class coreToggleKeyExpander : coreToggleExpander{

		[SerializeField]
		protected GameObject m_ParentControl;


		[SerializeField]
		protected UnityEvent m_OnUpKey=null;

		[SerializeField]
		protected UnityEvent m_OnDownKey=null;

		[SerializeField]
		protected UnityEvent m_OnLeftKey=null;

		[SerializeField]
		protected UnityEvent m_OnRightKey=null;

		[SerializeField]
		protected UnityEvent m_OnHomeKey=null;
		[SerializeField]
		protected UnityEvent m_OnResetKey=null;
		[SerializeField]
		protected UnityEvent m_OnLKey=null;
		[SerializeField]
		protected UnityEvent m_OnRKey=null;

		public bool isKeyEnable =true;
		bool m_KeyLock;

		/// <summary>
		/// The empty override means the base class's Start logic does not run for this component.
		/// </summary>
		protected override void Start ()
		{
		}

		void Update(){
			// Clearing isKeyEnable stops polling, and the lock keeps its last value until polling
			// resumes.
			if (isKeyEnable) {
				OnKeyCheck ();
			}

		}

		public void OnKeyCheck(){
			if (EventSystem.current.currentSelectedGameObject == this.gameObject) {

				if(Input.GetAxisRaw("Vertical")>0){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnUpKey.Invoke ();

				}else if(Input.GetAxisRaw("Vertical")<0){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnDownKey.Invoke ();

				}else if(Input.GetAxisRaw("Horizontal")<0){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnLeftKey.Invoke ();

				}else if(Input.GetAxisRaw("Horizontal")>0){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnRightKey.Invoke ();

				}else if(Input.GetButton ("HomeMode")){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnHomeKey.Invoke ();

				}else if(Input.GetButton ("ResetMode")){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnResetKey.Invoke ();

				}else if(Input.GetButton ("LeftButton")){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnLKey.Invoke ();

				}else if(Input.GetButton ("RightButton")){
					if (m_KeyLock) {
						return;
					}

					m_KeyLock = true;
					m_OnRKey.Invoke ();

				}else {
					m_KeyLock = false;
				}
			


			}
		}


	}
}
