/*
 * Serializable script event line: an index, an ID, a type, a side, and the speaker name, image,
 * voice and text strings. Numbers are clamped on read between their lower and upper constants.
 * Strings read as HDDataSetDef.NULL when null, and every getter stores the normalized value. Set
 * copies through these getters, so the copied strings are never null.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
    public class ScriptEventData : ICloneable {

		[SerializeField]
		private int    _index;
		[SerializeField]
		private int    _id;
		[SerializeField]
		private int    _type;
		[SerializeField]
		private int	   _side;
		[SerializeField]
		private string _name;
		[SerializeField]
		private string _image;
		[SerializeField]
		private string _voice;
		[SerializeField]
		private string _text;

		//--------------------

		public ScriptEventData() {
			
			_index	= HDDataSetDef.NONINDEX;
			_id		= HDDataSetDef.NONID;

			_type	= HDDataSetDef.SCRIPTEVENTDATATYPESTART;
			_side	= HDDataSetDef.SCRIPTEVENTDATASIDEALLY;

			_name	= HDDataSetDef.NULL;
			_image	= HDDataSetDef.NULL;
			_voice	= HDDataSetDef.NULL;
			_text	= HDDataSetDef.NULL;

		}
		public ScriptEventData( ScriptEventData dat ) {
		
			Set( dat );
		
		}

		public int	   	index{
			set{
				_index	= value;
			}
			get{ return	_index = Math.Min( HDDataSetDef.MAXINDEX , Math.Max( HDDataSetDef.NONINDEX , _index ) ); }
		}

		public int	   	id{
			set{
				_id	= value;
			}
			// id is bounded below by NONID and above by MAXID, so a value under NONID reads as
			// NONID.
			get{ return	_id = Math.Min( HDDataSetDef.MAXID , Math.Max( HDDataSetDef.NONID , _id ) ); }
		}

		public int	   	type{
			set{
				_type	= value;
			}
			// type ranges from SCRIPTEVENTDATATYPESTART, the default, up to
			// SCRIPTEVENTDATATYPELOSE; any value outside that range lands on the nearer end.
			get{ return _type = Math.Min( HDDataSetDef.SCRIPTEVENTDATATYPELOSE , Math.Max( HDDataSetDef.SCRIPTEVENTDATATYPESTART , _type ) ); }
		}

		public int	   	side{
			set{
				_side	= value;
			}
			// side ranges from SCRIPTEVENTDATASIDEALLY, the default, up to SCRIPTEVENTDATASIDENON.
			get{ return _side = Math.Min( HDDataSetDef.SCRIPTEVENTDATASIDENON , Math.Max( HDDataSetDef.SCRIPTEVENTDATASIDEALLY , _side ) ); }
		}

		//--名前

		public string	name{
			set{
				_name	= value;
			}
			get{ return	_name  = _name == null ? HDDataSetDef.NULL : _name; }
		}

		public string	image{
			set{
				_image	= value;
			}
			get{ return	_image  = _image == null ? HDDataSetDef.NULL : _image; }
		}

		public string	voice{
			set{
				_voice	= value;
			}
			get{ return	_voice  = _voice == null ? HDDataSetDef.NULL : _voice; }
		}

		//--説明

		public string	text{
			set{
				_text	= value;
			}
			get{ return	_text  = _text == null ? HDDataSetDef.NULL : _text; }
		}

		//--------------------

		public void Set( ScriptEventData dat ){
			
			_index	= dat.index;
			_id		= dat.id;

			_type	= dat.type;
			_side	= dat.side;

			_name	= dat.name;
			_image	= dat.image;
			_voice	= dat.voice;
			_text	= dat.text;
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}

}
