/*
 * Holds one unit's persistent state and derives its battle numbers, pay and skill registry from
 * it. That state covers the copied template, progression, equipment, titles and dialogue. A unit
 * is built from a UnitDataSet template, copied with Set or Clone, or has its progress moved from
 * another record by SetSwitch. SetBaseSkill rebuilds the skill registry from the template's base
 * skills and tricks plus the unit's current titles and equipment. Many getters clamp or
 * null-repair their backing field and write the result back, so reading a property can change
 * stored state. The BTL_ methods share per-battle counters in the battle object and append effect
 * codes to caller-supplied panel lists, while title, item, division and difficulty lookups go
 * through GameDatas.Instance.userData.
 */
using System.Collections.Generic;
using System.Linq;
using SkillConfig;
using System;
using UnityEngine;

namespace DataSet
{
	[System.Serializable]
	public class UnitData : ICloneable, IHealControl
	{
		/// <summary>
		/// Private copy of the template this unit was built from. It is private without
		/// SerializeField, so Unity's serializer does not persist it; the unitDatas property
		/// replaces a null value with an empty set.
		/// </summary>
		private UnitDataSet _unitDatas;

		[UnityEngine.SerializeField]
		private int _index;
		[UnityEngine.SerializeField]
		private string _id;
		[UnityEngine.SerializeField]
		private string _unique;
		private bool _barracks;
		[UnityEngine.SerializeField]
		private int _barrack;
		[UnityEngine.SerializeField]
		private int _division;
		[UnityEngine.SerializeField]
		private int _location;
		[UnityEngine.SerializeField]
		private int _category;
		[UnityEngine.SerializeField]
		private int _rank;
		[UnityEngine.SerializeField]
		private int _level;
		[UnityEngine.SerializeField]
		private int _exp;
		/// <summary>
		/// Exp ceiling: the exp getter clamps to this value, and GetLevel(growth) gives the current
		/// level cap. GetMaxLevel recomputes it from rank.
		/// </summary>
		[UnityEngine.SerializeField]
		private int _growth;
		[UnityEngine.SerializeField]
		private int _cost;
		[UnityEngine.SerializeField]
		private int _job;
		[UnityEngine.SerializeField]
		private int _pay;
		[UnityEngine.SerializeField]
		private List<int> _divine;
		[UnityEngine.SerializeField]
		private AbilityData _status;
		[UnityEngine.SerializeField]
		private HPMP _hp;
		/// <summary>
		/// Snapshot used by the hp getter in place of the level formula whenever it differs from
		/// INITBATTLEHP. It is excluded from serialization.
		/// </summary>
		[System.NonSerialized]
		private int _battleHP;
		[UnityEngine.SerializeField]
		private RankingData _ranking;
		[UnityEngine.SerializeField]
		private int _loyalty;
		[UnityEngine.SerializeField]
		private int _valor;
		[UnityEngine.SerializeField]
		private string _tribe;
		[UnityEngine.SerializeField]
		private string _special;
		[UnityEngine.SerializeField]
		private int _assess;
		[UnityEngine.SerializeField]
		private float _magnitude;
		[UnityEngine.SerializeField]
		private List<string> _script;
		[UnityEngine.SerializeField]
		private List<string> _attack;
		[UnityEngine.SerializeField]
		private List<string> _winComm;

		[UnityEngine.SerializeField]
		private string _comment;
		[UnityEngine.SerializeField]
		private List<string> _image1;

		[UnityEngine.SerializeField]
		private List<SkillData> _skillEquip;

		[UnityEngine.SerializeField]
		private List<EquipData> _equip;

		[UnityEngine.SerializeField]
		private List<SkillData> _skillTitle;

		[UnityEngine.SerializeField]
		private List<TitleData> _title;

		[UnityEngine.SerializeField]
		private List<SkillData> _trick;
		[UnityEngine.SerializeField]
		private List<TacticsData> _tactics;
		[UnityEngine.SerializeField]
		private int _tacticsIndex;

		[UnityEngine.SerializeField]
		private SkillDataControl _skills;

		/// <summary>
		/// Per-battle scratch state (Calc counters, panels, critical values). The battle getter
		/// recreates it when null.
		/// </summary>
		[System.NonSerialized]
		private UnitDataBattle _battle;

		[UnityEngine.SerializeField]
		private string _type;

		/// <summary>
		/// Read by IsStandBy (non-zero) and Employ (greater than -1). The default constructor uses
		/// -1 and the template constructor uses 0.
		/// </summary>
		[UnityEngine.SerializeField]
		private int _standby;

		[field: UnityEngine.SerializeField]
		public bool isEnemy { get; private set; }

		[UnityEngine.SerializeField]
		private bool _isResearch;

		/// <summary>
		/// Flat bonus added to the max HP after the percentage in _strengthMagnitude is applied;
		/// both are filled by SetStrength.
		/// </summary>
		[UnityEngine.SerializeField]
		private AbilityBase _strength;

		/// <summary>
		/// Percent multipliers; 100 leaves max HP unchanged in the hp getter.
		/// </summary>
		[UnityEngine.SerializeField]
		private AbilityBase _strengthMagnitude;

		/// <summary>
		/// コンストラクタです.
		/// </summary>
		public UnitData()
		{
			_unitDatas = new UnitDataSet();
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			_unique = HDDataSetDef.NULL;
			_type = HDDataSetDef.NULL;
			// A barrack of -1 keeps Employ false until the unit is assigned barrack 0 or 1.
			_barrack = -1;
			_division = HDDataSetDef.MINDIVISION;
			_location = HDDataSetDef.MINLOCATION;
			_category = HDDataSetDef.MINCATEGORY;
			_rank = HDDataSetDef.MINRANK;
			_level = HDDataSetDef.MINLEVEL;
			_exp = HDDataSetDef.MINEXP;
			_growth = HDDataSetDef.MINGROWTH;
			_cost = HDDataSetDef.MINCOST;
			_job = HDDataSetDef.MINJOB;
			_pay = HDDataSetDef.MINPAY;
			_divine = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_DIVINE, HDDataSetDef.NONDIVINE);
			_status = new AbilityData();
			_hp = new HPMP();
			_battleHP = HDDataSetDef.INITBATTLEHP;
			_ranking = new RankingData();
			_loyalty = HDDataSetDef.INITLOYALTY;
			_valor = HDDataSetDef.MINVALOR;
			_tribe = HDDataSetDef.NULL;
			_special = HDDataSetDef.NULL;
			_assess = HDDataSetDef.NONINT;
			_magnitude = HDDataSetDef.NONFLOAT;
			_script = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_SCRIPT, HDDataSetDef.NULL);
			_attack = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_ATTACK, HDDataSetDef.NULL);
			_winComm = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_WINCOMM, HDDataSetDef.NULL);
			_comment = HDDataSetDef.NULL;
			_image1 = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_IMAGE1, HDDataSetDef.NULL);
			_skillEquip = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLEQUIP);
			_equip = HDDataSetDef.SetInitialize<EquipData>(HDDataSetDef.UNITDATA_EQUIP);
			_skillTitle = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLTITLE);
			_title = HDDataSetDef.SetInitialize<TitleData>(HDDataSetDef.UNITDATA_TITLE);
			_trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_TRICK);
			_tactics = HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATA_TACTICS);
			_tacticsIndex = 0;
			_skills = new SkillDataControl();
			_battle = new UnitDataBattle();
			// A standby of -1 makes Employ false and IsStandBy true for a blank unit.
			_standby = -1;
			isEnemy = false;
			_isResearch = false;
			_strength = new AbilityBase();
			_strengthMagnitude = new AbilityBase();
			// Dominion 0 takes the constant table branch, so this call reads no game data.
			SetStrength(0);
		}

		/// <summary>
		/// コンストラクタです.
		/// </summary>
		/// <param name="dat">UnitDataのインスタンス</param>
		public UnitData(UnitData dat)
		{
			// Deep copy through Set. It dereferences dat's nested objects directly, so those must
			// not be null.
			Set(dat);
		}

		/// <summary>
		/// コンストラクタです.
		/// </summary>
		/// <param name="dat">UnitDataSetのインスタンス</param>
		public UnitData(UnitDataSet dat)
		{
			// The template is cloned, so later changes to the passed set do not reach this unit.
			_unitDatas = (UnitDataSet)dat.Clone();
			_index = dat.index;
			_id = dat.id;
			_unique = dat.name;
			_type = dat.type;
			_barrack = dat.barrack;
			_division = HDDataSetDef.MINDIVISION;
			_location = HDDataSetDef.NONLOCATION;
			_category = dat.category;
			_rank = dat.rank;
			// Growth is assigned before SetExp because the exp getter clamps against growth.
			// CalcExp(1) yields 0, so a new unit starts at level 1.
			_growth = HDDataSetDef.MAXEXP;
			SetExp(1);
			_cost = dat.cost;
			_job = dat.job;
			_pay = dat.pay;
			_divine = new List<int>(dat.divine);
			_status = new AbilityData(dat.basic);
			_hp = new HPMP();
			_battleHP = HDDataSetDef.INITBATTLEHP;
			_hp.Set(dat.basic.hp, dat.basic.hp);
			_ranking = new RankingData();
			_loyalty = HDDataSetDef.INITLOYALTY;
			_valor = HDDataSetDef.MINVALOR;
			_tribe = dat.tribe;
			_special = dat.special;
			_assess = HDDataSetDef.NONINT;
			_magnitude = 1f;
			_script = new List<string>(dat.script);
			_attack = new List<string>(dat.attack);
			_winComm = new List<string>(dat.winComm);
			_comment = dat.comment;
			_image1 = new List<string>(dat.image1);
			_skillEquip = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLEQUIP);
			_equip = HDDataSetDef.SetInitialize<EquipData>(HDDataSetDef.UNITDATA_EQUIP);
			// Each equipment slot starts empty but takes its slot type from the template;
			// RemoveEquip restores the same equipID when a slot is cleared.
			_equip[0].equipID = dat.equipID[0];
			_equip[1].equipID = dat.equipID[1];
			_skillTitle = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLTITLE);
			_title = HDDataSetDef.SetInitialize<TitleData>(HDDataSetDef.UNITDATA_TITLE);
			_trick = new List<SkillData>();
			foreach (SkillData item in dat.trick)
			{
				_trick.Add((SkillData)item.Clone());
			}
			_tactics = new List<TacticsData>();
			foreach (TacticsData item in dat.tactics)
			{
				_tactics.Add((TacticsData)item.Clone());
			}
			_skills = new SkillDataControl();
			_battle = new UnitDataBattle();
			_standby = 0;
			isEnemy = false;
			_isResearch = false;
			_strength = new AbilityBase();
			_strengthMagnitude = new AbilityBase();
			SetStrength(0);
			// Builds the skill registry with dominion -1, so no division is bound. Titles and
			// equipment are resolved through GameDatas.Instance, which must therefore be loaded
			// before this constructor runs.
			SetBaseSkill(dat, -1);
		}

		#region プロパティ

		/// <summary>
		/// Lazily replaces a missing template with an empty set, so callers such as the hp getter
		/// never see null.
		/// </summary>
		public UnitDataSet unitDatas
		{
			get
			{
				if (_unitDatas == null)
				{
					_unitDatas = new UnitDataSet();
				}

				return _unitDatas;
			}
			set
			{
				_unitDatas = value;
			}
		}

		// ユニットID
		public int index
		{
			get
			{
				// Typical pattern in this region: the getter clamps the stored value into range,
				// writes it back, and returns it, while the setter stores the raw value. An
				// out-of-range write is therefore corrected on the next read.
				return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index));
			}
			set
			{
				_index = value;
			}
		}
		// 種族ID
		public string id
		{
			get
			{
				return _id = _id == null ? HDDataSetDef.NULL : _id;
			}
			set
			{
				_id = value;
			}
		}
		// 固有名
		public string unique
		{
			get
			{
				return _unique = _unique == null ? HDDataSetDef.NULL : _unique;
			}
			set
			{
				_unique = value;
			}
		}
		// 部隊数
		public bool barracks
		{
			get
			{
				return _barracks;
			}
			set
			{
				_barracks = value;
			}
		}
		// 部隊ID
		public int barrack
		{
			get
			{
				return _barrack;
			}
			set
			{
				_barrack = value;
			}
		}
		// 戦隊所属
		public int division
		{
			get
			{
				return _division = Math.Min(HDDataSetDef.MAXDIVISION, Math.Max(HDDataSetDef.NONDIVISION, _division));
			}
			set
			{
				_division = value;
			}
		}
		// 戦隊配置
		public int location
		{
			get
			{
				return _location = Math.Min(HDDataSetDef.MAXLOCATION, Math.Max(HDDataSetDef.MINLOCATION, _location));
			}
			set
			{
				_location = value;
			}
		}
		// 種族区分
		public int category
		{
			get
			{
				return _category = Math.Min(HDDataSetDef.MAXCATEGORY, Math.Max(HDDataSetDef.MINCATEGORY, _category));
			}
			set
			{
				_category = value;
			}
		}
		// ランク
		public int rank
		{
			get
			{
				return _rank = Math.Min(HDDataSetDef.MAXRANK, Math.Max(HDDataSetDef.MINRANK, _rank));
			}
			set
			{
				_rank = value;
			}
		}
		// レベル
		public int level
		{
			get
			{
				// Always derived from exp through GetLevel; the value written by the setter is not
				// consulted here.
				return this.GetLevel(exp);
			}
			set
			{
				_level = value;
			}
		}
		// 経験値
		public int exp
		{
			get
			{
				// Clamped between MINEXP and growth. Example: with growth 3610, an exp of 5000
				// reads back as 3610, which is level 20.
				return _exp = Math.Min(growth, Math.Max(HDDataSetDef.MINEXP, _exp));
			}
			set
			{
				_exp = value;
			}
		}
		// 成長値
		public int growth
		{
			get
			{
				return _growth;
			}
			set
			{
				_growth = value;
			}
		}
		// 起用コスト
		public int cost
		{
			get
			{
				return _cost = Math.Min(HDDataSetDef.MAXCOST, Math.Max(HDDataSetDef.MINCOST, _cost));
			}
			set
			{
				_cost = value;
			}
		}
		// 職業作用
		public int job
		{
			get
			{
				return _job = Math.Min(HDDataSetDef.MAXJOB, Math.Max(HDDataSetDef.MINJOB, _job));
			}
			set
			{
				_job = value;
			}
		}
		// 俸禄
		public int pay
		{
			get
			{
				return _pay = Math.Min(HDDataSetDef.MAXPAY, Math.Max(HDDataSetDef.MINPAY, _pay));
			}
			set
			{
				_pay = value;
			}
		}
		// [天] [日1..7]
		public List<int> divine
		{
			get
			{
				// Each entry is clamped to NONDIVINE..MAXDIVINE. A null list is rebuilt with
				// UNITDATA_DIVINE entries set to NONDIVINE.
				if (_divine != null)
				{
					for (int i = 0; i < _divine.Count; ++i)
					{
						_divine[i] = Math.Min(HDDataSetDef.MAXDIVINE, Math.Max(HDDataSetDef.NONDIVINE, _divine[i]));
					}
				}
				else
				{
					_divine = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_DIVINE, HDDataSetDef.NONDIVINE);
				}
				return _divine;
			}
			set
			{
				_divine = value;
			}
		}
		// ステータス
		public AbilityData status
		{
			get
			{
				if (_status == null)
				{
					_status = new AbilityData();
				}
				return _status;
			}
			set
			{
				_status = value;
			}
		}
		// 兵力
		public HPMP hp
		{
			get
			{
				if (_hp == null)
				{
					_hp = new HPMP();
				}
				//兵力上限値
				if (battleHP == HDDataSetDef.INITBATTLEHP)
				{
					// Example: level 5 with base hp 100 gives (4 * 0.25 + 1) * 100 = 200.
					float tmp = (float)(level - 1);
					tmp = (tmp * 0.25f) + 1;

					tmp = tmp * unitDatas.basic.hp;

					_hp.max = (int)tmp;
				}
				else
				{
					_hp.max = battleHP;
				}
				// 感状
				if (_strengthMagnitude != null && _strength != null)
				{
					// Percent then flat adjustment. Example: max 200, magnitude hp 150 and
					// strength hp 10 give 200 * 150 / 100 + 10 = 310.
					_hp.max = _hp.max * _strengthMagnitude.hp / 100 + _strength.hp;
				}
				return _hp;
			}
			set
			{
				_hp = value;
			}
		}

		// 戦闘開始時兵力
		public int battleHP
		{
			// Written by SetBattleHP and reset to INITBATTLEHP by ClearBattleHP.
			get
			{
				return _battleHP;
			}
			set
			{
				_battleHP = value;
			}
		}
		// 戦績
		public RankingData ranking
		{
			get
			{
				if (_ranking == null)
				{
					_ranking = new RankingData();
				}
				return _ranking;
			}
			set
			{
				_ranking = value;
			}
		}
		// 忠誠度
		public int loyalty
		{
				get
				{
					return _loyalty = Math.Min(HDDataSetDef.MAXLOYALTY, Math.Max(HDDataSetDef.MINLOYALTY, _loyalty));
				}
				set
				{
					_loyalty = value;
				}
		}
		// 軍功
		public int valor
		{
				get
				{
					return _valor = Math.Min(HDDataSetDef.MAXVALOR, Math.Max(HDDataSetDef.MINVALOR, _valor));
				}
				set
				{
					_valor = value;
				}
		}
		// 属性 部隊相性 天地人
		public string tribe
		{
			get
			{
				return MyStringExtensions.NTCheckStr(_tribe, HDDataSetDef.STRTRIBE);
			}
			set
			{
				_tribe = value;
			}
		}
		// 種隷
		public string special
		{
			get
			{
				return MyStringExtensions.NTCheckStr(_special, HDDataSetDef.STRSPECIAL);
			}
			set
			{
				_special = value;
			}
		}
		// 評価
		public int assess
		{
			get
			{
				return _assess;
			}
			set
			{
				_assess = value;
			}
		}
		// 戦力指数
		public float magnitude
		{
			get
			{
				return _magnitude;
			}
			set
			{
				_magnitude = value;
			}
		}
		// 武将語録
		public List<string> script
		{
				get
				{
					if (_script != null)
					{
						for (int i = 0; i < _script.Count; ++i)
						{
							_script[i] = _script[i] == null ? HDDataSetDef.NULL : _script[i];
						}
					}
					else
					{
						_script = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_SCRIPT, HDDataSetDef.NULL);
					}
					return _script;
				}
				set
				{
					_script = value;
				}
		}
		// 攻撃台詞
		public List<string> attack
		{
				get
				{
					if (_attack != null)
					{
						for (int i = 0; i < _attack.Count; ++i)
						{
							_attack[i] = _attack[i] == null ? HDDataSetDef.NULL : _attack[i];
						}
					}
					else
					{
						_attack = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_ATTACK, HDDataSetDef.NULL);
					}
					return _attack;
				}
				set
				{
					_attack = value;
				}
		}
		// 勝利台詞
		public List<string> winComm
		{
				get
				{
					if (_winComm != null)
					{
						for (int i = 0; i < _winComm.Count; ++i)
						{
							_winComm[i] = _winComm[i] == null ? HDDataSetDef.NULL : _winComm[i];
						}
					}
					else
					{
						_winComm = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_WINCOMM, HDDataSetDef.NULL);
					}
					return _winComm;
				}
				set
				{
					_winComm = value;
				}
		}
		// 形案･杖案･放案
		public string comment
		{
				get
				{
					return _comment = _comment == null ? HDDataSetDef.NULL : _comment;
				}
				set
				{
					_comment = value;
				}
		}
		// 立姿勢
		public List<string> image1
		{
				get
				{
					if (_image1 != null)
					{
						for (int i = 0; i < _image1.Count; ++i)
						{
							_image1[i] = _image1[i] == null ? HDDataSetDef.NULL : _image1[i];
						}
					}
					else
					{
						_image1 = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_IMAGE1, HDDataSetDef.NULL);
					}
					return _image1;
				}
				set
				{
					_image1 = value;
				}
		}
		// 装備
		public List<SkillData> skillEquip
		{
			get
			{
				return _skillEquip = _skillEquip == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLEQUIP) : _skillEquip;
			}
			set
			{
				_skillEquip = value;
			}
		}
		// 戦法家
		public List<EquipData> equip
		{
			// Null is rebuilt to the default slot count, and a one-element list is padded with a
			// blank slot, because code here indexes slots 0 and 1.
			get
			{
				if (_equip == null)
				{
					_equip = HDDataSetDef.SetInitialize<EquipData>(HDDataSetDef.UNITDATA_EQUIP);
				}
				else if (_equip.Count == 1)
				{
					_equip.Add(new EquipData());
				}
				return _equip;
			}
			set
			{
				_equip = value;
			}
		}
		// 称号
		public List<SkillData> skillTitle
		{
			get
			{
				return _skillTitle = _skillTitle == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_SKILLTITLE) : _skillTitle;
			}
			set
			{
				_skillTitle = value;
			}
		}
		public List<TitleData> title
		{
			get
			{
				return _title = _title == null ? HDDataSetDef.SetInitialize<TitleData>(HDDataSetDef.UNITDATA_TITLE) : _title;
			}
			set
			{
				_title = value;
			}
		}
		// 奇策
		public List<SkillData> trick
		{
			get
			{
				return _trick = _trick == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_TRICK) : _trick;
			}
			set
			{
				_trick = value;
			}
		}

		// 兵法
		public List<TacticsData> tactics
		{
			get
			{
				return _tactics = _tactics == null ? HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATA_TACTICS) : _tactics;
			}
			set
			{
				_tactics = value;
			}
		}

		public int tacticsIndex
		{
			get
			{
				return _tacticsIndex;
			}
			set
			{
				_tacticsIndex = value;
			}
		}

		public SkillDataControl skills
		{
			get
			{
				if (_skills == null)
				{
					_skills = new SkillDataControl();
				}
				return _skills;
			}
			set
			{
				_skills = value;
			}
		}

		public UnitDataBattle battle
		{
			get
			{
				if (_battle == null)
				{
					_battle = new UnitDataBattle();
				}
				return _battle;
			}
			set
			{
				_battle = value;
			}
		}
		//所属
		public string type
		{
			get
			{
				return MyStringExtensions.NTCheckStr(_type, HDDataSetDef.STRTYPE, false);
			}
			set
			{
				_type = value;
			}
		}
		//待機（非戦行動済み）中
		public int standby
		{
			get
			{
				return _standby;
			}
			set
			{
				_standby = value;
			}
		}
		/// <summary>
		/// True for any non-zero standby, including the -1 of a default-constructed unit.
		/// </summary>
		public bool IsStandBy
		{
			get
			{
				return (_standby != 0) ? true : false;
			}
		}
		public bool isResearch
		{
			get
			{
				return _isResearch;
			}

			set
			{
				_isResearch = value;
			}
		}
		// 感状
		public AbilityBase strength
		{
			get
			{
				return _strength;
			}

			set
			{
				_strength = value;
			}
		}
		// 感状指数
		public AbilityBase strengthMagnitude
		{
			get
			{
				return _strengthMagnitude;
			}

			set
			{
				_strengthMagnitude = value;
			}
		}
		#endregion
		#region Get関係

		/// <summary>
		/// POWGetterです.
		/// </summary>
		/// <value>POW</value>
		public int POW
		{
			get { return this.status.pow; }
		}

		/// <summary>
		/// DEFGetterです.
		/// </summary>
		/// <value>DEF</value>
		public int DEF
		{
			get { return this.status.def; }
		}

		/// <summary>
		/// SPDGetterです.
		/// </summary>
		/// <value>SPD</value>
		public int SPD
		{
			get { return this.status.spd; }
		}

		/// <summary>
		/// WISGetterです.
		/// </summary>
		/// <value>WIS</value>
		public int WIS
		{
			get { return this.status.wis; }
		}

		/// <summary>
		/// 兵力GETTERです.
		/// </summary>
		/// <value>HP</value>
		public int HP
		{
			// Goes through the hp getter, so max HP is recalculated on each access.
			get { return this.hp.now; }
		}

		/// <summary>
		/// 兵力上限GETTERです.
		/// </summary>
		/// <value>MAXHP</value>
		public int MAXHP
		{
			get { return this.hp.max; }
		}

		/// <summary>
		/// 兵力0の戦士 伏した.
		/// </summary>
		/// <value>DEATH</value>
		public bool DEATH
		{
			get
			{
				// Reads through hp, so the max is refreshed before Death is evaluated.
				return hp.Death;
			}
		}

		/// <summary>
		/// 引数を使用してlevel取得.
		/// </summary>
		/// <param name="ex">Exp.</param>
		public int GetLevel(int ex)
		{
			// Exp is divided by 10 with integer division before the square root, and the result is
			// truncated. Example: exp 90 gives 9, then 3 + 1 = level 4; exp 89 gives 8, then about
			// 2.83 + 1, truncated to 3.
			Double dLv = (Double)(((Double)(float)(ex / 10)).Sqrt + 1);
			return (int)(double)dLv;
		}

		/// <summary>
		/// ランク上限ステ補正により現在のレベル上限を取得.
		/// </summary>
		/// <value>The get rank max level.</value>
		public int GetRankMaxLevel
		{
			get
			{
				// Growth is the exp ceiling, so this is the highest level reachable at the current
				// rank.
				return GetLevel(growth);
			}
		}
		// 部隊力
		public int UNITFORCE
		{
			get
			{
				// Product of current troop count and the current defence value held in status.
				return (HP * DEF);
			}
		}

		// experienceレベル進捗
		public float EXPLEVE
		{
			get
			{
				// Fraction of progress toward the next level. Example: exp 100 is level 4; CalcExp
				// gives 90 and 160, so (100 - 90) / 70 is about 0.14.
				Double tmp_level = (Double)(float)CalcExp(level);
				Double tmp_level1 = (Double)(float)CalcExp(level + 1);
				return (float)(double)(((Double)(float)exp - tmp_level) / (tmp_level1 - tmp_level));
			}
		}
		#endregion


		//ゲームデータ取得
		private GameData gamedata
		{
			// These accessors read the GameDatas singleton on every use and cache nothing.
			get { return GameDatas.Instance.userData.gameData; }
		}

		//_武将_隊総合
		public  UnitDataControl unitdata
		{
			get { return GameDatas.Instance.userData.UnitData; }
		}

		//道具総合
		public List<ItemDataSet> item
		{ 
			get { return GameDatas.Instance.userData.itemDatas; }
		}

		//戦隊総合
		private DivisionDataControl ddc
		{
			get { return GameDatas.Instance.userData.Divisions; }
		}


		private List<TacticsDataSet> tacticsDatas
		{
			get { return GameDatas.Instance.userData.tacticsDatas; }
		}
		//余暇イベント
		private ForceData forceData
		{
			get { return GameDatas.Instance.userData.forceData; }
		}

		#region セット関係
		/// <summary>
		/// My setter.
		/// </summary>
		/// <param name="dat">Datas.</param>
		public void Set(UnitData dat)
		{
			// Some values are read through clamping getters and others straight from fields.
			// _level takes the derived level, while lists and nested objects are deep-copied so
			// the two units share no mutable state.
			_unitDatas = (UnitDataSet)dat._unitDatas.Clone();
			_index = dat.index;
			_id = dat.id;
			_unique = dat.unique;
			_barrack = dat._barrack;
			_type = dat.type;
			_division = dat.division;
			_location = dat.location;
			_category = dat.category;
			_rank = dat.rank;
			_level = dat.level;
			_exp = dat.exp;
			_growth = dat.growth;
			_cost = dat.cost;
			_job = dat.job;
			_pay = dat.pay;
			// Copied through the getter, so the clamped values are what get stored.
			_divine = new List<int>(dat.divine);
			_status = (AbilityData)dat._status.Clone();
			_hp = (HPMP)dat._hp.Clone();
			_battleHP = dat._battleHP;
			_ranking = (RankingData)dat._ranking.Clone();
			_loyalty = dat.loyalty;
			_valor = dat.valor;
			_tribe = dat.tribe;
			_special = dat.special;
			_assess = dat.assess;
			_magnitude = dat.magnitude;
			_script = new List<string>(dat._script);
			_attack = new List<string>(dat._attack);
			_winComm = new List<string>(dat._winComm);
			_comment = dat.comment;
			_image1 = new List<string>(dat._image1);
			_skillEquip = new List<SkillData>();
			foreach (SkillData item in dat._skillEquip)
			{
				_skillEquip.Add((SkillData)item.Clone());
			}
			_equip = new List<EquipData>();
			foreach (EquipData item in dat._equip)
			{
				_equip.Add((EquipData)item.Clone());
			}
			_skillTitle = new List<SkillData>();
			foreach (SkillData item in dat._skillTitle)
			{
				_skillTitle.Add((SkillData)item.Clone());
			}
			_title = new List<TitleData>();
			foreach (TitleData item in dat._title)
			{
				_title.Add((TitleData)item.Clone());
			}
			_trick = new List<SkillData>();
			foreach (SkillData item in dat._trick)
			{
				_trick.Add((SkillData)item.Clone());
			}
			_tactics = new List<TacticsData>();
			foreach (TacticsData item in dat._tactics)
			{
				_tactics.Add((TacticsData)item.Clone());
			}
			_tacticsIndex = dat.tacticsIndex;
			_skills = (SkillDataControl)dat._skills.Clone();
			// Battle state is cloned when present, otherwise a fresh one is created.
			_battle = (UnitDataBattle)(dat._battle != null ? dat._battle.Clone() : new UnitDataBattle());
			_standby = dat._standby;
			isEnemy = dat.isEnemy;
			_isResearch = dat._isResearch;
			_strength = (AbilityBase)dat._strength.Clone();
			_strengthMagnitude = (AbilityBase)dat._strengthMagnitude.Clone();
		}
		/// <summary>
		/// Moves progress, placement, equipment and titles from dat onto this unit while keeping
		/// this unit's own template, identity and dialogue. dat loses its equipment afterwards.
		/// </summary>
		public void SetSwitch(UnitData dat)
		{
			// begin: 絶対に変更されない要素を明示
			_barrack = dat._barrack;	// 配属変更用のバックアップに使用。うっかり変更しないように
			dat._barrack += 2;		// バックアップ後、配属セットが2回行われても、戻る
                                    // end

			// begin: 変更されうる要素
			_division = dat.division;
			_location = dat.location;
			_rank = dat.rank;
			_exp = dat.exp;
			_growth = dat.growth;
			// Only the current troop count is copied; the max is recomputed by the hp getter from
			// this unit's own level and template.
			_hp.now = dat._hp.now;
			_ranking = (RankingData)dat._ranking.Clone();
			_loyalty = dat.loyalty;
			_valor = dat.valor;
			_magnitude = dat.magnitude;
			_skillEquip = new List<SkillData>();
			foreach (var item in dat._skillEquip)
			{
				_skillEquip.Add((SkillData)item.Clone());
			}
			// Equipment is copied before dat.RemoveEquipAll below, which blanks dat's slots,
			// removes its equipment skills and decrements the item equip counts.
			_equip = new List<EquipData>();
			foreach (EquipData item in dat._equip)
			{
				_equip.Add((EquipData)item.Clone());
			}
			// end: 変更されうる要素
			dat.RemoveEquipAll();
			_skillTitle = new List<SkillData>();
			foreach (SkillData item in dat._skillTitle)
			{
				_skillTitle.Add((SkillData)item.Clone());
			}
			_title = new List<TitleData>();
			foreach (TitleData item in dat._title)
			{
				_title.Add((TitleData)item.Clone());
			}
			_standby = dat._standby;
			isEnemy = dat.isEnemy;
			_isResearch = dat._isResearch;
			_strength = (AbilityBase)dat._strength.Clone();
			_strengthMagnitude = (AbilityBase)dat._strengthMagnitude.Clone();
			// Skills are rebuilt from this unit's template with no dominion. This re-registers the
			// copied titles and equipment into the cleared registry.
			SetBaseSkill(unitDatas, -1);
		}
		public object Clone()
		{
			// MemberwiseClone carries over value fields and strings; every list and nested object
			// below is then replaced with its own copy.
			UnitData t = (UnitData)MemberwiseClone();
			t._unitDatas = (UnitDataSet)_unitDatas.Clone();
			// Uses the clamping divine getter, so the copy holds normalized values.
			t._divine = new List<int>(divine);
			t._status = (AbilityData)_status.Clone();
			t._hp = (HPMP)_hp.Clone();
			t._ranking = (RankingData)_ranking.Clone();
			t._script = new List<string>(_script);
			t._attack = new List<string>(_attack);
			t._winComm = new List<string>(_winComm);
			t._image1 = new List<string>(_image1);
			t._skillEquip = new List<SkillData>();
			foreach (var item in _skillEquip)
			{
				t._skillEquip.Add((SkillData)item.Clone());
			}
			t._equip = new List<EquipData>();
			foreach (EquipData item in _equip)
			{
				t._equip.Add((EquipData)item.Clone());
			}

			t._skillTitle = new List<SkillData>();
			foreach (SkillData item in _skillTitle)
			{
				t._skillTitle.Add((SkillData)item.Clone());
			}
			t._title = new List<TitleData>();
			foreach (TitleData item in _title)
			{
				t._title.Add((TitleData)item.Clone());
			}
			t._trick = new List<SkillData>();
			foreach (SkillData item in _trick)
			{
				t._trick.Add((SkillData)item.Clone());
			}
			t._tactics = new List<TacticsData>();
			foreach (TacticsData item in _tactics)
			{
				t._tactics.Add((TacticsData)item.Clone());
			}
			t._skills = (SkillDataControl)_skills.Clone();
			t._battle = (UnitDataBattle)(_battle != null ? _battle.Clone() : new UnitDataBattle());
			t._strength = (AbilityBase)_strength.Clone();
			t._strengthMagnitude = (AbilityBase)_strengthMagnitude.Clone();

			return t;
		}

		/// <summary>
		/// Updates the set.
		/// </summary>
		/// <param name="dat">Dat.</param>
		public void UpdateSet(UnitDataSet dat)
		{
			// Refreshes only template-derived data. Rank, exp, loyalty, valor, equipment and
			// titles are kept, and the skill registry is not rebuilt here; GetStatusRefresh
			// rebuilds it from the new template.
			_unitDatas = (UnitDataSet)dat.Clone();
			_type = dat.type;
			_category = dat.category;
			_cost = dat.cost;
			_job = dat.job;
			_pay = dat.pay;
			_divine = new List<int>(dat.divine);
			_status = new AbilityData(dat.basic);
			_tribe = dat.tribe;
			_special = dat.special;
			_script = new List<string>(dat.script);
			_attack = new List<string>(dat.attack);
			_winComm = new List<string>(dat.winComm);
			_comment = dat.comment;
			_image1 = new List<string>(dat.image1);
			_trick = new List<SkillData>();
			foreach (SkillData item in dat.trick)
			{
				_trick.Add((SkillData)item.Clone());
			}
			_tactics = new List<TacticsData>();
			foreach (TacticsData item in dat.tactics)
			{
				_tactics.Add((TacticsData)item.Clone());
			}
		}
		//デバッグログ用
		public void DebugLog()
		{
			// Values are read through the getters, so logging can also normalize stored fields and
			// replace null lists.
			Debug.Log("index = " + this.index);
			Debug.Log("id = " + this.id);
			Debug.Log("unique = " + this.unique);
			Debug.Log("type = " + this.type);
			Debug.Log("barrack = " + this.barrack);
			Debug.Log("division = " + this.division);
			Debug.Log("location = " + this.location);
			Debug.Log("category = " + this.category);
			Debug.Log("rank = " + this.rank);
			Debug.Log("level = " + this.level);
			Debug.Log("exp = " + this.exp);
			Debug.Log("growth = " + this.growth);
			Debug.Log("cost = " + this.cost);
			Debug.Log("job = " + this.job);
			Debug.Log("pay = " + this.pay);
			Debug.Log("divine = " + this.divine);
			Debug.Log("POW = " + POW + "  DEF = " + DEF + "  SPD = " + SPD + "  WIS = " + WIS);
			Debug.Log("ranking " + " attack = " + ranking.attack + "  strike = " + ranking.strike + "  kill = " + ranking.kill + "  death = " + ranking.death + "  battles = " + ranking.battles + "  winner = " + ranking.winner);
			Debug.Log("loyalty = " + this.loyalty);
			Debug.Log("valor = " + this.valor);
			Debug.Log("tribe = " + this.tribe);
			Debug.Log("special = " + this.special);
			Debug.Log("assess = " + this.assess);
			Debug.Log("magnitude = " + this.magnitude);

			for (int i = 0; i < script.Count; i++)
			{
				Debug.Log("script[" + i + "] = " + this.script[i]);
			}

			for (int i = 0; i < attack.Count; i++)
			{
				Debug.Log("attack[" + i + "] = " + this.attack[i]);
			}

			for (int i = 0; i < winComm.Count; i++)
			{
				Debug.Log("winComm[" + i + "] = " + this.winComm[i]);
			}

			Debug.Log("comment = " + comment);

			for (int i = 0; i < image1.Count; i++)
			{
				Debug.Log("image1[" + i + "] = " + this.image1[i]);
			}

			for (int i = 0; i < skillEquip.Count; i++)
			{
				Debug.Log("skillEquip[" + i + "]  id = " + skillEquip[i].id + "  name = " + skillEquip[i].name + "  power = " + skillEquip[i].power + "  value = " + skillEquip[i].value);
			}

			for (int i = 0; i < equip.Count; i++)
			{
				Debug.Log("equip[" + i + "]  index = " + equip[i].index + "  name = " + equip[i].name + "  equipID = " + equip[i].equipID + "  possible = " + equip[i].possible);
			}

			for (int i = 0; i < skillTitle.Count; i++)
			{
				Debug.Log("skillTitle[" + i + "]  id = " + skillTitle[i].id + "  name = " + skillTitle[i].name + "  power = " + skillTitle[i].power + "  value = " + skillTitle[i].value);
			}

			for (int i = 0; i < title.Count; i++)
			{
				Debug.Log("title[" + i + "]  index = " + title[i].index + "  name = " + title[i].name);
			}

			for (int i = 0; i < trick.Count; i++)
			{
				Debug.Log("trick[" + i + "]  id = " + trick[i].id + "  name = " + trick[i].name + "  power = " + trick[i].power + "  value = " + trick[i].value);
			}

			for (int i = 0; i < tactics.Count; i++)
			{
				Debug.Log("tactics[" + i + "]  id = " + tactics[i].id + "  name = " + tactics[i].name + "  image = " + tactics[i].image + "  voice = " + tactics[i].voice + "  script = " + tactics[i].script);
			}

			if (skills != null && skills.skills != null && skills.skills.skill != null)
			{
				for (int i = 0; i < skills.skills.skill.Count; i++)
				{
					Debug.Log("skills[" + i + "]  id = " + skills.skills.skill[i].id + "  name = " + skills.skills.skill[i].name);
				}
			}

			Debug.Log("standby = " + standby);
			Debug.Log("isEnemy = " + isEnemy);
			Debug.Log("isResearch = " + isResearch);

			Debug.Log("strength POW = " + _strength.pow + "  DEF = " + _strength.def + "  SPD = " + _strength.spd + "  WIS = " + _strength.wis);
			Debug.Log("strengthMagnitude POW = " + _strengthMagnitude.pow + "  DEF = " + _strengthMagnitude.def + "  SPD = " + _strengthMagnitude.spd + "  WIS = " + _strengthMagnitude.wis);

		}

		/// <summary>
		/// ランクリセットしたデータをセットする.
		/// </summary>
		public void SetUnitRankReset()
		{
			// Returns the rank to the template's and zeroes progress. Removing every title also
			// recomputes special and divine from the template.
			rank = unitDatas.rank;
			exp = HDDataSetDef.MINEXP;
			loyalty = HDDataSetDef.INITLOYALTY;
			valor = HDDataSetDef.MINVALOR;
			DelSkillTitleAll();
		}

		/// <summary>
		/// ランク昇格時のコスト取得.
		/// </summary>
		/// <returns>The unit rank up cost.</returns>
		public int GetUnitRankUpCost()
		{
			// Example: rank 0 costs 100 + 5 * 50 * 1 = 350, rank 1 costs 600, rank 3 costs 300,
			// and rank 2 returns -1 because rank % 3 is 2.
			return CheckRankUpCost();
		}

		/// <summary>
		/// ランク昇格.
		/// </summary>
		public void SetUnitRankUp()
		{
			SetRankUp();
		}

		/// <summary>
		/// ランクアップしているかを確認.
		/// </summary>
		/// <returns>true：ランクが上がった / false：ランクが上がらなかった.</returns>
		public bool IsUnitRankUp()
		{
			// True when rank % 3 is 0 or 1, the same condition under which CheckRankUpCost returns
			// a cost; valor is not checked here.
			return GetRankGradeNow() < 2 ? true : false;
		}
		/// <summary>
		/// Dominion 0 applies the player constants. Any other value reads five-entry rows from the
		/// enemy tables, indexed by difficulty * 5 and difficulty2 * 5.
		/// </summary>
		public void SetStrength(int dominions)
		{
			if (dominions == 0)
			{
				strength.Set(HDDataSetDef.STRENGTHPLAYER);
				_strengthMagnitude.Set((int)(HDDataSetDef.STRENGTHMAGNITUDEPLAYER * 100d));
			}
			else
			{
				// The flat bonus is the sum of the two difficulty table entries for each of the
				// five stats.
				strength.Set(HDDataSetDef.STRENGTHENEMY[gamedata.difficulty * 5] + HDDataSetDef.STRENGTHENEMY2[gamedata.difficulty2 * 5],
							 HDDataSetDef.STRENGTHENEMY[gamedata.difficulty * 5 + 1] + HDDataSetDef.STRENGTHENEMY2[gamedata.difficulty2 * 5 + 1],
							 HDDataSetDef.STRENGTHENEMY[gamedata.difficulty * 5 + 2] + HDDataSetDef.STRENGTHENEMY2[gamedata.difficulty2 * 5 + 2],
							 HDDataSetDef.STRENGTHENEMY[gamedata.difficulty * 5 + 3] + HDDataSetDef.STRENGTHENEMY2[gamedata.difficulty2 * 5 + 3],
							 HDDataSetDef.STRENGTHENEMY[gamedata.difficulty * 5 + 4] + HDDataSetDef.STRENGTHENEMY2[gamedata.difficulty2 * 5 + 4]);
				// The multiplier is the product of the two table entries, stored as an integer
				// percent. Example: entries 1.2 and 1.5 give 180, which the hp getter applies as *
				// 180 / 100.
				_strengthMagnitude.Set((int)(HDDataSetDef.STRENGTHMAGNITUDENEMY[gamedata.difficulty * 5] * HDDataSetDef.STRENGTHMAGNITUDENEMY2[gamedata.difficulty2 * 5] * 100d),
								   (int)(HDDataSetDef.STRENGTHMAGNITUDENEMY[gamedata.difficulty * 5 + 1] * HDDataSetDef.STRENGTHMAGNITUDENEMY2[gamedata.difficulty2 * 5 + 1] * 100d),
								   (int)(HDDataSetDef.STRENGTHMAGNITUDENEMY[gamedata.difficulty * 5 + 2] * HDDataSetDef.STRENGTHMAGNITUDENEMY2[gamedata.difficulty2 * 5 + 2] * 100d),
								   (int)(HDDataSetDef.STRENGTHMAGNITUDENEMY[gamedata.difficulty * 5 + 3] * HDDataSetDef.STRENGTHMAGNITUDENEMY2[gamedata.difficulty2 * 5 + 3] * 100d),
								   (int)(HDDataSetDef.STRENGTHMAGNITUDENEMY[gamedata.difficulty * 5 + 4] * HDDataSetDef.STRENGTHMAGNITUDENEMY2[gamedata.difficulty2 * 5 + 4] * 100d));
			}
		}
		public void SetBattleHP()
		{
			// Freezes the current troop count as the base max HP, replacing the level formula
			// until ClearBattleHP.
			battleHP = hp.now;
		}
		public void ClearBattleHP()
		{
			battleHP = HDDataSetDef.INITBATTLEHP;
		}
		/// <summary>
		/// 敵ということを区別するためのもの.
		/// </summary>
		public void SetEnemy()
		{
			// Only sets the flag; strength values are not changed here.
			isEnemy = true;
		}

		/// <summary>
		/// 治療に必要なコスト取得.
		/// </summary>
		/// <param name="per">Per.</param>
		public int GetHealthCost(float per)
		{
			//兵　金
			if ((int)(hp.DiffMaxNow * (double)per) == 0)
			{
				// The missing troops times per is truncated first, so a heal too small to restore
				// one troop is free. Example: 1 missing at per 0.5 costs 0; 40 missing at per 0.5
				// with cost 3 costs 20 * 3 = 60.
				return 0;
			}

			return (int)(hp.DiffMaxNow * (double)per * cost);
		}

		public int GetHealthCost2(float per)
		{
			// Forwards unchanged; Heal2 below does the same for Heal(float).
			return GetHealthCost(per);
		}

		/// <summary>
		/// 回復実施.
		/// </summary>
		/// <param name="per">Per.</param>
		public void Heal(float per)
		{
			hp.Heal(per);
		}
		public void Heal2(float per)
		{
			Heal(per);
		}

		/// <summary>
		/// 指示値回復.
		/// </summary>
		/// <param name="add">Add.</param>
		public void Heal(int add)
		{
			hp.Heal(add);
		}

		/// <summary>
		/// 給料取得.
		/// </summary>
		/// <returns>The payment.</returns>
		/// <param name="battleValue">Battle value.</param>
		public int Payment(int battleValue)
		{
			// One rarity per equipment slot, looked up by item index in itemDatas; an empty or
			// unknown slot counts as 0.
			int[] rares = new int[2];
			for (int i = 0; i < equip.Count; i++)
			{
				ItemDataSet ids;
				if ((ids = GameDatas.Instance.userData.itemDatas.Find(a => a.index == equip[i].index)) != null)
				{
					rares[i] = ids.rare;
				}
			}
			// Example: cost 5, level 4, rarities 2 and 0 give 20 + 4 + 0 + 10 = 34.
			var temp = (float)(cost * level + rares[0] * rares[0] + rares[1] * rares[1] + 10);
			// Higher loyalty and a higher battleValue both lower pay. Example: 34 at loyalty 250
			// and battleValue 0 gives 34 * 1000 * 0.001 = 34.
			var ret = temp * (float)(1250 - loyalty) * 0.001f * (100 - battleValue) / 100;
			// Halved when skill R002 is active on this unit.
			ret = skills.skills.GetSkillIdActiveCount("R002") > 0 ? ret * 0.5f : ret;
			// The flag value at index 134 acts as a percent bonus; 0 leaves pay unchanged. The
			// final cast truncates.
			ret = (100 + GameDatas.Instance.userData.Flags[134]) * ret / 100;
			return (int)ret;
		}

		/// <summary>
		/// 忠誠度調整.
		/// </summary>
		/// <param name="result">Result.</param>
		public int CalcLoyalty(int result)
		{
			// The extra 10 from R006 is added to loyalty but is not part of the returned value.
			// Result codes not listed change nothing.
			int t_spy = 0;
			int t_Add = 0;
			switch (result)
			{
			case -1:	//勝利
				t_Add = 10;
				//武将特殊（絶対忠義）による勝利時の忠誠度上昇
				if (skills.skills.GetSkillIdActiveCount("R006") > 0)
				{
					t_spy = 10;
				}
				break;
			case -2:	//勝利(援軍)
				t_Add = 3;
				break;
			case 1:		//敗北
				t_Add = -15;
				break;
			case 3:		//残留
				t_Add = -5;
				break;
			case 0:		//客将
				t_Add = 1;
				break;
			}

			// Goes through the clamping loyalty getter and setter, so the stored sum can exceed
			// the range until the next read.
			loyalty += t_Add + t_spy;
			return t_Add;
		}

		/// <summary>
		/// 戦功付与.
		/// </summary>
		/// <param name="result">Result.</param>
		/// <param name="cost">Cost.</param>
		public int CalcFeatsOfArms(int result, int cost)
		{
			//戦功付与
			GameData t_gameData = GameDatas.Instance.userData.gameData;
			// The cost parameter hides the cost property here.
			int t_Add = 0;
			switch (result)
			{
			case -1:	//勝利
				// Example: cost 100 with difficulties 2 and 4 gives 10 + (6 / 3 + 1) = 13,
				// truncated.
				t_Add = (int)(System.Math.Sqrt((double)cost) + ((t_gameData.difficulty + t_gameData.difficulty2) / 3 + 1));
				break;
			case -3:	//敵侵入
			case 3:		//残留
				break;
			default:
				++t_Add;
				break;
			}
			valor += t_Add;
			return t_Add;
		}

		/// <summary>
		/// スキル情報の取得.スキル名＋パワー
		/// </summary>
		/// <returns>The skill all tactics.</returns>
		/// <param name="sdlst">List.</param>
		/// <param name="listCount">List count.</param>
		private List<string> GetSkillAllSkillData(List<SkillData> sdlst, int listCount)
		{
			//指定配列の作成
			List<string> ret = HDDataSetDef.SetInitialize(listCount, HDDataSetDef.NULL);
			// Produces name/power string pairs for non-empty skills, in list order. A power of
			// zero or less is not written as a number.
			int j_stage = 0;
			List<SkillData> sds = sdlst.FindAll(a => a.id != HDDataSetDef.NULL);
			foreach(SkillData sd in sds)
			{
				ret[j_stage] = sd.name;
				if (j_stage * 2 + 1 < ret.Count)
				{
					ret[j_stage + 1] = sd.power > 0 ? sd.power.ToString() : ret[j_stage * 2 + 1];
				}
				else
				{
					ret[j_stage + 1] = sd.power > 0 ? sd.power.ToString() : string.Empty;
				}
				j_stage += 2;
			}

			return ret;
		}

		/// <summary>
		/// スキル情報の取得.レベル＋名前＋パワー
		/// </summary>
		/// <returns>The skill all tactics.</returns>
		/// <param name="tdlst">List.</param>
		/// <param name="listCount">List count.</param>
		private List<string> GetSkillAllTactics(List<TacticsData> tdlst, int listCount)
		{
			//指定配列の作成
			List<string> ret = HDDataSetDef.SetInitialize(listCount, HDDataSetDef.NULL);
			// Produces level/name/power triples for tactics whose data set exists and whose
			// required level the unit has reached; unmet tactics are skipped without leaving a
			// gap.
			int j_stage = 0;
			List<TacticsData> tds = tdlst.FindAll(a => a.id != HDDataSetDef.NULL);
			foreach (TacticsData td in tds)
			{
				TacticsDataSet tdSub = tacticsDatas.Find(a => a.id == td.id);
				if (tdSub != null && tdSub.level <= level)
				{
					ret[j_stage] = tdSub.GetLevel.ToString();
					ret[j_stage + 1] = tdSub.name;
					ret[j_stage + 2] = tdSub.power > 0 ? tdSub.power.ToString() : ret[j_stage + 2];

					j_stage += 3;
				}
			}

			return ret;
		}

		public TacticsDataSet GetSkillAllTactics2(string id)
		{
			// Returns the tactics data set only once the unit's level reaches its required level,
			// otherwise null.
			TacticsDataSet ret = tacticsDatas.Find(a => a.id == id);
			if (ret != null && ret.level <= level)
			{
				return ret;
			}
			return null;
		}

		/// <summary>
		/// 武将が持つ全てのスキル情報の取得.
		/// </summary>
		/// <returns>The skill all.</returns>
		public List<string> GetSkillAll()
		{
			// Sections are concatenated in a fixed order, each padded to its own width (slot count
			// * 2, or * 3 for tactics), so callers can address each section by offset.
			List<string> ret = GetSkillAllSkillData(unitDatas.skillBase, (HDDataSetDef.UNITDATASET_SKILLBASE * 2));
			ret.AddRange(GetSkillAllSkillData(unitDatas.leader, (HDDataSetDef.UNITDATASET_LEADER * 2)));
			ret.AddRange(GetSkillAllSkillData(skillTitle, (HDDataSetDef.UNITDATASET_SKILLETITLE * 2)));
			ret.AddRange(GetSkillAllSkillData(skillEquip, (HDDataSetDef.UNITDATASET_SKILLEQUIP * 2)));
			ret.AddRange(GetSkillAllSkillData(trick, (HDDataSetDef.UNITDATASET_TRICK * 2)));
			ret.AddRange(GetSkillAllTactics(tactics, (HDDataSetDef.UNITDATASET_TACTICS * 3)));
			return ret;
		}

		public List<string> GetSkillAllTactics()
		{
			return GetSkillAllTactics(tactics, (HDDataSetDef.UNITDATASET_TACTICS * 3));
		}
		#endregion

		#region 計算
		/// <summary>
		/// 戦闘値上限到達の為のexpを算出.
		/// </summary>
		/// <param name="lv">Lv.</param>
		private int CalcExp(int lv)
		{
			// Inverse of GetLevel. Example: level 4 needs 3 * 3 * 10 = 90 exp, and level 1 needs
			// 0.
			return (lv - 1) * (lv - 1) * 10;
		}

		/// <summary>
		/// expの算出.
		/// </summary>
		/// <param name="lv">Lv.</param>
		public int SetExp(int lv)
		{
			// Returns the assigned value, not the clamped value the exp getter would give.
			return exp = CalcExp(lv);
		}
		#endregion

		#region 戦闘処理
		//戦闘シーン用
		/// <summary>
		/// ラウンド最初に呼び出す.
		/// </summary>
		public void BTL_InitBattleRoundStart()
		{
			// Resets the round state, then records the current troop count as the round's backup.
			battle.Init();

			//兵力値バックアップ
			BTL_BackUpHPNow();
		}

		/// <summary>
		/// バックアップの兵力値を現兵力で更新する.
		/// </summary>
		public void BTL_BackUpHPNow()
		{
			battle.backUpHP = HP;
		}

		/// <summary>
		/// 変数初期化　入戦時にリセットをかけてしまう変数の初期化.
		/// </summary>
		public void BTL_InitCalcL1M1N1()
		{
			// Zeroes the counters that entering a battle would otherwise leave stale, then resizes
			// the K counters.
			battle.CalcL1 = 0;
			battle.CalcL031 = 0;
			battle.CalcL032 = 0;
			battle.CalcL033 = 0;
			battle.CalcL034 = 0;
			battle.CalcM1 = 0;
			battle.CalcM031 = 0;
			battle.CalcM032 = 0;
			battle.CalcM033 = 0;
			battle.CalcM034 = 0;
			battle.CalcN1 = 0;
			battle.CalcN031 = 0;
			battle.CalcN032 = 0;
			battle.CalcN033 = 0;
			battle.CalcN034 = 0;
			battle.CalcM050 = 0;
			battle.CalcM051 = 0;
			battle.CalcM052 = 0;
			battle.CalcM060 = 0;
			battle.CalcM061 = 0;
			battle.CalcM062 = 0;
			battle.CalcM063 = 0;
			battle.CalcH105 = 0;
			BTL_InitCalcK();
		}

		/// <summary>
		/// 変数初期化 K初期化.
		/// </summary>
		public void BTL_InitCalcK()
		{
			// One counter per STRSPECIAL entry, matching the index order SpecialCalc uses.
			battle.CalcK1 = HDDataSetDef.SetInitialize(HDDataSetDef.STRSPECIAL.Count, 0);
		}

		/// <summary>
		/// 変数初期化 C初期化.
		/// </summary>
		public void BTL_InitCalcC()
		{
			battle.CalcC001 = 0;
		}

		/// <summary>
		/// 変数初期化 E初期化.
		/// </summary>
		public void BTL_InitCalcE()
		{
			battle.CalcE001 = 0;
			battle.CalcE002 = 0;
			battle.CalcE003 = 0;
			battle.CalcE004 = 0;
		}

		/// <summary>
		/// 変数初期化 I009初期化.
		/// </summary>
		public void BTL_InitRecovery()
		{
			battle.Recoverys = 0;
		}

		/// <summary>
		/// 変数初期化 継続ダメージ初期化.
		/// </summary>
		public void BTL_InitContinuationDamages()
		{
			battle.BattleDamages = 0;
		}

		/// <summary>
		/// 必殺発動の期待値計算　実際は50リミット.
		/// </summary>
		private int BTL_GetCriticalExpect(UnitData def)
		{
			// The cap is 75 while 必殺増加 is active, otherwise 50.
			battle.criticalMaxLimit = (skills.skills.GetSkillNameActiveCount("必殺増加") > 0) ? 75 : 50;

			// Example: SPD 100 against a defender SPD of 64 gives 5 + 30 - 8 = 27, truncated.
			battle.criticalExpect = (int)(5 + ((Double)SPD).Sqrt * 3 - ((Double)def.SPD).Sqrt);

			// Clamped to the range 5..cap and stored back into battle.criticalExpect.
			int ret = Math.Min(battle.criticalMaxLimit, Math.Max(5, battle.criticalExpect));
			battle.criticalExpect = ret;
			return ret;
		}

		/// <summary>
		/// 必殺発動確認.
		/// </summary>
		private bool BTL_CheckCritical(UnitData def)
		{
			BTL_GetCriticalExpect(def);

			//挟撃の無効化を加味
			int kwdKeep = 0;
			// The defender's J025 counts against the roll only when the attacker has neither J025
			// nor I018.
			if (def.battle.CalcJ025 > 0 && battle.CalcJ025 == 0 && battle.CalcI018 == 0)
			{
				kwdKeep = def.battle.CalcJ025;
			}

			// The expectation plus I008 on the attacker, minus the defender's J021 and any kept
			// J025.
			int rand = battle.criticalExpect + battle.CalcI008 - (def.battle.CalcJ021 + kwdKeep);
			// Random.Range(0, 100) yields 0..99, so the clamped value is a percent chance; 27
			// means 27 in 100.
			return UnityEngine.Random.Range(0, 100) < Math.Min(battle.criticalMaxLimit, Math.Max(5, rand)) ? true : false;
		}

		/// <summary>
		/// 変数生成防:指定された割合の防御値を返す.
		/// </summary>
		public int BTL_GetBattleDef(int per)
		{
			// Integer percent of current DEF. Example: DEF 90 at 75 gives 67.
			return DEF * per / 100;
		}

		/// <summary>
		/// クリティカルヒット付与
		/// </summary>
		public int BTL_CriticalDamageUp(UnitData def)
		{
			if (BTL_CheckCritical(def))
			{
				int t_Spr = 0;

				if (skills.skills.GetSkillNameActiveCount("致命必殺") > 0)
				{ 
						// Under 致命必殺 the defender's stored defence is set to 75% of its current
						// value.
						def.status.def = def.BTL_GetBattleDef(75);

						t_Spr = (battle.CalcI011 - def.battle.CalcJ022 < 0) ? 0 : (battle.CalcI011 - def.battle.CalcJ022);
				}

				// A critical always adds at least 50%. Example: expectation 27 with no extra from
				// I011/J022 gives 50; 40 plus an extra 15 gives 55.
				battle.criticalDamageUP = (battle.criticalExpect + t_Spr < 50) ? 50 : (battle.criticalExpect + t_Spr);
			}
			else
			{
				// No critical: the bonus is 0, so BTL_GetCriticalDamage leaves damage unchanged.
				battle.criticalDamageUP = 0;
				def.status.def = def.DEF;
			}

			return battle.criticalDamageUP;
		}

		/// <summary>
		/// 鳩撃チェック.
		/// </summary>
		public bool BTL_CheckParrying(int I016 = 0)
		{
			// Example: J009 30, I010 0 and an attacker I016 of 1 give 30 - 10 = 20, so a 20%
			// chance.
			int rP = battle.CalcJ009 + battle.CalcI010;
			int rD = ((I016 > 0) ? ((I016 + 1) * 5) : 0);

			return (rP - rD)> UnityEngine.Random.Range(0, 100) ? true : false;
		}

		/// <summary>
		/// 下乱れ攻撃避けチェック.
		/// </summary>
		/// <returns></returns>
		public bool BTL_CheckEvade(DivisionData div, UnitData att, int corval)
		{
			// Only ranged attacks (遠隔攻撃 or 次元斬撃) can be evaded; any other attack returns false
			// right away.
			int cFilter = att.skills.skills.GetSkillNameActiveCount("遠隔攻撃");
			int cFilter2 = att.skills.skills.GetSkillNameActiveCount("次元斬撃");

			if (cFilter + cFilter2 == 0)
			{
				return false;
			}

			if (battle.CalcH104 > 1)
			{
				return false;
			}
			if (battle.CalcH106 > 0)
			{
				return false;
			}

			// 遠隔無効 on the defending division blocks evasion unless the attacker has 次元斬撃.
			if (div.GetActiveSkills(new []{ "遠隔無効" }) > 0 && cFilter2 == 0)
			{
				return false;
			}

			// Each extra multi-attack hit lowers the chance by 5, starting at 10 for I017 = 1.
			int rMla = (att.battle.CalcI017 > 0) ? ((att.battle.CalcI017 + 1) * 5) : 0;
			return (battle.CalcJ010 + corval - att.battle.CalcI005 - rMla) > UnityEngine.Random.Range(0, 100) ? true : false;
		}

		/// <summary>
		/// 鉄壁・腐敗確認.
		/// </summary>
		/// <returns></returns>
		public void BTL_CheckI010I012(UnitData att, ref List<string> panel)
		{
			// DEF reads status.def, so the two percentages compound. Example: DEF 100 with I012 20
			// and I010 10 gives 80, then 72.
			status.def = DEF * (100 - att.battle.CalcI012) / 100;
			status.def = DEF * (100 - att.battle.CalcI010) / 100;

			if (att.battle.CalcI012 > 0)
			{
				if (panel.FindIndex(a => a == "I012") == -1)
				{
					panel.Add("I012");
				}
			}
		}

		/// <summary>
		/// ダメージを与え、かつ己の兵力を当てるⅠ類計算.
		/// </summary>
		public Double BTL_GetDamage(DivisionData defdd, UnitData defud)
		{
			Double attHP = HP;
			Double defwall = defdd.wall;

			Debug.Log(unique + "の計算　目標：" + defud.unique);
			Debug.Log("(2 * POW:" + POW + " + 5) * √attHP:" + UnityEngine.Mathf.Sqrt((float)(double)attHP) +
					" / (1 + defud.DEF:" + defud.DEF + " + √defwall:" + UnityEngine.Mathf.Sqrt((float)(double)defwall) + ")");

			// Example: POW 10, HP 400, defender DEF 9 and wall 0 give 25 * 20 / (1 + 9 + 0) = 50.
			return (Double)((2 * POW + 5) * attHP.Sqrt / (1 + defud.DEF + defwall.Sqrt));
		}

		/// <summary>
		/// 攻撃側威力計算.
		/// </summary>
		/// <returns>The attack damage.</returns>
		public Double BTL_GetAttackDamage(DivisionData defdd, UnitData defud)
		{
			return BTL_GetDamage(defdd, defud);
		}

		/// <summary>
		/// 攻撃反撃値計算.
		/// </summary>
		/// <returns>The attack damage counter.</returns>
		public Double BTL_GetAttackDamageCounter(DivisionData attdd, UnitData defud)
		{
			// The counter uses the defender's own formula against this unit and this division,
			// divided by 3.
			return (Double)(defud.BTL_GetDamage(attdd, this) / 3d);
		}

		/// <summary>
		/// 必殺率加算計算　実際はダメージ倍率.
		/// </summary>
		/// <returns>The critical damage.</returns>
		public Double BTL_GetCriticalDamage(Double dmg)
		{
			// Percent bonus. Example: damage 200 with a criticalDamageUP of 50 gives 300.
			return (Double)((battle.criticalDamageUP > 0) ? dmg + dmg * (double)battle.criticalDamageUP / 100d : dmg);
		}

		/// <summary>
		/// 特攻の計算.
		/// </summary>
		/// <param name="tr">Tr.</param>
		/// <param name="sp">Sp.</param>
		/// <param name="skills">Skills.</param>
		/// <param name="tactics">Tactics.</param>
		private int SpecialCalc(string tr, string sp, List<int> skills, List<int> tactics)
		{
			List<int> rS = sp.NTGetStrListIndex(HDDataSetDef.STRSPECIAL);
			List<int> rT = tr.NTGetStrListIndex(HDDataSetDef.STRTRIBE);
			List<int> rList = HDDataSetDef.SetInitialize(HDDataSetDef.STRSPECIAL.Count, 0);

			// A tactics value of 100 counts as 0, here and for each index below.
			int idx19 = tactics[20] == 100 ? 00 : tactics[20];
			for (int i = 0; i < HDDataSetDef.STRSPECIAL.Count; i++)
			{
				int idxI = tactics[i] == 100 ? 00 : tactics[i];

				// rT[i] multiplies the whole term, so a category contributes only where the
				// defender's tribe list is non-zero at that index.
				rList[i] = ((rS[i] + skills[i] + idxI + idx19 + rS[20]) * rT[i]);
			}

			return rList.Sum();
		}

		/// <summary>
		/// 特攻計算.
		/// </summary>
		/// <returns>The tokkou damage.</returns>
		/// <param name="divFrom">Div from.</param>
		/// <param name="defud">Defud.</param>
		/// <param name="dmg">Dmg.</param>
		/// <param name="panelEnv">Panel environment.</param>
		/// <param name="panelDef">Panel def.</param>
		public Double BTL_GetTokkouDamage(DivisionData divFrom, UnitData defud, Double dmg, ref List<string> panelEnv, ref List<string> panelDef)
		{
			Double tmp = 1;
			int cSpecial = SpecialCalc(defud.tribe, special, battle.CalcK1, divFrom.battle.CalcK);
			if (cSpecial > 0)
			{
				Debug.Log(defud.unique + ".特攻防御=" + defud.battle.CalcJ008);
				// Example: one matching category with a defender J008 of 50 gives 1 + 1 * 50 / 100
				// = 1.5, logged as "V006;1.5".
				tmp = (Double)(1.0d + (double)(cSpecial * (100 - defud.battle.CalcJ008)) / 100d);
				panelEnv.Add("V006;" + ((double)tmp).ToString("0.0"));
				if (defud.battle.CalcJ008 > 0)
				{
					panelDef.Add("J008");
				}
			}

			return (Double)(dmg * tmp);
		}

		/// <summary>
		/// 反撃時の特攻計算.
		/// </summary>
		/// <returns>The tokkou counter.</returns>
		public Double BTL_GetTokkouDamageCounter(DivisionData divFrom, UnitData defud, Double dmg, ref List<string> panelEnv, ref List<string> panelDef)
		{
			Double tmp = 1;
			int cSpecial = SpecialCalc(defud.tribe, special, battle.CalcK1, divFrom.battle.CalcK);

			Debug.Log(unique + ".特攻：" + special);
			Debug.Log(unique + ".反撃倍加：" + battle.CalcI009 + " 特攻数：" + cSpecial);

			if (cSpecial > 0)
			{
				tmp = (Double)(1.0d + (double)(cSpecial * (100 - defud.battle.CalcJ008)) / 100d);
				panelEnv.Add("V006;" + ((double)tmp).ToString("0.0"));
				if (defud.battle.CalcJ008 > 0)
				{
					panelDef.Add("J008");
				}
			}

			if (battle.CalcI009 > 0)
			{
				panelEnv.Add("I009;" + battle.CalcI009);
			}

			// I009 is added to the multiplier. Example: multiplier 1.5 with I009 1 gives damage *
			// 2.5.
			return (Double)(dmg * (tmp + (double)battle.CalcI009));
		}

		/// <summary>
		/// 全力計算.
		/// </summary>
		/// <returns>The zenryoku.</returns>
		/// <param name="dmg">Dmg.</param>
		/// <param name="panel">Panel.</param>
		public Double BTL_GetZenryokuDamage(Double dmg, ref List<string> panel)
		{
			if (battle.CalcI015 > 0)
			{
				if (panel.FindIndex(a => a == "I015") == -1)
				{
					panel.Add("I015");
				}
			}

			// Example: damage 200 with I015 30 gives 260.
			Double tmp = (Double)(dmg + dmg * (double)battle.CalcI015 / 100d);

			return tmp;
		}

		/// <summary>
		/// 異撃取得.
		/// </summary>
		/// <returns>The multi attack.</returns>
		/// <param name="dmg">Dmg.</param>
		/// <param name="count">Count.</param>
		/// <param name="panel">Panel.</param>
		public Double BTL_GetMultiAttack(Double dmg, ref int count, ref List<string> panel)
		{
			if (battle.CalcI017 > 0 && panel.FindIndex(a => a == "I017;" + (battle.CalcI017 + 1)) == -1)
			{
				panel.Add("I017;" + (battle.CalcI017 + 1));
			}

			// Each extra hit adds 35%, and count becomes the total number of hits. Example: I017 2
			// gives damage * 1.7 and a count of 3; count is left alone when I017 is 0.
			Double tmp = dmg * (1 + battle.CalcI017 * 0.35);
			if (battle.CalcI017 > 0)
			{
				count = battle.CalcI017 + 1;
			}

			return tmp;
		}

		/// <summary>
		/// 反撃軽減取得.
		/// </summary>
		/// <returns>The resist damage counter.</returns>
		/// <param name="dmg">Dmg.</param>
		/// <param name="panel">Panel.</param>
		public Double BTL_GetResistDamageCounter(Double dmg, ref List<string> panel)
		{
			if (battle.CalcI016 > 0)
			{
				panel.Add("I016");
			}
			// Percent reduction. Example: damage 200 with I016 25 gives 150.
			Double tmp = (Double)(dmg - dmg * (double)battle.CalcI016 / 100d);
			return tmp;
		}

		/// <summary>
		/// ひっちゃかめっち異化.
		/// </summary>
		public Double BTL_GetLoyaltyDamage()
		{
			// Constant value, independent of any unit state.
			return (Double)HDDataSetDef.DAMAGELOYALTY;
		}

		/// <summary>
		/// 分離異化.
		/// </summary>
		public Double BTL_GetDiffBody(Double dmg, ref List<string> panel)
		{
			// anp is the percent reduction and bnp the remaining J016 chance. A J015 at least as
			// large as J014 takes priority. Otherwise J014 is offset against J016.
			int anp = 0;//軽減値
			int bnp = battle.CalcJ016;//分離残
			bool c = (bnp > 0) ? true : false;//分離有効フラグ
			Double of = 0;

			if (battle.CalcJ015 > 0 && battle.CalcJ015 >= battle.CalcJ014)
			{
				//勇戦断
				anp = battle.CalcJ015;
				panel.Add("J015");
			}
			else if (battle.CalcJ014 > 0)
			{
				//断ダメージ x %で軽減処理
				if ((anp = battle.CalcJ014 - bnp) >= 0)
				{
					// Example: J014 40 against J016 30 leaves a 10% reduction and turns the J016
					// roll off.
					c = false;
					panel.Add("J014");
				}
				else
				{
					// Example: J014 10 against J016 30 leaves a 20 chance and no reduction.
					bnp = UnityEngine.Mathf.Abs(anp);
					anp = 0;//断軽減
				}
			}

			if (c)
			{
				// A roll below bnp falls through to the reduction formula. Otherwise, with no
				// reduction, damage rises by bnp percent: 20 gives damage * 1.2.
				panel.Add("J016");
				//判定
				if (UnityEngine.Random.Range(0, 100) < bnp)
				{
					of = 0;
				}
				else
				{
					if (anp == 0)
					{
						of = dmg + dmg * (double)bnp / 100d;
					}
				}
			}

			// Also reached when nothing else set a value. With anp 0 this returns the damage
			// unchanged.
			if (of == 0)
			{
				of = dmg * (double)(100 - anp) / 100d;
			}

			return of;
		}

		/// <summary>
		/// 専属防御.
		/// </summary>
		public Double BTL_ExclusiveDefense(Double dmg, ref List<string> panel, ref List<string> panel2, bool flgP010)
		{
			if (battle.CalcJ011 > 0 && !flgP010)
			{
				panel.Add("J011");
			}
			if (battle.CalcJ011 > 0 && flgP010)
			{
				panel2.Add("P010");
			}

			// J011 halves damage unless flgP010 is set; in that case damage is unchanged and P010
			// goes to the second panel.
			return battle.CalcJ011 > 0 && !flgP010 ? dmg / 2 : dmg;
		}

		/// <summary>
		/// 竜理守.
		/// </summary>
		public Double BTL_RyurinProtect(UnitData atk, Double ad, Double dd, ref List<string> panel)
		{
			// Applies only when the attacker lacks 次元斬撃 and the defender has J017. The attacker
			// must also not match the 竜 special and have a zero 竜 entry in CalcK1.
			if (atk.skills.skills.GetSkillNameActiveCount("次元斬撃") == 0 && battle.CalcJ017 > 0 && !atk.special.NTCompareStr(new []{ "竜" }) && atk.battle.CalcK1[(int)HDDataSetDef.ENUMTRIBE.竜] == 0)
			{
				// Damage at or below J017 percent of dd is cancelled. Example: dd 1000 and J017 10
				// give a threshold of 100, so 80 becomes 0 and 120 stays.
				ad = dd * (double)battle.CalcJ017 / 100d >= ad ? 0 : ad;
				if (ad == 0)
				{
					panel.Add("J017");
				}
			}
			return ad;
		}

		/// <summary>
		/// 姿攻.
		/// </summary>
		public void SpriteAttack(Double atk, int i, UnitData unitTo, DivisionData divFrom, DivisionData divTo, ref List<string> panel)
		{
			// Targets matching 器 or 超, or having 勇猛果敢 or 思考停止, are exempt.
			if (atk > 0 && battle.CalcI014 > 0 &&
									!unitTo.tribe.NTCompareStr(new []{ "器", "超" }) &&
									unitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 &&
									unitTo.skills.skills.GetSkillNameActiveCount("思考停止") == 0)
			{
				// Loyalty drops on every hit, while the force transfer below happens only on the
				// first hit (i == 0).
				unitTo.loyalty -= battle.CalcI014;

				//戦力（兵力）を減らし、及びその分を獲得する計算をここで想定。ということで、複数回攻撃対策も追加
				if (i == 0)
				{
					int t_Add = 0;
					// The transfer is capped at what the target has. Example: force 5 against I014
					// 8 moves 5 and leaves the target at 0.
					if (divTo.force < battle.CalcI014)
					{
						t_Add = divTo.force;
						divTo.force = 0; //... 戦力（兵力）を0にする
					}
					else
					{
						t_Add = battle.CalcI014;
						divTo.force -= battle.CalcI014;
					}
					divFrom.force += t_Add; //... 攻撃側の戦力（兵力）に獲得した分を加算する

					if (panel.FindIndex(a => a == "I014") == -1)
					{
						panel.Add("I014");
					}
				}
			}
		}

		/// <summary>
		/// 昊撃取得.
		/// </summary>
		/// <returns>The damage heal.</returns>
		/// <param name="defud">Defud.</param>
		/// <param name="panel">Panel.</param>
		public Double BTL_DamageHeal(UnitData defud, ref List<string> panel)
		{
			//吸血攻撃値と被回復耐性値の判定
			Double tmp = 0;
			// No heal against 死 or 器 tribes, or against a target with 異常耐性.
			if (!defud.tribe.NTCompareStr(new []{ "死", "器" }) && battle.CalcH013 > 0 && defud.skills.skills.GetSkillNameActiveCount("異常耐性") == 0)
			{
				// Computed in integers before conversion. Example: HP 255 with H013 10 gives 2550
				// / 100 = 25.
				tmp = (Double)(HP * battle.CalcH013 / 100);

				if (panel.FindIndex(a => a == "H013") == -1)
				{
					panel.Add("H013");
				}
			}
			Debug.Log(unique + "の吸血攻撃値＝" + battle.CalcH013 + "  受動者：" + defud.unique +
					"の[死器]による耐性＝" + defud.tribe.NTCompareStr(new []{ "死", "器" }) + "　回復値＝" + tmp);

			return tmp;
		}

		/// <summary>
		/// 相性値取得.
		/// </summary>
		/// <returns>The job correct.</returns>
		/// <param name="defud">Defud.</param>
		/// <param name="dmg">Dmg.</param>
		/// <param name="panel">Panel.</param>
		public Double BTL_JobCorrect(UnitData defud, Double dmg, ref List<string> panel)
		{
			Double tmp;
			// Six jobs in a closed cycle, each getting MAXJOBCORRECT against exactly one other
			// job; any other pairing, or an unknown job, uses NONJOBCORRECT.
			switch ((HDDataSetDef.ENUMJOB)job)
			{
			case HDDataSetDef.ENUMJOB.ブレイダー:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.デストロイヤー) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			case HDDataSetDef.ENUMJOB.ランサー:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.ブレイダー) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			case HDDataSetDef.ENUMJOB.シューター:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.ランサー) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			case HDDataSetDef.ENUMJOB.キャスター:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.シューター) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			case HDDataSetDef.ENUMJOB.ガーダー:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.キャスター) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			case HDDataSetDef.ENUMJOB.デストロイヤー:
				tmp = (defud.job == (int)HDDataSetDef.ENUMJOB.ガーダー) ? HDDataSetDef.MAXJOBCORRECT : HDDataSetDef.NONJOBCORRECT;
				break;
			default:
				tmp = HDDataSetDef.NONJOBCORRECT;
				break;
			}

			// Flags the advantage on the panel only when the maximum correction applied.
			if (tmp == HDDataSetDef.MAXJOBCORRECT)
			{
				panel.Add("V002");
			}

			return dmg * tmp;
		}

		/// <summary>
		/// 基礎ダメージ加算.
		/// </summary>
		/// <returns>The destruct damage.</returns>
		/// <param name="defud">Defud.</param>
		public Double BTL_DestructDamage(UnitData defud, bool sw)
		{
			Double ret = 0;
			// Percent of current HP reduced by the defender's J023024 percent. Example: HP 400,
			// I013 10 and J023024 25 give 40 * 0.75 = 30.
			ret = (Double)HP * (double)battle.CalcI013 / 100d * (((Double)100 - defud.battle.CalcJ023024) / 100d);

			return ret;
		}

		/// <summary>
		///基礎ダメージ加算.
		/// </summary>
		public Double BTL_StartDamage(UnitData defud, int skillpower)
		{

			// POW advantage shifts the coefficient by half the difference, within
			// MINSTARTCOEFF..MAXSTARTCOEFF.
			int tmpc = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, 100 + (POW - defud.DEF) / 2));

			// Example: POW 30 against DEF 10 gives 110 before clamping; HP 200 and E003 10 then
			// give 20 * 1.1 = 22.
			return (Double)HP * (double)battle.CalcE003 / 100d * (double)tmpc / 100d;
		}

		/// <summary>
		/// 基礎ダメージ加算.
		/// </summary>
		/// <returns>The round continue damage.</returns>
		public Double BTL_RoundContinueDamage(UnitData defud, int skillpower)
		{
			// Same as BTL_StartDamage, but the coefficient comes from the WIS difference.
			int tmpc = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, 100 + (WIS - defud.WIS) / 2));

			return (Double)HP * (double)battle.CalcE003 / 100d * (double)tmpc / 100d;
		}

		/// <summary>
		/// 基礎ダメージ加算.
		/// </summary>
		/// <returns>The round continue recovery.</returns>
		public Double BTL_RoundContinueRecovery(int skillpower)
		{
			// The coefficient is 100 + WIS, clamped to the same range as the damage formulas.
			int tmpc = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, 100 + WIS));

			return (Double)HP * (double)battle.CalcE003 / 100d * (double)tmpc / 100d;
		}

		/// <summary>
		/// 戦力値増強アビリティ.
		/// </summary>
		/// <returns>The force up.</returns>
		public List<int> BTL_ForceUp(UnitData defud, DivisionData defDiv)
		{
			// Slot 0 is √(WIS/4) + WIS/6 + 3, and slot 1 is the same formula on the defender's WIS
			// divided by 3. Example: WIS 24 gives 9.45 → 9 and 3.15 → 3.
			List<int> tmp = HDDataSetDef.SetInitialize(3, 0);
			//対攻　（自分の知略値÷4の平方根+知略÷6+3）
			tmp[0] = (int)(double)((Double)((Double)WIS / 4d).Sqrt + (Double)WIS / 6d + 3d);
			//対守　（相手の知略値÷4の平方根+知略÷6+3）÷3
			tmp[1] = (int)(double)(((Double)((Double)defud.WIS / 4d).Sqrt + (Double)defud.WIS / 6d + 3d) / 3d);

			List<int> rDeff = defDiv.GetDeffenceSkillAll();
			// A flank attack (側面攻撃) against a division with no first defence skill zeroes slot 1
			// and puts half of I005 in slot 2.
			if (skills.skills.GetSkillNameActiveCount("側面攻撃") > 0 && rDeff[0] == 0)
			{
				tmp[1] = 0;
				tmp[2] = battle.CalcI005 / 2;
			}

			if (battle.CalcI015 > 0)
			{
				// The scaling is capped at triple. Example: I015 100 gives 1.5, so 9 becomes 13.
				tmp[0] = (int)(tmp[0] * Math.Min(3.000d, (1.0d + (battle.CalcI015 * 0.005d))));
			}

			return tmp;
		}
		//skillsにスキルセット過程の整理
		#region basicSkillSet
		#region attackSkillSet
		//攻撃スキルセット
		public void SetAttackSkill(int dominion)
		{
			// Registers Z001 with power 0 in Skill mode at round timing.
			SkillConfig.SkillBase t_skillBase;
			//ベーススキル指定用;
			t_skillBase = skills.AddSkillsId("Z001", new int[] { });
			if (t_skillBase != null)
			{
				DivisionData divSub = null;
				List<UnitData> unitSub = new List<UnitData> { this };

				// Dominion 0 looks in the player division list and any other non-negative value in
				// the enemy list. A division or dominion of -1 leaves the skill unbound.
				if (division > -1 && dominion > -1)
				{
					if (dominion == 0)
					{
						divSub = ddc.player.Find(a => a.index == division);
					}
					else
					{
						divSub = ddc.enemy.Find(a => a.index == division);
					}
				}

				t_skillBase.setBase(divSub, divSub, this, unitSub.ToArray(), SkillConfig.SkillBase.MAXCOUNT, 0);
				if (dominion > -1)
				{
					t_skillBase.SetDominion(dominion);
				}
				t_skillBase.SetMode(SkillConfig.SkillBase.SkillMode.Skill);
				t_skillBase.SetTiming(SkillConfig.SkillBase.SkillTiming.ラウンド);
			}
		}

		//unitDatasのSkill系のセットの処理
		public SkillConfig.SkillBase SetSkillData(SkillData sd, int dominion, int md, int tm)
		{

			// Looks the skill up by name first and falls back to the id; a result of null means
			// neither matched and nothing is configured.
			SkillConfig.SkillBase t_skillBase = null;
			if (sd.name != HDDataSetDef.NULL)
			{
				t_skillBase = skills.AddSkillsName(sd.name, new int[] { });
			}
			if (t_skillBase == null)
			{
				if (sd.id != HDDataSetDef.NULL)
				{
					t_skillBase = skills.AddSkillsId(sd.id, new int[] { });
				}
				
			}

			if (t_skillBase != null)
			{
				DivisionData divSub = null;
				List<UnitData> unitSub = new List<UnitData> { this };

				if (division > -1 && dominion > -1)
				{
					if (dominion == 0)
					{
						divSub = ddc.player.Find(a => a.index == division);
					}
					else
					{
						divSub = ddc.enemy.Find(a => a.index == division);
					}
				}

				t_skillBase.setBase(divSub, divSub, this, unitSub.ToArray(), SkillConfig.SkillBase.MAXCOUNT, sd.power);
				if (dominion > -1)
				{
					t_skillBase.SetDominion(dominion);
				}
				// Passing -1 for dominion, mode or timing leaves that property as setBase left it.
				if (md > -1)
				{
					t_skillBase.SetMode((SkillConfig.SkillBase.SkillMode)md);
				}
				if (tm > -1)
				{
					t_skillBase.SetTiming((SkillConfig.SkillBase.SkillTiming)tm);
					
				}
			}
			return t_skillBase;
		}

		//base系スキルのセット(少しややこしいので気を付けてセット)
		public void SetBaseSkillBase(List<SkillData> sdList, int dominion)
		{
			// Registers each template base skill in BaseSkill mode without a timing override.
			foreach(SkillData s in sdList)
			{
				SetSkillData(s, dominion, (int)SkillConfig.SkillBase.SkillMode.BaseSkill, -1);
			}
		}

		public void SetBaseTrick(List<SkillData> sdList, int dominion)
		{
			// Template tricks are registered the same way as base skills.
			foreach(SkillData s in sdList)
			{
				SetSkillData(s, dominion, (int)SkillConfig.SkillBase.SkillMode.BaseSkill, -1);
			}
		}

		#region Title
		//				*******************************************　称号　***************************************************************//

		public void SetSkillEquip(int idx, EquipData ed)
		{
			// Equipment skills come from item[ed.index], treated as a position in the item list.
			// Attached skills are mirrored into skillEquip, two slots per equipment slot.
			if (ed.index > HDDataSetDef.NONINDEX)
			{
				//装備スキル1（自分に掛かるスキル）
				foreach (SkillData sd in item[ed.index].status)
				{
					// No dominion is passed, so equipment skills are never bound to a division.
					SetSkillData(sd, -1, (int)SkillConfig.SkillBase.SkillMode.EquipSkill, -1);
				}
				//装備スキル2（付与した別の武将に掛るスキル、自分はスキルを持ってない）
				for (int i = 0; i < item[ed.index].attach.Count; i++)
				{
					if (item[ed.index].attach[i].name != HDDataSetDef.NULL)
					{
						SetSkillData(item[ed.index].attach[i], -1, (int)SkillConfig.SkillBase.SkillMode.Attachment, -1);
						// Example: equipment slot 1 with attach index 0 writes skillEquip[2].
						skillEquip[idx * 2 + i] = item[ed.index].attach[i];
					}
					else
					{
						skillEquip[idx * 2 + i] = new SkillData();
					}
				}
			}
		}

		public void SetSkillEquipAll()
		{
			// Applies every slot, including empty ones, which the index guard skips.
			for (int i = 0; i < equip.Count; i++)
			{
				SetSkillEquip(i, equip[i]);
			}
		}

		public void DelSkillEquip(int itemidx)
		{
			// Deletes by id with a key of unit index, mode and power, then blanks the mirrored
			// skillEquip slots.
			if (equip[itemidx].index > HDDataSetDef.NONINDEX)
			{
				foreach (SkillData sd in item[equip[itemidx].index].status)
				{
					skills.DelSkill(sd.id, new int[] {
					index,
					(int)SkillConfig.SkillBase.SkillMode.EquipSkill,
					sd.power
				});
				}
				for (int i = 0; i < item[equip[itemidx].index].attach.Count; i++)
				{
					skills.DelSkill(item[equip[itemidx].index].attach[i].id,
									new int[] {index,
						(int)SkillConfig.SkillBase.SkillMode.Attachment,
						item[equip[itemidx].index].attach[i].power
					});
					skillEquip[itemidx * 2 + i] = new SkillData();
				}
			}
		}

		public void DelSkillEquipAll()
		{
			for (int i = 0; i < equip.Count; i++)
			{
				DelSkillEquip(i);
			}
		}


		//_武将の称号がないかの判定TitleData

		public bool IsTitles()
		{
			// Looks only at the first two title slots.
			for (int i = 0; i < 2; i++)
			{
				if (!string.IsNullOrEmpty(title[i].name))
				{
					return true;
				}
			}
			return false;
		}

		public void SetSkillTitleSkill(int idx, int titleIndex, TitleDataSet tds)
		{
			// Defaults to removing any title already in the slot before applying the new one.
			SetSkillTitleSkill(idx, titleIndex, tds, true);
		}

		public void SetSkillTitleSkill(int idx, int titleIndex, TitleDataSet tds, bool delFlg)
		{
			List<TitleDataSet> titles = GameDatas.Instance.userData.titelData;

			// A supplied data set wins; otherwise the title is looked up by index.
			TitleDataSet t_Sub = (tds == null ? titles.Find(a => a.index == titleIndex) : tds);

			if (idx > -1 && t_Sub != null)
			{
				// Old title skills are removed only when delFlg is set and the slot is occupied.
				if (delFlg && title[idx].index > HDDataSetDef.NONINDEX && title[idx].name != HDDataSetDef.NULL)
				{
					DelSkillTitleSkill(idx, title[idx].index, null);
				}

				title[idx].index = t_Sub.index;
				title[idx].name = t_Sub.name;

				foreach (SkillData sd in t_Sub.status)
				{
					SetSkillData(sd, -1, (int)SkillConfig.SkillBase.SkillMode.TitleSkill, -1);
				}
				SetSkillData(t_Sub.attach, -1, (int)SkillConfig.SkillBase.SkillMode.TrickSkill, -1);
				// Title status skills go in as TitleSkill, while the attach skill goes in as
				// TrickSkill and is also copied into skillTitle at the same index.
				skillTitle[idx].Set(t_Sub.attach);
			}

			//称号交換によるspecialとdivineの変更
			AddTitleSpecial();
			// Special and divine are recomputed even when no title was applied.
			ChangeDivine();
		}

		public void DelSkillTitleSkill(int idx, int titleIndex, TitleDataSet tds)
		{
			List<TitleDataSet> titles = GameDatas.Instance.userData.titelData;
			TitleDataSet t_Sub = (tds == null ? titles.Find(a => a.index == titleIndex) : tds);

			if (idx > -1 && title[idx].index > HDDataSetDef.NONINDEX && title[idx].name != HDDataSetDef.NULL)
			{
				// A supplied data set that does not match the slot is replaced by a lookup of the
				// slot's own index.
				t_Sub = ((t_Sub == null || t_Sub.index != title[idx].index || t_Sub.name != title[idx].name) ?
						titles.Find(a => a.index == title[idx].index) : t_Sub);

				// The slot is cleared before deleting skills, whether or not a data set was found.
				title[idx].index = HDDataSetDef.NONINDEX;
				title[idx].name = HDDataSetDef.NULL;
				if (t_Sub != null)
				foreach (SkillData sd in t_Sub.status)
				{
					skills.DelSkill(sd.id, new int[] {
					index,
					(int)SkillConfig.SkillBase.SkillMode.TitleSkill,
					sd.power
				});
				}
				if (t_Sub != null)
				{
					skills.DelSkill(t_Sub.attach.id, new int[] {
					index,
					(int)SkillConfig.SkillBase.SkillMode.TrickSkill,
					t_Sub.attach.power
				});
				}
				skillTitle[idx].Init();
			}

			//称号交換によるspecialとdivineの変更
			AddTitleSpecial();
			ChangeDivine();
		}

		/// <summary>
		/// 称号スキルをすべてセット、リセットする
		/// </summary>
		/// <param name="mode"></param>
		public void SetDelSkillTitleAll(int mode, int idx)
		{
			//1,削除、それ以外,セット
			switch (mode)
			{
			// Mode 1 removes the title; any other mode re-applies the title already stored at idx.
			case 1:
				DelSkillTitleSkill(idx, title[idx].index, null);
				break;
			default:
				// No prior removal, because SetBaseSkill clears the whole registry before calling
				// SetSkillTitleAll.
				SetSkillTitleSkill(idx, title[idx].index, null, false);
				break;
			}
		}

		public void SetSkillTitleAll()
		{
			for (int i = 0; i < title.Count; i++)
			{
				// Re-registers the skills for every stored title.
				SetDelSkillTitleAll(0, i);
			}
		}

		public void DelSkillTitleAll()
		{
			for (int i = 0; i < title.Count; i++)
			{
				// Removes every title; SetUnitRankReset relies on this.
				SetDelSkillTitleAll(1, i);
			}
		}

		/// <summary>
		/// Teches the title special.
		/// </summary>
		public void AddTitleSpecial()
		{
			// One entry per title slot; slots without a title or a special contribute nothing.
			List<string> kakko = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_TITLE, HDDataSetDef.NULL);
			List<TitleDataSet> titles = GameDatas.Instance.userData.titelData;

			for (int i = 0; i < title.Count; i++)
			{
				TitleDataSet tds = titles.Find(a => a.index == title[i].index);
				if (tds != null && tds.special != HDDataSetDef.NULL)
				{
					kakko[i] = tds.special.NTCheckStr(HDDataSetDef.STRSPECIAL);
				}
			}

			// Only the first two title slots are combined.
			AddTitleSpecial(kakko[0], kakko[1]);
		}

		/// <summary>
		/// Teches the title special.
		/// </summary>
		/// <param name="s1">Title1.</param>
		/// <param name="s2">Title2.</param>
		public void AddTitleSpecial(string s1, string s2)
		{
			// Rebuilt from the template each time, so repeated calls never stack title specials.
			special = unitDatas.special + s1 + s2;
		}

		/// <summary>
		/// Changes the divine.
		/// </summary>
		public void ChangeDivine()
		{
			// -1 marks a slot with no title, which ChangeDivine(d1, d2) maps back to the template.
			List<int> tmp = HDDataSetDef.SetInitialize(HDDataSetDef.UNITDATA_DIVINE, -1);
			List<TitleDataSet> titles = GameDatas.Instance.userData.titelData;

			for (int i = 0; i < title.Count; i++)
			{
				TitleDataSet tds = titles.Find(a => a.index == title[i].index);
				if (tds != null)
				{
					tmp[i] = tds.divine;
				}
			}

			ChangeDivine(tmp[0], tmp[1]);
		}

		/// <summary>
		/// Changes the divine.
		/// </summary>
		/// <param name="d1">D1.</param>
		/// <param name="d2">D2.</param>
		public void ChangeDivine(int d1, int d2)
		{
			//-1 無し
			if (d1 == -1)
			{
				// Writes through the divine getter, so the value is clamped on the next read.
				divine[0] = unitDatas.divine[0];
			}
			else
			{
				divine[0] = d1;
			}
			if (d2 == -1)
			{
				divine[1] = unitDatas.divine[1];
			}
			else
			{
				divine[1] = d2;
			}
		}
		#endregion

		// パネル表示用
		public void SetPanelValueAtt(int stidx, float val)
		{
			// Appends a one-decimal value to an existing panel entry. Example: "V006" with 1.5
			// becomes "V006;1.5".
			battle.panelAtt[stidx] += ";" + val.ToString("0.0");
		}

		public void SetPanelValueDef(int stidx, float val)
		{
			battle.panelDef[stidx] += ";" + val.ToString("0.0");
		}

		public void SetPanelValueEnv(int stidx, float val)
		{
			battle.panelEnv[stidx] += ";" + val.ToString("0.0");
		}

		/// <summary>
		/// 内部計算にのみ使用.
		/// </summary>
		/// <param name="enableEffect">Enable effect.</param>
		/// <param name="chkatt">Check attack skill.</param>
		public void SetCheckAttackSkill(List<bool> enableEffect, HDDataSetDef.ENUMCHECKATTACKSKILL chkatt)
		{
			// Resets every flag to false before copying the given ones, so flags left over from a
			// previous check never persist.
			battle.CheckAttackSkill = HDDataSetDef.SetInitialize(HDDataSetDef.STRCHECKATTACKSKILL.Count, false);
			for (int i = 0; i < enableEffect.Count; i++)
			{
				battle.CheckAttackSkill[i] = enableEffect[i];
			}
			// A negative chkatt leaves the copied flags unchanged.
			if ((int)chkatt > -1)
			{
				battle.CheckAttackSkill[(int)chkatt] = true;
			}
		}
		#endregion

		#region 兵法関係
		public List<TacticsData> GetTacticsData()
		{
			// Returns a new list of non-empty tactics; tactics itself is not modified.
			return tactics.ToList().FindAll(a => a.id != HDDataSetDef.NULL);
		}


		#endregion

		public SkillsControl SkillIntegrate()
		{
			// Merges the skill registry and sorts the result before returning it.
			SkillsControl ret = skills.skills.SkillIntegrate();
			ret.Sort();

			return ret;
		}

		public void InitBattle()
		{
			battle.Init();
		}

		/// <summary>
		/// とりま再ステータス取得.
		/// </summary>
		/// <param name="dominion"></param>
		/// <returns></returns>
		public List<int> GetStatusRefresh(int dominion)
		{
			// Resets the base stats, rebuilds the whole registry for this dominion, then runs the
			// status pass.
			SetStatusBasic();
			SetBaseSkill(unitDatas, dominion);

			skills.skills.StatusExecCalcBase(this);

			return GetStatusReturn();
		}

		/// <summary>
		/// ステータス取得.
		/// </summary>
		/// <returns>The status.</returns>
		public List<int> GetStatus()
		{
			// Same as GetStatusRefresh but keeps the current registry.
			SetStatusBasic();
			skills.skills.StatusExecCalcBase(this);
			return GetStatusReturn();
		}

		/// <summary>
		/// ステータス返却用.
		/// </summary>
		/// <returns>The status return.</returns>
		public List<int> GetStatusReturn()
		{
			// Fixed order: POW, DEF, SPD, WIS, MAXHP, HP.
			List<int> retlist = new List<int>();
			retlist.Add(POW);
			retlist.Add(DEF);
			retlist.Add(SPD);
			retlist.Add(WIS);
			retlist.Add(MAXHP);
			retlist.Add(HP);
			return retlist;
		}

		//ユニットデータのセット用
		//skillセット用の共通処理
		public void SetBaseSkill(UnitDataSet udSet, int dominion)
		{
			// The registry is cleared first, so calling this again never duplicates skills.
			skills.Clear();
			SetAttackSkill(dominion);
			SetBaseSkillBase(udSet.skillBase, dominion);
			// Tricks come from the passed template, not from this unit's own trick list.
			SetBaseTrick(udSet.trick, dominion);
			SetSkillTitleAll();
			SetSkillEquipAll();

			// Runs after every skill is registered.
			skills.SetSkillBaseAll();
			skills.SetSkillTypeAll(); 
		}

		public void SetLeaderSkill(int dominion)
		{
			// Leader skills are not part of SetBaseSkill and must be added through this method.
			foreach(SkillData sd in unitDatas.leader)
			{
				SetSkillData(sd, dominion, (int)SkillConfig.SkillBase.SkillMode.BaseSkill, -1);
			}
		}

		#endregion
		#endregion

		#region 装備関係
		// 装備のセット
		public void SetEquip(int equipIndex, ItemDataSet ids)
		{
			// 装備数内であり　かつ　渡された道具がnullでない場合は処理実施
			if (equip.Count > equipIndex && ids != null)
			{
				// Installs the item with no slot type or stock check and leaves the item's equips
				// count unchanged.
				EquipData ed = new EquipData();
				ed.Set(ids);
				equip[equipIndex] = ed;
				SetSkillEquip(equipIndex, ed);
			}
		}
		public int SetEquip(int equipIndex, int itemIndex)
		{
			// Stays NONINDEX when the slot, item, slot type or stock check fails; otherwise it
			// holds RemoveEquip's result for the replaced item.
			int ret = HDDataSetDef.NONINDEX;
			if (equip.Count > equipIndex)
			{
				ItemDataSet ids;
				ItemDataSet tmp;
				// The equip count only changes if the item's slot type matches this slot and stock
				// remains (max - equips > 0).
				if ((tmp = ids = item.Find(a => a.index == itemIndex)) != null)
				{
					//装備種別が一致かつ入れる数がある
					if (equip[equipIndex].equipID == ids.equipType.id && ids.max - ids.equips > 0)
					{
						// The old item is taken off first, which returns its stock and removes its
						// skills.
						ret = RemoveEquip(equipIndex);

						EquipData ed = new EquipData();
						ed.Set(ids);
						equip[equipIndex] = ed;
						SetSkillEquip(equipIndex, ed);
						// Reserves one unit of the item's stock.
						ids.equips += 1;
					}
				}
			}

			return ret;
		}

		public int RemoveEquip(int equipIndex)
		{
			// Returns the removed item's index, or -1 for an empty slot. An index not found in the
			// item list is still returned, and the slot is left untouched.
			int ret = -1;
			if (equip[equipIndex] != null && equip[equipIndex].index > -1)
			{
				ret = equip[equipIndex].index;
				ItemDataSet ids = item.Find(a => a.index == ret);
				if (ids != null)
				{
					DelSkillEquip(equipIndex);
					equip[equipIndex] = new EquipData();
					// The blank slot keeps the template's slot type, so a compatible item can be
					// equipped again.
					equip[equipIndex].equipID = unitDatas.equipID[equipIndex];
					ids.equips -= 1;
				}

			}
			return ret;
		}

		public List<int> RemoveEquipAll()
		{
			// Collects the index of each item actually taken off.
			List<int> ret = new List<int>();
			int tmp;
			for (int i = 0; i < this.equip.Count; i++)
			{
				if ((tmp = RemoveEquip(i)) > -1)
				{
					ret.Add(tmp);
				}
			}
			return ret;
		}
		#endregion
		public void SetStatusBasic()
		{
			// Only the four base stats are reset; HP is left alone.
			status.pow = unitDatas.basic.pow;
			status.def = unitDatas.basic.def;
			status.spd = unitDatas.basic.spd;
			status.wis = unitDatas.basic.wis;
		}
		public void SetStatusAll()
		{
			// Delegates to the registry, passing this unit as the target.
			skills.skills.StatusExecCalc(this);
		}

		public void SetBattleStatus2(DivisionData divFrom, DivisionData divTo)
		{
			skills.skills.Status2ExecCalc(divFrom, divTo, this);
		}
		public void SetBattleStatusAll(DivisionData divFrom, DivisionData divTo)
		{
			// The division arguments give the skill pass the context of both sides.
			skills.skills.BattleStatusExecCalc(divFrom, divTo, this);
		}

		// サブ
		/// <summary>
		/// 地形の戦力補正.
		/// </summary>
		public int GetGeographEffect()
		{
			// Correction for the current terrain, based on this unit's tribe.
			return gamedata.GetGeographEffect(tribe);
		}

		/// <summary>
		/// 曜日の戦力補正.
		/// </summary>
		public int GetWeekCorrection()
		{
			// Weekday correction based on this unit's divine values.
			return gamedata.weekTime.GetWeekCorrection(divine);
		}

		/// <summary>
		/// 呪詛の戦力補正.
		/// </summary>
		public int GetCurseCorrection()
		{
			// Percent: 90 while H105 is set, otherwise 100.
			return (battle.CalcH105 > 0 ? 90 : 100);
		}

		/// <summary>
		/// 挟撃.
		/// </summary>
		public bool CheckFriendlyAttack()
		{
			// Needs an H106 of at least 2; the result is also stored on the battle state.
			bool tmp = battle.CalcH106 >= 2 ? true : false;
			battle.friendly = tmp;
			return tmp;
		}

		public void SetInitiative()
		{
			// Random.Range is exclusive at the top, so each roll is 0..spd+4. Example: spd 10
			// gives 10..38.
			battle.initiative = status.spd + UnityEngine.Random.Range(0, status.spd + 5) + UnityEngine.Random.Range(0, status.spd + 5);
		}

		public void SetExecActiveAll()
		{
			// Activates every registered skill for execution.
			skills.skills.SetExecActiveAll();
		}

		/// <summary>
		/// ベーススキルは初期化時点でスキルセットしているので、移動のスキル対象になったらリセットがかかって対象から外れるので強制封印.
		/// </summary>
		/// <param name="cnt">Count.</param>
		public void LockExecActiveBase(int cnt)
		{
			// Walks at most cnt template base skills and locks each active one.
			for (int i = 0; i < cnt; i++)
			{
				// Stops early when the template has fewer base skills than cnt.
				if (i >= unitDatas.skillBase.Count) { break; }

                // idが未定の場合はベーススキルが未定と考えられるので、先には処理を進めず終わる. 
				if (unitDatas.skillBase[i].id != HDDataSetDef.NULL)
				{
					SkillConfig.SkillBase t_sBase = skills.skills.GetSkillIdActive(unitDatas.skillBase[i].id);
					if (t_sBase != null)
					{
						t_sBase.LockExecActive();
					}
					else
					{
						// Stops at the first base skill that has an id but is not active in the
						// registry.
						break;
					}
				}
			}
		}

		#region 武将省略処理
		public void SetStandby(int no)
		{
			// Stored as given, with no range check.
			standby = no;
		}

		/// <summary>
		/// 昇格時に必要なランクの取得.
		/// </summary>
		/// <returns>The rank grade now.</returns>
		public int GetRankGradeNow()
		{
			// Position within the current group of three ranks; promotion is only possible at 0 or
			// 1.
			return rank % 3;
		}

		/// <summary>
		/// 階級昇格時の、起用コストの取得.
		/// </summary>
		/// <returns>The rank up cost.</returns>
		public int CheckRankUpCost()
		{
			// return -1 はランクが上限に達しており、昇格できない
			return ((GetRankGradeNow() < 2) ? (100 + (5 - (rank / 3)) * 50 * (GetRankGradeNow() + 1)) : -1);
		}

		/// <summary>
		/// ランク昇格.
		/// </summary>
		/// <returns>The rank up.</returns>
		public bool SetRankUp()
		{
			bool ret = false;
			// Promotion spends valor equal to the cost; a cost of -1 or too little valor changes
			// nothing.
			int nowCost = CheckRankUpCost();
			if (nowCost > -1 && valor >= nowCost)
			{
				valor -= nowCost;
				rank++;
				// Raises the exp ceiling for the new rank.
				GetMaxLevel();
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// MAXランクのmaxLevel取得.
		/// </summary>
		/// <returns>The max level.</returns>
		public int GetMaxLevel()
		{
			//プレイヤー可能レベルを計算して返す
			int tmp;
			int ret;
			// Once the 武将全開放 flag is 1, the cap is level 20, with growth (19 * 19 * 10) = 3610.
			if (GameDatas.Instance.userData.Flags[(int)EnumEventFlags.武将全開放] == 1)
			{
				tmp = (20 - 1) * (20 - 1) * 10;
				growth = tmp;
				return tmp;
			}
			else
			{
				// Example: rank 4 gives 100 + 10 + 25 = 135, so growth becomes 134 * 134 * 10 =
				// 179560, and GetLevel(179560) returns 135.
				ret = 100 + (rank / 3) * 10 + (rank % 3) * 25;
				tmp = (ret - 1) * (ret - 1) * 10;
				growth = tmp;
				return tmp;
			}
		}
		#endregion
		public void CreateBattle()
		{
			// Discards all per-battle state and starts fresh.
			_battle = new UnitDataBattle();
		}

		/// <summary>
		/// 武将一人一人の戦力指数.
		/// </summary>
		/// <param name="m">M.</param>
		public void SetMagnitude(float m)
		{
			// Stored as given, with no clamping.
			magnitude = m;
		}

		public bool Employ
		{
			get
			{
				// Requires standby above -1 and barrack 0 or 1.
				return standby > -1 && (barrack == 0 || barrack == 1) ? true : false;
			}
		}

		public bool Entry
		{
			get
			{
				// The division getter clamps to at least NONDIVISION, so an employed unit is
				// either Entry or NoEntry, never both.
				return Employ && division > HDDataSetDef.NONDIVISION ? true : false;
			}
		}

		public bool NoEntry
		{
			get
			{
				// An employed unit with no division assigned.
				return Employ && division == HDDataSetDef.NONDIVISION ? true : false;
			}
		}
	}
}
