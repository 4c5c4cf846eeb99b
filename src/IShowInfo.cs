/// <summary>
/// An info panel that shows the data given to it (a unit, an item, ...), or redraws what it shows.
/// </summary>
public interface IShowInfo
{
	void InfomationDrawData(object u);
	void InfomationDrawData();
}
