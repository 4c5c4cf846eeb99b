/*
 * Holds one division: a fixed set of slots that each name a unit by index, plus the leader slot,
 * mission target, tactic, trick, barrier, wall, and field and standby state. The division counts
 * as enemy exactly when it holds source set data. That side choice decides which GameDatas lists
 * are used to resolve the unit indexes and the division's own list position. The unit array is
 * therefore rebuilt from divs on every read. Formation methods keep divs, each unit's division and
 * location, and the leader's trick in step. Battle helpers loop over GetUnits or GetAliveUnits and
 * forward to each UnitData or to the unsaved battle data; the targeting methods choose the slots
 * that attacks and skills hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SkillConfig;
using BattleSystem;
using DefaultData;

namespace DataSet
{
	/// <summary>
	/// 師団データ
	/// divs はユニットのインデックス(-1 は空き)、unit はその UnitData。
	/// 自軍(dominions 0)は UnitDataControl.player、敵軍(dominions 1)は UnitDataControl.enemy から引く。
	/// 保存する部分は DivisionDataTemp に写せる項目と、戦場での状態。戦闘中の一時データは battle に持つ。
	/// </summary>
	[Serializable]
	public class DivisionData : ICloneable
	{
		/// <summary>
		/// Living-unit thresholds of the T039 trick (3, 5 and 7 units).
		/// </summary>
		private static readonly int[] T039COUNT = { 3, 5, 7 };

		[SerializeField]
		private int _index;
		[SerializeField]
		private int _listIndex;
		[SerializeField]
		private string _unique;
		[SerializeField]
		private int _leader;
		[SerializeField]
		private int _target;
		/// <summary>
		/// Holds one unit index per slot; its length is the slot count used by every loop, row
		/// split and modulo below.
		/// </summary>
		[SerializeField]
		private int[] _divs;
		[SerializeField]
		private int _strategy;
		[SerializeField]
		private int _state;
		[SerializeField]
		private TacticalData _tactics;
		[SerializeField]
		private List<SkillData> _trick;
		[SerializeField]
		private int _dominion;
		[SerializeField]
		private int _force;
		[SerializeField]
		private int _barrier;
		[SerializeField]
		private int _wall;
		[SerializeField]
		private int _progress;
		[SerializeField]
		private int _position;
		[SerializeField]
		private int _reinforcements;
		[SerializeField]
		private int _standby;
		/// <summary>
		/// A non-null value makes this an enemy division (dominions 1) and supplies the move and
		/// re-invasion values used by CheckMove and SetRelocationCounter.
		/// </summary>
		[SerializeField]
		private DivisionDataSet _enemyDivision;

		/// <summary>
		/// This is not saved, so it is null after loading until the battle property or CreateBattle
		/// makes a new one.
		/// </summary>
		[NonSerialized]
		private DivisionDataBattle _battle;
		/// <summary>
		/// A cache that only mirrors divs against the side's unit list; it is refilled on each read
		/// of unit.
		/// </summary>
		[NonSerialized]
		private UnitData[] _unit;
		/// <summary>
		/// Stays null until BackUpDivs runs; RestoreDivs does nothing before then.
		/// </summary>
		[NonSerialized]
		private int[] _divsBackUp;
		[NonSerialized]
		private int _leaderBackUp;
		[NonSerialized]
		private int _userBackUp;

		// コンストラクタ
		public DivisionData()
		{
			// A new division starts unplaced, with no leader, no tactic and fresh battle data; the
			// limits come from HDDataSetDef.
			_index = HDDataSetDef.NONINDEX;
			_listIndex = HDDataSetDef.NONINDEX;
			_unique = HDDataSetDef.NULL;
			_leader = HDDataSetDef.NONLEADER;
			_target = HDDataSetDef.MINTARGET;
			_divs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
			_strategy = HDDataSetDef.MINSTRATEGY;
			_state = HDDataSetDef.MINSTATE;
			_tactics = new TacticalData();
			_trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_TRICK);
			_dominion = HDDataSetDef.MINDOMINION;
			_force = HDDataSetDef.MINFORCE;
			_barrier = 0;
			_wall = 0;
			_progress = HDDataSetDef.MINPROGRESS;
			_position = HDDataSetDef.NONINDEX;
			_reinforcements = 0;
			_standby = HDDataSetDef.NONINDEX;
			// With no source set, the division is a player division until the DivisionDataSet
			// constructor stores one.
			_enemyDivision = null;
			_battle = new DivisionDataBattle();
		}

		/// <summary>
		/// 敵師団の作成。ユニットは後から CreateEnemyUnits が divs に入れる。
		/// </summary>
		public DivisionData(DivisionDataSet dat) : this()
		{
			// A clone of the set is kept; holding it makes dominions report 1, so unit indexes are
			// then resolved against the enemy unit list.
			_enemyDivision = (DivisionDataSet)dat.Clone();
			_index = dat.index;
			_unique = dat.unique;
			_leader = dat.leader;
			_target = dat.role;
			_strategy = dat.ai;
			_dominion = dat.dominion;
			_force = dat.force;
			_progress = dat.progress;
		}

		#region プロパティ
		public int index
		{
			// Each clamped getter writes the clamped value back into its field, so an out-of-range
			// saved value is corrected the first time it is read.
			get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
			set { _index = value; }
		}
		/// <summary>
		/// 所属リスト(自軍・敵軍)内の位置。リストに無い間は最後に設定された値。
		/// </summary>
		public int listIndex
		{
			get
			{
				List<DivisionData> list = sideDivisions;
				// The search is by reference; when this division is found, the position is cached
				// so it can still be reported after the division leaves the list.
				int i = list != null ? list.IndexOf(this) : -1;
				return i > -1 ? (_listIndex = i) : _listIndex;
			}
		}
		public string unique
		{
			// A null name is replaced by HDDataSetDef.NULL and stored that way.
			get { return _unique = (_unique == null) ? HDDataSetDef.NULL : _unique; }
			set { _unique = value; }
		}
		// 師団長の配置(0..5)、-1 は不在
		public int leader
		{
			get { return _leader = Math.Min(HDDataSetDef.MAXLEADER, Math.Max(HDDataSetDef.NONLEADER, _leader)); }
			set { _leader = value; }
		}
		// 任務目標。戦闘では相手師団の攻撃目標の選び方になる (GetTarget)
		public int target
		{
			get { return _target = Math.Min(HDDataSetDef.MAXTARGET, Math.Max(HDDataSetDef.MINTARGET, _target)); }
			set { _target = value; }
		}
		public int[] divs
		{
			// A null array is replaced by a fresh one of the standard slot count, so callers never
			// get null.
			get { return _divs = _divs == null ? HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray() : _divs; }
			set { _divs = value; }
		}
		public int strategy
		{
			get { return _strategy = Math.Min(HDDataSetDef.MAXSTRATEGY, Math.Max(HDDataSetDef.MINSTRATEGY, _strategy)); }
			set { _strategy = value; }
		}
		public int state
		{
			get { return _state = Math.Min(HDDataSetDef.MAXSTATE, Math.Max(HDDataSetDef.MINSTATE, _state)); }
			set { _state = value; }
		}
		public TacticalData tactics
		{
			get { return _tactics = _tactics == null ? new TacticalData() : _tactics; }
			set { _tactics = value; }
		}
		// 奇策 (師団長の奇策)
		public List<SkillData> trick
		{
			// Never empty: callers read trick[0], so an empty list reads as one blank trick.
			get { return _trick = (_trick == null || _trick.Count == 0) ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_TRICK) : _trick; }
			set { _trick = value; }
		}
		// 所属勢力(国旗番号)
		public int dominion
		{
			get { return _dominion = Math.Min(HDDataSetDef.MAXDOMINION, Math.Max(HDDataSetDef.MINDOMINION, _dominion)); }
			set { _dominion = value; }
		}
		// 陣営 0:自軍 1:敵軍
		public int dominions
		{
			// This value is derived, not stored, so it cannot disagree with enemyDivision.
			get { return _enemyDivision == null ? 0 : 1; }
		}
		// 行動力
		public int force
		{
			get { return _force = Math.Min(HDDataSetDef.MAXFORCE, Math.Max(HDDataSetDef.MINFORCE, _force)); }
			set { _force = value; }
		}
		// 障壁: ダメージを兵力より先に受ける
		public int barrier
		{
			// A negative value, for example after ExecSkillD subtracts more than there is, reads
			// and is stored as 0.
			get { return _barrier = Math.Max(0, _barrier); }
			set { _barrier = value; }
		}
		// 城壁
		public int wall
		{
			get { return _wall = Math.Max(0, _wall); }
			set { _wall = value; }
		}
		// 再侵攻進行度
		public int progress
		{
			get { return _progress = Math.Min(HDDataSetDef.MAXPROGRESS, Math.Max(HDDataSetDef.MINPROGRESS, _progress)); }
			set { _progress = value; }
		}
		// 配置された拠点番号、-1 は未出撃
		public int position
		{
			get { return _position; }
			set { _position = value; }
		}
		// 再出撃・再侵攻までのターン数 (0: 戦場にいる)
		public int reinforcements
		{
			get { return _reinforcements = Math.Min(HDDataSetDef.MAXREINFORCEMENTS, Math.Max(HDDataSetDef.NONREINFORCEMENTS, _reinforcements)); }
			set { _reinforcements = value; }
		}
		// 元の師団データ (敵師団のみ、自軍は null)
		public DivisionDataSet enemyDivision
		{
			get { return _enemyDivision; }
		}
		// 戦闘中の一時データ (保存されない)
		public DivisionDataBattle battle
		{
			// Created on first read after loading, because the field is not serialized.
			get { return _battle = _battle == null ? new DivisionDataBattle() : _battle; }
			set { _battle = value; }
		}
		// 配置ごとのユニット (空きは null)
		public UnitData[] unit
		{
			get
			{
				int[] d = divs;
				// The array is reallocated only when the slot count changes; otherwise every entry
				// is overwritten below.
				if (_unit == null || _unit.Length != d.Length)
				{
					_unit = new UnitData[d.Length];
				}
				List<UnitData> list = sideUnits;
				for (int i = 0; i < d.Length; i++)
				{
					UnitData u = null;
					// Empty slots end up as null.
					if (d[i] > HDDataSetDef.NONINDEX)
					{
						u = FindUnit(list, d[i]);
						// A unit set through SetUnit that is not in the side's list is kept.
						if (u == null && _unit[i] != null && _unit[i].index == d[i])
						{
							u = _unit[i];
						}
					}
					_unit[i] = u;
				}
				return _unit;
			}
		}
		// 出撃可能 (戦場にいて撤退・撃破待機でない)
		public bool CheckActive
		{
			// For example, reinforcements 0 with standby -1 gives true, while any turns left or a
			// standby of 2 gives false.
			get { return reinforcements < 1 && !GetStandby(2); }
		}
		// 師団全体のP010 (固定型特攻)
		public int TotalP010
		{
			get
			{
				int ret = 0;
				// Only living units add to the total.
				foreach (UnitData u in GetAliveUnits())
				{
					ret += u.battle.CalcP010;
				}
				return ret;
			}
		}
		public int HPALL
		{
			get
			{
				int ret = 0;
				// Defeated units are included here, each counted at its current HP.
				foreach (UnitData u in GetUnits())
				{
					ret += u.HP;
				}
				return ret;
			}
		}
		public int HPMAXALL
		{
			get
			{
				int ret = 0;
				foreach (UnitData u in GetUnits())
				{
					ret += u.MAXHP;
				}
				return ret;
			}
		}
		// 奇策の知力補正 (師団長の知力の1/10)
		public float WIS_T
		{
			// For example, a living leader with WIS 85 gives 8.5; a dead or missing leader gives
			// 0.
			get { return CheckAlive(leader) ? unit[leader].WIS / 10f : 0f; }
		}

		private List<UnitData> sideUnits
		{
			get
			{
				// Returns null while the game data or its unit store is not set up; FindUnit then
				// gives null for every slot.
				if (GameDatas.Instance == null || GameDatas.Instance.userData == null || GameDatas.Instance.userData.UnitData == null)
				{
					return null;
				}
				return dominions == 0 ? GameDatas.Instance.userData.UnitData.player : GameDatas.Instance.userData.UnitData.enemy;
			}
		}
		private List<DivisionData> sideDivisions
		{
			get
			{
				if (GameDatas.Instance == null || GameDatas.Instance.userData == null || GameDatas.Instance.userData.Divisions == null)
				{
					return null;
				}
				return dominions == 0 ? GameDatas.Instance.userData.Divisions.player : GameDatas.Instance.userData.Divisions.enemy;
			}
		}
		private static UnitData FindUnit(List<UnitData> list, int idx)
		{
			if (list == null)
			{
				return null;
			}
			// Units usually sit at the position of their index; otherwise the list is searched.
			if (idx < list.Count && list[idx] != null && list[idx].index == idx)
			{
				return list[idx];
			}
			// The fallback is a linear scan that skips null entries; an index not found gives
			// null.
			return list.Find(a => a != null && a.index == idx);
		}
		#endregion

		#region 複製・保存
		public object Clone()
		{
			// MemberwiseClone shares arrays and lists, so each mutable member is then replaced by
			// its own copy to keep the clone's formation, tactic, trick and battle data separate.
			DivisionData ret = (DivisionData)MemberwiseClone();
			ret._divs = (int[])divs.Clone();
			ret._tactics = (TacticalData)tactics.Clone();
			ret._trick = trick.ConvertAll(a => (SkillData)a.Clone());
			ret._enemyDivision = _enemyDivision == null ? null : (DivisionDataSet)_enemyDivision.Clone();
			ret._battle = (DivisionDataBattle)battle.Clone();
			// Only the array is copied, not the units in it; the clone's next unit read refills it
			// from divs anyway.
			ret._unit = _unit == null ? null : (UnitData[])_unit.Clone();
			ret._divsBackUp = _divsBackUp == null ? null : (int[])_divsBackUp.Clone();
			return ret;
		}

		/// <summary>
		/// 編成記録から読み込む。ユニットの所属・配置も編成に合わせる。
		/// </summary>
		public void GetTemp(DivisionDataTemp dat)
		{
			unique = dat.unique;
			leader = dat.leader;
			target = dat.target;
			// The slot array is copied so the record and the division do not share one array.
			divs = (int[])dat.divs.Clone();
			strategy = dat.strategy;
			state = dat.state;
			tactics = (TacticalData)dat.tactics.Clone();
			// The order matters: divs must be in place before the units' division and location are
			// written and before SetTrick reads the leader's unit.
			SetUnitDivision();
			SetUnitLocation();
			SetTrick();
		}

		/// <summary>
		/// 編成記録へ書き出す
		/// </summary>
		public void SetTemp(DivisionDataTemp dat)
		{
			dat.Set(this);
		}
		#endregion

		#region 編成
		/// <summary>
		/// 指定配置にユニットを入れる。null なら配置を空ける。
		/// </summary>
		public void SetUnit(int location, UnitData ud)
		{
			// An out-of-range location is ignored.
			if (location < 0 || location >= divs.Length)
			{
				return;
			}
			if (ud == null)
			{
				// Clearing a slot empties only divs; the unit that was there keeps its division
				// and location (RemoveUnit resets those).
				divs[location] = HDDataSetDef.NONINDEX;
				return;
			}
			divs[location] = ud.index;
			// The unit is also written into the cache, so a unit that is not in the side list
			// still resolves: the unit getter keeps it while its index matches.
			UnitData[] us = unit;
			us[location] = ud;
			// The unit records this division's index, not its list position.
			ud.division = index;
			ud.location = location;
		}

		/// <summary>
		/// 指定配置に、陣営のユニット一覧からインデックスで探したユニットを入れる
		/// </summary>
		public void SetUnit(int location, int unitIndex)
		{
			// A unit index not found in the side list gives null, which empties the slot.
			SetUnit(location, FindUnit(sideUnits, unitIndex));
		}

		/// <summary>
		/// 指定配置のユニットを外す。師団長だった場合は残りの先頭が師団長になる (いなければ -1)。
		/// </summary>
		public void RemoveUnit(int location)
		{
			if (location < 0 || location >= divs.Length)
			{
				return;
			}
			// A tactic used from this slot is cleared first, while the unit is still in place, so
			// its tactic skills are taken off that unit.
			if (tactics.index > HDDataSetDef.NONINDEX && tactics.user == location)
			{
				ClearTacticsData();
			}
			UnitData ud = unit[location];
			if (ud != null)
			{
				ud.division = HDDataSetDef.NONDIVISION;
				ud.location = HDDataSetDef.MINLOCATION;
			}
			divs[location] = HDDataSetDef.NONINDEX;
			if (leader == location)
			{
				// The new leader is the lowest filled slot. For example, removing a leader at slot
				// 0 while slots 2 and 4 are filled makes slot 2 the leader; if no slot is filled,
				// FindIndex gives -1.
				leader = Array.FindIndex(divs, a => a > HDDataSetDef.NONINDEX);
				SetTrick();
			}
		}

		/// <summary>
		/// 自軍ユニット一覧の suidx の武将を duidx の武将に入れ替える (覚醒など)。
		/// duidx が suidx の配置・経験などを引き継ぐ。
		/// </summary>
		public void SwitchUnit(int suidx, int duidx)
		{
			// Only player units are handled, and suidx and duidx are positions in that list, not
			// unit indexes.
			List<UnitData> list = GameDatas.Instance.userData.UnitData.player;
			UnitData su = list[suidx];
			UnitData du = list[duidx];
			int location = su.location;
			// Nothing happens unless su really sits at its recorded location in this division.
			if (location < 0 || location >= divs.Length || divs[location] != su.index)
			{
				return;
			}
			// du takes su's data first; then su is detached and du is placed in su's slot.
			du.SetSwitch(su);
			su.division = HDDataSetDef.NONDIVISION;
			su.location = HDDataSetDef.MINLOCATION;
			SetUnit(location, du);
			// The leader's unit has changed, so the division's trick is reloaded from it.
			if (leader == location)
			{
				SetTrick();
			}
		}

		public void SetUnitDivision()
		{
			foreach (UnitData u in GetUnits())
			{
				u.division = index;
			}
		}

		public void SetUnitLocation()
		{
			UnitData[] us = unit;
			// Only filled slots are updated; a unit whose slot was emptied keeps its old location.
			for (int i = 0; i < us.Length; i++)
			{
				if (us[i] != null)
				{
					us[i].location = i;
				}
			}
		}

		/// <summary>
		/// 戦闘前の配置を記録する (奇襲で崩れた配置を RestoreDivs で戻す)
		/// </summary>
		public void BackUpDivs()
		{
			// Records the slots, leader and tactic user before a surprise shifts them.
			_divsBackUp = (int[])divs.Clone();
			_leaderBackUp = leader;
			_userBackUp = tactics.user;
		}

		public void RestoreDivs()
		{
			if (_divsBackUp == null)
			{
				return;
			}
			// A copy is restored so that later shifts leave the backup unchanged.
			divs = (int[])_divsBackUp.Clone();
			leader = _leaderBackUp;
			tactics.user = _userBackUp;
		}

		/// <summary>
		/// 奇襲による配置の崩れ: 配置を n 個ずらす (師団長と戦術使用者も一緒に動く)
		/// </summary>
		public void ShiftDivs(int n)
		{
			int len = divs.Length;
			// A shift of zero or less, or a division with no slots, does nothing.
			if (n <= 0 || len == 0)
			{
				return;
			}
			int[] old = (int[])divs.Clone();
			for (int i = 0; i < len; i++)
			{
				// Rotates to the right: slot i moves to (i + n) % len. With 6 slots and n = 2,
				// slot 5 goes to 1, and n = 8 acts like 2.
				divs[(i + n) % len] = old[i];
			}
			// A leader of -1 stays -1.
			if (leader > -1)
			{
				leader = (leader + n) % len;
			}
			// The tactic user moves only while a tactic is set.
			if (tactics.index > HDDataSetDef.NONINDEX)
			{
				tactics.user = (tactics.user + n) % len;
			}
			// Units' location fields are rewritten to match their new slots.
			SetUnitLocation();
		}
		#endregion

		#region 確認
		public bool CheckUnit(int i)
		{
			// A slot counts only if it is in range, holds an index and that index resolves to a
			// unit, so an index missing from the side list reads as empty.
			return i > -1 && i < divs.Length && divs[i] > HDDataSetDef.NONINDEX && unit[i] != null;
		}
		// 在籍ユニット数
		public int CheckUnit()
		{
			int ret = 0;
			for (int i = 0; i < divs.Length; i++)
			{
				if (CheckUnit(i))
				{
					ret++;
				}
			}
			return ret;
		}
		public bool CheckAlive(int i)
		{
			return CheckUnit(i) && !unit[i].DEATH;
		}
		// 生存ユニット数
		public int CheckAlive()
		{
			return GetAliveUnits().Length;
		}
		public bool CheckDeath(int i)
		{
			return CheckUnit(i) && unit[i].DEATH;
		}
		// 全滅 (生存ユニットがいない)
		public bool CheckAllDeath()
		{
			// Also true for a division with no units at all.
			for (int i = 0; i < divs.Length; i++)
			{
				if (CheckAlive(i))
				{
					return false;
				}
			}
			return true;
		}
		// 編成済み (師団長がいてユニットがいる)
		public bool CheckDivision()
		{
			return leader != HDDataSetDef.NONLEADER && CheckUnit() > 0;
		}
		// 次のターンに移動するか (戦場にいて、待機・全滅でなく、移動する師団)
		public bool CheckMove()
		{
			// Only enemy divisions whose source has a positive move can move.
			return enemyDivision != null && enemyDivision.move > 0 && CheckActive && !IsStandby() && !CheckAllDeath();
		}
		// ユニットのインデックスから配置を返す (-1 は不在)
		public int GetDivsIndex(int unitIndex)
		{
			// Returns the first slot holding that index.
			return unitIndex < 0 ? -1 : Array.IndexOf(divs, unitIndex);
		}

		public List<UnitData> GetUnits()
		{
			// Units come in slot order with empty slots skipped; defeated units are included.
			List<UnitData> ret = new List<UnitData>();
			for (int i = 0; i < divs.Length; i++)
			{
				if (CheckUnit(i))
				{
					ret.Add(unit[i]);
				}
			}
			return ret;
		}
		public UnitData[] GetAliveUnits()
		{
			List<UnitData> ret = new List<UnitData>();
			for (int i = 0; i < divs.Length; i++)
			{
				if (CheckAlive(i))
				{
					ret.Add(unit[i]);
				}
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 生存ユニットの有効な指定スキル(名前)の数
		/// </summary>
		public int GetActiveSkills(params string[] names)
		{
			int ret = 0;
			// Each name is counted separately for each living unit, and the counts are summed.
			foreach (UnitData u in GetAliveUnits())
			{
				foreach (string n in names)
				{
					ret += u.skills.skills.GetSkillNameActiveCount(n);
				}
			}
			return ret;
		}

		// 生存ユニットの有効な指定スキル(ID)の威力合計
		private int GetActivePower(string sid)
		{
			int ret = 0;
			foreach (UnitData u in GetAliveUnits())
			{
				foreach (SkillBase s in u.skills.skills.GetSkillId(sid))
				{
					// Only skills that are currently active add their power.
					if (s.execActive)
					{
						ret += s.power;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// 防御スキル値 [誘引(J011), 見切り(J009), 回避(J010)] の師団合計
		/// </summary>
		public List<int> GetDeffenceSkillAll()
		{
			List<int> ret = HDDataSetDef.SetInitialize(3, 0);
			// Only living units add to the three totals.
			foreach (UnitData u in GetAliveUnits())
			{
				ret[0] += u.battle.CalcJ011;
				ret[1] += u.battle.CalcJ009;
				ret[2] += u.battle.CalcJ010;
			}
			return ret;
		}

		/// <summary>
		/// 発動回数を数えるパッシブ: ids に含まれる有効なスキルを持つユニットごとに count を1増やす。
		/// count の各値は COUNTPASSIVE ビット付きで COUNTPASSIVEAREA に回数を持つ。
		/// </summary>
		public void GetCountPassive(List<string> ids, ref List<int> count)
		{
			// All units are counted here, defeated ones included.
			foreach (UnitData u in GetUnits())
			{
				foreach (SkillBase s in u.skills.skills.skill)
				{
					// Skill ids not in ids, or skills not active, are skipped.
					int i = ids.IndexOf(s.id);
					if (i < 0 || !s.execActive)
					{
						continue;
					}
					// The count is read from the area bits, raised by 1, masked back into the area
					// and flagged again. For example, an entry holding the flag and 2 becomes the
					// flag and 3; anything beyond the area bits is dropped by the mask.
					int n = (count[i] & HDDataSetDef.COUNTPASSIVEAREA) + 1;
					count[i] = HDDataSetDef.COUNTPASSIVE | (n & HDDataSetDef.COUNTPASSIVEAREA);
				}
			}
		}

		// 訓呪先制防御(J020)を持つ生存ユニットがいるか
		public bool CheckJ020()
		{
			return GetAliveUnits().Any(a => a.skills.skills.GetSkillIdActiveCount("J020") > 0);
		}

		// 先制値(H001)の合計
		public int GetH001()
		{
			return GetActivePower("H001");
		}

		/// <summary>
		/// 師団の能力合計 [攻撃, 防御, 速度, 知力, 最大兵力, 兵力]
		/// </summary>
		public List<int> GetStatusAll()
		{
			// Defeated units are included.
			List<int> ret = HDDataSetDef.SetInitialize(6, 0);
			foreach (UnitData u in GetUnits())
			{
				List<int> s = u.GetStatusReturn();
				// Each unit's status list must hold at least six values.
				for (int i = 0; i < 6; i++)
				{
					ret[i] += s[i];
				}
			}
			return ret;
		}

		/// <summary>
		/// [知力合計, 兵力合計, 最大兵力合計]
		/// </summary>
		public List<int> GetDivsWisHPTotalHPMax()
		{
			List<int> ret = HDDataSetDef.SetInitialize(3, 0);
			foreach (UnitData u in GetUnits())
			{
				ret[0] += u.WIS;
				ret[1] += u.HP;
				ret[2] += u.MAXHP;
			}
			return ret;
		}

		// 師団内最大の起用コスト
		public int GetMaxCost()
		{
			List<UnitData> us = GetUnits();
			// An empty division gives 0, because Max on an empty sequence would throw.
			return us.Count == 0 ? 0 : us.Max(a => a.cost);
		}
		#endregion

		#region 兵力
		/// <summary>
		/// 指定配置のユニットにダメージを与える。障壁が先に受け、残りが兵力から引かれる。
		/// 負の値は回復 (障壁は使わない)。障壁が受けた量を返す。
		/// </summary>
		public int SubHP(int location, int damage)
		{
			// An empty slot takes no damage and absorbs nothing.
			if (!CheckUnit(location))
			{
				return 0;
			}
			int absorbed = 0;
			if (damage > 0)
			{
				// The barrier takes damage first. For example, barrier 30 and damage 50 absorb 30,
				// leave the barrier at 0, take 20 off HP and return 30.
				absorbed = Math.Min(barrier, damage);
				barrier -= absorbed;
			}
			HPMP hp = unit[location].hp;
			// Negative damage subtracts a negative, which raises HP.
			hp.now = hp.now - (damage - absorbed);
			return absorbed;
		}

		/// <summary>
		/// SubHP と同じだが、ダメージでは兵力1未満にならない (開幕ダメージ)。障壁が受けた量を返す。
		/// </summary>
		public int Sub1HP(int location, int damage)
		{
			if (!CheckUnit(location))
			{
				return 0;
			}
			int absorbed = 0;
			HPMP hp = unit[location].hp;
			if (damage > 0)
			{
				absorbed = Math.Min(barrier, damage);
				barrier -= absorbed;
				// Only the part left after the barrier goes to Sub1.
				hp.Sub1(damage - absorbed);
			}
			else
			{
				// Zero or negative damage does not touch the barrier.
				hp.now = hp.now - damage;
			}
			return absorbed;
		}

		// 全ユニットを兵力1に
		public void HP1All()
		{
			// Defeated units are set too.
			foreach (UnitData u in GetUnits())
			{
				u.hp.SetNow1();
			}
		}

		public void FullAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.hp.Full();
			}
		}

		public int GetHealthCost(float per)
		{
			int ret = 0;
			// The division's cost is the sum over all units, defeated ones included.
			foreach (UnitData u in GetUnits())
			{
				ret += u.GetHealthCost(per);
			}
			return ret;
		}

		public void Heal(float per)
		{
			foreach (UnitData u in GetUnits())
			{
				u.Heal(per);
			}
		}

		public void SetBattleHPAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.SetBattleHP();
			}
		}

		public void ClearBattleHPAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.ClearBattleHP();
			}
		}

		public void SetStatusAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.SetStatusAll();
			}
		}
		#endregion

		#region 行動力・待機・再侵攻
		public void ClearForce()
		{
			// Action force is reset to its minimum.
			force = HDDataSetDef.MINFORCE;
		}

		/// <summary>
		/// 任務開始時の初期化: 未出撃、進行度・待機をなくす
		/// </summary>
		public void ClearMission()
		{
			// Used at the start of a mission: the division goes off the field, progress is reset
			// and standby is cleared.
			position = HDDataSetDef.NONINDEX;
			progress = HDDataSetDef.MINPROGRESS;
			ClearStandby();
		}

		// 待機状態 -1:なし 0..2:待機の種類 (2 は撃破されて再配置待ち)
		public void SetStandby(int n)
		{
			// The value is stored as given, with no clamping.
			_standby = n;
		}
		/// <summary>
		/// 戦闘開始時: 師団のユニットを出動中(待機0)にする
		/// </summary>
		public void SetStandby()
		{
			// This changes each unit's standby only; the division's own standby is left as it is.
			foreach (UnitData u in GetUnits())
			{
				u.SetStandby(0);
			}
		}
		public bool GetStandby(int n)
		{
			return _standby == n;
		}
		public bool IsStandby()
		{
			// Any value above NONINDEX (0, 1 or 2) counts as standing by.
			return _standby > HDDataSetDef.NONINDEX;
		}
		public void ClearStandby()
		{
			_standby = HDDataSetDef.NONINDEX;
		}

		// 撃破後の再配置カウンターを元データの再侵攻ターン数にする
		public void SetRelocationCounter()
		{
			// Player divisions have no source set, so they get NONREINFORCEMENTS.
			reinforcements = enemyDivision != null ? enemyDivision.reinforcements : HDDataSetDef.NONREINFORCEMENTS;
		}

		/// <summary>
		/// 再配置カウンターを1進める。0 になった師団は全回復して戦場に戻る。
		/// </summary>
		public void SubRelocationCounter()
		{
			// For example, a counter of 2 goes to 1 on one call; the next call reaches 0, calls
			// FullAll on every unit (defeated ones included) and clears standby. Once the counter
			// is 0, calls do nothing.
			if (reinforcements > 0)
			{
				reinforcements--;
				if (reinforcements == 0)
				{
					FullAll();
					ClearStandby();
				}
			}
		}

		public void InitReinforcements()
		{
			reinforcements = 0;
		}

		// 再侵攻進行度の加算
		public void AddInvasionRate()
		{
			// The getter clamps the result at MAXPROGRESS.
			progress++;
		}
		#endregion

		#region 奇策
		/// <summary>
		/// 奇策を師団長のものにする (師団長がいなければ空)
		/// </summary>
		public void SetTrick()
		{
			if (CheckUnit(leader))
			{
				// Each entry is cloned, so the division's list is separate from the leader's.
				trick = unit[leader].trick.ConvertAll(a => (SkillData)a.Clone());
			}
			else
			{
				trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATA_TRICK);
			}
		}

		public SkillData GetTrick()
		{
			// A blank first entry (id NULL) reads as no trick.
			return (trick.Count > 0 && trick[0].id != HDDataSetDef.NULL) ? trick[0] : null;
		}

		/// <summary>
		/// 支援部隊としての補正値 (師団長の能力の1/10)
		/// </summary>
		public AbilityTrick GetTrickAbility()
		{
			AbilityTrick ret = new AbilityTrick();
			if (CheckUnit(leader))
			{
				UnitData u = unit[leader];
				// hp stays 0, and integer division drops remainders, so POW 47 gives 4.
				ret.Set(0, u.POW / 10, u.DEF / 10, u.SPD / 10, u.WIS / 10);
			}
			return ret;
		}

		public void TrickAbilityInit()
		{
			battle.trickAbility = new List<AbilityTrick>();
		}

		public void TrickAbilityAdd(AbilityTrick dat)
		{
			// Creates the list first if TrickAbilityInit has not run.
			if (battle.trickAbility == null)
			{
				TrickAbilityInit();
			}
			battle.trickAbility.Add(dat);
		}

		/// <summary>
		/// T039: 生存ユニット数が 3・5・7 以上かどうか (1/0)
		/// </summary>
		public List<int> BTL_CalcTrickSkillT039()
		{
			// For example, 5 living units give [1, 1, 0].
			int alive = GetAliveUnits().Length;
			List<int> ret = new List<int>();
			foreach (int c in T039COUNT)
			{
				ret.Add(alive >= c ? 1 : 0);
			}
			return ret;
		}

		/// <summary>
		/// 奇策 sid の威力: 師団の奇策のうち sid のものの威力 × coef に知力補正(WIS_T)を加えた値
		/// </summary>
		public int BTL_CalcTrickSkillPower(string sid, int coef)
		{
			// For example, two sid entries with power 3 and 2, coef 10 and a leader WIS of 85 give
			// 5 × 10 + 8 = 58; with no matching entry, only the WIS term is left.
			int power = trick.Where(a => a.id == sid).Sum(a => a.power);
			return power * coef + (int)WIS_T;
		}

		/// <summary>
		/// 戦闘開始時: 支援部隊を集めて奇策スキルを用意する
		/// </summary>
		public void BTL_TrickInit()
		{
			battle.InitTrick();
			battle.trick.Init(this);
		}

		/// <summary>
		/// 待機中(STANDBY)の奇策のうち指定タイミングのものを実行する。実行した奇策は停止する。
		/// </summary>
		public List<string> BTL_TrickSkillExecCalc(DivisionData divTo, SkillBase.SkillTiming tm)
		{
			// Before BTL_TrickInit there is no trick to run, so the result is an empty list.
			if (battle.trick == null)
			{
				return new List<string>();
			}
			battle.trick.SetSkills();
			// A null result is turned into an empty list so callers can always iterate.
			return battle.trick.TrickSkillExecCalc(tm, this, divTo) ?? new List<string>();
		}
		#endregion

		#region 戦術
		/// <summary>
		/// 戦術を設定し、使用者にその効果のスキルを付ける (発動タイミングは戦術の指定)。
		/// 戦術一覧に無い index や空き配置の使用者なら戦術を消す。
		/// </summary>
		public void SetTacticsData(int user, int idx, HDDataSetDef.ENUMTACTICSDATASETTIMING timing, bool permanency, DivisionData divTo)
		{
			// The old tactic skills come off every unit first, so a failed set leaves neither a
			// tactic nor leftover tactic skills.
			ClearTacticsSkills();
			List<TacticsDataSet> list = GameDatas.Instance.userData.tacticsDatas;
			// A missing list, an index outside it or an empty user slot only resets the tactic.
			if (list == null || idx < 0 || idx >= list.Count || !CheckUnit(user))
			{
				tactics.Init();
				return;
			}
			TacticsDataSet tds = list[idx];
			tactics.Set(user, idx, tds.id, tds.name, (int)timing, permanency);
			// The timing is converted once and given to every effect's skill.
			SkillBase.SkillTiming tm = tactics.ExchangeTiming();
			UnitData u = unit[user];
			// With no divTo, effects target this division.
			DivisionData to = divTo != null ? divTo : this;
			foreach (Effect e in tds.effect)
			{
				// Blank effect entries are skipped.
				if (e.id == HDDataSetDef.NULL)
				{
					continue;
				}
				// An effect whose skill cannot be added is skipped.
				SkillBase sb = u.skills.AddSkillsId(e.id, e.power);
				if (sb == null)
				{
					continue;
				}
				// Targets are this moment's living units of the target division.
				sb.setBase(this, to, u, to.GetAliveUnits(), SkillBase.MAXCOUNT, e.power);
				sb.SetTiming(tm);
				sb.SetAttribute(e.attribute);
				sb.SetTarget(e.target);
			}
			// Both rebuild calls run once, after all effects have been added.
			u.skills.SetSkillBaseAll();
			u.skills.SetSkillTypeAll();
		}

		/// <summary>
		/// 戦術を消し、使用者から戦術のスキルを外す
		/// </summary>
		public void ClearTacticsData()
		{
			ClearTacticsSkills();
			tactics.Init();
		}

		// 戦術のタイミング(戦術全タイミング)を持つスキルを全ユニットから外す
		private void ClearTacticsSkills()
		{
			foreach (UnitData u in GetUnits())
			{
				// Any skill with a tactic-timing bit is removed, whichever unit holds it; the
				// rebuilds run only for units that lost a skill.
				if (u.skills.skills.skill.RemoveAll(a => (a.timing & SkillBase.SkillTiming.戦術全タイミング) != 0) > 0)
				{
					u.skills.SetSkillBaseAll();
					u.skills.SetSkillTypeAll();
				}
			}
		}

		/// <summary>
		/// 敵の戦術選択: 生存ユニットが使える戦術(レベルが足り、コストが行動力以内)から1つ選んで設定する。
		/// 設定できたら true。
		/// </summary>
		public bool SetSelectTactics(DivisionData divTo)
		{
			List<TacticsDataSet> list = GameDatas.Instance.userData.tacticsDatas;
			if (list == null)
			{
				return false;
			}
			// Each candidate holds [slot, index in the global list, timing] for one tactic of one
			// living unit.
			List<int[]> cand = new List<int[]>();
			for (int i = 0; i < divs.Length; i++)
			{
				if (!CheckAlive(i))
				{
					continue;
				}
				foreach (TacticsData td in unit[i].GetTacticsData())
				{
					TacticsDataSet tds = unit[i].GetSkillAllTactics2(td.id);
					int idx = list.FindIndex(a => a.id == td.id);
					// A tactic qualifies when the unit resolves it, it is in the global list and
					// its cost fits the action force; force 3 allows cost 3 but not 4.
					if (tds != null && idx > -1 && tds.cost <= force)
					{
						cand.Add(new int[] { i, idx, tds.timing });
					}
				}
			}
			if (cand.Count == 0)
			{
				return false;
			}
			// Random.Range with ints excludes the upper bound, so each candidate is equally
			// likely.
			int[] c = cand[UnityEngine.Random.Range(0, cand.Count)];
			SetTacticsData(c[0], c[1], (HDDataSetDef.ENUMTACTICSDATASETTIMING)c[2], false, divTo);
			// Reports whether SetTacticsData kept the chosen tactic.
			return tactics.index > HDDataSetDef.NONINDEX;
		}
		#endregion

		#region 目標
		/// <summary>
		/// この師団で攻撃を受ける配置を選ぶ。mode は攻撃側の任務目標:
		/// 0 は師団長(倒れていれば先頭)、1 は兵力が最も少ないユニット、それ以外は先頭の生存ユニット。
		/// 生存ユニットがいなければ -1。
		/// </summary>
		public int GetTarget(int mode)
		{
			// The saved target and the target-change values are reset before a new choice.
			battle.targetBackUp = HDDataSetDef.NONINDEX;
			battle.changeTargetSkill = HDDataSetDef.NONINDEX;
			int first = -1;
			for (int i = 0; i < divs.Length; i++)
			{
				if (CheckAlive(i))
				{
					first = i;
					break;
				}
			}
			if (first < 0)
			{
				return -1;
			}
			switch (mode)
			{
				case 0:
					return CheckAlive(leader) ? leader : first;
				case 1:
					int ret = first;
					// The scan starts after the first living slot, and the strict comparison keeps
					// the earliest slot on ties. For example, living slots 1, 2 and 3 with HP 40,
					// 30 and 30 give slot 2.
					for (int i = first + 1; i < divs.Length; i++)
					{
						if (CheckAlive(i) && unit[i].HP < unit[ret].HP)
						{
							ret = i;
						}
					}
					return ret;
				default:
					return first;
			}
		}

		/// <summary>
		/// スキル・戦術の対象選択。target は STREFFECTTARGET の並びで
		/// [0]単体 [1]列 [2]全体 が other の、[3]自分 [4]味方単体 [5]味方全体 がこの師団のユニット。<br>
		/// 単体は defTarget(生きていれば)、なければ GetTarget。列は単体と同じ列(配置0-2/3-5)の生存ユニット。
		/// 自分と味方単体は使用者(location、倒れていれば兵力の最も少ない味方)。divTo に対象の師団を返す。
		/// </summary>
		public void SetSelectTarget(DivisionData other, string target, int location, int defTarget, out DivisionData divTo, out List<UnitData> unitTo, SkillBase.SkillTiming timing)
		{
			// An unknown target name gives kind -1, which falls to the default branch on other:
			// every living unit of the opponent.
			int kind = HDDataSetDef.STREFFECTTARGET.IndexOf(target);
			DivisionData div = kind >= 3 ? this : other;
			divTo = div;
			unitTo = new List<UnitData>();
			if (div == null)
			{
				return;
			}
			int slot;
			switch (kind)
			{
				case 0:
				case 1:
					// The fallback choice uses this division's own mission target as the mode.
					slot = div.CheckAlive(defTarget) ? defTarget : div.GetTarget(this.target);
					if (slot < 0)
					{
						return;
					}
					if (kind == 0)
					{
						unitTo.Add(div.unit[slot]);
						return;
					}
					// For example, slot 4 gives row 1, which collects the living units in slots 3,
					// 4 and 5.
					int row = slot / 3;
					for (int i = row * 3; i < row * 3 + 3 && i < div.divs.Length; i++)
					{
						if (div.CheckAlive(i))
						{
							unitTo.Add(div.unit[i]);
						}
					}
					return;
				case 3:
				case 4:
					// A dead or empty user slot falls back to the living ally with the lowest HP
					// (mode 1).
					slot = CheckAlive(location) ? location : GetTarget(1);
					if (slot > -1)
					{
						unitTo.Add(unit[slot]);
					}
					return;
				default:
					unitTo.AddRange(div.GetAliveUnits());
					return;
			}
		}

		/// <summary>
		/// 通常攻撃の目標選択: other の defTarget (倒れていれば GetTarget) を狙う。
		/// 攻撃者(location)が「軍団攻撃」を持てば次の生存ユニットも加える。目標の配置を返す (-1 は目標なし)。
		/// </summary>
		public int SetSelectTarget(int location, DivisionData other, int defTarget, out DivisionData divTo, out List<UnitData> unitTo)
		{
			divTo = other;
			unitTo = new List<UnitData>();
			if (other == null)
			{
				return -1;
			}
			// The fallback uses this division's mission target as the mode for choosing in other.
			int slot = other.CheckAlive(defTarget) ? defTarget : other.GetTarget(this.target);
			if (slot < 0)
			{
				return -1;
			}
			unitTo.Add(other.unit[slot]);
			// An extra target needs the attacker alive with an active 軍団攻撃 skill.
			if (CheckAlive(location) && unit[location].skills.skills.GetSkillNameActiveCount("軍団攻撃") > 0)
			{
				// Walks forward from the target with wrap-around and adds only the first living
				// unit found. With 6 slots and target 5, it checks 0, 1 and so on up to 4.
				for (int i = 1; i < other.divs.Length; i++)
				{
					int s = (slot + i) % other.divs.Length;
					if (other.CheckAlive(s))
					{
						unitTo.Add(other.unit[s]);
						break;
					}
				}
			}
			// The primary target's slot is returned even when an extra unit was added.
			return slot;
		}
		#endregion

		#region 戦闘
		/// <summary>
		/// 戦闘用の一時データを作り直す (師団とユニット)
		/// </summary>
		public void CreateBattle()
		{
			// Fresh battle data is made for the division and for every unit, defeated ones
			// included.
			battle = new DivisionDataBattle();
			foreach (UnitData u in GetUnits())
			{
				u.CreateBattle();
			}
		}

		/// <summary>
		/// 戦場の状態(障壁・城壁の戦術表示、計算値、目標、戦術使用済み)の初期化
		/// </summary>
		public void InitDividsionField()
		{
			battle.InitTacticsField();
			battle.InitT();
			battle.InitGJ();
			battle.InitO();
			battle.InitTacticsForce();
			battle.ClearTacticsFlg();
			battle.selectTarget = HDDataSetDef.NONINDEX;
			battle.targetBackUp = HDDataSetDef.NONINDEX;
			battle.changeTargetSkill = HDDataSetDef.NONINDEX;
		}

		public void UnitBattleInitAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.BTL_InitBattleRoundStart();
			}
		}

		public void BTL_BackUpHPNowAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.BTL_BackUpHPNow();
			}
		}

		public void BTL_InitCalcL1M1N1()
		{
			foreach (UnitData u in GetUnits())
			{
				u.BTL_InitCalcL1M1N1();
			}
		}

		public void BTL_InitCalcCE()
		{
			// The division's E004 is reset along with each unit's C and E values.
			battle.CalcE004 = 0;
			foreach (UnitData u in GetUnits())
			{
				u.BTL_InitCalcC();
				u.BTL_InitCalcE();
			}
		}

		public void BattleDamagesInit()
		{
			foreach (UnitData u in GetUnits())
			{
				u.battle.BattleDamagesInit();
			}
		}

		public void ClearH104All()
		{
			foreach (UnitData u in GetUnits())
			{
				u.battle.ClearH104();
			}
		}

		public void SetExecActiveAll()
		{
			foreach (UnitData u in GetUnits())
			{
				u.SetExecActiveAll();
			}
		}

		public void LockExecActiveBase(int cnt)
		{
			// Only living units are locked.
			foreach (UnitData u in GetAliveUnits())
			{
				u.LockExecActiveBase(cnt);
			}
		}

		/// <summary>
		/// 全ユニットの状態異常スキルを外す。配置ごとに外したかどうかを返す。
		/// </summary>
		public List<bool> DelAilment2All()
		{
			// There is one flag per slot, and empty slots stay false.
			List<bool> ret = HDDataSetDef.SetInitialize(divs.Length, false);
			for (int i = 0; i < divs.Length; i++)
			{
				if (!CheckUnit(i))
				{
					continue;
				}
				UnitData u = unit[i];
				if (u.skills.skills.skill.RemoveAll(SkillsControl.IsAilment) > 0)
				{
					u.skills.SetSkillBaseAll();
					u.skills.SetSkillTypeAll();
					u.battle.Ailment = false;
					ret[i] = true;
				}
			}
			return ret;
		}

		// 計算時スキル
		public void AllBattleCalcTimingSkillExecCalc()
		{
			foreach (UnitData u in GetAliveUnits())
			{
				u.skills.skills.BattleCalcTimingSkillExecCalc(this, null, u);
			}
		}

		// オールスキル
		public void AllTimingSkillExecCalc(DivisionData divTo)
		{
			foreach (UnitData u in GetAliveUnits())
			{
				u.skills.skills.AllTimingSkillExecCalc(this, divTo, u);
			}
		}

		/// <summary>
		/// 城壁・障壁の増減 (D001:城壁減 D002:障壁減 D003:城壁増 D004:障壁増)
		/// </summary>
		public void ExecSkillD()
		{
			// For example, wall 100 with D001 30 and D003 10 becomes 80; a result below 0 reads as
			// 0.
			wall = wall - battle.CalcD001 + battle.CalcD003;
			barrier = barrier - battle.CalcD002 + battle.CalcD004;
		}

		/// <summary>
		/// 奇襲 (Q001) から警戒 (Q002) を引いた、配置の崩れ数を返す
		/// </summary>
		public int ExecSkillQ()
		{
			// For example, Q001 3 and Q002 5 give 0, which ShiftDivs treats as no shift.
			return Math.Max(0, battle.CalcQ001 - battle.CalcQ002);
		}

		// 俸禄軽減(R005)の集計
		public void SkillR005ExecCalc()
		{
			// Only active R005 skills of living units are summed.
			battle.CalcR005 = GetActivePower("R005");
		}

		// 報酬スキル
		public List<string> SkillBattlePay()
		{
			List<string> ret = new List<string>();
			foreach (UnitData u in GetAliveUnits())
			{
				// Only living units run their reward skills.
				ret.AddRange(u.skills.skills.BattlePaySkillExecCalc(this, null, u));
			}
			return ret;
		}

		/// <summary>
		/// ラウンド終了: 停止した奇策を待機に戻し、スキルのカウントを進める
		/// </summary>
		public void RoundEnd()
		{
			// Before BTL_TrickInit there is no trick to reset.
			if (battle.trick != null)
			{
				battle.trick.SkillRoundReset();
			}
			foreach (UnitData u in GetUnits())
			{
				// Dec indexes the saved list by skill, so it is brought in line first; Dec rebuilds both lists.
				u.skills.SetSkillBaseAll();
				// Both skill lists are brought up to date before the counts are decreased.
				u.skills.Dec();
			}
		}

		/// <summary>
		/// 戦闘開始タグ: 配置ごとに1つ make タグ (空きは file=none)
		/// </summary>
		public List<string> TagMake(int target, int shift)
		{
			List<string> ret = new List<string>();
			for (int i = 0; i < divs.Length; i++)
			{
				// One tag is made per slot, so the tag list keeps slot order.
				MakeCode m = new MakeCode();
				m.powered = dominions;
				m.unit = i;
				m.surprise = shift;
				if (!CheckUnit(i))
				{
					m.file = "none";
					m.status.AddRange(new int[] { 0, 0, 0, 0, 0 });
				}
				else
				{
					UnitData u = unit[i];
					m.file = u.image1[0];
					// rank % 3 picks one of three background images; rank 4 uses entry 1.
					m.rank = ExValue.rankBackImage[u.rank % 3];
					m.image = u.image1[4];
					m.name = u.unique;
					m.status.AddRange(new int[] { u.HP, u.POW, u.DEF, u.SPD, u.WIS });
					m.job = u.job;
					foreach (int d in u.divine)
					{
						// Divine ids outside STRDIVINE are skipped; if none remain, the first
						// entry is shown.
						if (d > -1 && d < HDDataSetDef.STRDIVINE.Count)
						{
							m.divine.Add(HDDataSetDef.STRDIVINE[d]);
						}
					}
					if (m.divine.Count == 0)
					{
						m.divine.Add(HDDataSetDef.STRDIVINE[0]);
					}
					m.leader = i == leader;
					// The target argument marks the targeted slot, not the division's mission
					// field.
					m.target = i == target;
				}
				ret.Add(m.Encode());
			}
			return ret;
		}

		/// <summary>
		/// 遭遇時の台詞: 師団長(倒れていれば先頭の生存ユニット)の名前と攻撃台詞の2行。
		/// sn には話すユニットの表示番号(陣営×6＋配置、いなければ -1)を足す。
		/// </summary>
		public List<string> GetEncountScript(ref List<int> sn)
		{
			int slot = CheckAlive(leader) ? leader : -1;
			if (slot < 0)
			{
				for (int i = 0; i < divs.Length; i++)
				{
					if (CheckAlive(i))
					{
						slot = i;
						break;
					}
				}
			}
			if (slot < 0)
			{
				sn.Add(-1);
				// With no living unit, two empty lines are returned and -1 is added to sn.
				return new List<string> { string.Empty, string.Empty };
			}
			// For example, an enemy division (side 1) speaking from slot 2 adds 8.
			sn.Add(dominions * 6 + slot);
			return new List<string> { unit[slot].unique, unit[slot].attack[0] };
		}
		#endregion

		#region 戦果
		public void IncRankingWinner()
		{
			// Defeated units are counted too.
			foreach (UnitData u in GetUnits())
			{
				u.ranking.winner++;
			}
		}

		public void IncRankingBattles()
		{
			foreach (UnitData u in GetUnits())
			{
				u.ranking.battles++;
			}
		}

		/// <summary>
		/// 戦闘結果による武勲と忠誠度の増減。返り値は [武勲合計, 忠誠度合計]。
		/// 勝利は -1 (援軍なら -2)、それ以外は戦闘結果のまま各ユニットに渡す。
		/// </summary>
		public List<int> GetResultStatus(int maxCost, bool assist = false)
		{
			// A result[0] below 0 is treated as a win.
			int result = GameDatas.Instance.userData.gameData.result[0];
			int code = result < 0 ? (assist ? -2 : -1) : result;
			List<int> ret = HDDataSetDef.SetInitialize(2, 0);
			foreach (UnitData u in GetUnits())
			{
				ret[0] += u.CalcFeatsOfArms(code, maxCost);
				ret[1] += u.CalcLoyalty(code);
			}
			return ret;
		}

		// この戦闘で撃破したユニット (開始時の兵力 battleHP が 0 より多い) の 起用コスト×レベル の合計 (獲得資金)
		public int GetWinings()
		{
			int ret = 0;
			foreach (UnitData u in GetUnits())
			{
				// For example, two such units with cost 3 at level 10 and cost 5 at level 4 give
				// 30 + 20 = 50.
				if (u.DEATH && u.battleHP > 0)
				{
					ret += u.cost * u.level;
				}
			}
			return ret;
		}

		/// <summary>
		/// 経験値: この戦闘で倒した敵ユニット (開始時の兵力 battleHP が 0 より多い) のレベル×10の合計(勝利なら+50)を、生存ユニットそれぞれが得る。
		/// lp に各ユニットの獲得量、spoint に倒した敵の起用コスト合計を返す。返り値は獲得量の合計。
		/// </summary>
		public int GetEXP(DivisionData enemy, int result, ref int spoint, ref List<int> lp)
		{
			// For example, a win with defeated enemies of level 5 and 8 gives 50 + 130 = 180 to
			// each survivor; with 4 survivors the total is 720.
			int gain = result < 0 ? 50 : 0;
			foreach (UnitData e in enemy.GetUnits())
			{
				if (e.DEATH && e.battleHP > 0)
				{
					gain += e.level * 10;
					spoint += e.cost;
				}
			}
			int total = 0;
			foreach (UnitData u in GetAliveUnits())
			{
				// Every survivor gets the full gain rather than a share of it, and lp gets one
				// entry per survivor in slot order.
				u.exp += gain;
				lp.Add(gain);
				total += gain;
			}
			return total;
		}
		#endregion
	}
}
