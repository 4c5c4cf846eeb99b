/*
 * Holds one unit's master record: plain numbers and texts, lists of numbers, texts, skills and
 * tactics, and an ability block. The default constructor sets every field from HDDataSetDef
 * defaults. Each getter of a string or a list finds a null field, stores the same default in it
 * and returns it, so none of these getters returns null. Set copies another record field by field.
 * Every list is rebuilt, and the ability block and each skill and tactics entry are taken from
 * their own Clone. The copy constructor and Clone both go through Set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// ユニットのマスターデータ (UnitDataSet.json の1行)
	/// UnitData(UnitDataSet) はこの内容を複製して持つ。
	/// </summary>
	[Serializable]
	public class UnitDataSet : ICloneable
	{
		[SerializeField]
		private int _index;
		[SerializeField]
		private string _id;
		[SerializeField]
		private string _name;
		[SerializeField]
		private string _type;
		[SerializeField]
		private int _barrack;
		[SerializeField]
		private int _category;
		[SerializeField]
		private int _rank;
		[SerializeField]
		private int _cost;
		[SerializeField]
		private int _job;
		[SerializeField]
		private int _pay;
		[SerializeField]
		private List<int> _divine;
		[SerializeField]
		private AbilityBase _basic;
		[SerializeField]
		private string _tribe;
		[SerializeField]
		private string _special;
		[SerializeField]
		private List<string> _script;
		[SerializeField]
		private List<string> _attack;
		[SerializeField]
		private List<string> _winComm;
		[SerializeField]
		private string _comment;
		[SerializeField]
		private List<string> _image1;
		[SerializeField]
		private List<int> _equipID;
		[SerializeField]
		private List<int> _effects;
		[SerializeField]
		private List<string> _sounds;
		[SerializeField]
		private List<SkillData> _skillBase;
		[SerializeField]
		private List<SkillData> _leader;
		[SerializeField]
		private List<SkillData> _trick;
		[SerializeField]
		private List<TacticsData> _tactics;

		// コンストラクタ
		public UnitDataSet()
		{
			// Every list field below starts from HDDataSetDef.SetInitialize with a size constant
			// and a fill value. Its getter further down makes the same call with the same
			// arguments, so a field found null later starts out like a new record's.
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
			_type = HDDataSetDef.NULL;
			_barrack = 0;
			_category = HDDataSetDef.MINCATEGORY;
			_rank = HDDataSetDef.MINRANK;
			_cost = HDDataSetDef.MINCOST;
			_job = HDDataSetDef.MINJOB;
			_pay = HDDataSetDef.MINPAY;
			_divine = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_DIVINE, HDDataSetDef.NONDIVINE);
			_basic = new AbilityBase();
			_tribe = HDDataSetDef.NULL;
			_special = HDDataSetDef.NULL;
			_script = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_SCRIPT, HDDataSetDef.NULL);
			_attack = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_ATTACK, HDDataSetDef.NULL);
			_winComm = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_WINCOMM, HDDataSetDef.NULL);
			_comment = HDDataSetDef.NULL;
			_image1 = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_IMAGE1, HDDataSetDef.NULL);
			// One slot type per equipment slot, -1 while the slot takes nothing.
			_equipID = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_EQUIP, HDDataSetDef.NONINDEX);
			// [0] attack, [1] defence: effect numbers and sound files.
			_effects = HDDataSetDef.SetInitialize(2, HDDataSetDef.NONINDEX);
			_sounds = HDDataSetDef.SetInitialize(2, HDDataSetDef.NULL);
			// The skill and tactics lists use the generic SetInitialize, which takes only a size
			// constant and no fill value. Their getters repeat the same call.
			_skillBase = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_SKILLBASE);
			_leader = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_LEADER);
			_trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_TRICK);
			_tactics = HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATASET_TACTICS);
		}
		// コンストラクタ
		public UnitDataSet(UnitDataSet dat)
		{
			// Skips the field defaults above and relies on Set to assign every field. A null dat
			// throws at its first property read inside Set.
			Set(dat);
		}

		public int index { get { return _index; } set { _index = value; } }
		/// <summary>
		/// A null string field is replaced by HDDataSetDef.NULL and stored, so later reads and Set
		/// see that value and not null. The setter can still store null, which the next read
		/// replaces again.
		/// </summary>
		public string id { get { return _id = _id == null ? HDDataSetDef.NULL : _id; } set { _id = value; } }
		public string name { get { return _name = _name == null ? HDDataSetDef.NULL : _name; } set { _name = value; } }
		public string type { get { return _type = _type == null ? HDDataSetDef.NULL : _type; } set { _type = value; } }
		public int barrack { get { return _barrack; } set { _barrack = value; } }
		public int category { get { return _category; } set { _category = value; } }
		public int rank { get { return _rank; } set { _rank = value; } }
		public int cost { get { return _cost; } set { _cost = value; } }
		public int job { get { return _job; } set { _job = value; } }
		public int pay { get { return _pay; } set { _pay = value; } }
		/// <summary>
		/// The same null repair applies to each list property, using the constructor's arguments.
		/// For example, a null _divine is rebuilt with UNITDATA_DIVINE and NONDIVINE on its first
		/// read.
		/// </summary>
		public List<int> divine
		{
			get { return _divine = _divine == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_DIVINE, HDDataSetDef.NONDIVINE) : _divine; }
			set { _divine = value; }
		}
		public AbilityBase basic
		{
			get { return _basic = _basic == null ? new AbilityBase() : _basic; }
			set { _basic = value; }
		}
		public string tribe { get { return _tribe = _tribe == null ? HDDataSetDef.NULL : _tribe; } set { _tribe = value; } }
		public string special { get { return _special = _special == null ? HDDataSetDef.NULL : _special; } set { _special = value; } }
		public List<string> script
		{
			get { return _script = _script == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_SCRIPT, HDDataSetDef.NULL) : _script; }
			set { _script = value; }
		}
		public List<string> attack
		{
			get { return _attack = _attack == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_ATTACK, HDDataSetDef.NULL) : _attack; }
			set { _attack = value; }
		}
		public List<string> winComm
		{
			get { return _winComm = _winComm == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_WINCOMM, HDDataSetDef.NULL) : _winComm; }
			set { _winComm = value; }
		}
		public string comment { get { return _comment = _comment == null ? HDDataSetDef.NULL : _comment; } set { _comment = value; } }
		public List<string> image1
		{
			get { return _image1 = _image1 == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_IMAGE1, HDDataSetDef.NULL) : _image1; }
			set { _image1 = value; }
		}
		public List<int> equipID
		{
			get { return _equipID = _equipID == null ? HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_EQUIP, HDDataSetDef.NONINDEX) : _equipID; }
			set { _equipID = value; }
		}
		public List<int> effects
		{
			get { return _effects = _effects == null ? HDDataSetDef.SetInitialize(2, HDDataSetDef.NONINDEX) : _effects; }
			set { _effects = value; }
		}
		public List<string> sounds
		{
			get { return _sounds = _sounds == null ? HDDataSetDef.SetInitialize(2, HDDataSetDef.NULL) : _sounds; }
			set { _sounds = value; }
		}
		public List<SkillData> skillBase
		{
			get { return _skillBase = _skillBase == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_SKILLBASE) : _skillBase; }
			set { _skillBase = value; }
		}
		public List<SkillData> leader
		{
			get { return _leader = _leader == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_LEADER) : _leader; }
			set { _leader = value; }
		}
		public List<SkillData> trick
		{
			get { return _trick = _trick == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_TRICK) : _trick; }
			set { _trick = value; }
		}
		public List<TacticsData> tactics
		{
			get { return _tactics = _tactics == null ? HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATASET_TACTICS) : _tactics; }
			set { _tactics = value; }
		}

		// 自身のインスタンスを、受け取ったインスタンスと、同じ状態にします。
		public void Set(UnitDataSet dat)
		{
			// Set reads dat through its properties, not its fields. Any null field in dat
			// therefore arrives here as its default, and the getter also writes that default back
			// into dat.
			_index = dat.index;
			_id = dat.id;
			_name = dat.name;
			_type = dat.type;
			_barrack = dat.barrack;
			_category = dat.category;
			_rank = dat.rank;
			_cost = dat.cost;
			_job = dat.job;
			_pay = dat.pay;
			// Each new List holds the same ints or strings but is a separate list. Adding to or
			// removing from one record's list does not change the other's.
			_divine = new List<int>(dat.divine);
			// The ability block is replaced by the result of its Clone, not shared by reference.
			_basic = (AbilityBase)dat.basic.Clone();
			_tribe = dat.tribe;
			_special = dat.special;
			_script = new List<string>(dat.script);
			_attack = new List<string>(dat.attack);
			_winComm = new List<string>(dat.winComm);
			_comment = dat.comment;
			_image1 = new List<string>(dat.image1);
			_equipID = new List<int>(dat.equipID);
			_effects = new List<int>(dat.effects);
			_sounds = new List<string>(dat.sounds);
			// ConvertAll builds a new list with each entry taken from that entry's Clone. The
			// skill, leader, trick and tactics lists then hold different objects from dat's lists.
			_skillBase = dat.skillBase.ConvertAll(a => (SkillData)a.Clone());
			_leader = dat.leader.ConvertAll(a => (SkillData)a.Clone());
			_trick = dat.trick.ConvertAll(a => (SkillData)a.Clone());
			_tactics = dat.tactics.ConvertAll(a => (TacticsData)a.Clone());
		}
		// 自身のインスタンスの複製を生成して返します。
		public object Clone()
		{
			// The lists and the ability block are copied, so the copy shares nothing editable.
			return new UnitDataSet(this);
		}
	}
}
