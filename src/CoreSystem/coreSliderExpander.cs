/*
 * Slider variant of coreExpanderBase that turns off the inherited click, enter and exit flags when
 * its controls are reset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Core slider expander.
	/// </summary>
	[AddComponentMenu("Core/Expander/coreSliderExpander")]
	[RequireComponent(typeof(Slider))]
	[DisallowMultipleComponent]
	public class coreSliderExpander : coreExpanderBase<Slider>{

		override public void ResetControlComponents(){
			m_enableClick=false;
			m_enableEnter=false;
			m_enableExit=false;
		}	
	}
}
