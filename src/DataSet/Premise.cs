/*
 * Serializable pairing of a unit ID with a level, starting at the NULL ID and MINLEVEL. The id
 * getter replaces null with HDDataSetDef.NULL, and the level getter clamps to [MINLEVEL,
 * MAXLEVEL]. Each getter saves its result back to the field, and Set copies through these getters.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class Premise : ICloneable {

		[SerializeField]
		private string _id;
		[SerializeField]
		private int    _level;

		//--------------------
		
		public Premise() {

			_id		= HDDataSetDef.NULL;	
			_level	= HDDataSetDef.MINLEVEL;
		
		}
		public Premise( Premise dat ) {
		
			Set( dat );	
		
		}

		//--ユニットＩＤ

		public string	   id{
			set{
				_id	= value;
			}
			get{ return	_id  = _id == null ? HDDataSetDef.NULL : _id; }
		}

		//--レベル

		public int	   	level{
			set{
				_level	= value;
			}
			get{ return _level = Math.Min( HDDataSetDef.MAXLEVEL , Math.Max( HDDataSetDef.MINLEVEL , _level ) ); }
		}

		//--------------------

		public void Set( Premise dat ){
		
			_id		= dat.id;
			_level	= dat.level;
		
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}
	}

}
