// Stands in for Unity's UI event system (UnityEngine.EventSystems.EventSystem together with its
// standalone input module): the selected object, and the input device's lines turned into UI events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        // the first enabled event system
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        [SerializeField] bool m_sendNavigationEvents = true;

        // Submit and the four directions go to the selection only while this is on; clicks always go
        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        GameObject m_PointerOver;   // where the last click left the pointer

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // OnDeselect to every handler of the old selection, then OnSelect to the new one
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        // the input module lets go of the pointer and the selection
        protected override void OnDisable()
        {
            var data = new PointerEventData(this);
            SetPointerOver(data, null);
            SetSelectedGameObject(null, data);
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            string line = EngineHost.CurrentInput;
            if (line == null) return;

            if (line.StartsWith("click ", System.StringComparison.Ordinal))
            {
                Click(line.Substring("click ".Length).Trim());
                return;
            }
            // "option N": the mouse picks item N of the selected Dropdown's list
            UI.Dropdown dropdown = m_CurrentSelected != null ? m_CurrentSelected.GetComponent<UI.Dropdown>() : null;
            int item;
            if (dropdown != null && line.StartsWith("option ", System.StringComparison.Ordinal) && int.TryParse(line.Substring("option ".Length), out item))
            {
                dropdown.value = item;
                return;
            }
            if (!m_sendNavigationEvents) return;
            switch (line)
            {
                case "Submit":
                    ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.submitHandler);
                    break;
                case "Up": Move(MoveDirection.Up); break;
                case "Down": Move(MoveDirection.Down); break;
                case "Left": Move(MoveDirection.Left); break;
                case "Right": Move(MoveDirection.Right); break;
            }
        }

        void Move(MoveDirection dir)
        {
            var data = new AxisEventData(this);
            data.moveDir = dir;
            ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.moveHandler);
        }

        // A press and release over the active object of that name, as the mouse would make them:
        // enter (and exit from the object it was over), the press selects or clears the selection,
        // down goes up the hierarchy to its first handler, then the click if the same object
        // handles it.
        void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null || !RaycastReaches(go)) return;

            var data = new PointerEventData(this);
            data.button = PointerEventData.InputButton.Left;
            Vector3 p = go.transform.position;
            data.position = new Vector2(p.x, p.y);
            data.pressPosition = data.position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };

            SetPointerOver(data, go);

            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(go);
            if (selectHandler != m_CurrentSelected)
                SetSelectedGameObject(null, data);

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);

            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (pressed != null && pressed == clickHandler)
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
        }

        // A CanvasGroup that does not block raycasts lets the pointer through, and the nearest
        // GraphicRaycaster above the object must be enabled.
        static bool RaycastReaches(GameObject go)
        {
            bool raycasterSeen = false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.blocksRaycasts) return false;
                }
                if (!raycasterSeen)
                {
                    UI.GraphicRaycaster r = t.GetComponent<UI.GraphicRaycaster>();
                    if (r != null)
                    {
                        raycasterSeen = true;
                        if (!r.enabled) return false;
                    }
                }
            }
            return true;
        }

        // exit to the old object and its parents, enter to the new one and its parents, up to the
        // parent they share
        void SetPointerOver(PointerEventData data, GameObject target)
        {
            GameObject old = m_PointerOver;
            if (old == target && target != null) return;
            Transform common = CommonRoot(old, target);
            if (old != null)
            {
                for (Transform t = old.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            m_PointerOver = target;
            if (target != null)
            {
                for (Transform t = target.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
            {
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                {
                    if (ta == tb) return ta;
                }
            }
            return null;
        }
    }
}
