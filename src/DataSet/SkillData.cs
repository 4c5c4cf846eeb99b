/*
 * Serializable skill entry: an ID, a name, a power and a value. Init resets all four fields. Power
 * is tied to identity: it reads as NONPOW whenever both id and name equal HDDataSetDef.NULL, and
 * is clamped otherwise.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class SkillData : ICloneable {

		[SerializeField]
		private string        _id;
		[SerializeField]
		private string        _name;
		[SerializeField]
		private int           _power;
		[SerializeField]
		private int		      _value;

		public SkillData() {
		
			Init ();
		
		}
		public SkillData( SkillData dat ) {
		
			Set( dat );
				
		}

		public string	   id{
			set{
				_id	= value;
			}
			get{ return	_id  = _id == null ? HDDataSetDef.NULL : _id; }
		}
		public string	   name{
			set{
				_name	= value;
			}
			get{ return	_name  = _name == null ? HDDataSetDef.NULL : _name; }
		}
		public int	   	power{
			set{
				_power	= value;
			}
			// In the empty case, NONPOW is stored back into the field. For example, if power is
			// set to 5, read while id and name are empty, and id is set afterwards, later reads
			// clamp NONPOW rather than 5.
			get{ return _power = id != HDDataSetDef.NULL || name != HDDataSetDef.NULL ?
                                 Math.Min( HDDataSetDef.MAXSKILLDATAPOW , Math.Max( HDDataSetDef.MINSKILLDATAPOW , _power ) ) : 
				 	             HDDataSetDef.NONPOW; 
			}
		}
		public int	   	value{
			set{
				_value	= value;
			}
			get{ return _value = Math.Min( HDDataSetDef.MAXSKILLDATAVALUE , Math.Max( HDDataSetDef.MINSKILLDATAVALUE , _value ) ); }
		}

		//--------------------

		public void Init(){
		
			_id		= HDDataSetDef.NULL;
			_name	= HDDataSetDef.NULL;
			_power	= HDDataSetDef.NONPOW;
			_value	= HDDataSetDef.NONSKILLDATARELEASE;
		
		}
		public void Set( SkillData dat ){

			_id		= dat.id;
			_name	= dat.name;
			_power	= dat.power;
			_value	= dat.value;
		
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}

}
