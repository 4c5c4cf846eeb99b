using UnityEngine;
using System;

namespace DataSet
{
	/// <summary>
	/// 能力値 (兵力・攻撃・防御・速度・知力)
	/// 感状(strength)と感状指数(strengthMagnitude)、基本能力(UnitDataSet.basic)に使う。
	/// </summary>
	[Serializable]
	public class AbilityBase : ICloneable
	{
		[SerializeField]
		private int _hp;
		[SerializeField]
		private int _pow;
		[SerializeField]
		private int _def;
		[SerializeField]
		private int _spd;
		[SerializeField]
		private int _wis;

		public AbilityBase()
		{
			_hp = 0;
			_pow = 0;
			_def = 0;
			_spd = 0;
			_wis = 0;
		}
		public AbilityBase(AbilityBase dat)
		{
			Set(dat);
		}

		public int hp { get { return _hp; } set { _hp = value; } }
		public int pow { get { return _pow; } set { _pow = value; } }
		public int def { get { return _def; } set { _def = value; } }
		public int spd { get { return _spd; } set { _spd = value; } }
		public int wis { get { return _wis; } set { _wis = value; } }

		public void Set(AbilityBase dat)
		{
			_hp = dat.hp;
			_pow = dat.pow;
			_def = dat.def;
			_spd = dat.spd;
			_wis = dat.wis;
		}
		/// <summary>
		/// One value sets all five entries (a magnitude of 100 for every stat); otherwise the
		/// values are read in the order hp, pow, def, spd, wis and missing ones stay as they are.
		/// </summary>
		public void Set(params int[] v)
		{
			if (v.Length == 1)
			{
				_hp = _pow = _def = _spd = _wis = v[0];
				return;
			}
			if (v.Length > 0) _hp = v[0];
			if (v.Length > 1) _pow = v[1];
			if (v.Length > 2) _def = v[2];
			if (v.Length > 3) _spd = v[3];
			if (v.Length > 4) _wis = v[4];
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
