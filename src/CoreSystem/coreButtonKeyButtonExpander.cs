/*
 * Polls directional input each frame while its own GameObject is the EventSystem's selected
 * object. A fresh up, down, right or left press becomes a click on the neighbouring GameObject set
 * for that direction, sent through CoreModalControl.ExecuteEventClick. A private lock lets each
 * press fire only once: it is set when a direction fires and cleared only on a frame where both
 * axes read zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CoreSystem
{

    /// <summary>
    /// 周りコントロールがある場合使うクラス
    /// </summary>
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("Core/Expander/coreButtonKeyButtonExpander")]
    [DisallowMultipleComponent]
    public class coreButtonKeyButtonExpander : coreButtonExpander
    {

        [SerializeField]
        protected GameObject m_ParentControl = null;       //	ボタン
        [SerializeField]
        protected GameObject m_OnUpKey = null;       //	ボタン
        [SerializeField]
        protected GameObject m_OnDownKey = null;       //	ボタン
        [SerializeField]
        protected GameObject m_OnRightKey = null;       //	ボタン
        [SerializeField]
        protected GameObject m_OnLeftKey = null;       //	ボタン

        /// <summary>
        /// マルチ入力回避
        /// </summary>
        private bool m_KeyLock = false;

        public bool isKeyEnable = true;
                
        /// <summary>
        /// 起動
        /// </summary>
        protected override void Start()
        {
        }


        /// <summary>
        /// Runs the check every frame unless isKeyEnable is false; while it is false the lock keeps
        /// whatever value it had.
        /// </summary>
        private void Update() {
            if (isKeyEnable) {
                OnKeyCheck();

            }
        }


        public void OnKeyCheck() {

            if (EventSystem.current.currentSelectedGameObject == this.gameObject)
            {
                // Branches are tested in the order up, down, right, left, so on a diagonal the
                // vertical direction wins. Holding up and then adding right fires nothing more,
                // because the lock is still set.
                if (Input.GetAxisRaw("Vertical") > 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    CoreModalControl.ExecuteEventClick(m_OnUpKey);

                }
                else if (Input.GetAxisRaw("Vertical") < 0)
                {

                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    CoreModalControl.ExecuteEventClick(m_OnDownKey);

                }
                else if (Input.GetAxisRaw("Horizontal") > 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    CoreModalControl.ExecuteEventClick(m_OnRightKey);

                }
                else if (Input.GetAxisRaw("Horizontal") < 0)
                {
                    if (m_KeyLock)
                    {
                        return;
                    }
                    m_KeyLock = true;
                    CoreModalControl.ExecuteEventClick(m_OnLeftKey);


                }
                else
                {
                    // Reached only when both axes are exactly zero, which re-arms the next press.
                    // If the object loses selection while a direction is held, the lock stays set
                    // until it is selected again with the stick centred.
                    m_KeyLock = false;
                }



            }


        }


    }



}
