/*
 * Records an equipped item by its index, name, equipment type id and type name. On read, the index
 * and id are clamped into HDDataSetDef ranges and null strings become HDDataSetDef.NULL. It can
 * copy another EquipData or be filled from an ItemDataSet.
 */
using System;
using UnityEngine;

namespace DataSet
{
	[Serializable]
	public class EquipData : ICloneable
	{
		[SerializeField]
		private int _index;
		[SerializeField]
		private string _name;
		[SerializeField]
		private int _equipID;
		[SerializeField]
		private string _possible;

		public int index
		{
			get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
			set { _index = value; }
		}
		public string name
		{
			get { return _name = (_name == null) ? HDDataSetDef.NULL : _name; }
			set { _name = value; }
		}
		public int equipID
		{
			get { return _equipID = Math.Min(HDDataSetDef.MAXID, Math.Max(HDDataSetDef.NONID, _equipID)); }
			set { _equipID = value; }
		}
		public string possible
		{
			get { return _possible = (_possible == null) ? HDDataSetDef.NULL : _possible; }
			set { _possible = value; }
		}

		public EquipData()
		{
			_index		= HDDataSetDef.NONINDEX;
			_name		= HDDataSetDef.NULL;
			_equipID	= HDDataSetDef.NONID;
			_possible	= HDDataSetDef.NULL;
		}
		public EquipData( EquipData dat )
		{
			Set( dat );
		}
		public void Set( EquipData dat )
		{
			_index		= dat.index;
			_name		= dat.name;
			_equipID	= dat.equipID;
			_possible	= dat.possible;
		}
		public void Set( ItemDataSet dat )
		{
			// Maps the item's equipment type onto this record: the type's id becomes equipID and
			// its name becomes possible.
			_index		= dat.index;
			_name		= dat.name;
			_equipID	= dat.equipType.id;
			_possible	= dat.equipType.name;
		}
		public object Clone()
		{
			// A shallow copy suffices because every field is an int or a string.
			return (EquipData)MemberwiseClone();
		}
	}
}
