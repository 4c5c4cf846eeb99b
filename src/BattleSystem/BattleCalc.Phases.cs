/*
 * Runs the phases of a battle over the two entries of battleDivision, and each phase returns a
 * list of string tags for the caller to play back. Unit actions go through initiativeList one
 * acting unit per call, using the shared initiativeListNo cursor and setting unitBattleEndFlg when
 * the list is used up. Tactics phases first compute the O001–O004 modifiers, then apply each
 * side's tactic damage, barrier, deaths and recovery. Side 0's tags are always placed before side
 * 1's. Other methods handle end-of-round effects such as poison and recovery, reward skills, pre-
 * and post-battle script events, result grading into gamedata, and medal drop selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;using System.Linq;
using DataSet;
using SkillConfig;
using UnityEngine.UI;

namespace BattleSystem
{

	public partial class BattleCalc : MonoBehaviour
	{

		/// <summary>
		/// Each call moves initiativeListNo forward and stops after the first unit that actually
		/// acts, so the caller must call it again until unitBattleEndFlg is set. A dead,
		/// lured-but-idle or not-yet-acting unit is skipped with no tag. A paralysed unit gets a
		/// status tag, and the loop then goes on to the next entry in the same call.
		/// </summary>
		public List<string> SkillBattleUnit()
		{
			List<string> st = new List<string>();
			//スキル効果互換チェック処理・発動前シナジースキル発動・戦場効果ターン前発動
			AllBattleCalcTimingSkillExecCalc();

			//行動順リスト1件ずつの処理
			while(initiativeListNo < initiativeList.Count){
				// Runs on every pass through the loop, including entries that are then skipped.
				BV.HitEffectClear();	//ダメージ・回復のエフェクトオブジェクトを初期値に戻す

				// The post-increment moves the cursor before any continue, so a skipped entry is
				// never looked at again. This is why ViewInitiativeList below uses
				// initiativeListNo - 1.
				InitiativeData initiative = initiativeList[initiativeListNo++];

				//**
				//*ユニット死亡チェック
				//**
				if (initiative.unit.DEATH)
				{continue;}

				//**
				//*麻痺チェック
				//**
				if (initiative.unit.battle.CalcH104 > 1)
				{
					// Paralysis ends once it triggers. The counter is cleared, the H104 skill is
					// removed and the H104 flag is set. No break follows, so this unit loses its
					// action and the next entry is handled in the same call.
					initiative.unit.battle.ClearH104();
					bool f = initiative.unit.skills.skills.Del ("H104");
					H104 = true;
					st.AddRange(TagUpdate (initiative.side,  initiative.unit.location, initiative.unit.HP, initiative.unit.MAXHP, initiative.unit.POW, initiative.unit.DEF, initiative.unit.SPD, initiative.unit.WIS, initiative.unit.skills.skills.GetAilment(), false, 1.5f));
					Debug.Log ("<color=cyan><b>" + initiative.unit.unique + "麻痺による攻撃行動中止</b></color>");
				}
				else
				{
					//**
					//*誘引チェック
					//**
					if (initiative.unit.battle.CalcJ011 > 0)
					{
						// A lured unit still acts in two cases. The first is that it has an active
						// I006 and the other side has no 遠隔無効 skills. The second is that it sits
						// at the location the other side is targeting, the other side's TotalP010
						// is not zero, and it has no active J026.
						bool act =
							//I006が有効で相手部隊に遠隔無効がなければ行動する
							(initiative.unit.skills.skills.GetSkillIdActiveCount("I006") != 0 &&
							 battleDivision[initiative.side == 0? 1:0].GetActiveSkills(new string[1] { "遠隔無効" }) <= 0) ||
							//【J011】誘引チェックは常に個別
							(initiative.unit.location == (initiative.side == 0? Enemy2PlayerTarget : Player2EnemyTarget) &&
							 battleDivision[initiative.side == 0? 1:0].TotalP010 != 0 &&
							 initiative.unit.skills.skills.GetSkillIdActiveCount("J026") <= 0);
						if (!act)
						{
							continue;
						}
					}

					//**
					// *未行動チェック
					//**
					if (initiative.unit.battle.CalcH106 == 1)
					{
						// A CalcH106 of exactly 1 skips the turn. CheckAilmentTactics instead
						// blocks tactics only when CalcH106 is greater than 1.
						continue;
					}

					//攻撃回数計算処理
					if (preAttackSide == initiative.side && preAttackIndex == initiative.index)
					{
						// Counts back-to-back actions by the same side and index. If a unit
						// appears twice in a row its count is 2, and any other unit resets the
						// count to 1.
						attackCount++;
					}
					else
					{
						preAttackIndex = initiative.index;
						preAttackSide = initiative.side;
						attackCount = 1;
					}

					// Takes a snapshot of current HP before the skills run, so later steps can
					// compare against HP before this action.
					BackUpHPNowAll ();

					//ラウンド毎発動スキルの実行処理
					battleDivision[initiative.side].BTL_TrickSkillExecCalc (battleDivision [initiative.side == 0? 1:0], SkillBase.SkillTiming.ラウンド);
					// Round-timed trick skills for the acting side run before the unit's own
					// skills, with the opposing division passed as the target side.
					st.AddRange(initiative.unit.skills.skills.BattleUnitSkillExecCalc (battleDivision [initiative.side], battleDivision [initiative.side == 0? 1:0], initiative.unit));
					ViewInitiativeList (initiativeListNo - 1);
					break;
				}
			}

			// Becomes true only once every initiative entry has been used up, including when the
			// last entries were all skipped.
			unitBattleEndFlg = initiativeListNo >= initiativeList.Count ? true : false;
			return st;
		}

		public bool CheckAllDeath()
		{
			// The battle is over as soon as either side has no living units.
			return battleDivision [0].CheckAllDeath() || battleDivision [1].CheckAllDeath() ? true : false;
		}

		//配置系戦術スキル
		public List<string> SkillBattleTacticsExec(int att, int def, HDDataSetDef.ENUMTACTICSDATASETTIMING tdst){
			// Fires one side's tactic: it pays the cost, runs the timing's skill set from
			// tacticsUD[att], and marks the tactic as used.
			List<string> st = new List<string>();

			// The amount paid matches the check in the timing overload. For example, cost 3 with
			// O001 = 1 and O002 = 2 deducts 2 from force.
			battleDivision [att].force -= tacticsCost[att] + battleDivision [att].battle.CalcO001 - battleDivision [att].battle.CalcO002;

			Debug.Log(">>>tdst=" + tdst);
			// Only the round-start and round-end timings have their own skill set. Every other
			// timing, including チャージ後即発動, uses the charged set.
			switch(tdst){
			case HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド開始時のみ :
				st.AddRange(tacticsUD[att].skills.skills.BattleRoundStartSkillExecCalc(battleDivision[att],battleDivision[def]));
				break;
			case HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド終了時のみ :
				st.AddRange(tacticsUD[att].skills.skills.BattleRoundEndSkillExecCalc(battleDivision[att],battleDivision[def]));
				break;
			default:
				st.AddRange(tacticsUD[att].skills.skills.BattleRoundChargedSkillExecCalc(battleDivision[att],battleDivision[def]));
				break;
			}
			// The timing overload checks this flag, so a side's tactic fires at most once until
			// the flag is reset elsewhere.
			battleDivision [att].battle.tacticsFlg = true;
			return st;
		}

		/// <summary>
		/// All O values are cleared in a first full pass, on both divisions and on every living
		/// unit, before any O001–O004 skill runs in a second pass. This keeps a skill of one unit
		/// from being erased by a later unit's clear.
		/// </summary>
		void TacticsO001O004ExecCalc(){
			for (int d = 0; d < battleDivision.Count; d++) {
				battleDivision [d].battle.InitO ();
				for (int u = 0; u < battleDivision [d].divs.Length; u++) {
					if (battleDivision [d].CheckAlive (u))
						battleDivision [d].unit [u].battle.ClearO ();
				}
			}

			for (int d = 0; d < battleDivision.Count; d++) {
				for (int u = 0; u < battleDivision [d].divs.Length; u++) {
					if (battleDivision [d].CheckAlive (u))
						battleDivision [d].unit [u].skills.skills.BattleO001004SkillExecCalc (battleDivision [d], battleDivision [d == 0 ? 1 : 0]);
				}
			}
		}

		/// <summary>
		/// Returns true only when the tactic's user is alive and is not paralysed (CalcH104 &gt;
		/// 1), has no CalcH107, and has CalcH106 no greater than 1.
		/// </summary>
		bool CheckAilmentTactics(DivisionData d, int u){
			bool f = true;
			if (d.CheckAlive (u)) {
				UnitData ud = d.unit [u];
				//【状態異常】麻痺していたらフラグを継続使用不可へ
				if (ud.battle.CalcH104 > 1) {
					f = false;
				}
				if (ud.battle.CalcH107 > 0) {
					f = false;
				}
				if (ud.battle.CalcH106 > 1) {
					f = false;
				}
			} else {
				f = false;
			}
			return f;
		}

		//ラウンド毎戦術スキルの実行
		public List<string> SkillBattleTacticsExec(HDDataSetDef.ENUMTACTICSDATASETTIMING tm){
			//IV.【処理フロー】ラウンド毎に全ユニットの戦術スキルも毎ラウンドチェックしてスキル有効ならばスキル発動
			List<string> st = new List<string>();

			// One flag per side for whether its tactic fired in this call.
			List<bool> tactics = HDDataSetDef.SetInitialize<bool> (2, false);

			//エフェクト表示用スキル仕込み
			int mdlIndex = -1;
			// These presentation values stay at their defaults unless a side's tactic fires. If
			// both sides fire, side 1 overwrites them.
			int mdlUser = -1;
			string mdlType = "unit";
			string mdlImage = string.Empty;
			string mdlVoice = string.Empty;
			string mdlText = string.Empty;
			List<int> mdlDisplay = HDDataSetDef.SetInitialize<int> (2, -1);
			// The shared tags list is used as scratch space by the SetRefresh and SetField
			// helpers, and at the end it also holds the result.
			tags.Clear();

			// Keeps each side's tags in its own list so that side 0's output comes before side 1's
			// in the final result.
			List<LocalTag> lcl = HDDataSetDef.SetInitialize<LocalTag> (2);

			battleDivision [0].UnitBattleInitAll ();
			battleDivision [1].UnitBattleInitAll ();
			//第一計算　削減などを先に計算したほうがよいので先に計算してる。
			//ここで計算した値をフィールドのダメージ計算へ当てはめていく。
			TacticsO001O004ExecCalc ();

			// d is the acting side and def the defender, giving the pairs (0,1) and then (1,0).
			for (int d = 0, def = d == 0 ? 1 : 0; d < 2; d++,def--) {
				// Damages and tactics field values are reset for every side's check, so one side's
				// tactic damage is not carried into the other's.
				BackUpDivision ();
				battleDivision [0].BattleDamagesInit ();
				battleDivision [1].BattleDamagesInit ();
				battleDivision [0].battle.InitTacticsField ();
				battleDivision [1].battle.InitTacticsField ();
				Debug.Log ("***********************************************************");
				Debug.Log ("<color=red><b> ＋戦術発動チェック["+tm +"]＋　Cost["+d+ "]:" + tacticsCost [d] + " + ["+d+"].O001:" + battleDivision [d].battle.CalcO001 + " - ["+d+"]O002:" + battleDivision [d].battle.CalcO002 + " ) <= ["+d+"].force:" + battleDivision [d].force + " / 戦術.index = " + battleDivision [d].tactics.index + " 使用者.user = " + battleDivision [d].tactics.user + "</b></color>");

				// All five conditions must hold: the tactic is unused, a tactic is held, its
				// timing matches tm, the user can act, and force covers cost + O001 − O002.
				if (
					//＋行動済戦術＋
					!battleDivision [d].battle.tacticsFlg &&
					//＋戦術を所持＋
					battleDivision [d].tactics.index > HDDataSetDef.NONINDEX &&
					//＋戦術有効フェイズ＋
					battleDivision [d].tactics.timing == (int)tm &&
					//＋戦術使用キャラの状態（麻痺状態などで使用不可）＋
					CheckAilmentTactics (battleDivision [d], battleDivision [d].tactics.user) &&
					//＋戦術消費不足＋
					tacticsCost [d]+ battleDivision[d].battle.CalcO001 - battleDivision[d].battle.CalcO002 <= battleDivision [d].force) {

					Debug.Log ("戦術発動可能");
					AllBattleCalcTimingSkillExecCalc ();

					st.AddRange (SkillBattleTacticsExec (d, def, tm));

					tactics [d] = true; //戦術フラグをセット

					mdlIndex = d;
					mdlUser = battleDivision [d].tactics.user;

					// The presentation data comes from the user's tactics data whose id matches
					// the division's tactic. Its display array feeds mdlDisplay for both screen
					// slots.
					TacticsDataSet td = GameDatas.Instance.userData.tacticsDatas.Find(a=>a.id == battleDivision[d].tactics.id);
					mdlType = td.type ? "cg" : "unit";
					mdlImage = td.image;
					mdlVoice = td.voice;
					mdlText = td.text;
					for (int i = 0;i < 2;i++){
						mdlDisplay [i] = td.display [i];
					}
					Debug.Log ("戦術スキル名[" + mdlUser + "："+ battleDivision[d].unit[mdlUser].unique +"]："  + td.name);
					foreach (Effect effect in td.effect) {
						Debug.Log ("　⇨効果ID：" + effect.id + " 名称：" + effect.type + " 範囲：" + effect.target + " 威力：" + effect.power);
					}
					Debug.Log ("　⇨画面効果：" + mdlDisplay [0] + " / " + mdlDisplay [1]);

					//戦術スキルのダメージ発生
					if (tactics [d]) { //戦術フラグがセットされていない戦術では行わない
						// Applies the damage built up by the tactic to every unit on both sides
						// that is alive or can be revived, meaning it has max HP above 0 and
						// Resuscitation above 0.
						for (int b = 0; b < battleDivision.Count; b++) {
							for (int u = 0; u < battleDivision [b].divs.Length; u++) {
								if (battleDivision [b].CheckUnit(u)){
									Debug.Log("["+b +"."+u+"]"+ battleDivision [b].unit[u].unique+".BattleDamages=" + battleDivision [b].unit[u].battle.BattleDamages);
								}
								if (battleDivision [b].CheckAlive(u) == true ||
									(battleDivision [b].CheckUnit(u) && battleDivision [b].unit [u].hp.max > 0 && battleDivision [b].unit [u].battle.Resuscitation > 0) 
								){
									// Alive status is taken before damage, so a kill is counted
									// only for a unit that was alive before this tactic.
									bool alive = battleDivision [b].CheckAlive (u);
									//巨大体躯(P015)と巨神体躯(P016)は戦術ユニットで固定する
									battleDivision [b].unit [u].battle.BattleDamages = HugeStature (battleDivision [b].unit [u].battle.BattleDamages, battleDivision [b].unit [u]);
									Debug.Log("["+b +"."+u+"]【" + battleDivision [b].unit[u].unique + "】巨大体躯＆巨神体躯：" + battleDivision [b].unit [u].battle.BattleDamages);

									//バリア処理を戦術ダメージ発生時に移動
									int bw = battleDivision[b].barrier;
									// The value SubHP returns for this location is taken off the
									// pending damage, and what is left becomes the logged HP loss.
									battleDivision [b].unit [u].battle.BattleDamages -= battleDivision [b].SubHP (battleDivision [b].unit [u].location, battleDivision [b].unit [u].battle.BattleDamages);
									Debug.Log("バリア減少値：" + (bw - battleDivision [b].unit [u].battle.BattleDamages));

									//死亡フラグチェック＋フォース加算
									battleDivision [b].unit [u].battle.Death = battleDivision [b].unit [u].DEATH;
									if (battleDivision [b].unit [u].DEATH) {
										Debug.Log("【" + battleDivision [b].unit [u].unique + "】死亡フラグ：" + battleDivision [b].unit [u].DEATH);
									}
									Debug.Log("["+b +"."+u+"]【" + battleDivision [b].unit[u].unique + "】HP減算値：" + battleDivision [b].unit [u].battle.BattleDamages);
									// A death on side 0 raises resultNow[3] and a death on side 1
									// raises resultNow[2].
									if (alive && battleDivision [b].unit [u].DEATH && b == 0)
										GameDatas.Instance.userData.forceData.resultNow [3]++;
									if (alive && battleDivision [b].unit [u].DEATH && b == 1)
										GameDatas.Instance.userData.forceData.resultNow [2]++;
								}
							}
							// Each side's accrued tacticsForce is added to its force and then
							// reset, so each amount is credited once.
							battleDivision [0].force += battleDivision [0].battle.tacticsForce;
							battleDivision [1].force += battleDivision [1].battle.tacticsForce;
							battleDivision [0].battle.InitTacticsForce ();
							battleDivision [1].battle.InitTacticsForce ();
							Debug.Log ("自軍フォース値：" + battleDivision [0].force);
							Debug.Log ("敵軍フォース値：" + battleDivision [1].force);
						}


						//救済スキル処理（戦術後にここへ移動
						for (int b = 0; b < battleDivision.Count; b++) {
							for (int u = 0; u < battleDivision [b].divs.Length; u++) {
								//死亡していた場合リカバリ実行
								if (battleDivision [b].CheckDeath (u)) {
									Debug.Log (battleDivision [b].unit [u].unique + ".リカバリ=" + battleDivision [b].unit [u].skills.skills.GetSkillIdActiveCount ("J018"));
									battleDivision [b].unit [u].skills.skills.BattleJ018ExecCalc (battleDivision [b], battleDivision [b], battleDivision [b].unit [u], battleDivision [b].unit.ToList<UnitData> ());
									RecoveryExec (battleDivision [b], battleDivision [b].unit [u], battleDivision[b].unit[u].battle.CalcJ018, "リカバリ", "J018");
									if (battleDivision [b].unit [u].battle.Recoverys > 0) {
										battleDivision [b].unit [u].hp.now += battleDivision [b].unit [u].battle.Recoverys;
									}
								}
							}
						}

						Debug.Log ("*** タグセット ***");
						for (int i = 0; i < st.Count; i++) {
							Debug.Log ("  [" + i + "]" + st [i]);
						}

						// Status is refreshed from the applied damage before the tag helpers read
						// it.
						StatusDivisionAll ();
						Debug.Log ("//// stlst.Count=" + st.Count + " ////");
						for (int stl = 0; stl < st.Count; stl++) {
							Debug.Log ("  stlst[" + stl + "]=" + st [stl]);
						}
						Debug.Log ("//// ////");
						//**
						//*ダメージ、ステータス、防御、状態異常、毒化、特殊タグ作成
						//**
						if (st.FindIndex (a => a == "Damages") != -1 || st.FindIndex (a => a == "Ailment") != -1 || st.FindIndex (a => a == "Status") != -1 || st.FindIndex (a => a == "Ailment") != -1) {
							//防御ステータスを対象ユニットの戦術パラ前の数値に戻してタグを貼る
							SetRefreshDefens (true, mdlDisplay);
							lcl [d].Add (tags);
						}

						//特殊タグ作成
						if (st.FindIndex (a => a == "Special") != -1 || st.FindIndex (a => a == "Status") != -1 || st.FindIndex (a => a == "Cure") != -1) {
							lcl [d].Add (SetUpDate (true));
							SetField (true, mdlDisplay, mdlIndex);
							lcl [d].Add (tags);
						}

						// The tactic's attack presentation is placed first in this side's list, so
						// it plays before the effect tags gathered above.
						lcl [d].tags.InsertRange (0, SetTacticsAttack (mdlIndex, mdlUser, mdlType, mdlImage, mdlVoice, mdlText, new List<int> (){ -1, -1 }, false));


						//戦術スキルクリア処理(戦術消す
						if (battleDivision [d].tactics.permanency == false) {
							battleDivision [d].ClearTacticsData ();
							//戦術消しのタグ作成
							TacticsCode tct = new TacticsCode();
							tct.delete = true;
							tct.powered = d; //消すよ宣言
							lcl[d].tags.Add(tct.Encode());
						}


						Debug.Log ("バリア[0]＝" + battleDivision [0].battle.tacticsBarrier);
						Debug.Log ("城　壁[0]＝" + battleDivision [0].battle.tacticsWall);
						Debug.Log ("バリア[1]＝" + battleDivision [1].battle.tacticsBarrier);
						Debug.Log ("城　壁[1]＝" + battleDivision [1].battle.tacticsWall);
						//戦術Tag作成
						SetRefreshTag ();
						lcl [d].Add (tags);
					}
				}
			}
			//順に積んで全部つみあがったら
			//ワンセットでtags外部に拡張していく
			tags.AddRange (lcl [0].tags);
			tags.AddRange (lcl [1].tags);
			return tags;
		}

		//ラウンド毎戦術スキルの実行2(チャージ後即発動）
		public List<string> SkillBattleTactics2(){
			// Runs the tactics phase for tactics set to fire right after charging.
			return SkillBattleTacticsExec (HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動);
		}
		//ラウンド毎戦術スキルの実行3(戦術ラウンド開始時のみ
		public List<string> SkillBattleTactics3(){
			// Runs the tactics phase for the round-start timing.
			return SkillBattleTacticsExec (HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド開始時のみ);
		}
		//ラウンド毎戦術スキルの実行4(戦術ラウンド終了時のみ
		public List<string> SkillBattleTactics4(){
			// Runs the tactics phase for the round-end timing.
			return SkillBattleTacticsExec (HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド終了時のみ);
		}



		//ユニット毎固定の継続処理
		//（ユニット毎ラウンド毎に発動）
		//スキル効果や状態異常などをラウンド終了時に処理
		public List<string> SkillBattleContinuation(){

			// Real time is measured only for the log at the end.
			float f = Time.realtimeSinceStartup;

			// Divisions, cleared state and current HP are saved before any continuation effect
			// changes them.
			BackUpDivision ();
			InitClear ();
			BackUpHPNowAll ();
			AllBattleCalcTimingSkillExecCalc (); // スキル互換チェック

			// Continuation stages 0, 1 and 2 each finish for every living unit on both sides
			// before the next stage starts, so a later stage sees the full results of the earlier
			// one.
			for(int b = 0;b < battleDivision.Count;b++){
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					if (battleDivision [b].CheckAlive (u)) {
						battleDivision [b].unit [u].skills.skills.BattleRoundContinueSkillExecCalc0 (battleDivision [b], battleDivision [b == 0 ? 1 : 0]);
					}
				}
			}
			for(int b = 0;b < battleDivision.Count;b++){
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					if (battleDivision [b].CheckAlive (u)) {
						battleDivision [b].unit [u].skills.skills.BattleRoundContinueSkillExecCalc1 (battleDivision [b], battleDivision [b == 0 ? 1 : 0]);
					}
				}
			}
			// Division-level C001 and E-effects are computed between stages 1 and 2. The E004
			// result is used in the damage step below.
			CalcC001 ();
			CalcE003 ();
			CalcE004 ();
			CalcE001002 ();

			// Continuation trick skills run for side 0 against side 1 and then the reverse, before
			// stage 2.
			battleDivision [0].BTL_TrickSkillExecCalc (battleDivision [1], SkillBase.SkillTiming.継続);
			battleDivision [1].BTL_TrickSkillExecCalc (battleDivision [0], SkillBase.SkillTiming.継続);
			for(int b = 0;b < battleDivision.Count;b++){
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					if (battleDivision [b].CheckAlive (u)) {
						battleDivision [b].unit [u].skills.skills.BattleRoundContinueSkillExecCalc2 (battleDivision [b], battleDivision [b == 0 ? 1 : 0], battleDivision [b].unit [u]);
					}
				}
			}
			//毒化計算
			for (int b = 0; b < battleDivision.Count; b++) {
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					if (battleDivision [b].CheckAlive (u)) {
						// A living unit with CalcH103 above 0 takes poison damage. It is computed
						// from its CalcH103 and its division's CalcG001 and added to its pending
						// damage.
						if(battleDivision [b].unit [u].battle.CalcH103 > 0){
							battleDivision [b].unit [u].battle.BattleDamages += (int)SkillPoison (battleDivision [b].unit [u], "H105","毒化攻撃", battleDivision [b].unit [u].battle.CalcH103, battleDivision [b].battle.CalcG001);
						}
					}
				}
			}

			for (int b = 0; b < battleDivision.Count; b++) {
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					if (battleDivision [b].CheckAlive (u)) {
						//ダメージ発生
						battleDivision [b].unit [u].battle.BattleDamages -= battleDivision [b].battle.CalcE004 / battleDivision [b].CheckUnit ();

						//巨大体躯＆巨神体躯
						battleDivision [b].unit [u].battle.BattleDamages = HugeStature (battleDivision [b].unit [u].battle.BattleDamages, battleDivision [b].unit [u]);

						//バリア
						battleDivision [b].unit [u].battle.BattleDamages -= battleDivision [b].SubHP (battleDivision [b].unit [u].location, battleDivision [b].unit [u].battle.BattleDamages);

						//死亡チェック
						battleDivision [b].unit [u].battle.Death = battleDivision [b].unit [u].DEATH;
						// Only living units reach this point, so each death counted here is a new
						// one.
						if (battleDivision [b].unit [u].DEATH && b == 0)
							GameDatas.Instance.userData.forceData.resultNow [3]++;
						if (battleDivision [b].unit [u].DEATH && b == 1)
							GameDatas.Instance.userData.forceData.resultNow [2]++;
					}
				}
			}

			//救済スキル処理
			for (int b = 0; b < battleDivision.Count; b++) {
				for (int u = 0; u < battleDivision [b].divs.Length; u++) {
					// Dead units run continuation stage 3 and then J018 recovery. Any positive
					// Recoverys is added to current HP.
					if (battleDivision [b].CheckDeath (u)) {
						Debug.Log ("継続リカバリ処理");
						battleDivision [b].unit [u].skills.skills.BattleRoundContinueSkillExecCalc3 (battleDivision [b], battleDivision [b == 0 ? 1 : 0], battleDivision [b].unit [u]);
						RecoveryExec (battleDivision [b], battleDivision [b].unit [u], battleDivision[b].unit[u].battle.CalcJ018, "リカバリ", "J018");
						if (battleDivision [b].unit [u].battle.Recoverys > 0) {
							battleDivision [b].unit [u].hp.now += battleDivision [b].unit [u].battle.Recoverys;
							Debug.Log ("HP再生[DEATH]：" + battleDivision [b].unit [u].DEATH);
							Debug.Log ("HP再生[Death]：" + battleDivision [b].unit [u].battle.Death);
						}
					}
				}
			}

			// H101 handling runs after recovery, so revived units are included.
			SetH101 ();

			StatusDivisionAll();

			// Both display slots are 0 for continuation tags.
			List<int> mdlDisplay = new List<int> (){ 0, 0 };
			SetRefreshDefens (mdlDisplay);
			SetTagH001 ();
			SetTagBarrier (2, false);

			f = Time.realtimeSinceStartup - f;
			Debug.Log ("<b>継続スキル効果発動処理時間 : " + f.ToString ("0.00000") + "</b>");

			// Returns the shared tags list filled in by the tag helpers above.
			return tags;
		}

		//報酬収集系スキル
		public List<string> SkillBattlePay(){
			// Only side 0 collects rewards. Its reward-timed trick skills run against side 1.
			List<string> st = battleDivision [0].SkillBattlePay ();
			st.AddRange (battleDivision [0].BTL_TrickSkillExecCalc (battleDivision [1], SkillBase.SkillTiming.報酬));
			return st;
		}

		//戦闘前イベント
		public List<string> PreScriptEvent(int n){
			Debug.Log ("戦闘前会話");
			List<ScriptEventData> allEvents = new List<ScriptEventData> ();
			List<ScriptEventData> events = new List<ScriptEventData> ();
			List<string> st = new List<string>{};

			// The event dataset is read from storage on every call. Type 0 marks pre-battle events
			// for battle n.
			allEvents = BinaryLoad.ReadDataSet<ScriptEventData> ("ScriptEventDataSet");
			events.AddRange (allEvents.FindAll (a => a.id == n && a.type == 0));

			// && binds tighter than ||. So it returns nothing when BV.scriptEvent is 2, or when it
			// is 1 and the first matching event has already been seen.
			if (BV.scriptEvent == 2 || BV.scriptEvent == 1 && events.Count > 0 && gamedata.scriptEvents [events [0].id]) {
				return st;
			}

			for (int i = 0; i < events.Count; i++) {
				// Only the last event in the sequence is flagged as final. Each event is followed
				// by a pause and a scriptEnd tag.
				st.AddRange (TagScriptEvent (events [i].side, events [i].name, events [i].image, events [i].voice, events [i].text, i == events.Count - 1 ? true : false));
				if (BV.waitType) {
					st.Add ("waitunlock pause");
				} else {
					st.Add ("waitunlock pause");
				}
				st.Add ("scriptEnd");
			}
			return st;
		}

		//戦闘後イベント
		public List<string> PostScriptEvent(int n, bool result){
			Debug.Log ("戦闘後会話");
			List<ScriptEventData> allEvents = BinaryLoad.ReadDataSet<ScriptEventData> ("ScriptEventDataSet");
			List<ScriptEventData> events = new List<ScriptEventData> ();
			List<string> st = new List<string>{};
			// Post-battle events use type 1 after a win and type 2 after a loss.
			int type = result ? 1 : 2;

			events.AddRange (allEvents.FindAll (a => a.id == n && a.type == type));
			Debug.Log ("BV.scriptEvent=" + BV.scriptEvent);
			Debug.Log ("result=" + result);
			if (events.Count > 0) {
				Debug.Log ("gamedata.scriptEvents[" + events [0].id + "]=" + gamedata.scriptEvents [events [0].id]);
			}

			// Returns nothing when there are no events or BV.scriptEvent is 1. A loss event
			// already seen is skipped, but win events replay every time.
			if (events.Count == 0 || BV.scriptEvent == 1 || !result && gamedata.scriptEvents [events [0].id]) {
				return st;
			}

			for (int i = 0; i < events.Count; i++) {
				st.AddRange (TagScriptEvent (events [i].side, events [i].name, events [i].image, events [i].voice, events [i].text, i == events.Count - 1 ? true : false));
				if (BV.waitType) {
					st.Add ("waitunlock pause");
				} else {
					st.Add ("waitunlock pause");
				}
				st.Add ("scriptEnd");
			}
			// Marks the event as seen, which the loss check above reads on later calls.
			gamedata.scriptEvents [events [0].id] = true;
			return st;
		}

		//１．ゲーム内部で使用する戦果値を設定
		//２．モノローグの為にセーブデータに記録のID
		//３．イベントパートで戦闘結果判定シーンに飛ばすための戦果値設定
		public bool CheckResult(HDDataSetDef.ENUMRESULT0 res){
			switch (res) {
			case HDDataSetDef.ENUMRESULT0.skip勝利:
				gamedata.battleSettingData [0].result [0] = (int)res;//skip時は-3で固定
				Debug.Log ("skip勝利："+ gamedata.battleSettingData [0].result [0]);//skip勝利：-3
				// A skipped win sets every enemy unit to 1 HP.
				battleDivision [1].HP1All ();
				break;
			case HDDataSetDef.ENUMRESULT0.撤退 :
				gamedata.battleSettingData [0].result [0] = (int)res;
				Debug.Log ("撤退："+ gamedata.battleSettingData [0].result [0]);
				break;
			default :
				float diff = divisionData.GetDifference (battleDivision [0], battleDivision [1]);
				Debug.Log ("diff=" + diff);

				// Grades by the difference between the sides. For example, 100 gives 完勝, 75 gives
				// 勝利 and 0 gives 完敗, while 30 or −10 gives 惜敗.
				if (diff == 100f) {//100%の差なら完勝
					gamedata.battleSettingData [0].result [0] = (int)HDDataSetDef.ENUMRESULT0.完勝;
					Debug.Log ("完勝："+ gamedata.battleSettingData [0].result [0]);
				}else if (diff >= 50f) {//50%以上の差なら勝利
					gamedata.battleSettingData [0].result [0] = (int)HDDataSetDef.ENUMRESULT0.勝利;
					Debug.Log ("勝利："+ gamedata.battleSettingData [0].result [0]);
				}else if (diff == 0f) {//０なら完敗
					gamedata.battleSettingData [0].result [0] = (int)HDDataSetDef.ENUMRESULT0.完敗;
					Debug.Log ("完敗："+ gamedata.battleSettingData [0].result [0]);
				} else {//それ以外は惜敗
					gamedata.battleSettingData [0].result [0] = (int)HDDataSetDef.ENUMRESULT0.惜敗;
					// A negative difference also sets every enemy unit to 1 HP.
					if (diff < 0) {//diffが0を割ったら敵部隊をHP1にする
						battleDivision [1].HP1All ();
					}
					Debug.Log ("惜敗："+ gamedata.battleSettingData [0].result [0]);

				}
				break;
			}
			//イベント戦闘に戦果判定管理追加
			defaultNodeEventClass.EventBattleRes = gamedata.battleSettingData [0].result [0] == (int)HDDataSetDef.ENUMRESULT0.完勝 || gamedata.battleSettingData [0].result [0] == (int)HDDataSetDef.ENUMRESULT0.skip勝利 ? true : false;
		
			//戦果判定用記録格納
			gamedata.resultBattle.Add (gamedata.battleSettingData [0].battling [1]);
			// The entry is stored as a pair, battling[1] followed by the result code.
			gamedata.resultBattle.Add (gamedata.battleSettingData [0].result [0]);


			Debug.Log("["+gamedata.eventBattle + "]イベントバトル用戦果：" + defaultNodeEventClass.EventBattleRes);
			Debug.Log ("戦果チェック=" + gamedata.battleSettingData [0].result [0]);
			return gamedata.battleSettingData [0].result [0] == (int)HDDataSetDef.ENUMRESULT0.完勝 || gamedata.battleSettingData [0].result [0] == (int)HDDataSetDef.ENUMRESULT0.skip勝利 ? true : false;
		}




		//素材アイテムドロップ判定
		public List<ItemDataSet> CheckMedallionList0(){
			//クルエラ0固定
			return itemdata.FindAll(a=>a.equipType.id == (int)HDDataSetDef.ITEMID.ドロップメダル && a.rare == (int)HDDataSetDef.ITEMRARE.クルエラ);
		}




		/// <summary>
		/// 目的Medal抽選(メダルクエスト：メダルランダム補正を追加c)
		/// </summary>
		/// <returns>The medallion list.</returns>
		public List<ItemDataSet> CheckMedallionList(){
			// For each rarity with an active rate, it adds every drop medal of that rarity whose
			// medal slot in force.medals is 0 or above.
			List<ItemDataSet> ids = new List<ItemDataSet>();

			for (int i = 0; i < HDDataSetDef.ITEMRARECOUNT; i++) {
				double remRand = HDDataSetDef.REMMEDALLIONLISTRATE[i];
				if (remRand > (int)HDDataSetDef.ENUMREMMEDALRATE.倍率無効) {
					//素材メダルドロップ補正(メダルランダム補正/2＋レアリティ別レート）
					double rand = battleDivision[0].battle.CalcR003 / (int)HDDataSetDef.REMCONST.素材メダルドロップ補正 + remRand;
					// A chance at or above 判定倍率 always drops. Otherwise it is compared with
					// Random.Range on ints, which never returns the upper bound.
					if (rand >= (int)HDDataSetDef.ENUMRATE.判定倍率 ||
						rand > UnityEngine.Random.Range((int)HDDataSetDef.ENUMRATE.判定下限, (int)HDDataSetDef.ENUMRATE.判定倍率)) {
						ids.AddRange (itemdata.FindAll (a => a.equipType.id == (int)HDDataSetDef.ITEMID.ドロップメダル && a.rare == i && force.medals [int.Parse(a.id.Substring(4)) - 1] >= 0));
					}
				}
			}

			// Can hold medals from several rarities, or be empty when no roll succeeds.
			return ids;
		}

	}






}
