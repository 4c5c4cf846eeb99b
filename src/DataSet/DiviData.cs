/*
 * Holds one serializable unit entry: handicap, battle and winner counts, a force cap, edit and
 * share flags, a unit ID, a name, a level and two item slots. Setters store values unchecked. Most
 * getters clamp the field or replace a null, then write the result back, so a read also normalizes
 * the stored data. Set copies another instance through those getters, and the copy constructor
 * relies on it.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class DiviData : ICloneable {

		[SerializeField]
		private int     _handicap;
		[SerializeField]
		private int		_battles;
		[SerializeField]
		private int		_winners;
		[SerializeField]
		private int		_forcemax;
		[SerializeField]
		private bool	_edit;
		[SerializeField]
		private bool	_share;
		[SerializeField]
		private string	_id;
		[SerializeField]
		private string	_name;
		[SerializeField]
		private int		_level;
		[SerializeField]
		private System.Collections.Generic.List<int>	_items;

		//--------------------

		public DiviData() {

			_handicap	= HDDataSetDef.NONE;
			_battles	= HDDataSetDef.MINBATTLES;
			_winners	= HDDataSetDef.MINWINNER;
			_forcemax	= HDDataSetDef.MINFORCEMAX;
			_edit		= false;
			_share		= false;
			_id			= HDDataSetDef.NULL;
			_name		= HDDataSetDef.NULL;
			_level		= HDDataSetDef.MINLEVEL;
			// Two slots, each starting at NONINDEX; the items getter rebuilds this same default
			// whenever the list is null.
			_items		= HDDataSetDef.SetInitialize(2, HDDataSetDef.NONINDEX);
		}
		public DiviData( DiviData dat ) {

			Set( dat );
		}

		public int	   	handicap{
			set{
				_handicap	= value;
			}
			// Clamps to [NONE, MAXHANDICAP] and saves the result, so a handicap set below NONE
			// reads back as NONE and the field itself now holds NONE.
			get{ return _handicap = Math.Min( HDDataSetDef.MAXHANDICAP , Math.Max( HDDataSetDef.NONE , _handicap ) ); }
		}

		public int	   	battles{
			set{
				_battles	= value;
			}
			// battles, winners and forcemax all use this read-time clamp against their own MIN and
			// MAX constants.
			get{ return _battles = Math.Min( HDDataSetDef.MAXBATTLES , Math.Max( HDDataSetDef.MINBATTLES , _battles ) ); }
		}

		public int	   	winners{
			set{
				_winners	= value;
			}
			get{ return _winners = Math.Min( HDDataSetDef.MAXWINNER , Math.Max( HDDataSetDef.MINWINNER , _winners ) ); }
		}

		public int	   	forcemax{
			set{
				_forcemax	= value;
			}
			get{ return _forcemax = Math.Min( HDDataSetDef.MAXFORCEMAX , Math.Max( HDDataSetDef.MINFORCEMAX , _forcemax ) ); }
		}

		public bool	   	edit{
			set{
				_edit	= value;
			}
			get{ return _edit; }
		}

		public bool	   	share{
			set{
				_share	= value;
			}
			get{ return _share; }
		}

		// ユニットID・名前・レベル・装備(2枠、-1 は無し)
		public string id{ set{ _id = value; } get{ return _id = _id == null ? HDDataSetDef.NULL : _id; } }
		public string name{ set{ _name = value; } get{ return _name = _name == null ? HDDataSetDef.NULL : _name; } }
		/// <summary>
		/// level is the only number here returned exactly as stored; Premise.level, by contrast,
		/// clamps.
		/// </summary>
		public int level{ set{ _level = value; } get{ return _level; } }
		public System.Collections.Generic.List<int> items{ set{ _items = value; } get{ return _items = _items ?? HDDataSetDef.SetInitialize(2, HDDataSetDef.NONINDEX); } }

		//--------------------

		public void Set( DiviData dat ){
		
			// Reads the source through its getters, so the copy receives clamped numbers, non-null
			// strings and a non-null item list.
			_handicap	= dat.handicap;
			_battles	= dat.battles;
			_winners	= dat.winners;
			_forcemax	= dat.forcemax;
			_edit		= dat.edit;
			_share		= dat.share;
			_id			= dat.id;
			_name		= dat.name;
			_level		= dat.level;
			// A new list is built from the source's slots, so later slot edits on either instance
			// do not reach the other.
			_items		= new System.Collections.Generic.List<int>(dat.items);
		
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}
}
