// Stands in for Unity's UI (UnityEngine.UI.Toggle and ToggleGroup): isOn flips on a left click or
// Submit; onValueChanged fires when it is set; a group keeps one of its toggles on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        // In an active group that does not allow all off, the last toggle on stays on; turning one
        // on turns the others of its group off. onValueChanged fires with the resulting value.
        void Set(bool value)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsActive() && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.m_AllowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] internal bool m_AllowSwitchOff;
        // the active toggles that named this group, as they register themselves
        [NonSerialized] List<Toggle> m_Toggles = new List<Toggle>();

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
            base.OnEnable();
        }

        // a copy made by Instantiate may carry the original's list: only toggles naming this group count
        List<Toggle> Members()
        {
            if (m_Toggles == null) m_Toggles = new List<Toggle>();
            m_Toggles.RemoveAll(t => t == null || t.group != this);
            return m_Toggles;
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!Members().Contains(toggle)) m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            Members().Remove(toggle);
        }

        // every other toggle of the group goes off
        internal void NotifyToggleOn(Toggle toggle)
        {
            RegisterToggle(toggle);
            foreach (Toggle t in Members().ToArray())
            {
                if (t == toggle) continue;
                t.isOn = false;
            }
        }

        internal bool AnyTogglesOn()
        {
            return Members().Find(t => t.isOn) != null;
        }

        // all off, even where the group would keep one on
        public void SetAllTogglesOff()
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in Members().ToArray()) t.isOn = false;
            m_AllowSwitchOff = oldAllowSwitchOff;
        }

        // one on unless all off is allowed, and never more than one
        void EnsureValidState()
        {
            List<Toggle> toggles = Members();
            if (!m_AllowSwitchOff && !AnyTogglesOn() && toggles.Count != 0)
            {
                toggles[0].isOn = true;
                NotifyToggleOn(toggles[0]);
            }
            Toggle first = toggles.Find(t => t.isOn);
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != first && t.isOn) t.isOn = false;
            }
        }
    }
}
