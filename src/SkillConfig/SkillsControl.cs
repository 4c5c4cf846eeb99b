/*
 * Holds the skill objects of one owner and runs them during battle. The query and removal methods
 * match skills by id, by name, or by the unit index and side they were added with. Every battle
 * method goes through ExecCalc, which picks skills by a timing test and, for the opening and
 * continuing timings, by processing phase. It then fills in each picked skill's divisions, user
 * and targets, runs execCalac and joins the tags it returns. The status methods build a UnitData's
 * numbers in three layers, each calling the one before: magnitude and additive bonuses, then the
 * unit's battle percentages, then the division's tactics and the curse correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataSet;

namespace SkillConfig
{
	/// <summary>
	/// ユニット(または奇策・戦術)が持つスキル実体のリスト<br>
	/// 問い合わせ(Get系)と、戦闘の各タイミングでそのタイミングのスキルを
	/// SkillBase.execCalac で実行してタグを集める処理を持つ。
	/// </summary>
	[Serializable]
	public class SkillsControl : ICloneable
	{
		/// <summary>
		/// Skill ids whose presence GetAilment reports, in the order of its 12 entries.
		/// </summary>
		private static readonly string[] AILMENTID = {
			"H101", "H103", "H104", "H105", "H106", "H107", "H108", "H109", "H110", "H111", "H112", "H113"
		};

		/// <summary>
		/// Public and replaced by Sort, so a reference to this list taken before a Sort keeps the
		/// old order and misses later additions.
		/// </summary>
		public List<SkillBase> skill;

		public SkillsControl()
		{
			skill = new List<SkillBase>();
		}

		public int SkillCount
		{
			get { return skill.Count; }
		}

		/// <summary>
		/// 複製 (スキルごとに複製し、リストは共有しない)
		/// </summary>
		public object Clone()
		{
			SkillsControl ret = new SkillsControl();
			foreach (SkillBase s in skill)
			{
				ret.skill.Add((SkillBase)s.Clone());
			}
			return ret;
		}

		#region 追加・削除
		/// <summary>
		/// スキルを追加する。null（見つからなかったスキル）は追加せず null を返す。<br>
		/// args: [0]威力 [1]ユニットのインデックス [2]陣営 [3]カウント（省略した値はスキルの既定値のまま）
		/// </summary>
		public SkillBase AddSkill(SkillBase sb, params int[] args)
		{
			if (sb == null)
			{
				return null;
			}
			// Arguments apply by position, so setting the count needs all three values before it;
			// AddSkill(sb, 5) changes only power. The object passed in is stored itself, not a
			// copy.
			if (args.Length > 0) sb.power = args[0];
			if (args.Length > 1) sb.index = args[1];
			if (args.Length > 2) sb.dominion = args[2];
			if (args.Length > 3) sb.count = args[3];
			skill.Add(sb);
			return sb;
		}

		/// <summary>
		/// 保存データの値をi番目のスキルに書き戻す
		/// </summary>
		public void LoadSet(int i, SkillSaveData dat)
		{
			// i indexes the list in its current order, so a Sort or removal between GetSkillBase
			// and this call changes which skill receives which record.
			skill[i].LoadSet2(dat);
		}

		/// <summary>
		/// カウントを1減らして返す。CHECKCOUNT以上のカウントは永続扱いで減らない。
		/// </summary>
		public int Dec(int i)
		{
			SkillBase s = skill[i];
			// A count below CHECKCOUNT drops by one per call but never below MINCOUNT, where it
			// then stays.
			if (s.count < SkillBase.CHECKCOUNT)
			{
				s.count = Math.Max(SkillBase.MINCOUNT, s.count - 1);
			}
			return s.count;
		}

		public int GetCount(int i)
		{
			return skill[i].count;
		}

		public void Del(int i)
		{
			// Throws when i is outside the list, as List.RemoveAt does.
			skill.RemoveAt(i);
		}

		/// <summary>
		/// 指定IDの最初のスキルを削除する。削除できたら true。
		/// </summary>
		public bool Del(string sid)
		{
			int i = skill.FindIndex(a => a.id == sid);
			if (i < 0)
			{
				return false;
			}
			skill.RemoveAt(i);
			return true;
		}

		/// <summary>
		/// 指定ユニット・陣営から付けられた指定IDのスキルをすべて削除する
		/// </summary>
		public void Del(string sid, int unitIdx, int dom)
		{
			// Unlike Del(sid), this removes every match, while a skill of that id added by another
			// unit or side stays.
			skill.RemoveAll(a => a.id == sid && a.index == unitIdx && a.dominion == dom);
		}
		#endregion

		#region 問い合わせ
		public List<SkillSaveData> GetSkillBase()
		{
			// One record per skill in list order, index for index with skill, which is what
			// LoadSet's i relies on.
			return skill.ConvertAll(a => new SkillSaveData(a));
		}

		public List<string> GetSkillType()
		{
			return skill.ConvertAll(a => a.GetTypeName());
		}

		public List<SkillBase> GetSkillId(string sid)
		{
			return skill.FindAll(a => a.id == sid);
		}

		public SkillBase GetSkillIdActive(string sid)
		{
			// Only the first active skill of that id is returned; inactive ones of the same id are
			// passed over.
			return skill.Find(a => a.id == sid && a.execActive);
		}

		public int GetSkillIdActiveCount(string sid)
		{
			return skill.Count(a => a.id == sid && a.execActive);
		}

		public List<SkillBase> GetSkillName(string sname)
		{
			return skill.FindAll(a => a.name == sname);
		}

		public SkillBase GetSkillNameSingle(string sname)
		{
			return skill.Find(a => a.name == sname);
		}

		public int GetSkillNameActiveCount(string sname)
		{
			return skill.Count(a => a.name == sname && a.execActive);
		}

		/// <summary>
		/// 状態異常の有無 (12項目、有効な異常スキルがあれば1)
		/// </summary>
		public List<int> GetAilment()
		{
			// Position i follows AILMENTID[i]: with an active H103 and an inactive H101, the
			// result is 0, 1 and then ten zeros.
			List<int> ret = HDDataSetDef.SetInitialize(AILMENTID.Length, 0);
			for (int i = 0; i < AILMENTID.Length; i++)
			{
				if (GetSkillIdActiveCount(AILMENTID[i]) > 0)
				{
					ret[i] = 1;
				}
			}
			return ret;
		}

		/// <summary>
		/// 状態異常スキルかどうか
		/// </summary>
		public static bool IsAilment(SkillBase s)
		{
			// Matches by id alone, whether or not the skill is active, unlike GetAilment.
			return Array.IndexOf(AILMENTID, s.id) > -1;
		}

		public void SetExecActiveAll()
		{
			foreach (SkillBase s in skill)
			{
				s.SetExecActive();
			}
		}

		/// <summary>
		/// 同じIDのスキルを1つにまとめた複製を返す (威力は合計)
		/// </summary>
		public SkillsControl SkillIntegrate()
		{
			SkillsControl ret = new SkillsControl();
			foreach (SkillBase s in skill)
			{
				// Example: A with power 10, B with 3, then A with 5 gives A 15 and B 3, in
				// first-seen order. The later A's other values, such as its count or unit index,
				// are dropped. Only the clones' power changes, so this list is left as it was.
				SkillBase same = ret.skill.Find(a => a.id == s.id);
				if (same == null)
				{
					ret.skill.Add((SkillBase)s.Clone());
				}
				else
				{
					same.power += s.power;
				}
			}
			return ret;
		}

		/// <summary>
		/// 処理階層順、同階層はID順に並べ替える
		/// </summary>
		public void Sort()
		{
			// OrderBy is a stable sort, so skills with equal hierarchy and id keep their order.
			// Ordinal comparison keeps the id order independent of culture.
			skill = skill.OrderBy(a => (int)a.Hierarchy).ThenBy(a => a.id, StringComparer.Ordinal).ToList();
		}
		#endregion

		#region ステータス計算
		/// <summary>
		/// 現在のstatus(基本値)に感状指数(%)と感状(加算)を掛けた戦闘外の能力値にし、
		/// battle.baseStatus (攻撃,防御,速度,知力,最大兵力,兵力) に記録する。
		/// </summary>
		public void StatusExecCalcBase(UnitData ud)
		{
			AbilityBase mag = ud.strengthMagnitude;
			AbilityBase add = ud.strength;
			// When either bonus set is null the status is left as it is, but baseStatus is still
			// written.
			if (mag != null && add != null)
			{
				// Integer arithmetic, multiplying first: pow 55 with magnitude 110 and bonus 5
				// gives 6050/100 truncated to 60, plus 5, so 65.
				ud.status.pow = ud.status.pow * mag.pow / 100 + add.pow;
				ud.status.def = ud.status.def * mag.def / 100 + add.def;
				ud.status.spd = ud.status.spd * mag.spd / 100 + add.spd;
				ud.status.wis = ud.status.wis * mag.wis / 100 + add.wis;
			}
			// baseStatus must already hold at least six entries, since the writes use fixed
			// indexes.
			List<int> bs = ud.battle.baseStatus;
			bs[0] = ud.POW;
			bs[1] = ud.DEF;
			bs[2] = ud.SPD;
			bs[3] = ud.WIS;
			bs[4] = ud.MAXHP;
			bs[5] = ud.HP;
		}

		/// <summary>
		/// 基本値から戦闘外の能力値を作り直す
		/// </summary>
		public void StatusExecCalc(UnitData ud)
		{
			// StatusExecCalcBase scales ud.status in place, so here it runs after SetStatusBasic
			// and never on a status it has already scaled.
			ud.SetStatusBasic();
			StatusExecCalcBase(ud);
		}

		/// <summary>
		/// 戦闘外の能力値に、ユニットの戦闘中補正(battle.pow/def/spd/wis, %)を加える
		/// </summary>
		public void Status2ExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			StatusExecCalc(ud);
			// Division truncates toward zero: pow 125 with battle.pow 20 gives 150, and with -10
			// it gives 125 - 12 = 113.
			ud.status.pow += ud.status.pow * ud.battle.pow / 100;
			ud.status.def += ud.status.def * ud.battle.def / 100;
			ud.status.spd += ud.status.spd * ud.battle.spd / 100;
			ud.status.wis += ud.status.wis * ud.battle.wis / 100;
		}

		/// <summary>
		/// 戦闘中の能力値: 戦闘中補正に加え、所属師団の戦術による増減(%)と呪詛の補正を掛ける。0未満にはならない。
		/// </summary>
		public void BattleStatusExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			Status2ExecCalc(divFrom, divTo, ud);
			// All four tactics shifts stay 0 when divFrom is null, leaving only the curse
			// correction.
			List<int> tac = HDDataSetDef.SetInitialize(4, 0);
			if (divFrom != null)
			{
				for (int i = 0; i < 4; i++)
				{
					tac[i] = divFrom.battle.tacticsStatusPlus[i] - divFrom.battle.tacticsStatusMinus[i];
				}
			}
			int curse = ud.GetCurseCorrection();
			// Example: pow 150, net tactics 10, curse 80 gives (150 + 15) * 80 / 100 = 132. A net
			// tactics of -150 gives -75 before the curse, which Math.Max clamps to 0.
			ud.status.pow = Math.Max(0, (ud.status.pow + ud.status.pow * tac[0] / 100) * curse / 100);
			ud.status.def = Math.Max(0, (ud.status.def + ud.status.def * tac[1] / 100) * curse / 100);
			ud.status.spd = Math.Max(0, (ud.status.spd + ud.status.spd * tac[2] / 100) * curse / 100);
			ud.status.wis = Math.Max(0, (ud.status.wis + ud.status.wis * tac[3] / 100) * curse / 100);
		}
		#endregion

		#region タイミング別実行
		/// <summary>
		/// The skill fires at tm when its timing flags hold every flag of tm: a 開幕継続 skill fires
		/// at 開幕 and at 継続, an オール skill at 開幕, 継続, ラウンド, 報酬 and オール.
		/// </summary>
		public static bool IsTiming(SkillBase s, SkillBase.SkillTiming tm)
		{
			return (s.timing & tm) == tm;
		}

		// 処理段階: 0=InitPassive/Passive 1=Passive1 2=Passive2以降とActive
		private static int Phase(SkillBase s)
		{
			switch (s.type)
			{
				case SkillBase.SkillType.InitPassive:
				case SkillBase.SkillType.Passive:
					return 0;
				case SkillBase.SkillType.Passive1:
					return 1;
				default:
					return 2;
			}
		}

		/// <summary>
		/// 条件に合うスキルを処理階層順に実行し、返されたタグを集める。<br>
		/// 部隊・ユニットは null でないものだけ差し替える。toを省略すると相手部隊の生存ユニット。
		/// 実行したスキル(実行有効なもの)は fired に入れる。
		/// </summary>
		private List<string> ExecCalc(Predicate<SkillBase> match, DivisionData divFrom, DivisionData divTo, UnitData unit, UnitData[] to, List<SkillBase> fired)
		{
			List<string> ret = new List<string>();
			// A snapshot, because a running skill may add or remove skills (ailments) on this list.
			List<SkillBase> run = skill.FindAll(match).OrderBy(a => (int)a.Hierarchy).ToList();
			// OrderBy is stable, so skills of the same hierarchy run in list order.
			foreach (SkillBase s in run)
			{
				// Each field is overwritten only by a non-null argument, so a null keeps what an
				// earlier call left on the skill.
				if (divFrom != null)
				{
					s.fromDiv = divFrom;
				}
				if (divTo != null)
				{
					s.toDiv = divTo;
					// A given to wins over divTo's living units. Otherwise GetAliveUnits is taken
					// again for each skill, so it reflects units felled by skills that ran before.
					s.to = to != null ? to : divTo.GetAliveUnits();
				}
				else if (to != null)
				{
					s.to = to;
				}
				if (unit != null)
				{
					s.from = unit;
				}
				// Read before execCalac runs, so fired holds the skills that were active when they
				// started, whatever execCalac then does to the flag.
				bool active = s.execActive;
				List<string> tags = s.execCalac();
				if (tags != null)
				{
					ret.AddRange(tags);
				}
				if (active && fired != null)
				{
					fired.Add(s);
				}
			}
			return ret;
		}

		/// <summary>
		/// 初期化タイミング。返り値は実行したP001とP002の威力の合計 [P001, P002]。
		/// </summary>
		public List<int> BattleInitSkillExecCalc(DivisionData divFrom, DivisionData divTo)
		{
			List<SkillBase> fired = new List<SkillBase>();
			// The tags are discarded and only fired skills' powers count: fired P001s of power 3
			// and 4 and no P002 give [7, 0].
			ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.初期化), divFrom, divTo, null, null, fired);
			List<int> ret = HDDataSetDef.SetInitialize(2, 0);
			foreach (SkillBase s in fired)
			{
				if (s.id == "P001") ret[0] += s.power;
				if (s.id == "P002") ret[1] += s.power;
			}
			return ret;
		}

		// 開幕 第0段階 (InitPassive/Passive)
		public List<string> BattleStartSkillExecCalc0(DivisionData divFrom, DivisionData divTo)
		{
			// The three opening calls split one timing by Phase, so each opening skill runs in
			// exactly one of them.
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.開幕) && Phase(a) == 0, divFrom, divTo, null, null, null);
		}
		// 開幕 第1段階 (Passive1: 増幅など)
		public List<string> BattleStartSkillExecCalc1(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.開幕) && Phase(a) == 1, divFrom, divTo, null, null, null);
		}
		// 開幕 第2段階 (Passive2以降: ダメージ・回復)
		public List<string> BattleStartSkillExecCalc2(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.開幕) && Phase(a) == 2, divFrom, divTo, null, null, null);
		}

		// 継続 第0段階
		public List<string> BattleRoundContinueSkillExecCalc0(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.継続) && Phase(a) == 0, divFrom, divTo, null, null, null);
		}
		// 継続 第1段階
		public List<string> BattleRoundContinueSkillExecCalc1(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.継続) && Phase(a) == 1, divFrom, divTo, null, null, null);
		}
		// 継続 第2段階
		public List<string> BattleRoundContinueSkillExecCalc2(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			// J018 is left out here and runs alone in the next call, whatever its type.
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.継続) && Phase(a) == 2 && a.id != "J018", divFrom, divTo, ud, null, null);
		}
		// 継続 第3段階 (倒れたユニットの救済: J018)
		public List<string> BattleRoundContinueSkillExecCalc3(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			// divFrom is passed as both divisions, so the skill's toDiv is its own division and
			// its targets are all of divFrom's units, living or not. divFrom must not be null.
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.継続) && a.id == "J018", divFrom, divFrom, ud, divFrom.GetUnits().ToArray(), null);
		}

		/// <summary>
		/// 戦術コスト増減(O001～O004)のスキル
		/// </summary>
		public List<string> BattleO001004SkillExecCalc(DivisionData divFrom, DivisionData divTo)
		{
			// No timing test: these four ids run whatever their timing flags.
			return ExecCalc(a => a.id == "O001" || a.id == "O002" || a.id == "O003" || a.id == "O004", divFrom, divTo, null, null, null);
		}

		/// <summary>
		/// 倒れた時の救済(J018)スキル。対象は units。
		/// </summary>
		public List<string> BattleJ018ExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud, List<UnitData> units)
		{
			// units must not be null. It becomes the targets even when divTo is null.
			return ExecCalc(a => a.id == "J018", divFrom, divTo, ud, units.ToArray(), null);
		}

		/// <summary>
		/// 行動順が来たユニットのラウンドスキル(攻撃など)
		/// </summary>
		public List<string> BattleUnitSkillExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.ラウンド), divFrom, divTo, ud, null, null);
		}

		// 戦術: ラウンド開始時のみ
		public List<string> BattleRoundStartSkillExecCalc(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.ラウンド開始時のみ), divFrom, divTo, null, null, null);
		}
		// 戦術: ラウンド終了時のみ
		public List<string> BattleRoundEndSkillExecCalc(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.ラウンド終了時のみ), divFrom, divTo, null, null, null);
		}
		// 戦術: チャージ後即発動
		public List<string> BattleRoundChargedSkillExecCalc(DivisionData divFrom, DivisionData divTo)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.チャージ後即発動), divFrom, divTo, null, null, null);
		}

		// 計算時 (部隊の補正値の集計)
		public List<string> BattleCalcTimingSkillExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.計算時), divFrom, divTo, ud, null, null);
		}
		// オール
		public List<string> AllTimingSkillExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.オール), divFrom, divTo, ud, null, null);
		}
		// 報酬
		public List<string> BattlePaySkillExecCalc(DivisionData divFrom, DivisionData divTo, UnitData ud)
		{
			return ExecCalc(a => IsTiming(a, SkillBase.SkillTiming.報酬), divFrom, divTo, ud, null, null);
		}

		/// <summary>
		/// 奇策スキル: fromDiv の大将を使用者として、指定タイミングのスキルを実行する。
		/// 実行したスキルを sblst に返す。
		/// </summary>
		public List<string> TrickSkillExecCalc(SkillBase.SkillTiming tm, DivisionData fromDiv, DivisionData toDiv, out List<SkillBase> sblst)
		{
			sblst = new List<SkillBase>();
			// With no valid leader nothing runs, and the caller gets an empty tag list and an
			// empty sblst.
			UnitData user = fromDiv.CheckUnit(fromDiv.leader) ? fromDiv.unit[fromDiv.leader] : null;
			if (user == null)
			{
				return new List<string>();
			}
			// Every skill of this timing is stamped with the leader's unit index before any of
			// them runs, so later index matches, such as Del(sid, unitIdx, dom), see the leader as
			// the source.
			foreach (SkillBase s in skill)
			{
				if (IsTiming(s, tm))
				{
					s.index = user.index;
				}
			}
			// Skills inactive when they start still run but are not listed in sblst.
			return ExecCalc(a => IsTiming(a, tm), fromDiv, toDiv, user, null, sblst);
		}
		#endregion
	}
}
