using UnityEngine;
using UnityEngine.UI;


namespace CoreSystem
{
	/// <summary>
	/// Core scrollbar expander.
	/// </summary>
	[RequireComponent(typeof(Scrollbar))]
	[AddComponentMenu("Core/Expander/coreScrollbarExpander")]
	[DisallowMultipleComponent]
	public class coreScrollbarExpander : coreExpanderBase<Scrollbar>{


	
	}

}
