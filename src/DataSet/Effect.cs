/*
 * Stores one skill effect as an id, type, target, power and attribute. On every read, target and
 * attribute are filtered through NTCheckStr against HDDataSetDef tables, and power is clamped
 * between MINEFFECTPOWER and MAXEFFECTPOWER.
 */
using System;
using UnityEngine;

namespace DataSet
{
    [Serializable]
	public class Effect : ICloneable
	{
		[SerializeField]
		private string _id;
		[SerializeField]
		private string _type;
		[SerializeField]
		private string _target;
		[SerializeField]
		private int _power;
		[SerializeField]
		private string _attribute;

		public string id
		{
			get{ return _id = _id ?? HDDataSetDef.NULL; }
			set{ _id = value; }
		}
		public string type
		{
			get{ return _type; }
			set{ _type = value; }
		}
		public string target
		{
			get{ return _target.NTCheckStr( HDDataSetDef.STREFFECTTARGET, false ); }
			set{ _target = value; }
		}
		public int power
		{
			get { return _power = Math.Min(HDDataSetDef.MAXEFFECTPOWER, Math.Max(HDDataSetDef.MINEFFECTPOWER, _power)); }
			set { _power = value; }
		}
		public string attribute
		{
			get{ return _attribute.NTCheckStr( HDDataSetDef.STREFFECTATTRIBUTE, false ); }
			set{ _attribute = value; }
		}

		public Effect()
		{
			_id			= HDDataSetDef.NULL;
			_type		= HDDataSetDef.NULL;
			_target		= HDDataSetDef.NULL;
			_power		= HDDataSetDef.MINEFFECTPOWER;
			_attribute	= HDDataSetDef.NULL;
		}
		public Effect( Effect dat )
		{
			Set( dat );
		}
		public void Set( Effect dat )
		{
			// Copies through the getters, so the copied values arrive already normalized; reading
			// dat.id and dat.power also writes those normalized values back into dat.
			_id			= dat.id;
			_type		= dat.type;
			_target		= dat.target;
			_power		= dat.power;
			_attribute	= dat.attribute;
		}
		public object Clone()
		{
			// A shallow copy is complete here because every field is an int or an immutable
			// string.
			return (Effect)MemberwiseClone();
		}
	}
}
