// Stands in for Unity's UI (UnityEngine.UI.Selectable and Navigation): what can be selected,
// whether it is interactable, and where the four directions lead from it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // the explicit neighbours for Up / Down / Left / Right
    [Serializable]
    public struct Navigation
    {
        [SerializeField] Selectable m_SelectOnUp;
        [SerializeField] Selectable m_SelectOnDown;
        [SerializeField] Selectable m_SelectOnLeft;
        [SerializeField] Selectable m_SelectOnRight;

        public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }
        public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }
        public Selectable selectOnLeft { get { return m_SelectOnLeft; } set { m_SelectOnLeft = value; } }
        public Selectable selectOnRight { get { return m_SelectOnRight; } set { m_SelectOnRight = value; } }
    }

    public class Selectable : UIBehaviour, ISelectHandler
    {
        [SerializeField] Navigation m_Navigation;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        // turning it off while selected clears the selection, as in Unity
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
        }

        // without a target graphic the Graphic on the same object is taken
        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        // its own flag, and no enclosing CanvasGroup with interactable off
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                }
            }
            return true;
        }

        static Selectable Next(Selectable s, string dir)
        {
            switch (dir)
            {
                case "Up": return s.m_Navigation.selectOnUp;
                case "Down": return s.m_Navigation.selectOnDown;
                case "Left": return s.m_Navigation.selectOnLeft;
                case "Right": return s.m_Navigation.selectOnRight;
            }
            return null;
        }

        // Moves the selection to the neighbour in that direction (an input line: Up, Down, Left,
        // Right). A neighbour that is inactive or not interactable is passed over to its own
        // neighbour in the same direction; with none left the selection stays.
        internal virtual void OnMove(string dir)
        {
            var seen = new HashSet<Selectable> { this };
            Selectable sel = Next(this, dir);
            while (sel != null && !(sel.IsActive() && sel.IsInteractable()))
            {
                if (!seen.Add(sel)) return;
                sel = Next(sel, dir);
            }
            if (sel != null && seen.Add(sel)) EventSystem.current.SetSelectedGameObject(sel.gameObject);
        }

        // In Unity this only changes the drawn state (selected).
        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.m_SelectionGuard) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
