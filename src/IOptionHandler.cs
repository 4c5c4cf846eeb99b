/// <summary>
/// An option panel: its selectors report each change by the control's name and value.
/// </summary>
public interface IOptionHandler
{
	void OnSetParam(string s, float b);
}
