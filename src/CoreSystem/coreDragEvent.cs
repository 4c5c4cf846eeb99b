/*
 * Two components coordinate a drop. coreDropMasterReciever is a drop area that is shown during a
 * drag and remembers the dragged item; coreDropReciever is a slot that reports drops to its
 * listeners. coreDrugExpander activates the master and calls SetDrugTarget when a drag starts. A
 * slot's OnDrop marks the master as dropping, invokes its listeners with the item and the slot,
 * then calls ResetDrag. If the pointer is released with no drop claimed, the master's Update calls
 * ResetDrag itself, which sends the item back and hides the area.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CoreSystem
{
    /// <summary>
    /// ドロップエリア用
    /// </summary>
    [AddComponentMenu("Core/Expander/coreDropMasterReciever")]
    [DisallowMultipleComponent]
    public class coreDropMasterReciever : MonoBehaviour, IEventSystemHandler,
         IDropHandler {

        /// <summary>
        /// ターゲット保存
        /// </summary>
        public GameObject DrugTarget = null;
        /// <summary>
        /// 捕捉
        /// </summary>
        public bool IsDroping = false;

        /// <summary>
        /// Start
        /// </summary>
        void Start()
        {

        }

        /// <summary>
        /// Treats the drag as abandoned when mouse button 0 is up, CoreModalControl.IsTouch is
        /// false, an item is still registered and no slot has set IsDroping.
        /// </summary>
        void Update() {
            if (!Input.GetMouseButton(0) && 
                !CoreModalControl.IsTouch &&
                DrugTarget!=null && 
                !IsDroping)
            {
                ResetDrag();
            }
        }

        /// <summary>
        /// ドロップ成功時、ドラッグ開始アイテムに処理を差し込む
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnDrop(PointerEventData eventData) {
            
        }

        /// <summary>
        /// ポインタ入場時の処理
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnPointerEnter(PointerEventData eventData) {
            
        }


        /// <summary>
        /// リセットドラッグ
        /// </summary>
        public void ResetDrag() {
            // An inactive area has nothing to reset, so a later call after the area was hidden
            // does nothing; this also skips clearing DrugTarget and IsDroping.
            if (!this.gameObject.activeSelf) {
                return;
            }
            if (DrugTarget != null)
            {
                // The registered item must carry a coreDrugExpander; its ResetPosision returns it
                // to its saved parent and position and turns its raycasts back on.
                DrugTarget.GetComponent<coreDrugExpander>().ResetPosision();
            }
            DrugTarget = null;
            IsDroping = false;
            // Hiding the area lets coreDrugExpander.OnBeginDrag accept a new drag, since it
            // refuses while this area is active.
            this.gameObject.SetActive(false);
            Debug.Log("coreDropMasterReciever.SetDrugTarget.ResetDrag.IsDroping= "+ IsDroping + " DrugTarget="+ DrugTarget);
           
        }


        public bool activeSelf { 
            get {
                return this.gameObject.activeSelf;
            }
        }

        /// <summary>
        /// SetActive
        /// </summary>
        /// <param name="b"></param>
        public void SetActive(bool b) {
            this.gameObject.SetActive(b);

        }

        /// <summary>
        /// SetDrugTarget
        /// </summary>
        /// <param name="obj"></param>
        public void SetDrugTarget(GameObject obj) {
            Debug.Log("coreDropMasterReciever.SetDrugTarget.startDrug= "+ obj);
            IsDroping = false;
            DrugTarget = obj;
        }


    }


    /// <summary>
    /// ドロップエリア用
    /// </summary>
    [AddComponentMenu("Core/Expander/coreDropReciever")]
    [DisallowMultipleComponent]
    public class coreDropReciever : MonoBehaviour, IEventSystemHandler,
         IDropHandler
    {

        //	親ドロップレシーバ
        [SerializeField]
        private coreDropMasterReciever _parent = null;


        /// <summary>
        /// ボタンインデックス
        /// </summary>
        public int buttonIndex = -1;


        /// <summary>
        /// クリック時
        /// </summary>
        [SerializeField]
        private coreButtonEvent m_OnDrop = new coreButtonEvent();
        


        /// <summary>
        /// ドロップ登録
        /// </summary>
        /// <param name="ev"></param>
        public void AddEndDrag(UnityAction<coreButtonEventData> ev) {

            m_OnDrop.AddListener(ev);

        }

        /// <summary>
        /// ドロップ消去
        /// </summary>
        /// <param name="ev"></param>
        public void RemoveEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrop.RemoveListener(ev);

        }

        /// <summary>
        /// ドロップ変更
        /// </summary>
        /// <param name="ev"></param>
        public void SetEndDrag(UnityAction<coreButtonEventData> ev)
        {

            // Drops listeners added earlier through AddEndDrag before adding ev.
            m_OnDrop.RemoveAllListeners();
            m_OnDrop.AddListener(ev);

        }


        /// <summary>
        /// ドロップ変更
        /// </summary>
        /// <param name="ev"></param>
        public void SetEndDrag(coreButtonEvent ev)
        {
            // Replaces the event object, so listeners added earlier with AddEndDrag stay on the
            // old instance and no longer run for this slot.
            m_OnDrop = ev;
        }


        /// <summary>
        /// ドロップ成功時、ドラッグ開始アイテムに処理を差し込む
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnDrop(PointerEventData eventData)
        {
            // Only left-button drops count, matching the left-button checks in coreDrugExpander.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (_parent != null)
            {
                _parent.IsDroping = true;
            }

            // The dragged item comes from the master; with no master the event carries null for
            // it. buttonIndex, -1 unless set, identifies the slot.
            coreButtonEventData m_CoreButtonEventData =
     new coreButtonEventData(_parent != null ? _parent.DrugTarget : null, this.gameObject, eventData, buttonIndex);
            m_OnDrop.Invoke(m_CoreButtonEventData);
            

            if (_parent != null)
            {
                // Runs after the listeners, so the item is still in its dragged parent and place
                // while they run.
                _parent.ResetDrag();
            }

        }

    }

}
