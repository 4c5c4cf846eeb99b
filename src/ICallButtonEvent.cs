/// <summary>
/// A control that can be clicked from code (coreSelectedEventExpander clicks the item it moves to).
/// </summary>
public interface ICallButtonEvent
{
	void ExecuteClick();
}
