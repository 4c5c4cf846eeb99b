using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Core toggle drug expander.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(coreToggleExpander))]
	[RequireComponent(typeof(CanvasGroup))]
	[AddComponentMenu("Core/Expander/coreToggleDrugExpander")]
	public class coreToggleDrugExpander : coreDrugExpanderBase<coreToggleExpander,Toggle>,  IBeginDragHandler, IDragHandler,IEndDragHandler {

	}
}
