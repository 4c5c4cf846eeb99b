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
        internal bool m_SelectionGuard;
        GameObject m_PointerOver;   // where the last click left the pointer

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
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
            ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, pointer, (h, e) => h.OnDeselect(e));
            m_CurrentSelected = selected;
            ExecuteEvents.Execute<ISelectHandler>(m_CurrentSelected, pointer, (h, e) => h.OnSelect(e));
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
            if (line.StartsWith("type ", System.StringComparison.Ordinal))
            {
                UI.InputField field = m_CurrentSelected != null ? m_CurrentSelected.GetComponent<UI.InputField>() : null;
                if (field != null && field.IsInteractable()) field.Type(line.Substring("type ".Length));
                return;
            }
            // "option N": the mouse picks item N of the selected Dropdown's list
            if (line.StartsWith("option ", System.StringComparison.Ordinal))
            {
                UI.Dropdown dropdown = m_CurrentSelected != null ? m_CurrentSelected.GetComponent<UI.Dropdown>() : null;
                int item;
                if (dropdown != null && int.TryParse(line.Substring("option ".Length), out item)) dropdown.value = item;
                return;
            }
            if (!m_sendNavigationEvents) return;
            switch (line)
            {
                case "Submit":
                    ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.submitHandler);
                    break;
                case "Up": Move(line); break;
                case "Down": Move(line); break;
                case "Left": Move(line); break;
                case "Right": Move(line); break;
            }
        }

        void Move(string dir)
        {
            UI.Selectable s = m_CurrentSelected == null ? null : m_CurrentSelected.GetComponent<UI.Selectable>();
            if (s != null && s.IsActive()) s.OnMove(dir);
        }

        // A press and release over the active object of that name, as the mouse would make them:
        // enter (and exit from the object it was over), the press selects or clears the selection:
        // it goes to the first Selectable up the hierarchy, then the click if that object (or none)
        // is the first to handle it.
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

            UI.Selectable pressed = go.GetComponentInParent<UI.Selectable>();
            if (pressed != null && pressed.IsInteractable())
                SetSelectedGameObject(pressed.gameObject, data);

            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (clickHandler != null && (pressed == null || pressed.gameObject == clickHandler))
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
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
                    ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, data, (h, e) => h.OnPointerExit(data));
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
