using UnityEngine;

/// <summary>
/// A SideSelectorButton of an option panel: a change is also reported to the panel
/// (IOptionHandler.OnSetParam with the object's name); OptionControl steps it with Left/Right.
/// </summary>
public class SideSelector : SideSelectorButton
{
	protected override void OnChange()
	{
		base.OnChange();
		IOptionHandler h = GetComponentInParent<IOptionHandler>();
		if (h != null)
		{
			h.OnSetParam(gameObject.name, select);
		}
	}
}
