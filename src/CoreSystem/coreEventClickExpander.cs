/*
 * Raises a serialized coreButtonEvent whenever its GameObject receives a pointer click from the
 * EventSystem. The event carries this object, no drop object, the click data and buttonIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{

    /// <summary>
    /// クリック用。
    /// OnPointerClickEvent を受け継ぐ
    /// 
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("Core/Expander/coreEventClickExpander")]
    public class coreEventClickExpander : MonoBehaviour, 
        IPointerClickHandler {

        /// <summary>
        /// ボタンインデックス
        /// </summary>
        public int buttonIndex = 0;

        /// <summary>
        /// クリック用
        /// </summary>
        [SerializeField]
        private coreButtonEvent m_OnClick;


        private void Update()
        {

        }

        /// <summary>
        /// クリック時の処理を呼び出す
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {  
            // Any pointer button triggers it, since eventData.button is not checked; buttonIndex
            // tells listeners shared by several instances which one was clicked.
            m_OnClick.Invoke(
                new coreButtonEventData(this.gameObject, null, eventData, buttonIndex));
            

        }

    }

}
