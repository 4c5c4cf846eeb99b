using UnityEngine;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Key hook of a list row: Submit on it sends the submit event, and the HomeMode button while
	/// it is the selected object (and input is not locked) the home event, with the row's index.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("Core/Expander/coreKeyExpander")]
	public class coreKeyExpander : MonoBehaviour, ISubmitHandler
	{
		[SerializeField]
		private coreButtonEvent m_OnSubmit = new coreButtonEvent();
		[SerializeField]
		private coreButtonEvent m_OnHome = new coreButtonEvent();

		public void SetOnSubmit(coreButtonEvent ev)
		{
			m_OnSubmit = ev;
		}

		public void ResetOnSubmit()
		{
			m_OnSubmit = new coreButtonEvent();
		}

		public void SetOnHome(coreButtonEvent ev)
		{
			m_OnHome = ev;
		}

		public void OnSubmit(BaseEventData eventData)
		{
			m_OnSubmit.Invoke(GetEventData());
		}

		void Update()
		{
			EventSystem es = EventSystem.current;
			if (es == null || !es.sendNavigationEvents || es.currentSelectedGameObject != gameObject)
			{
				return;
			}
			if (Input.GetButtonDown("HomeMode"))
			{
				m_OnHome.Invoke(GetEventData());
			}
		}

		coreButtonEventData GetEventData()
		{
			coreExpanderEventBase e = GetComponent<coreExpanderEventBase>();
			return new coreButtonEventData(gameObject, (e != null) ? e.buttonIndex : -1);
		}
	}
}
