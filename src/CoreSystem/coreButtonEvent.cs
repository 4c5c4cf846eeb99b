using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// What a core expander reports: the object the event happened on, the object it was dropped
	/// on (drag and drop), the pointer data if a pointer caused it, and the sender's button index.
	/// </summary>
	public class coreButtonEventData
	{
		public GameObject selectTarget;
		public GameObject selectTargetDrop;
		public PointerEventData eventData;
		public int buttonIndex;

		public coreButtonEventData()
		{
			buttonIndex = -1;
		}

		public coreButtonEventData(GameObject target, int index)
			: this(target, null, null, index)
		{
		}

		public coreButtonEventData(GameObject target, GameObject drop, PointerEventData data, int index)
		{
			selectTarget = target;
			selectTargetDrop = drop;
			eventData = data;
			buttonIndex = index;
		}
	}

	/// <summary>
	/// Event of the core expanders; handlers take a coreButtonEventData.
	/// </summary>
	[Serializable]
	public class coreButtonEvent : UnityEvent<coreButtonEventData>
	{
	}
}
