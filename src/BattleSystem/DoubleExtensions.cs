using System;

namespace BattleSystem
{
	/// <summary>
	/// Numeric helpers the battle calculation calls on double values.
	/// </summary>
	public static class DoubleExtensions
	{
		/// <summary>
		/// Square root of the value (NaN for a negative value).
		/// </summary>
		public static double Sqrt(this double value)
		{
			return Math.Sqrt(value);
		}
	}
}
