/// <summary>
/// Which title slots a badge acts on, as the mode that UnitData.SetDelSkillTitleAll takes.
/// </summary>
public class TitleBadge
{
	public static class PosType
	{
		/// <summary>Both slots: the mode that takes a slot's title skills off (1).</summary>
		public const int Both = 1;
	}
}
