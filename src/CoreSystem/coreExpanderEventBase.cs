using UnityEngine;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Base of the core expanders: a UI component that carries a button index, and the targets
	/// shared by all of them (the live drag and its drop, and the last selected control, which
	/// CoreModalControl returns the focus to).
	/// </summary>
	public class coreExpanderEventBase : UIBehaviour
	{
		public static GameObject selectTarget;
		public static GameObject selectTargetDrop;
		public static GameObject backupSelectTarget;

		/// <summary>
		/// Index passed with every event, so one handler can tell the controls apart.
		/// </summary>
		public int buttonIndex = 0;
	}
}
