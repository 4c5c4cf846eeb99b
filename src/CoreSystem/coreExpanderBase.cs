using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Expands a Selectable T on the same object with coreButtonEvents: click (left click, or
	/// Submit, which also sends submit), select, pointer enter and exit. enabledEvent switches all
	/// of them off, enableClick and the enter/exit switches their own; clicks also need the target
	/// to be active and interactable. Selecting the control makes it the backup selection that
	/// CoreModalControl restores the focus to.
	/// </summary>
	public class coreExpanderBase<T> : coreExpanderEventBase, ICallButtonEvent,
		IPointerClickHandler, ISubmitHandler, ISelectHandler, IPointerEnterHandler, IPointerExitHandler
		where T : Selectable
	{
		[SerializeField, SetComponent("this")]
		protected T m_ButtonTarget = null;
		public T ButtonTarget
		{
			get
			{
				if (m_ButtonTarget == null) m_ButtonTarget = GetComponent<T>();
				return m_ButtonTarget;
			}
		}

		[SerializeField]
		protected bool m_enabledEvent = true;
		[SerializeField]
		protected bool m_enableClick = true;
		[SerializeField]
		protected bool m_enableEnter = true;
		[SerializeField]
		protected bool m_enableExit = true;

		[SerializeField]
		protected coreButtonEvent m_OnClick = new coreButtonEvent();
		[SerializeField]
		protected coreButtonEvent m_OnSubmit = new coreButtonEvent();
		[SerializeField]
		protected coreButtonEvent m_OnSelect = new coreButtonEvent();
		[SerializeField]
		protected coreButtonEvent m_OnEnter = new coreButtonEvent();
		[SerializeField]
		protected coreButtonEvent m_OnExit = new coreButtonEvent();

		public bool enabledEvent
		{
			get { return m_enabledEvent; }
			set { m_enabledEvent = value; }
		}

		public bool enableClick
		{
			get { return m_enableClick; }
			set { m_enableClick = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			// The target is taken before any Start, which subclasses may override.
			if (m_ButtonTarget == null) m_ButtonTarget = GetComponent<T>();
		}

		protected override void Start()
		{
			base.Start();
			ResetControlComponents();
		}

		/// <summary>
		/// Resets the switches for this kind of control; sliders turn click, enter and exit off.
		/// </summary>
		public virtual void ResetControlComponents()
		{
		}

		/// <summary>
		/// Replaces the click event (handlers shared by a list's rows); ResetClick leaves none.
		/// </summary>
		public void SetClick(coreButtonEvent ev)
		{
			m_OnClick = ev;
		}

		public void ResetClick()
		{
			m_OnClick = new coreButtonEvent();
		}

		public void SetOnSubmit(coreButtonEvent ev)
		{
			m_OnSubmit = ev;
		}

		protected coreButtonEventData GetEventData(PointerEventData eventData)
		{
			return new coreButtonEventData(gameObject, null, eventData, buttonIndex);
		}

		bool CanClick
		{
			get
			{
				return m_enabledEvent && m_enableClick && IsActive() &&
					ButtonTarget != null && ButtonTarget.IsInteractable();
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!CanClick) return;
			m_OnClick.Invoke(GetEventData(eventData));
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!CanClick) return;
			m_OnClick.Invoke(GetEventData(null));
			m_OnSubmit.Invoke(GetEventData(null));
		}

		/// <summary>
		/// Clicks from code (coreSelectedEventExpander moving left or right).
		/// </summary>
		public void ExecuteClick()
		{
			if (!CanClick) return;
			m_OnClick.Invoke(GetEventData(null));
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			backupSelectTarget = gameObject;
			if (!m_enabledEvent) return;
			m_OnSelect.Invoke(GetEventData(eventData as PointerEventData));
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			if (!m_enabledEvent || !m_enableEnter) return;
			m_OnEnter.Invoke(GetEventData(eventData));
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			if (!m_enabledEvent || !m_enableExit) return;
			m_OnExit.Invoke(GetEventData(eventData));
		}
	}
}
