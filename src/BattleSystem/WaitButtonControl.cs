/*
 * Shows and hides a panel that holds the battle flow at a wait point. OnOpen shows the panel and
 * re-enables input. OnNext locks input and asks the battle view to release its wait. A right click
 * is turned into a click on Panel/WaitButton.
 */
using UnityEngine;
using UnityEngine.UI;
using RootManagers;
using AvgSystem;

namespace BattleSystem
{
    public class WaitButtonControl : ControlBase
    {
        [SerializeField]
        private BattleView m_ViewBase = null;

        [SerializeField]
        [CheckComponent("Panel")]
        private GameObject m_Panel;

        private bool _type;
        private float _wait;
        private UnityEngine.Events.UnityAction _callBack;

        private bool rclick;
        // Use this for initialization
        void Start()
        {
            // The panel starts hidden until OnOpen.
            m_Panel.SetActive(false);
            rclick = false;
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnNext()
        {
            OnlockInput();
            m_ViewBase.WaitReleaser();
        }

        public override void OnOpen()
        {
            Debug.Log("<color=red><b>WaitButtonControl.OnOpen()</b></color>");

            isShow = true;
            m_Panel.SetActive(true);
            OnUnlockInputFirst();
            EndModelEvent();
        }

        public override void OnClose()
        {
            isShow = false;
            m_Panel.SetActive(false);
            EndModelEvent();
        }

        public override void OnKeyUpdate()
        {
        }

        /// <summary>
        /// Routes the right click through the same path as a left click on the WaitButton under
        /// Panel.
        /// </summary>
        public override void OnRightClick()
        {
            //なんでかはわからんけど反応しないので…☆
            CoreModalControl.ExecuteEventClick("Panel/WaitButton");
        }

    }
}
