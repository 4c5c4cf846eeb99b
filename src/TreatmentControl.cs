/// <summary>
/// The treatment rate the screens price healing at: the share of each unit's lost HP that a
/// treatment restores (1 = all of it), passed to GetHealthCost.
/// </summary>
public class TreatmentControl
{
	public static float HealthPer = 1.0f;
}
