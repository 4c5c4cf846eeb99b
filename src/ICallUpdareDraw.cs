/// <summary>
/// A part of a screen that redraws itself from the game data; ControlBase collects these from its
/// children and calls them all (CoreModalControl.CallUpdateDrawEvent).
/// </summary>
public interface ICallUpdareDraw
{
	void OnCallUpdareDraw();
}
