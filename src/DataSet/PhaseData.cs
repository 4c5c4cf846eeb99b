/*
 * Serializable holder of three phase counters, basic, add and now, all starting at zero. None of
 * its getters clamp, so any int, negatives included, is kept as set. Set and the copy constructor
 * copy all three values.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class PhaseData : ICloneable {

		[SerializeField]
		private int    _basic;
		[SerializeField]
		private int    _add;
		[SerializeField]
		private int    _now;

		//--------------------
		
		public PhaseData() {

			_basic	= 0;
			_add	= 0;
			_now	= 0;

		}
		public PhaseData( PhaseData dat ) {

			Set( dat );

		}

		//--フェーズに関わるデータ

		public int	   	basic{
			set{
				_basic	= value;
			}
			get{ return _basic; }
		}
		public int	   	add{
			set{
				_add	= value;
			}
			get{ return _add; }
		}
		public int	   	now{
			set{
				_now	= value;
			}
			get{ return _now; }
		}

		//--------------------

		public void Set( PhaseData dat ){

			_basic	= dat.basic;
			_add	= dat.add;
			_now	= dat.now;

		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}
	}


}
