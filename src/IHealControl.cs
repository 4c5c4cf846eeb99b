/// <summary>
/// Something that can be treated (a unit, or all divisions): the cost of healing at a rate and the
/// heal itself; the "2" forms leave out units on standby where that applies.
/// </summary>
public interface IHealControl
{
	int GetHealthCost(float per);
	int GetHealthCost2(float per);
	void Heal(float per);
	void Heal2(float per);
}
