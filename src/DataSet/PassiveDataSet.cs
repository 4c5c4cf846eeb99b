/*
 * Serializable record for one passive entry: an index, an ID, a name, a type, a limit and a
 * comment. Values are stored as given and normalized on read, where each getter clamps or replaces
 * null and saves the result. Set copies another instance through those getters.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class PassiveDataSet : ICloneable {

		[SerializeField]
		private int _index;
		[SerializeField]
		private string _id;
		[SerializeField]
		private string _name;
		[SerializeField]
		private int _type;
		[SerializeField]
		private int _limit;
		[SerializeField]
		private string _comment;

		//--------------------

		public PassiveDataSet() {

			_index	= HDDataSetDef.NONINDEX;
			_id		= HDDataSetDef.NULL;
			_name	= HDDataSetDef.NULL;

			// Type starts at the upper end of its range; the getter keeps it within
			// [MINPASSIVEDATASETTYPE, MAXPASSIVEDATASETTYPE].
			_type	= HDDataSetDef.MAXPASSIVEDATASETTYPE;
			_limit	= HDDataSetDef.MINITEMDATASETLIMIT;

			_comment	= HDDataSetDef.NULL;

		}
		public PassiveDataSet( PassiveDataSet dat ) {
		
			Set( dat );
		
		}

		public int	   	index{
			set{
				_index	= value;
			}
			// Any index below NONINDEX reads as NONINDEX, and any index above MAXINDEX reads as
			// MAXINDEX.
			get{ return _index = Math.Min( HDDataSetDef.MAXINDEX , Math.Max( HDDataSetDef.NONINDEX , _index ) ); }
		}

		public string	id{
			set{
				_id	= value;
			}
			get{ return	_id  = _id == null ? HDDataSetDef.NULL : _id; }
		}
		public string	name{
			set{
				_name	= value;
			}
			get{ return	_name  = _name == null ? HDDataSetDef.NULL : _name; }
		}

		public int	   	type{
			set{
				_type	= value;
			}
			get{ return _type = Math.Min( HDDataSetDef.MAXPASSIVEDATASETTYPE , Math.Max( HDDataSetDef.MINPASSIVEDATASETTYPE , _type ) ); }
		}

		public int	   	limit{
			set{
				_limit	= value;
			}
			// limit borrows the item data set bounds, MINITEMDATASETLIMIT through
			// MAXITEMDATASETLIMIT.
			get{ return _limit = Math.Min( HDDataSetDef.MAXITEMDATASETLIMIT , Math.Max( HDDataSetDef.MINITEMDATASETLIMIT , _limit ) ); }
		}

		public string	comment{
			set{
				_comment	= value;
			}
			get{ return	_comment  = _comment == null ? HDDataSetDef.NULL : _comment; }
		}

		//--------------------

		public void Set( PassiveDataSet dat ){

			_index	= dat.index;
			_id		= dat.id;
			_name	= dat.name;

			_type	= dat.type;
			_limit	= dat.limit;

			_comment	= dat.comment;
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}


}
