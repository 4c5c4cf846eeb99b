/*
 * Gathers and runs the TRICK support skills that a division receives from other divisions in the
 * same battle. Init runs four steps in a fixed order. SetTrickDivision fills assist with
 * qualifying divisions and deducts FORCETURNCOST from each one. SetActive gives every assist entry
 * a STANDBY flag, SetSkills registers the trick skill of each STANDBY entry, and SetAbility adds
 * their trick abilities to the target division. During play, TrickSkillExecCalc fires skills for a
 * timing and SkillEnd marks the fired ones DISABLED, until SkillRoundReset puts them back to
 * STANDBY; assist and active are parallel lists that share one index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// TrickDivisionControlクラス
	/// </summary>
	[Serializable]
	public class TrickDivisionControl : ICloneable {
		/// <summary>
		/// All three fields are NonSerialized, so serializing this class stores none of its state.
		/// </summary>
		[NonSerialized]private List<DivisionData> _assist;
		[NonSerialized]private List<int> _active;
		[NonSerialized]private SkillConfig.SkillDataControl _skills;

		public TrickDivisionControl() {
			_assist = new List<DivisionData>();
			_active = new List<int>();
			_skills = new SkillConfig.SkillDataControl();
		}

		public List<DivisionData> assist {
			get {
				return _assist;
			}
		}
		public List<int> active {
			get {
				return _active;
			}
		}
		public SkillConfig.SkillDataControl skills {
			get {
				return _skills;
			}
			set {
				_skills = value;
			}
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			//ディープコピー
			TrickDivisionControl dat = new TrickDivisionControl();
			// Each DivisionData is cloned, so the copy's assist entries are no longer the objects
			// held in GameDatas.
			dat._assist = new List<DivisionData>();
			foreach (DivisionData d in _assist) {
				dat._assist.Add((DivisionData)d.Clone());
			}
			dat._active = new List<int>(_active);
			dat.skills = (SkillConfig.SkillDataControl)skills.Clone();
			return dat;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(DivisionData dd) {
			// The order matters: SetActive sizes active from assist, and SetSkills reads active.
			// SetTrickDivision appends without clearing, so a second Init on the same instance
			// adds entries again and deducts force again.
			SetTrickDivision(dd);
			SetActive();
			SetSkills();
			SetAbility(dd);
		}
		/// <summary>
		/// TRICK支援部隊を設定する。
		/// </summary>
		public void SetTrickDivision(DivisionData dd) {
			//発動可能部隊
			List<DivisionData> rediv;
			// A division with dominions 0 draws on every live, placed (PUTON) player division; any
			// other value draws only on live, placed enemy divisions at the same position.
			if (dd.dominions == 0) {
				rediv = GameDatas.Instance.userData.Divisions.player.FindAll(
					delegate(DivisionData a) {
						return a.CheckAlive(a.leader) && a.state == (int)HDDataSetDef.ENUMDIVISIONSTATE.PUTON;
					}
				);
			} else {
				rediv = GameDatas.Instance.userData.Divisions.enemy.FindAll(
					delegate(DivisionData a) {
						return a.position == dd.position && a.state == (int)HDDataSetDef.ENUMDIVISIONSTATE.PUTON && a.CheckAlive(a.leader);
					}
				);
			}
			//自分以外
			rediv.RemoveAll(
				delegate(DivisionData a) {
					// Removes dd itself, matched by index.
					return a.index == dd.index;
				}
			);
			//重複を除けて設定
			List<string> lst = new List<string>();
			for (int i = 0; i < rediv.Count; i++) {
				// Skips divisions whose first trick has an unset id or name.
				if (rediv[i].trick[0].id == HDDataSetDef.NULL || rediv[i].trick[0].name == HDDataSetDef.NULL) continue;
				//待機中の支援部隊は除く
				if (rediv[i].IsStandby()) {
					continue;
				}
				//戦力が規定以下の支援部隊を除く
				if (rediv[i].force < HDDataSetDef.FORCETURNCOST) {
					continue;
				}
				//特種効果「戦死しない」しか機能しない
				if (rediv[i].CheckDeath(rediv[i].leader)) {
					continue;
				}
				// The last character of the trick name is the deduplication key: among divisions
				// whose trick names end in the same character, only the first one in list order is
				// added and charged force.
				string chkstr = rediv[i].trick[0].name.Substring(rediv[i].trick[0].name.Length - 1, 1);
				if (lst.FindIndex(
					delegate(string a) {
						return a == chkstr;
					}
				) == -1) {
					lst.Add(chkstr);
				
					// FindAll returns the same DivisionData references held in GameDatas, so this
					// deduction changes the shared division's force.
					rediv[i].force -= HDDataSetDef.FORCETURNCOST;
					assist.Add(rediv[i]);
				}
			}
		}
		/// <summary>
		/// TRICK補正値を設定する。
		/// </summary>
		public void SetAbility(DivisionData dd) {
			// Resets dd's trick ability, then adds each assist entry's ability in turn.
			dd.TrickAbilityInit();
			for (int i = 0; i < assist.Count; i++) {
				dd.TrickAbilityAdd(assist[i].GetTrickAbility());
			}
		}
		/// <summary>
		/// TRICKアクティブ設定
		/// </summary>
		public void SetActive() {
			// Replaces active with assist.Count entries, all STANDBY, which keeps the two lists
			// aligned by index.
			_active = HDDataSetDef.SetInitialize<int>(assist.Count, (int)HDDataSetDef.ENUMTRICKACTIVE.STANDBY);
		}
		/// <summary>
		/// TRICKスキル設定
		/// </summary>
		public void SetSkills() {
			skills = new SkillConfig.SkillDataControl();
			for (int i = 0; i < active.Count; i++) {
				if (active[i] == (int)HDDataSetDef.ENUMTRICKACTIVE.STANDBY) {
					// Only STANDBY entries are registered, and power is passed as a one-element
					// array.
					skills.AddSkillsId(assist[i].trick[0].id, new int[]{assist[i].trick[0].power});
				}
			}
		}
		/// <summary>
		/// TRICKスキル待機中をリセット
		/// </summary>
		public void SkillRoundReset() {
			for (int i = 0; i < active.Count; i++) {
				// Only DISABLED entries return to STANDBY; any other state is left as it is.
				if (active[i] == (int)HDDataSetDef.ENUMTRICKACTIVE.DISABLED) {
					active[i] = (int)HDDataSetDef.ENUMTRICKACTIVE.STANDBY;
				}
			}
		}
		/// <summary>
		/// TRICKスキル発動中を停止に
		/// </summary>
		/// <param name="sblst">発動したスキルを選択するために参照するので、破壊しないように注意。</param>
		public void SkillEnd(List<SkillConfig.SkillBase> sblst) {
			foreach (SkillConfig.SkillBase d in sblst) {
				// Skills timed 計算時 or オール are never disabled. Any other fired skill disables the
				// first STANDBY entry whose trick id matches, one entry per fired skill.
				if (d.timing == SkillConfig.SkillBase.SkillTiming.計算時 || d.timing == SkillConfig.SkillBase.SkillTiming.オール) {
				} else {
					for (int i = 0; i < active.Count; i++) {
						if (active[i] == (int)HDDataSetDef.ENUMTRICKACTIVE.STANDBY && assist[i].trick[0].id == d.id) {
							active[i] = (int)HDDataSetDef.ENUMTRICKACTIVE.DISABLED;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// 指定されたタイミングのスキルの実行
		/// </summary>
		/// <param name="tm">指定されたタイミング</param>
		/// <param name="fromDiv">発動者</param>
		/// <param name="toDiv">対象者</param>
		/// <returns>画面表示用文字列配列</returns>
		public List<string> TrickSkillExecCalc(SkillConfig.SkillBase.SkillTiming tm, DivisionData fromDiv, DivisionData toDiv) {
			List<SkillConfig.SkillBase> sblst;
			// The inner call fills sblst with the skills it fired; SkillEnd then uses that list to
			// disable their entries.
			List<string> disp = skills.skills.TrickSkillExecCalc(tm, fromDiv, toDiv, out sblst);
			SkillEnd(sblst);
			return disp;
		}
		/// <summary>
		/// 指定されたスキルIdのindexを求める
		/// </summary>
		/// <param name="sid">指定されたスキルId</param>
		/// <returns>スキルindex</returns>
		public int GetTrickIndex(string sid) {
			// Returns -1 when no registered skill has the id.
			return skills.skills.skill.FindIndex(
				delegate(SkillConfig.SkillBase a) {
					return a.id == sid;
				}
			);
		}
	}
}
