/*
 * Reuses AbilityBase's five stats as a separate type, adding no fields or behaviour.
 */
using System;

namespace DataSet
{
	/// <summary>
	/// 奇策支援部隊の補正値 (DivisionData.GetTrickAbility で作る)
	/// </summary>
	[Serializable]
	public class AbilityTrick : AbilityBase
	{
		public AbilityTrick() : base()
		{
		}
		/// <summary>
		/// Copies dat's five values, so later changes to dat leave this copy as it is.
		/// </summary>
		public AbilityTrick(AbilityBase dat) : base(dat)
		{
		}
	}
}
