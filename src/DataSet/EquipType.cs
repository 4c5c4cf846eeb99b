/*
 * Holds an equipment type id clamped to MINEQUIPTYPEID..MAXEQUIPTYPEID, with the name always
 * derived from HDDataSetDef.STREQUIPTYPENAME at the clamped id.
 */
using System;
using UnityEngine;

namespace DataSet
{
	[Serializable]
	public class EquipType : ICloneable
	{
		/// <summary>種別id（HDDataSetDef.STREQUIPTYPENAME の並び）</summary>
		public enum ID { 消耗品 = 12 }
		[SerializeField]
		private int _id;
		[SerializeField]
		private string _name;

		public int id
		{
			get { return _id = Math.Min( HDDataSetDef.MAXEQUIPTYPEID, Math.Max( HDDataSetDef.MINEQUIPTYPEID, _id ) ); }
			set { _id = value; }
		}
		public string name
		{
			// Whatever was set is ignored: each read overwrites _name with the table entry for id,
			// so a name given through the setter lasts only until the next read.
			get { return _name = HDDataSetDef.STREQUIPTYPENAME[id]; }
			set { _name = value; }
		}

		public EquipType()
		{
			_id = HDDataSetDef.MINEQUIPTYPEID;
			_name = HDDataSetDef.NULL;
		}
		public EquipType( EquipType dat )
		{
			Set( dat );
		}
		public void Set( EquipType dat )
		{
			_id		= dat.id;
			_name	= dat.name;
		}
		public object Clone()
		{
			return (EquipType)MemberwiseClone();
		}
	}
}
