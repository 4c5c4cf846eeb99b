/*
 * Polls input each frame while its own GameObject is the EventSystem's selected object and raises
 * one of eight serialized UnityEvents. Four events belong to the Vertical and Horizontal axes, and
 * four to the HomeMode, ResetMode, LeftButton and RightButton input buttons. A private lock makes
 * each press raise its event once. The lock is set when any event fires and cleared only on a
 * frame where no axis direction and none of those buttons is active. The axis and button names
 * must be defined in the project's input manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CoreSystem
{

    /// <summary>
    /// フック用
    /// </summary>
    [AddComponentMenu("Core/Expander/coreButtonKeyExpander")]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Button))]
    public class coreButtonKeyExpander : coreButtonExpander {

        [SerializeField]
        protected GameObject m_ParentControl = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnUpKey = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnDownKey = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnLeftKey = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnRightKey = null;       //	ボタン

        [SerializeField]
        protected UnityEvent m_OnHomeKey = null;       //	ホームモード
        [SerializeField]
        protected UnityEvent m_OnResetKey = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnLKey = null;       //	ボタン
        [SerializeField]
        protected UnityEvent m_OnRKey = null;       //	ボタン
        
        
        /// <summary>
        /// マルチ入力回避
        /// </summary>
        private bool m_KeyLock = false;

        /// <summary>
        /// キー入力バリア
        /// </summary>
        public bool isKeyEnable = true;
        

        /// <summary>
        /// 起動
        /// </summary>
        protected override void Start()
        {

        }


        /// <summary>
        /// When isKeyEnable is false nothing is polled, so no event fires and the lock is left as
        /// it was.
        /// </summary>
        private void Update() {
            if (isKeyEnable)
            { 
                OnKeyCheck();

            }
        }

        public void OnKeyCheck() { 

            if (EventSystem.current.currentSelectedGameObject == this.gameObject)
            {
                // The chain runs in a fixed order: up, down, left, right, then HomeMode,
                // ResetMode, LeftButton, RightButton. Only the first match is handled, so while a
                // stick direction is held the four buttons are not looked at. Adding a second
                // input to a held one fires nothing, because the lock is already set.
                if (Input.GetAxisRaw("Vertical") > 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnUpKey.Invoke();

                }else if (Input.GetAxisRaw("Vertical") < 0)
                {

                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnDownKey.Invoke();

                }
                else if (Input.GetAxisRaw("Horizontal") < 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnLeftKey.Invoke();

                }
                else if (Input.GetAxisRaw("Horizontal") > 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnRightKey.Invoke();
                }
                else if (Input.GetButton("HomeMode"))
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnHomeKey.Invoke();
                }
                else if (Input.GetButton("ResetMode"))
                {

                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnResetKey.Invoke();

                }
                else if (Input.GetButton("LeftButton"))
                {

                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnLKey.Invoke();

                }
                else if (Input.GetButton("RightButton"))
                {

                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    m_OnRKey.Invoke();

                }
                else {
                    // Reached only on a frame with both axes at zero and none of the four buttons
                    // held, which re-arms input for the next press.
                    m_KeyLock = false;
                }

               

            }
        }
    }

}
