using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Core expander of a Button.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Button))]
	[AddComponentMenu("Core/Expander/coreButtonExpander")]
	public class coreButtonExpander : coreExpanderBase<Button>
	{
		/// <summary>
		/// Data the button carries for a drag (a unit icon's unit).
		/// </summary>
		[System.NonSerialized]
		public object DragData;

		/// <summary>
		/// Tints the button's image, e.g. grey for a button that cannot be used.
		/// </summary>
		public void SetBaseColor(Color c)
		{
			if (ButtonTarget != null && ButtonTarget.image != null)
			{
				ButtonTarget.image.color = c;
			}
		}
	}
}
