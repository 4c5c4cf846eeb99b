/*
 * Serializable registration record: an index, a unique string and a list of DiviData entries sized
 * by REGISTRATIONDATA_DIVS. Set and Clone both give the target its own list, holding a Clone of
 * each source entry. Adding, removing or replacing entries on one record therefore leaves the
 * other record's list unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet
{
    [Serializable]
	public class RegistrationData : ICloneable {

		[SerializeField]
		private int 		_index;
		[SerializeField]
		private string 		_unique;
		[SerializeField]
		private List<DiviData> _divs;

		public RegistrationData() {
		
			_index	= HDDataSetDef.NONINDEX;			
			_unique	= HDDataSetDef.NULL;			
			_divs	= HDDataSetDef.SetInitialize<DiviData>(HDDataSetDef.REGISTRATIONDATA_DIVS);

		}
		public RegistrationData( RegistrationData dat ) {

			Set( dat );			

		}

		public int	   	index{
			set{
				_index	= value;
			}
			get{ return	_index = Math.Min( HDDataSetDef.MAXINDEX , Math.Max( HDDataSetDef.NONINDEX , _index ) ); }
		}

		public string	   unique{
			set{
				_unique	= value;
			}
			get{ return	_unique  = _unique == null ? HDDataSetDef.NULL : _unique; }
		}

		public List<DiviData>  divs{
			set{
				_divs	= value;
			}
			get{ return _divs = _divs == null ? HDDataSetDef.SetInitialize<DiviData>(HDDataSetDef.REGISTRATIONDATA_DIVS) : _divs; }
		}

		//--------------------

		public void Set( RegistrationData dat ){
		
			_index	= dat.index;	
			_unique	= dat.unique;			

			//分割して代入

			_divs = new List<DiviData>();
			// Iterates the source's field directly and bypasses the divs getter with its null
			// replacement.
			foreach( DiviData datdiv in dat._divs ){
				_divs.Add( (DiviData)datdiv.Clone() );
			}

		
		}
		
		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){

			// MemberwiseClone copies index and unique; the list reference it copies is replaced
			// just below.
			RegistrationData rs	= (RegistrationData)this.MemberwiseClone ();

			//分割して代入

			rs._divs = new List<DiviData>();
			foreach( DiviData datdiv in _divs ){
				rs._divs.Add( (DiviData)datdiv.Clone() );
			}

			return rs;
        }

	}

}
