/*
 * Holds a unit's current five stats, either blank or copied from an AbilityBase.
 */
using System;

namespace DataSet
{
	/// <summary>
	/// ユニットの現在ステータス (UnitData.status)
	/// 基本能力(AbilityBase)から作り、スキル計算で書き換えられる。
	/// </summary>
	[Serializable]
	public class AbilityData : AbilityBase
	{
		public AbilityData() : base()
		{
		}
		public AbilityData(AbilityBase dat) : base(dat)
		{
		}
	}
}
