/*
 * Implements dragging of UI elements, with optional locking to one axis. coreDrugExpander moves
 * its own object. On an accepted left-button drag start it records the pointer offset, stops the
 * object blocking raycasts, and moves it under a drop area or to a high sibling index. While held,
 * the object follows the pointer and is kept inside that area's bounds; on drag end it raises its
 * end event and puts itself back through ResetPosision. coreDrugExpanderBase moves a separate
 * dragTarget instead and marks the drag through the shared static
 * coreExpanderEventBase.selectTarget. It can move the target under a plane found by name, and it
 * keeps the target on screen. Both raise begin, drag and end events carrying a
 * coreButtonEventData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

namespace CoreSystem
{


    /// <summary>
    /// 拡張クラス。
    /// </summary>
    [AddComponentMenu("Core/Expander/coreDrugExpander")]
    [DisallowMultipleComponent]
    public class coreDrugExpander :  MonoBehaviour, IEventSystemHandler,
         IBeginDragHandler, IDragHandler, IEndDragHandler {

        //	ボタン
        [SerializeField]
        private Selectable m_ButtonTarget = null;
        
        /// <summary>
        /// Anchored position that ResetPosision restores when retrunPos is true; captured in Awake
        /// and again by SetDropTarget.
        /// </summary>
        private Vector2 m_startPos;
        /// <summary>
        /// Offset from the item's world position to the press point, set in OnBeginDrag and
        /// subtracted in OnDrag so the item keeps its grip point instead of jumping its pivot to
        /// the pointer.
        /// </summary>
        private Vector2 m_pointer;              //	ポインタの位置

        // True only between a begin drag that was accepted and its end drag.
        private bool m_dragging = false;
       
        /// <summary>
        /// ドラッグ移動
        /// </summary>
        public enum LockType {
             none,           // 縦横自由
             vertical,       // 縦
            horizontal       // 横
        }

        //  戻り場所
        private Transform _ParentBack = null;

        /// <summary>
        /// ドラッグ処理自由:０=縦横自由、１：垂直、２：水平
        /// </summary>
        [SerializeField]
        private LockType m_dragLockType = LockType.none;

        /// <summary>
        /// ドロップできる対象
        /// </summary>
        [SerializeField]
        private GameObject _DropTarget = null;

        /// <summary>
        /// Panelの中心位置固定
        /// </summary>
        [SerializeField]
        private bool m_CenterPos = false;

        /// <summary>
        /// ドラック&ドロップ開始
        /// </summary>
        [SerializeField]
        private coreButtonEvent m_OnBeginDrag = new coreButtonEvent();
        /// <summary>
        /// ドラッグ中
        /// </summary>
        [SerializeField]
        private coreButtonEvent m_OnDrag = new coreButtonEvent();
        /// <summary>
        /// ドロップ
        /// </summary>
        [SerializeField]
        private coreButtonEvent m_OnEndDrag = new coreButtonEvent();
        

        /// <summary>
        /// ドラッグ有効
        /// </summary>
        [SerializeField]
        private bool m_enableDrag = true;

        public void AddBeginDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnBeginDrag.AddListener(ev);

        }

        public void RemoveBeginDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnBeginDrag.RemoveListener(ev);

        }

        public void SetBeginDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnBeginDrag.RemoveAllListeners();
            m_OnBeginDrag.AddListener(ev);

        }


        /// <summary>
        /// Swaps in another event object, so listeners registered on the previous one no longer
        /// run; SetDrag and SetEndDrag with a coreButtonEvent behave the same way.
        /// </summary>
        public void SetBeginDrag(coreButtonEvent ev)
        {
            m_OnBeginDrag = ev;

        }


        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void AddDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrag.AddListener(ev);

        }

        public void RemoveDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrag.RemoveListener(ev);

        }

        public void SetDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrag.RemoveAllListeners();
            m_OnDrag.AddListener(ev);

        }

        public void SetDrag(coreButtonEvent ev)
        {
            m_OnDrag = ev;

        }

        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void AddEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnEndDrag.AddListener(ev);

        }

        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void RemoveEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnEndDrag.RemoveListener(ev);

        }

        public void SetEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnEndDrag.RemoveAllListeners();
            m_OnEndDrag.AddListener(ev);

        }

        public void SetEndDrag(coreButtonEvent ev)
        {
            m_OnEndDrag = ev;

        }
        
        public bool enableDrag
        {
            get { return m_enableDrag; }
            set { m_enableDrag = value; }
        }

        /// <summary>
        /// Chooses what ResetPosision does: true restores m_startPos, false sets anchoredPosition
        /// to zero.
        /// </summary>
        public bool retrunPos
        {
            get { return m_retrunPos; }
            set { m_retrunPos = value; }
        }

        /// <summary>
        /// When true, OnDrag puts the pivot under the pointer and ignores m_pointer.
        /// </summary>
        public bool centerPos
        {
            get { return m_CenterPos; }
            set { m_CenterPos = value; }
        }

        /// <summary>
        /// Pointerを現在の位置に持っていく処理を有効にするか？
        /// </summary>
        [SerializeField]
        private bool m_retrunPos = true;

        /// <summary>
        /// ドラッグ処理の種類を取得・設定
        /// </summary>
        public LockType dragLockType
        {
            get { return m_dragLockType; }
            set { m_dragLockType = value; }
        }

        /// <summary>
        /// ターゲットが現在アクティブかどうか
        /// </summary>
        /// <returns>有効性の判定結果</returns>
        public bool GetTargetEnabled()
        {
            // Reads m_ButtonTarget, which must be set in the inspector; the item counts as enabled
            // only while that Selectable is both active and interactable.
            return m_ButtonTarget.IsActive() && m_ButtonTarget.IsInteractable();
        }

        /// <summary>
        /// ドラッグ開始の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // The guards run in order. Any failure leaves the item untouched and fires no event,
            // and m_dragging stays false, so the matching OnEndDrag also does nothing.
            if (!enableDrag)
            {
                return;
            }

            // ドロップエリアが有効時return
            if (_DropTarget != null && _DropTarget.activeSelf) {
                // An active drop area means another drag still holds it, since
                // coreDropMasterReciever hides itself in ResetDrag.
                return;
            }


           Debug.Log("eventData.button= "+ eventData.button);

            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (!GetTargetEnabled())
            {
                return;
            }

            CoreModalControl.SetTouch();


            // Shows the drop area and registers this object in it. Slots can then report it as the
            // dragged item, and the area can return it if the drag is abandoned.
            if (_DropTarget != null) {
                _DropTarget.SetActive(true);
                _DropTarget.GetComponent<coreDropMasterReciever>().SetDrugTarget(this.gameObject);
            }

            //インターバル格納
            m_pointer = new Vector2();
            // Example: a press at (300, 200) on an item whose world position is (280, 190) gives
            // m_pointer (20, 10).
            m_pointer.x = eventData.pressPosition.x - this.transform.position.x;
            m_pointer.y = eventData.pressPosition.y - this.transform.position.y;

            //Drag中のレイキャストを無効にする
            GetComponent<CanvasGroup>().blocksRaycasts = false;
          
            // ドラッグ開始時 親を変更する
            RectTransform rt = this.GetComponent<RectTransform>();

            // Raycasts through the item are now off, so the pointer can reach drop slots
            // underneath. SetParent makes the item the area's last child, and OnDrag keeps it
            // inside that area.
            if (_DropTarget != null)
            {

                this.transform.SetParent(_DropTarget.transform);

            }
            else
            {
                //	ドラッグを最上段へ（表示表裏を変更）
                this.transform.SetSiblingIndex(99);
            }

            // Marks the drag as accepted; OnEndDrag acts only while this is set.
            m_dragging = true;

                  // No drop object exists yet at the start, and -1 is passed as the index because
                  // this component has no index of its own.
                  coreButtonEventData m_CoreButtonEventData =
                  new coreButtonEventData(this.gameObject, null, eventData, -1);

            m_OnBeginDrag.Invoke(m_CoreButtonEventData);


        }

        /// <summary>
        /// ドラッグ終了時の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnEndDrag(PointerEventData eventData)
        {
            // Returns only when drag is disabled and no drag is active, so turning enableDrag off
            // mid-drag still lets the drag finish and restore the item.
            if (!enableDrag && !m_dragging)
            {
                return;
            }

            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // Stops here for drags whose begin was refused, such as a right-button drag or one
            // started while the drop area was active.
            if (!m_dragging)
            {
                return;
            }
            m_dragging = false;

            // The raycast can hit what lies under the item because the item's own raycasts are
            // off; its gameObject is null when nothing is hit.
            coreButtonEventData m_CoreButtonEventData =
      new coreButtonEventData(this.gameObject, eventData.pointerCurrentRaycast.gameObject, eventData, -1);
            m_OnEndDrag.Invoke(m_CoreButtonEventData);


            // ResetPosision is also called from coreDropMasterReciever.ResetDrag when a slot takes
            // the drop; repeating it leaves the same parent, position and raycast state.
            ResetPosision();

        }

        /// <summary>
        /// Puts the item back under _ParentBack, which Awake takes from the original parent unless
        /// SetPrentTarget changed it.
        /// </summary>
        public void ResetPosision()
        {

            //  親を塗り絵に戻す
            this.transform.SetParent(_ParentBack);

            // Example: with m_startPos (40, -10) and retrunPos true the item returns to (40, -10);
            // with retrunPos false it goes to (0, 0) relative to its anchors.
            if (m_retrunPos)
            {
                // ドラッグ終了時、ドラッグアイテムの位置を元に戻す
                GetComponent<RectTransform>().anchoredPosition = m_startPos;
            }
            else {
                // ドラッグ終了時、ドラッグアイテムの位置を原点に置く
                GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }

            //Drag中のレイキャストを有効にする
            GetComponent<CanvasGroup>().blocksRaycasts = true;

        }

        /// <summary>
        /// ドラッグ中の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnDrag(PointerEventData eventData)
        {
            // These guards do not look at m_dragging, so OnDrag moves the item for any left-button
            // drag while dragging is enabled and the target is interactable.
            if (!enableDrag)
            {
                return;
            }

            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (!GetTargetEnabled())
            {
                return;
            }

            //対象とする座標
            Vector3 pos = this.transform.position;

                // Locked axes keep the current world coordinate: vertical changes only y,
                // horizontal only x. The z value is always kept.
                switch (dragLockType)
                {
                    case LockType.none:

                        if (m_CenterPos)
                        {
                            pos.x = eventData.position.x;
                            pos.y = eventData.position.y ;
                        }
                        else
                        {
                            // Example: with m_pointer (20, 10) and the pointer at (400, 250), the
                            // item goes to (380, 240).
                            pos.x = eventData.position.x - m_pointer.x;
                            pos.y = eventData.position.y - m_pointer.y;
                        }

                        break;

                    case LockType.vertical:

                        if (m_CenterPos)
                        {
                            pos.y = eventData.position.y;
                        }
                        else
                        {
                            pos.y = eventData.position.y - m_pointer.y;
                        }

                        break;

                    case LockType.horizontal:

                        if (m_CenterPos)
                        {
                            pos.x = eventData.position.x;
                        }
                        else
                        {
                            pos.x = eventData.position.x - m_pointer.x;
                        }

                        break;

                    default:
                        break;

                }

            //移動した対象の位置を反映させる
            this.transform.position = pos;
            // Read back after assigning, so the bounds check below works on the position just set.
            Vector3 pos2 = this.transform.position;

            if (_DropTarget != null)
            {
                //	自身のワールド座標
                Vector3[] m_v4 = new Vector3[4];
                // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
                // holds the minimum corner and index 2 the maximum corner in world space.
                this.GetComponent<RectTransform>().GetWorldCorners(m_v4);


                //	ドロップターゲットのワールド座標
                Vector3[] m_target = new Vector3[4];
                _DropTarget.GetComponent<RectTransform>().GetWorldCorners(m_target);

                // Each edge outside the area shifts the item back by its overshoot. Example: an
                // item spanning x 90 to 140 inside an area from 100 to 500 moves right by 10. An
                // item wider than the area gets both shifts, which cancel fully or in part.
                pos2.x += ((m_v4[0].x < m_target[0].x) ? m_target[0].x - m_v4[0].x : 0);                //　左
                pos2.x -= ((m_v4[2].x > m_target[2].x) ? m_v4[2].x - m_target[2].x : 0);                //	右

                // The same holds for y: a bottom edge below the area moves the item up, and a top
                // edge above the area moves it down.
                pos2.y += ((m_v4[0].y < m_target[0].y) ? m_target[0].y - m_v4[0].y : 0);                //                上
                pos2.y -= ((m_v4[2].y > m_target[2].y) ? m_v4[2].y - m_target[2].y : 0);                  //             下
            }

            this.transform.position = pos2;

            coreButtonEventData m_CoreButtonEventData =
                new coreButtonEventData(this.gameObject, null, eventData, -1);

            // Invoked for every drag event that passed the guards, with no drop object and index
            // -1.
            m_OnDrag.Invoke(m_CoreButtonEventData);

        }

        #region GetData


        /// <summary>
        /// GAmeObjectを探します。
        /// </summary>
        /// <param name="obj">GameObjectList</param>
        /// <param name="tar"></param>
        /// <returns></returns>
        [System.Obsolete]
        public static GameObject GetDropGameObject(List<GameObject> obj, GameObject tar)
        {
            // Returns the first list element equal to tar, or null when none matches.
            return obj.FirstOrDefault(a => a.Equals(tar));
        }
        [System.Obsolete]
        public static GameObject GetDropGameObject(GameObject[] obj, GameObject tar)
        {
            // Copies the array into a list and searches it like the list overload.
            return GetDropGameObject(new List<GameObject>(obj), tar);
        }
        /// <summary>
        /// GAmeObjectを探します。
        /// </summary>
        /// <param name="obj">GameObjectList</param>
        /// <param name="tar"></param>
        /// <returns></returns>
        [System.Obsolete]
        public static GameObject GetDropGameObject(GameObject obj, GameObject tar)
        {
            // Returns obj itself when it equals tar, otherwise null.
            return obj.Equals(tar) ? obj : null;
        }



        #endregion



        /// <summary>
        /// ドロップターゲットを指定する
        /// </summary>
        public void SetDropTarget(GameObject obj){
            // A null argument keeps the current drop area, but the return position is still
            // re-captured from the item's current anchored position.
            if (obj != null)
            {
                _DropTarget = obj;
            }
            m_startPos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        }

        /// <summary>
        /// 戻り先の親を指定する
        /// </summary>
        public void SetPrentTarget(Transform p)
        {

            // Sets the parent that ResetPosision moves the item back under.
            _ParentBack = p;

        }

        void Awake()
        {

            // Baseline for ResetPosision: the layout position and parent the item has when the
            // component wakes.
            m_startPos = gameObject.GetComponent<RectTransform>().anchoredPosition;
            _ParentBack = this.transform.parent;


        }

    }


    /// <summary>
    /// 拡張クラス。
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class coreDrugExpanderBase<T, X> : UIBehaviour, IEventSystemHandler,
         IBeginDragHandler, IDragHandler, IEndDragHandler
         where T : coreExpanderBase<X>
         where X : Selectable
    {

        //	ボタン
        [SerializeField]
        protected T m_ButtonTarget = null;
        public T ButtonTarget
        {
            get { return m_ButtonTarget; }
        }
        

        /// <summary>
        /// ボタンインデックス
        /// </summary>
        public int ButtonIndex;

        /// <summary>
        /// ドラッグインデックス
        /// </summary>
        [SerializeField]
        protected GameObject m_dragTarget = null;
        /// <summary>
        /// The object that is actually moved, which may differ from this component's own object;
        /// the drag handlers look up its RectTransform and CanvasGroup.
        /// </summary>
        public GameObject dragTarget
        {

            get { return m_dragTarget; }
            set { m_dragTarget = value; }

        }

        /// <summary>
        /// Anchored position of dragTarget when the drag began, restored in OnEndDrag when
        /// retrunPos is true.
        /// </summary>
        protected Vector2 m_startPos;
        protected Vector2 m_ancPos;
        /// <summary>
        /// Offset from dragTarget's world position to the press point, used in OnDrag as in
        /// coreDrugExpander.
        /// </summary>
        protected Vector2 m_pointer;              //	ポインタの位置

        /// <summary>
        /// ドラッグ処理の種類
        /// </summary>
        public enum LockType
        {
            none, vertical, horizontal
        }

        /// <summary>
        /// ドラッグ処理の種類
        /// </summary>
        [SerializeField]
        protected LockType m_dragLockType = LockType.none;

        /// <summary>
        /// ドラッグ処理の種類を取得・設定
        /// </summary>
        public LockType dragLockType
        {
            get { return m_dragLockType; }
            set { m_dragLockType = value; }
        }

        /// <summary>
        /// ドラッグ有効
        /// </summary>
        [SerializeField]
        protected bool m_enableDrag = false;

        /// <summary>
        /// ドラック&ドロップ開始
        /// </summary>
        [SerializeField]
        protected coreButtonEvent m_OnBeginDrag = new coreButtonEvent();
        /// <summary>
        /// ドラッグ中
        /// </summary>
        [SerializeField]
        protected coreButtonEvent m_OnDrag = new coreButtonEvent();
        /// <summary>
        /// ドロップ
        /// </summary>
        [SerializeField]
        protected coreButtonEvent m_OnEndDrag = new coreButtonEvent();


        /// <summary>
        /// ドラッグエリア
        /// </summary>
        public static string DrugPlane;
        // 元の親
        protected Transform m_DrugPlaneBack = null; 



        //	元位置に戻さない
        [SerializeField]
        private bool m_retrunPos = true;


        //	センター固定
        [SerializeField]
        private bool m_CenterPos = false;

        public void AddBeginDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnBeginDrag.AddListener(ev);

        }

        public void RemoveBeginDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnBeginDrag.RemoveListener(ev);

        }

        /// <summary>
        /// Replaces the event object, so listeners added to the previous one stop running; SetDrag
        /// and SetEndDrag behave the same way.
        /// </summary>
        public void SetBeginDrag(coreButtonEvent ev)
        {
            m_OnBeginDrag = ev;

        }


        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void AddDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrag.AddListener(ev);

        }

        public void RemoveDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnDrag.RemoveListener(ev);

        }

        public void SetDrag(coreButtonEvent ev)
        {
            m_OnDrag = ev;

        }

        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void AddEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnEndDrag.AddListener(ev);

        }

        /// <summary>
        /// ドラッグアイテムに処理を差し込む
        /// </summary>
        /// <param name="ev"></param>
        public void RemoveEndDrag(UnityAction<coreButtonEventData> ev)
        {

            m_OnEndDrag.RemoveListener(ev);

        }

        public void SetEndDrag(coreButtonEvent ev)
        {
            m_OnEndDrag = ev;

        }





        public bool enableDrag
        {
            get { return m_enableDrag; }
            set { m_enableDrag = value; }
        }

        public bool retrunPos
        {
            get { return m_retrunPos; }
            set { m_retrunPos = value; }
        }

        public bool centerPos
        {
            get { return m_CenterPos; }
            set { m_CenterPos = value; }
        }

        /// <summary>
        /// ドラッグ開始の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // m_ButtonTarget is a coreExpanderBase whose ButtonTarget is the Selectable checked
            // here. enableDrag starts false in this class, so dragging stays off until it is
            // turned on.
            if (!m_ButtonTarget.ButtonTarget.IsActive() ||
                !m_ButtonTarget.ButtonTarget.IsInteractable() ||
                !enableDrag)
            {
                return;
            }

            // An inactive dragTarget is not dragged.
            if (!m_dragTarget.activeSelf) {
            	return;
            }

            // The static selectTarget is shared beyond this instance. OnDrag moves and reports
            // only while it is set, and OnEndDrag reports it as the dragged object and then clears
            // it.
            coreExpanderEventBase.selectTarget = this.gameObject;

            //スタートポジションを格納
            m_startPos = m_dragTarget.GetComponent<RectTransform>().anchoredPosition;
            // Same offset as in coreDrugExpander, measured against dragTarget instead of this
            // object.
            m_pointer.x = eventData.pressPosition.x - m_dragTarget.transform.position.x;
            m_pointer.y = eventData.pressPosition.y - m_dragTarget.transform.position.y;

            //Drag中のレイキャストを無効にする
            m_dragTarget.GetComponent<CanvasGroup>().blocksRaycasts = false;

            Debug.Log("OnBeginDrag(" + m_dragTarget + ":" + m_pointer.x + "x" + m_pointer.y);

            //	ドラッグを格納
            RectTransform rt = m_dragTarget.GetComponent<RectTransform>();

            //親格納
            m_DrugPlaneBack = m_dragTarget.transform.parent;

            // DrugPlane is a static field of a generic class, so every instance with the same T
            // and X shares it. GameObject.Find only returns active objects. When one is found,
            // dragTarget moves under it; otherwise it stays in its parent with a high sibling
            // index.
            GameObject o = GameObject.Find(DrugPlane);

            if (o != null)
            {

                m_dragTarget.transform.SetParent(o.transform);

            }
            else
            {
                m_dragTarget.transform.SetSiblingIndex(99);
            }

            // The index is ButtonIndex, where coreDrugExpander passes -1.
            coreButtonEventData m_CoreButtonEventData =
new coreButtonEventData(this.gameObject, null, eventData, ButtonIndex);
            m_OnBeginDrag.Invoke(m_CoreButtonEventData);


        }

        /// <summary>
        /// ドラッグ終了時の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnEndDrag(PointerEventData eventData)
        {
            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // Here the expander's own IsActive is checked, not that of its ButtonTarget as in
            // OnBeginDrag. A live drag always ends.
            if (coreExpanderEventBase.selectTarget == null &&
                (!m_ButtonTarget.IsActive() ||
                !m_ButtonTarget.ButtonTarget.IsInteractable() ||
                !enableDrag))
            {
                return;
            }

            // The drop object is the raycast hit under the pointer. It is stored in the shared
            // selectTargetDrop before the listeners run.
            if (coreExpanderEventBase.selectTarget != null)
            {

                GameObject g = eventData.pointerCurrentRaycast.gameObject;
                Debug.Log("OnEndDrag= " + coreExpanderEventBase.selectTarget + ":" + eventData.position.x + "," + eventData.position.y + "->" + g);


                coreExpanderEventBase.selectTargetDrop = g;

                // Restores the parent saved at begin whenever a plane name is set. This includes
                // the case where Find returned nothing; then SetParent targets the parent the
                // object already has.
                if (!string.IsNullOrEmpty(DrugPlane))
                {
                    m_dragTarget.transform.SetParent(m_DrugPlaneBack);
                }

                coreButtonEventData m_CoreButtonEventData =
                    new coreButtonEventData(coreExpanderEventBase.selectTarget, coreExpanderEventBase.selectTargetDrop, eventData, ButtonIndex);
                // The dragged object in the event is the shared selectTarget, which need not be
                // this.gameObject.
                m_OnEndDrag.Invoke(m_CoreButtonEventData);

                if (m_retrunPos)
                {
                    // ドラッグ終了時、ドラッグアイテムの位置を元に戻す
                    m_dragTarget.GetComponent<RectTransform>().anchoredPosition = m_startPos;
                }
                else
                {
                    // ドラッグ終了時、ドラッグアイテムの位置を原点に置く
                    m_dragTarget.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                }

                // Clearing selectTarget ends the drag as far as OnDrag is concerned.
                coreExpanderEventBase.selectTarget = null;

            }

            // Restores raycasts on m_dragTarget's CanvasGroup, which OnBeginDrag disabled.
            m_dragTarget.GetComponent<CanvasGroup>().blocksRaycasts = true;
            // Runs even when no drag was active. Raycasts come back on, the EventSystem selection
            // is cleared, and any override sprite on the button's image is removed.
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
                m_ButtonTarget.ButtonTarget.image.overrideSprite = null;
            }

        }

        /// <summary>
        /// ドラッグ中の度に呼び出される
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public void OnDrag(PointerEventData eventData)
        {

            //  左ダブル対応
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (!m_ButtonTarget.IsActive() ||
                !m_ButtonTarget.ButtonTarget.IsInteractable() ||
                !enableDrag)
            {
                return;
            }

            // Moves only while a drag is marked in the shared selectTarget.
            if (coreExpanderEventBase.selectTarget != null)
            {

                float x = m_dragTarget.transform.position.x;
                float y = m_dragTarget.transform.position.y;

                // Lock types behave as in coreDrugExpander.OnDrag; a locked axis keeps
                // dragTarget's current coordinate.
                switch (dragLockType)
                {
                    case LockType.none:

                        if (m_CenterPos)
                        {
                            x = eventData.position.x;
                            y = eventData.position.y;
                        }
                        else
                        {
                            x = eventData.position.x - m_pointer.x;
                            y = eventData.position.y - m_pointer.y;
                        }

                        break;

                    case LockType.vertical:

                        if (m_CenterPos)
                        {
                            y = eventData.position.y;
                        }
                        else
                        {
                            y = eventData.position.y - m_pointer.y;
                        }

                        break;

                    case LockType.horizontal:

                        if (m_CenterPos)
                        {
                            x = eventData.position.x;
                        }
                        else
                        {
                            x = eventData.position.x - m_pointer.x;
                        }
                        break;

                    default:
                        break;

                }

                // Keeps the position within the screen size. Example: on a 1280 wide screen,
                // pointer at x=1300 places the item at 1280.
                if (x < 0) x = 0f;
                if (x > Screen.width) x = Screen.width;
                if (y < 0) y = 0f;
                if (y > Screen.height) y = Screen.height;

                //移動した対象の位置を反映させる
                Vector3 pos = new Vector3(x, y, m_dragTarget.transform.position.z);
                // z is taken from dragTarget, so only x and y change.
                m_dragTarget.transform.position = pos;

                // The object under the pointer, found because dragTarget's raycasts are off;
                // listeners receive it on each drag step.
                GameObject g = eventData.pointerCurrentRaycast.gameObject;

                coreButtonEventData m_CoreButtonEventData =
               new coreButtonEventData(this.gameObject, g, eventData, ButtonIndex);

                m_OnDrag.Invoke(m_CoreButtonEventData);

            }

        }

        #region GetData


        /// <summary>
        /// GAmeObjectを探します。
        /// </summary>
        /// <param name="obj">GameObjectList</param>
        /// <param name="tar"></param>
        /// <returns></returns>
        public static GameObject GetDropGameObject(List<GameObject> obj, GameObject tar)
        {
            return obj.FirstOrDefault(a => a.Equals(tar));
        }

        public static GameObject GetDropGameObject(GameObject[] obj, GameObject tar)
        {
            return GetDropGameObject(new List<GameObject>(obj), tar);
        }

        public static GameObject GetDropGameObject(GameObject obj, GameObject tar)
        {
            return obj.Equals(tar) ? obj : null;
        }

        /// <summary>
        /// Compares each candidate with ev.selectTargetDrop and returns the first match, or null.
        /// </summary>
        public static GameObject GetDropGameObject(List<GameObject> obj, coreButtonEventData ev)
        {
            return obj.FirstOrDefault(a => a.Equals(ev.selectTargetDrop));
        }

        /// <summary>
        /// Returns obj when it equals ev.selectTargetDrop, otherwise null.
        /// </summary>
        public static GameObject GetDropGameObject(GameObject obj, coreButtonEventData ev)
        {
            return obj.Equals(ev.selectTargetDrop) ? obj : null;
        }


        #endregion

    }

    
    /// <summary>
    /// ドラッグ対応
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class coreDrugUnitExpander : coreDrugExpander
    {

    }


}
