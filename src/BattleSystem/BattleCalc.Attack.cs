/*
 * Resolves one attack action between two divisions and turns it into encoded tag strings for
 * playback. SkillExecAttack walks the target list and runs each target through skill substitution,
 * damage calculation, an optional counterattack against the first target, lifesteal, self-destruct
 * and death handling. Along the way it writes HP, rankings and the shared running totals attack,
 * damage and score. After the loop it applies the attacker's own damage and the formation force
 * changes. It then encodes the attack tag, one defend tag per target, update tags for other units
 * when needed, and the initiative result from SetH101 through SetTagH001.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DataSet;

using UnityEngine;

namespace BattleSystem {
	public partial class BattleCalc : MonoBehaviour {

		/// <summary>
		/// Returns the shared tags field, not a new list: it is cleared at the start of every call,
		/// so a caller holding an earlier result sees it emptied and refilled. Order of entries:
		/// the attack tag, one defend tag per target in unitTo order, optional update tags,
		/// whatever SetRefreshTag adds, then two field tags. unitTo[0] is treated as the main
		/// target: counterattack, intercept and force changes are read only from it, so the list
		/// must not be empty.
		/// </summary>
		public List<string> SkillExecAttack(DivisionData divFrom, DivisionData divTo, UnitData unitFrom, List<UnitData> unitTo) {
			this.tags.Clear();
			int deathCnt = 0;
			// One flag per division slot (six), indexed by unit location; a flagged slot already
			// got fresh status in its defend tag and is skipped in the update pass at the end.
			bool[] flgUpDateTarget = new bool[6];
			// Only used for the P010 condition below, where it is compared with the target's
			// location; which constant is used depends on whether the attacking division has
			// dominions 0.
			int targetTag = divFrom.dominions == 0 ? this.Player2EnemyTarget : this.Enemy2PlayerTarget;


			// attack collects everything about the attacker across all targets, while defend gets
			// one entry per target, at the same index as unitTo.
			AttackCode attack = new AttackCode();
			List<DefendCode> defend = new List<DefendCode>();

			//反撃用変数
			List<double> cnt2Health = new List<double> { 0, 0, 0, 0, 0, 0 };
			// atkCounter and healCounter accumulate across targets; atkHealth and updHealth are
			// recomputed per target. cntHealth is only computed for the first target and keeps
			// that value for the rest of the loop.
			double atkCounter = 0,
				healCounter = 0,
				atkHealth = 0,
				cntHealth = 0,
				updHealth = 0;
			double atkEnvHealth = 0,
				cntEnvHealth = 0;
			int atkBarrier = 0,
				cntBarrier = 0;
			double destructHealth;
			// Three force deltas from BTL_ForceUp: [0] is added to divFrom.force, [1] is added to
			// divTo.force and [2] is subtracted from it, each only under the evade/J016 checks
			// after the loop.
			List<int> envHealth = new List<int> { 0, 0, 0 };

			Debug.Log("#### 攻撃行動計算 ####");
			Debug.Log("攻撃側師団：" + divFrom.unique + " 攻撃者:" + unitFrom.unique);
			Debug.Log("防御側師団：" + divTo.unique + "　防御側人数：" + unitTo.Count);

			for (int targetCount = 0; targetCount < unitTo.Count; targetCount++) {
				Debug.Log("　　防御者：" + unitTo[targetCount].unique);

				//攻撃用DataSet
				defend.Add(new DefendCode());
				// Adds the multi-attack marker with the current attackCount at most once per call:
				// the FindIndex guard stops a second copy when there are several targets.
				if (this.attackCount > 1 && attack.panelAtt.FindIndex(a => a == "I007;" + this.attackCount) == -1) {
					attack.panelAtt.Add("I007;" + this.attackCount);
				}

				//1.スキル発動による置換処理の実行
				#region スキルの置換
				//スキル[N002]こだわり武器の発動
				unitFrom.BTL_CriticalDamageUp(unitTo[targetCount]);

				//スキル[J009]パリィの発動
				if (unitFrom.skills.skills.GetSkillNameActiveCount("次元斬撃") == 0 && unitTo[targetCount].BTL_CheckParrying(unitFrom.battle.CalcI017) && unitFrom.battle.criticalDamageUP == 0) {
					// J009 is granted only when the attacker has no active 次元斬撃, the target's
					// BTL_CheckParrying succeeds, and no critical-damage boost is active.
					defend[targetCount].panelDef.Add("J009");
				}
				//スキル[J010]回避の発動・陣形防御タグの調整
				if (unitTo[targetCount].BTL_CheckEvade(divTo, unitFrom, 0)) {
					// J010 replaces J009 so that at most one of the two stays on the panel; Remove
					// does nothing when J009 was never added.
					defend[targetCount].panelDef.Add("J010");
					defend[targetCount].panelDef.Remove("J009");
				}
				//スキル[I010][I012]次元斬撃の発動
				unitTo[targetCount].BTL_CheckI010I012(unitFrom, ref attack.panelAtt);
				//異常発病系/アビリティ系のパネル付加処理を追記
				if (defend[targetCount].panelDef.FindIndex(a => a == "J010") == -1) {
					// Pre-hit ailments (mode 0) are skipped for an evaded target.
					defend[targetCount].ailment = this.SetAilmentBefore(defend[targetCount].ailment, 0, unitFrom, unitTo[targetCount], divTo, targetCount, ref attack.panelAtt, ref defend[targetCount].panelDef);
				}
				#endregion

				//2.吸収力計算処理の実行
				#region ダメージ計算
				//攻撃ダメージの計算（能力値とアイテムの計算を含む）
				atkHealth = (double)unitFrom.BTL_GetAttackDamage(divTo, unitTo[targetCount]);
				Debug.Log("攻撃ダメージ：" + atkHealth);
				//必殺付与ダメージ計算（レア度無しは必殺発動）
				atkHealth = (double)unitFrom.BTL_GetCriticalDamage(atkHealth);
				//スキル[N002]でのクリティカル増加処理
				if (unitFrom.battle.criticalDamageUP > 0) {
					defend[targetCount].panelDef.Add("V001");
					if (unitFrom.battle.CalcI011 > 0) {
						defend[targetCount].panelEnv.Add("I011");
					}
				}
				//特攻計算（属性武器ダメージアップ）
				if (defend[targetCount].panelDef.FindIndex(a => a == "J009" || a == "J010") == -1) {
					atkHealth = (double)unitFrom.BTL_GetTokkouDamage(divFrom, unitTo[targetCount], atkHealth, ref defend[targetCount].panelEnv, ref defend[targetCount].panelDef);
				}
				//全方位ダメージアップの計算
				atkHealth = (double)unitFrom.BTL_GetZenryokuDamage(atkHealth, ref attack.panelAtt);
				//2回攻撃などダメージ計算処理が入る
				atkHealth = (double)unitFrom.BTL_GetMultiAttack(atkHealth, ref attack.dmgCount, ref attack.panelAtt);
				//痛撃ダメージ計算
				if (unitTo[targetCount].battle.CalcJ025 > 0 && unitFrom.battle.CalcI018 == 0 && unitFrom.battle.CalcJ025 == 0) {
					// Percentage reduction from the target's J025, applied only when the attacker
					// has neither I018 nor J025; e.g. 200 damage with CalcJ025 25 becomes 200 - 50
					// = 150.
					atkHealth -= (atkHealth * unitTo[targetCount].battle.CalcJ025 / 100);
					defend[targetCount].panelDef.Add("J025");
				}
				//追撃加算ダメージ計算
				if (unitFrom.battle.CalcI018 > 0) {
					// Percentage increase from I018, e.g. 150 with CalcI018 20 becomes 180; the
					// I018 marker is added once even across several targets.
					atkHealth += (atkHealth * unitFrom.battle.CalcI018 / 100);
					if (attack.panelAtt.FindIndex(a => a == "I018") == -1) {
						attack.panelAtt.Add("I018");
					}
				}

				//アイテムLO文字防御計算
				atkHealth = (double)unitTo[targetCount].BTL_GetDiffBody(atkHealth, ref defend[targetCount].panelDef);
				//スキル[J026]文字による固定ダメージ防御処理
				atkHealth = (double)unitTo[targetCount].BTL_ExclusiveDefense(atkHealth, ref defend[targetCount].panelDef, ref attack.panelAtt,
					//スキル[P010]対固定型特攻の発動（条件）
					(unitTo[targetCount].skills.skills.GetSkillIdActiveCount("J026") == 0)
					&& (divFrom.battle.CalcP010 > 0)
					&& (unitTo[targetCount].location == targetTag)
					? true : false);
				//スキル[H002][H003]職スキルによる軽減計算
				atkHealth = (double)unitTo[targetCount].BTL_JobCorrect(unitFrom, atkHealth, ref attack.panelEnv);

				//反撃ダメージ計算
				if (targetCount == 0 && unitTo[0].battle.CalcH104 < 2 && unitTo[0].battle.CalcH106 == 0) {
					//反撃条件(遠隔・次元≠0)
					if ((unitFrom.skills.skills.GetSkillNameActiveCount("遠隔攻撃") == 0 || divTo.GetActiveSkills("遠隔無効") > 0) &&
					unitFrom.skills.skills.GetSkillNameActiveCount("次元斬撃") == 0) {
						// Counterattack branch: only for the first target, only when CalcH104 is
						// below 2 and CalcH106 is 0, and only when the attacker has no active 次元斬撃
						// and either has no 遠隔攻撃 or the defending division has 遠隔無効 active.
						Debug.Log("#### 反撃計算[" + unitTo[targetCount].unique + "] ####");
						cntHealth = 0;
						// Target is encoded as dominions * 10 + location, e.g. division 1, slot 3
						// gives 13; the same encoding is used for attack.target below.
						defend[targetCount].target = divFrom.dominions * 10 + unitFrom.location;
						defend[targetCount].effectA = unitTo[targetCount].unitDatas.effects[0];
						defend[targetCount].soundA = unitTo[targetCount].unitDatas.sounds[0];

						// Roles are swapped for the counter: the defender's critical boost is set
						// against the attacker, and V008 on the attack side blocks that counter,
						// mirroring J009 above.
						unitTo[targetCount].BTL_CriticalDamageUp(unitFrom);
						//反撃後見極め処理
						if (unitFrom.BTL_CheckParrying(0) && unitTo[targetCount].battle.criticalDamageUP == 0) {
							attack.panelDef.Add("V008");
						}
						// Mode 1 runs the pre-hit ailments with the defender as source and the
						// attacker as victim.
						attack.ailment = this.SetAilmentBefore(attack.ailment, 1, unitTo[targetCount], unitFrom, divFrom, targetCount, ref defend[targetCount].panelAtt, ref defend[targetCount].panelDef);

						// The counter pipeline mirrors the attack pipeline, with the attacker's
						// panels (attack.panelEnv, attack.panelDef) receiving the markers.
						cntHealth = (double)unitFrom.BTL_GetAttackDamageCounter(divFrom, unitTo[targetCount]);
						Debug.Log("反撃ダメージ：" + cntHealth);
						cntHealth = (double)unitTo[targetCount].BTL_GetCriticalDamage(cntHealth);
						if (unitTo[targetCount].battle.criticalDamageUP > 0) {
							attack.panelDef.Add("V007");
							if (unitTo[targetCount].battle.CalcI011 > 0) {
								defend[targetCount].panelAtt.Add("I011");
							}
						}
						if (attack.panelDef.FindIndex(a => a == "V008") == -1) {
							cntHealth = (double)unitTo[targetCount].BTL_GetTokkouDamageCounter(divTo, unitFrom, cntHealth, ref attack.panelEnv, ref attack.panelDef);
						}
						//スキル[H004][H005][R002][L029]職スキルによる反撃耐性低下
						cntHealth = (double)unitFrom.BTL_GetZenryokuDamage(cntHealth, ref attack.panelAtt);
						cntHealth = (double)unitFrom.BTL_GetResistDamageCounter(cntHealth, ref attack.panelDef);
						if (unitFrom.battle.CalcJ025 > 0 && unitTo[targetCount].battle.CalcI018 == 0 && unitTo[targetCount].battle.CalcJ025 == 0) {
							cntHealth -= (cntHealth * unitFrom.battle.CalcJ025 / 100);
							attack.panelDef.Add("J025");
						}
						//追撃加算ダメージ計算
						if (unitTo[targetCount].battle.CalcI018 > 0) {
							cntHealth += (cntHealth * unitTo[targetCount].battle.CalcI018 / 100);
							if (defend[targetCount].panelAtt.FindIndex(a => a == "I018") == -1) {
								defend[targetCount].panelAtt.Add("I018");
							}
						}
						//アイテムLO文字防御計算
						cntHealth = (double)unitFrom.BTL_GetDiffBody(cntHealth, ref attack.panelDef);
						//スキル[H002][H003]職スキルによる軽減計算
						cntHealth = (double)unitFrom.BTL_JobCorrect(unitTo[targetCount], cntHealth, ref defend[targetCount].panelEnv);

						//スキル[I005]竜リン族攻撃軽減
						atkEnvHealth = (double)unitTo[targetCount].BTL_RyurinProtect(unitFrom, atkHealth, cntHealth, ref defend[targetCount].panelDef);
						cntEnvHealth = (double)unitFrom.BTL_RyurinProtect(unitTo[targetCount], cntHealth, atkHealth, ref attack.panelDef);
						atkHealth = atkEnvHealth;
						cntHealth = cntEnvHealth;
					} else {
						// Without a counter, the defend tag carries -1 and the no-sound tag, so no
						// counterattack is played back.
						defend[targetCount].target = -1;						//軌跡の終わり
						defend[targetCount].effectA = -1;						//防御側の肩攻撃タグ無し
						defend[targetCount].soundA = HDDataSetDef.STRTAGNONE;	//防御側の肩攻撃音声無し
					}
				} else {
					// Same empty counter values for the second and later targets and for blocked
					// counters.
					defend[targetCount].target = -1;                        //軌跡の終わり
					defend[targetCount].effectA = -1;                       //防御側の肩攻撃タグ無し
					defend[targetCount].soundA = HDDataSetDef.STRTAGNONE;   //防御側の肩攻撃音声無し
				}

				//インターセプト系処理
				if (targetCount == 0) {
					// Intercept (cover) data and force changes come only from the first target.
					Debug.Log("庇う対象値：" + divTo.battle.targetBackUp);
					Debug.Log("庇うスキル：" + divTo.battle.changeTargetSkill);
					defend[targetCount].protection = divTo.battle.targetBackUp;
					// changeTargetSkill picks one of three panel markers: 1 gives J012, 0 gives
					// J013, 2 gives L032; other values add none.
					if (divTo.battle.changeTargetSkill == 1) {
						defend[targetCount].panelDef.Add("J012");
					}
					if (divTo.battle.changeTargetSkill == 0) {
						defend[targetCount].panelDef.Add("J013");
					}
					if (divTo.battle.changeTargetSkill == 2) {
						defend[targetCount].panelDef.Add("L032");
					}

					//スキル[J011]将器スキルによる陣形変動の読込み
					envHealth = unitFrom.BTL_ForceUp(unitTo[targetCount], divTo);
				}

				//インターセプトが発動して本体が回避した時、ダメージ値を全て0にする。
				if (defend[targetCount].panelDef.FindIndex(a => a == "J009" || a == "J010") != -1) {
					// A parried or evaded target takes no damage; this happens after the counter
					// calculation, so the counter still uses the full attack value.
					atkHealth = 0;
					defend[targetCount].panelDef.Remove("V007");
				}

				//見極め発動により回避した時、カウンターダメージを0にする。
				if (attack.panelDef.FindIndex(a => a == "V008") != -1) {
					// V008 on the attacker cancels the counter damage.
					cntHealth = 0;
					attack.panelDef.Remove("V007");
				}
				#endregion

				//3.計算値の戦況反映処理（UnitData.battle.HPへの反映）
				//※吸血の計算は、防ぐ側の防御系計算を終えてから計算。
				if (unitFrom.skills.skills.GetSkillIdActiveCount("H105") == 0 && unitFrom.battle.CalcH106 == 0 && atkHealth > 0) {
					//スキル[H001]ヤブーの攻撃吸血
					if (unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") > 0 || targetCount == 0) {
						// Attacker lifesteal applies to the first target, or to every target when
						// 複数異常 is active; it needs positive damage, no active H105 and CalcH106 of
						// 0. The total is subtracted from the counter damage after the loop.
						healCounter += (double)unitFrom.BTL_DamageHeal(unitTo[targetCount], ref attack.panelAtt);
					}
				}
				if (healCounter > 0) {
					Debug.Log(unitFrom.unique + ".吸血攻撃[回復値]（攻撃側）=" + healCounter);
				}

				//反撃者の吸血・吸収計算
				updHealth = 0;
				if (targetCount == 0) {
					// The defender drains only when it has no active H105, its CalcH106 is 0,
					// counter damage is positive and 反撃異常 is active.
					if (unitTo[0].skills.skills.GetSkillIdActiveCount("H105") == 0 && unitTo[0].battle.CalcH106 == 0 && cntHealth > 0) {
						if (unitTo[0].skills.skills.GetSkillNameActiveCount("反撃異常") > 0) {
							//スキル[H001]ヤブーの攻撃吸血
							updHealth = (double)unitTo[0].BTL_DamageHeal(unitFrom, ref defend[0].panelAtt);
						}
					}
					if (updHealth > 0) {
						Debug.Log(unitTo[targetCount].unique + ".吸血攻撃[回復値]（反撃側） =" + updHealth);
					}
				}

				//4.勝利条件・死亡などの戦況異常に繋がる条件の確認
				//異常発病系の条件
				if (atkHealth > 0) {
					//異常発病系/アビリティ系のパネル付加処理を追記
					defend[targetCount].ailment = this.SetAilmentAfter(defend[targetCount].ailment, 0, unitFrom, unitTo[targetCount], divTo, targetCount, ref attack.panelAtt, ref defend[targetCount].panelDef);
				}
				// Because cntHealth keeps the first target's value, this post-hit ailment check
				// runs for every target once a counter was dealt.
				if (cntHealth > 0) {
					//異常発病系/アビリティ系のパネル付加処理を追記
					attack.ailment = this.SetAilmentAfter(attack.ailment, 1, unitTo[targetCount], unitFrom, divFrom, targetCount, ref defend[targetCount].panelAtt, ref defend[targetCount].panelDef);
				}

				//ダメージ値の確定
				Debug.Log(atkHealth + " - cdh=" + updHealth + " = " + (atkHealth - updHealth));
				Debug.Log(unitTo[targetCount].unique + ".battle.CalcH013=" + unitTo[targetCount].battle.CalcH013);
				// e.g. 120 attack damage with a 30 drain by the first target leaves 90.
				atkHealth -= updHealth;

				//ダメージ受ける側の戦況変動の確認（表示値）
				unitFrom.SpriteAttack(atkHealth, targetCount, unitTo[targetCount], divFrom, divTo, ref attack.panelAtt);

				//スキル[J023][J024]のノックバック数値を計算し、スプライト移動数に加味する
				this.CalcJ023024();

				//自爆ダメージ追加計算
				Debug.Log("自決自爆(防)：" + unitTo[targetCount].battle.CalcI013 + "  divTo.barrier:" + divTo.barrier + " + unitTo[" + targetCount + "].HP:" + unitTo[targetCount].HP + " - atk:" + atkHealth + " = " + (divTo.barrier + unitTo[targetCount].HP - atkHealth));
				// Triggers when the hit exceeds barrier plus HP, e.g. barrier 10, HP 40, damage 60
				// gives -10; the damage is stored under the target's location.
				if ((unitTo[targetCount].battle.CalcI013 > 0) && ((float)(divTo.barrier + unitTo[targetCount].HP) - atkHealth < 0)) {
					Debug.Log("自爆スキルダメージ計算（防御側死亡時）");
					cnt2Health[unitTo[targetCount].location] = (double)unitTo[targetCount].BTL_DestructDamage(unitFrom, false);
					// Self-destruct damage is halved when the attacker has CheckAttackSkill[1] or
					// [2] or a tribe that NTCompareStr matches.
					if (unitFrom.battle.CheckAttackSkill[1] || unitFrom.battle.CheckAttackSkill[2] || unitFrom.tribe.NTCompareStr("炎", "超")) {
						cnt2Health[unitTo[targetCount].location] /= 2;
						Debug.Log(unitTo[targetCount].unique + ".自爆ダメージ[" + targetCount + "]=" + cnt2Health[unitTo[targetCount].location]);
					}
					defend[targetCount].panelAtt.Add("I013");
				}
				//攻撃側の自爆ダメージ追加計算
				if (targetCount == 0) {
					Debug.Log("自決自爆(攻)：" + unitFrom.battle.CalcI013 + "  divFrom.barrier:" + divFrom.barrier + " + unitFrom.HP:" + unitFrom.HP + " - cnt:" + cntHealth + " = " + (divFrom.barrier + unitFrom.HP - cntHealth));
					// Attacker self-destruct, checked only on the first target against the counter
					// damage; its damage goes into atkCounter, so it is added to this target and,
					// halved, to later ones.
					if (unitFrom.battle.CalcI013 > 0 && ((float)(divFrom.barrier + unitFrom.HP) - cntHealth < 0)) {
						Debug.Log("自爆スキルダメージ計算（攻撃側死亡時）");
						destructHealth = (double)unitFrom.BTL_DestructDamage(unitTo[targetCount], true);
						// Halved when the first target has 遠隔攻撃 not blocked by the attacking
						// division's 遠隔無効, has 次元斬撃, or has a tribe that NTCompareStr matches.
						if ((unitTo[targetCount].skills.skills.GetSkillNameActiveCount("遠隔攻撃") > 0 && divFrom.GetActiveSkills("遠隔無効") == 0)
							|| unitTo[targetCount].skills.skills.GetSkillNameActiveCount("次元斬撃") > 0 || unitTo[targetCount].tribe.NTCompareStr("炎", "超")) {
							atkCounter += destructHealth / 2;
						} else {
							atkCounter += destructHealth;
						}
						attack.panelAtt.Add("I013");
					}
				}

				//ダメージ値格納
				if (unitFrom.skills.skills.GetSkillNameActiveCount("軍団攻撃") > 0) {
					//ダメージが2つあるとき、ダメージを分割(2で割る。)
					atkHealth /= 2;
				}

				//軍団攻撃に伴い「回復量」設定処理を追加
				if (targetCount == 0) {
					// The first target takes full damage; later targets take half, truncated to
					// int first. E.g. atkHealth 100 with 軍団攻撃 gives 50 for the first target and
					// (int)50 / 2 = 25 for a second one with the same value.
					unitTo[targetCount].battle.BattleDamages = (int)(atkHealth + atkCounter);
				} else {
					unitTo[targetCount].battle.BattleDamages = ((int)(atkHealth + atkCounter)) / 2;
				}
				Debug.Log("【" + unitTo[targetCount].unique + "(HP:" + unitTo[targetCount].hp.now + ")】 ダメージ値(atk:" + atkHealth + ")：" + unitTo[targetCount].battle.BattleDamages);

				//ダメージ値の戦況反映（バリアのマイナスも処理）
				atkBarrier = divTo.SubHP(unitTo[targetCount].location, unitTo[targetCount].battle.BattleDamages);

				//与ダメージランキングの記録（最大値のみ）
				unitFrom.ranking.attack = unitFrom.ranking.attack < unitTo[targetCount].battle.BattleDamages ? unitTo[targetCount].battle.BattleDamages : unitFrom.ranking.attack;

				//攻撃値/被ダメージ値（攻撃側がどちらの師団かで計算値が異なる）
				if (divFrom.dominions == 0) {
					// Totals are kept from the player's view: when dominions 0 attacks, damage
					// adds to attack and score rises by damage times cost; otherwise it adds to
					// damage and score falls.
					this.attack += unitTo[targetCount].battle.BattleDamages;
					this.score += unitTo[targetCount].battle.BattleDamages * unitTo[targetCount].cost;
				} else {
					this.damage += unitTo[targetCount].battle.BattleDamages;
					this.score -= unitTo[targetCount].battle.BattleDamages * unitTo[targetCount].cost;
				}

				//死亡時演出の判定
				HDDataSetDef.ENUMTAGLIFE enumLife = HDDataSetDef.ENUMTAGLIFE.演出無し;
				// On death, J018 and its recovery run, a scream sound is chosen by tribe and
				// rankings are updated. A unit with Recoverys gets that HP back and the 再生演出
				// result instead of being counted in deathCnt.
				if (unitTo[targetCount].DEATH) {
					Debug.Log(unitTo[targetCount].unique + "死亡判定(HP:" + unitTo[targetCount].hp.now + ")");
					enumLife = HDDataSetDef.ENUMTAGLIFE.死亡演出;
					//スキル[J018]遺志スキルの発動
					unitTo[targetCount].skills.skills.BattleJ018ExecCalc(divTo, divTo, unitTo[targetCount], unitTo);
					this.RecoveryExec(divTo, unitTo[targetCount], unitTo[targetCount].battle.CalcJ018, "リカバリ", "J018");
					//スキル[I010]威圧飛雄の発動
					defend[targetCount].scream = this.SetScream(unitTo[targetCount]);
					unitFrom.ranking.kill++;
					unitTo[targetCount].ranking.death++;

					if (unitTo[targetCount].battle.Recoverys > 0) {
						//再生条件（再生訓呪持ち）
						unitTo[targetCount].hp.now += unitTo[targetCount].battle.Recoverys;
						defend[targetCount].recovery = unitTo[targetCount].battle.Recoverys;
						enumLife = HDDataSetDef.ENUMTAGLIFE.再生演出;
					} else {
						//死亡キャラ数増加
						deathCnt++;
					}
				}
				// The life tag is looked up by the enum's integer value.
				defend[targetCount].life = HDDataSetDef.STRTAGLIFE[(int)enumLife];

				// unit holds division then location; status below always follows the order battle
				// HP, max HP, POW, DEF, SPD, WIS.
				defend[targetCount].unit.Add(divTo.dominions);
				defend[targetCount].unit.Add(unitTo[targetCount].location);
				defend[targetCount].damage.Add(unitTo[targetCount].battle.BattleDamages);
				defend[targetCount].viewDamage = true;
				defend[targetCount].barrier = atkBarrier;

				//ダメージ値が0の時、防御側の攻撃表情は緩和状態へ移行する
				if (atkHealth == 0) {
					// With zero damage, V001 is taken off the panel.
					defend[targetCount].panelDef.Remove("V001");
				}
				defend[targetCount].effectD = unitFrom.unitDatas.effects[1];	//防御側の攻撃タグ
				defend[targetCount].soundD = unitFrom.unitDatas.sounds[1];	//防御側の攻撃音声

				//ステータス影響計算（被スキル→陣形→職スキル）
				this.InitAllTimingSkillExecCalc();
				unitTo[targetCount].SetBattleStatusAll(divTo, divFrom);
				defend[targetCount].status.Add(unitTo[targetCount].battle.HP);
				defend[targetCount].status.Add(unitTo[targetCount].hp.max);
				defend[targetCount].status.Add(unitTo[targetCount].POW);
				defend[targetCount].status.Add(unitTo[targetCount].DEF);
				defend[targetCount].status.Add(unitTo[targetCount].SPD);
				defend[targetCount].status.Add(unitTo[targetCount].WIS);

				//被攻撃者の戦況をアップデート禁止へ移行する。
				flgUpDateTarget[unitTo[targetCount].location] = true;
			}

			//インターセプト時陣形値変動の調整
			Debug.Log(cntHealth + " - adh=" + healCounter + " = " + (cntHealth - healCounter));
			// Attacker lifesteal over all targets reduces the counter damage, e.g. 50 counter
			// minus 20 healed leaves 30.
			cntHealth -= healCounter;
			//ダメージ計算（防御回避・防御失敗時は計算をしない。）
			if (defend[0].panelDef.FindIndex(a => a == "J010") == -1 && defend[0].panelDef.FindIndex(a => a == "J016") == -1) {
				divFrom.force += envHealth[0];
			}
			//攻撃の被回避・インターセプトが発動したとき、陣形変動を実行しない。
			if (attack.panelDef.FindIndex(a => a == "J010") == -1 && attack.panelDef.FindIndex(a => a == "J016") == -1) {
				divTo.force += envHealth[1];
				if (defend[0].panelDef.FindIndex(a => a == "J010") == -1 && defend[0].panelDef.FindIndex(a => a == "J016") == -1) {
					divTo.force -= envHealth[2];
				}
			}

			// The attacker's damage is the counter plus every defender's self-destruct damage,
			// truncated to int.
			unitFrom.battle.BattleDamages = (int)(cntHealth + cnt2Health.Sum());
			Debug.Log("【" + unitFrom.unique + "(HP:" + unitFrom.hp.now + ")】 ダメージ値(cnt:" + cntHealth + ")：" + unitFrom.battle.BattleDamages);
			cntBarrier = divFrom.SubHP(unitFrom.location, unitFrom.battle.BattleDamages);

			//被ダメージランキングの記録（最大値のみ）
			unitTo[0].ranking.strike = unitTo[0].ranking.strike < unitFrom.battle.BattleDamages ? unitFrom.battle.BattleDamages : unitTo[0].ranking.strike;
			for (int strk = 0; strk < unitTo.Count; strk++) {
				unitTo[strk].ranking.strike = unitTo[strk].ranking.strike < (int)cnt2Health[unitTo[strk].location] ? (int)cnt2Health[unitTo[strk].location] : unitTo[strk].ranking.strike;
			}

			//攻撃値/被ダメージ値（攻撃側がどちらの師団かで計算値が異なる）
			if (divTo.dominions == 0) {
				// Mirror of the per-target totals: when the defending division has dominions 0,
				// the counter damage counts as dealt by the player.
				this.attack += unitFrom.battle.BattleDamages;
				this.score += unitFrom.battle.BattleDamages * unitFrom.cost;
			} else {
				this.damage += unitFrom.battle.BattleDamages;
				this.score -= unitFrom.battle.BattleDamages * unitFrom.cost;
			}

			//死亡時演出の判定
			HDDataSetDef.ENUMTAGLIFE enumLifeFrom = HDDataSetDef.ENUMTAGLIFE.演出無し;
			// Same death handling as for targets, plus a per-side count in resultNow: [2] when the
			// attacker is on side 0, [3] otherwise.
			if (unitFrom.DEATH) {
				Debug.Log(unitFrom.unique + "死亡判定[" + unitFrom.unique + "](HP:" + unitFrom.hp.now + ")");
				enumLifeFrom = HDDataSetDef.ENUMTAGLIFE.死亡演出;
				unitFrom.skills.skills.BattleJ018ExecCalc(divFrom, divFrom, unitFrom, new List<UnitData> { unitFrom, });
				this.RecoveryExec(divFrom, unitFrom, unitFrom.battle.CalcJ018, "リカバリ", "J018");
				attack.scream = this.SetScream(unitFrom);
				unitTo[0].ranking.kill++;
				unitFrom.ranking.death++;

				if (divFrom.dominions == 0) {
					GameDatas.Instance.userData.forceData.resultNow[2]++;
				} else {
					GameDatas.Instance.userData.forceData.resultNow[3]++;
				}

				if (unitFrom.battle.Recoverys > 0) {
					//再生条件（再生訓呪持ち）
					unitFrom.hp.now += unitFrom.battle.Recoverys;
					attack.recovery = unitFrom.battle.Recoverys;
					enumLifeFrom = HDDataSetDef.ENUMTAGLIFE.再生演出;
				} else {
					//死亡キャラ数増加
					deathCnt++;
				}
			}
			attack.life = HDDataSetDef.STRTAGLIFE[(int)enumLifeFrom];
			// Read after any recovery, so a revived attacker is not recorded as dead.
			unitFrom.battle.Death = unitFrom.DEATH;

			Debug.Log("師団勢力：" + divFrom.dominions + " 師団内位置：" + unitFrom.location);
			attack.unit.Add(divFrom.dominions);
			attack.unit.Add(unitFrom.location);
			//ダメージ値が0の時、防御側の攻撃表情は緩和状態へ移行する
			if (cntHealth == 0) {
				attack.panelDef.Remove("V007");
			}
			// In the no-counter cases (H104 above 1, H106 set, unblocked ranged attack or 次元斬撃
			// with no self-destruct damage) the damage number is hidden when there is nothing to
			// show. In every other case the damage is shown even when it is zero.
			if (unitTo[0].battle.CalcH104 > 1 || unitTo[0].battle.CalcH106 > 0 ||
				(unitFrom.skills.skills.GetSkillNameActiveCount("遠隔攻撃") > 0 && divTo.GetActiveSkills("遠隔無効") == 0 && cnt2Health.Sum() == 0) ||
				(unitFrom.skills.skills.GetSkillNameActiveCount("次元斬撃") > 0 && cnt2Health.Sum() == 0)
				) {
				//反撃不可はダメージ値の動作を反撃ダメージ値を見ながら決定する
				if (cntHealth == 0) {
					attack.viewDamage = false;
				} else {
					attack.damage.Add(unitFrom.battle.BattleDamages);
					attack.viewDamage = true;
				}
			} else {
				attack.damage.Add(unitFrom.battle.BattleDamages);
				attack.viewDamage = true;
			}
			attack.barrier = cntBarrier;

			// Attack skill flags map to panel markers; [5] adds both I001 and I002.
			if (unitFrom.battle.CheckAttackSkill[3]) { attack.panelAtt.Add("I001"); }
			if (unitFrom.battle.CheckAttackSkill[4]) { attack.panelAtt.Add("I002"); }
			if (unitFrom.battle.CheckAttackSkill[5]) {
				attack.panelAtt.Add("I001");
				attack.panelAtt.Add("I002");
			}
			if (unitFrom.battle.CheckAttackSkill[6]) { attack.panelAtt.Add("I004"); }
			if (unitFrom.battle.CheckAttackSkill[7]) { attack.panelAtt.Add("I019"); }
			if (unitFrom.battle.CheckAttackSkill[0]) { attack.panelAtt.Add("I005"); }
			if (unitFrom.battle.CheckAttackSkill[1]) { attack.panelAtt.Add("I006"); }
			// Runs after the [1] check so that the I006 it adds is removed again and replaced by
			// I010.
			if (unitFrom.battle.CheckAttackSkill[2]) {
				attack.panelAtt.Add("I010");
				attack.panelAtt.Remove("I006");
			}

			attack.effectA = unitFrom.unitDatas.effects[0];	//攻撃側の攻撃タグ
			attack.soundA = unitFrom.unitDatas.sounds[0];	//攻撃側の攻撃音声

			//ステータス影響計算（被スキル→陣形→職スキル）
			this.InitAllTimingSkillExecCalc();
			unitFrom.SetBattleStatusAll(divFrom, divTo);
			attack.status.Add(unitFrom.battle.HP);
			attack.status.Add(unitFrom.hp.max);
			attack.status.Add(unitFrom.POW);
			attack.status.Add(unitFrom.DEF);
			attack.status.Add(unitFrom.SPD);
			attack.status.Add(unitFrom.WIS);

			Debug.Log("攻撃ターゲットタグ指定-目標数：" + unitTo.Count);

			//ターゲットタグ指定
			for (int count = 0; count < unitTo.Count; count++) {
				// One target per defender, using the dominions * 10 + location encoding.
				attack.target.Add(divTo.dominions * 10 + unitTo[count].location);
			}
			attack.effectD = unitTo[0].unitDatas.effects[1];	//防御側の攻撃表情タグ
			attack.soundD = unitTo[0].unitDatas.sounds[1];	//防御側の攻撃音声

			// script holds the attacker's unique value followed by the line picked by
			// SetAttackScript.
			attack.script.Add(unitFrom.unique);
			attack.script.Add(this.SetAttackScript(unitFrom));
			attack.friendly = unitFrom.battle.friendly;
			// friendly is copied into this attack tag and then reset, so it applies to one attack
			// only.
			unitFrom.battle.friendly = false;

			tags.Add(attack.Encode());
			for (int tagLog = 0; tagLog < unitTo.Count; tagLog++) {
				tags.Add(defend[tagLog].Encode());
			}

			// Update tags are sent only when a unit died without recovery or H104 is set. The flag
			// is cleared, and initiative is recomputed first so later tags see it.
			if (deathCnt > 0 || H104) {
				H104 = false;
				this.SetH101();
				//戦況アップデート処理
				for (int unitL4Tag = 0; unitL4Tag < 6; unitL4Tag++) {
					//防御側戦況
					if (flgUpDateTarget[unitL4Tag] == false && divTo.unit[unitL4Tag] != null) {
						UpdateCode defUpdate = new UpdateCode();
						defUpdate.powered = divTo.dominions;
						defUpdate.unit = divTo.unit[unitL4Tag].location;
						//ステータス影響計算（被スキル→陣形→職スキル）
						this.InitAllTimingSkillExecCalc();
						divTo.unit[unitL4Tag].SetBattleStatusAll(divTo, divFrom);
						defUpdate.status.Add(divTo.unit[unitL4Tag].HP);
						defUpdate.status.Add(divTo.unit[unitL4Tag].hp.max);
						defUpdate.status.Add(divTo.unit[unitL4Tag].POW);
						defUpdate.status.Add(divTo.unit[unitL4Tag].DEF);
						defUpdate.status.Add(divTo.unit[unitL4Tag].SPD);
						defUpdate.status.Add(divTo.unit[unitL4Tag].WIS);
						defUpdate.ailment = divTo.unit[unitL4Tag].skills.skills.GetAilment();
						tags.Add(defUpdate.Encode());
					}
					//攻撃側戦況
					if (divFrom.unit[unitL4Tag] != null && unitL4Tag != unitFrom.location) {
						UpdateCode attUp = new UpdateCode();
						attUp.powered = divFrom.dominions;
						attUp.unit = divFrom.unit[unitL4Tag].location;
						//ステータス影響計算（被スキル→陣形→職スキル）
						this.InitAllTimingSkillExecCalc();
						divFrom.unit[unitL4Tag].SetBattleStatusAll(divFrom, divTo);
						attUp.status.Add(divFrom.unit[unitL4Tag].HP);
						attUp.status.Add(divFrom.unit[unitL4Tag].hp.max);
						attUp.status.Add(divFrom.unit[unitL4Tag].POW);
						attUp.status.Add(divFrom.unit[unitL4Tag].DEF);
						attUp.status.Add(divFrom.unit[unitL4Tag].SPD);
						attUp.status.Add(divFrom.unit[unitL4Tag].WIS);
						attUp.ailment = divFrom.unit[unitL4Tag].skills.skills.GetAilment();
						tags.Add(attUp.Encode());
					}
				}
			}

			//戦況更新
			this.SetRefreshTag();
			//H101内容のタグ書き込み
			this.SetTagH001();

			return this.tags;
		}

		/// <summary>
		/// 攻撃者の台詞を設定
		/// </summary>
		/// <returns>攻撃者台詞</returns>
		/// <param name="unitFrom"></param>
		private string SetAttackScript(UnitData unitFrom) {
			string script = unitFrom.attack[0];
			if (unitFrom.battle.criticalDamageUP > 0) {
				script = unitFrom.attack[1];
			}
			if ((unitFrom.DEATH) || (!unitFrom.DEATH && unitFrom.battle.Recoverys > 0)) {
				script = unitFrom.attack[2];
			}
			return script;
		}

		/// <summary>
		/// Returns the value last set by SetH101.
		/// </summary>
		public int GetPowerH101() {
			return this.powerH101;
		}
		public int GetTargetH101() {
			return this.targetH101;
		}

		/// <summary>
		/// 嘘システムのタグ追記
		/// </summary>
		private void SetTagH001() {
			// Always adds exactly two field tags, one per slot index 0 and 1. The slot equal to
			// targetH101 carries powerH101. Another slot carries fool 0, with powered equal to its
			// own index when targetH101 is -1 and to the other side otherwise. E.g. targetH101 1
			// gives side 0 with fool 0 and side 1 with powerH101.
			List<FieldCode> foolTag = new List<FieldCode> { new FieldCode(), new FieldCode() };
			for (int foolIndex = 0; foolIndex < 2; foolIndex++) {
				Debug.Log("++++ 嘘システム[" + foolIndex + "]H101:" + targetH101 + " ++++");
				if (foolIndex == targetH101) {
					Debug.Log("　　　嘘表示[" + targetH101 + "]");
					foolTag[foolIndex].powered = targetH101;
					foolTag[foolIndex].fool = powerH101;
					this.tags.Add(foolTag[foolIndex].Encode());
				} else {
					Debug.Log("　　　嘘消去");
					if (targetH101 == -1) {
						foolTag[foolIndex].powered = foolIndex;
					} else {
						foolTag[foolIndex].powered = targetH101 == 0 ? 1 : 0;
					}
					foolTag[foolIndex].fool = 0;
					this.tags.Add(foolTag[foolIndex].Encode());
				}
			}
		}

		/// <summary>
		/// 最先攻撃師団を計算し師団タグデータへ反映する
		/// </summary>
		public void SetH101() {
			// Compares only divisions 0 and 1, so battleDivision needs at least two entries.
			List<int> up = HDDataSetDef.SetInitialize(battleDivision.Count, 0);
			DivisionData advance = null;
			flgJ020 = false;

			//初期値大の師団を判定（イニシアチブ値は残っていないとする）
			for (int count = 0; count < battleDivision.Count; count++) {
				//イニシアチブ値が残っている師団が無い状態へ初期化
				battleDivision[count].SetExecActiveAll();

				// Any division reporting J020 skips the initiative comparison; targetH101 and
				// powerH101 then keep their previous values.
				if (battleDivision[count].CheckJ020()) {
					flgJ020 = true;
				}
			}
			//訓呪先制防御スキルでは、イニシアチブ値の増減を処理しないので、このブロックを飛ばす。
			if (!flgJ020) {
				for (int count = 0; count < battleDivision.Count; count++) {
					up[count] = battleDivision[count].GetH001();
				}

				// The division with the lower GetH001 value is locked by the difference, e.g.
				// values 7 and 3 lock division 1 with powerH101 4. Equal values clear targetH101
				// to -1 and powerH101 to 0.
				if (up[0] > up[1]) {
					advance = battleDivision[1];
					targetH101 = 1;
					powerH101 = up[0] - up[1];
				} else if (up[0] < up[1]) {
					advance = battleDivision[0];
					targetH101 = 0;
					powerH101 = up[1] - up[0];
				}
				if (advance != null) {
					advance.LockExecActiveBase(this.powerH101);
				} else {
					this.targetH101 = -1;
					this.powerH101 = 0;
				}
			}
		}

		/// <summary>
		/// Sets the scream.死亡時演出
		/// </summary>
		/// <returns>The scream.</returns>
		/// <param name="ud">Ud.</param>
		private string SetScream(UnitData ud) {
			// Checks run in order and a later match overwrites an earlier one, so 女 wins over 男,
			// which wins over 器, and so on; with no match the result is an empty string.
			string screamEffect = string.Empty;
			if (ud.tribe.IndexOf("蟲") != -1) {
				screamEffect = "se/SE1001_scream06";
			}
			if (ud.tribe.IndexOf("竜") != -1) {
				screamEffect = "se/SE1001_scream05";
			}
			if (ud.tribe.IndexOf("獣") != -1) {
				screamEffect = "se/SE1001_scream04";
			}
			if (ud.tribe.IndexOf("器") != -1) {
				screamEffect = "se/SE1001_scream03";
			}
			if (ud.tribe.IndexOf("男") != -1) {
				screamEffect = "se/SE1001_scream02";
			}
			if (ud.tribe.IndexOf("女") != -1) {
				screamEffect = "se/SE1001_scream01";
			}
			Debug.Log("SetScream.悲鳴ファイル＝" + screamEffect);
			return screamEffect;
		}

		/// <summary>
		/// バトル時間帯を何段目に拘束しているかを保存して戦闘終了後に発動するスキル
		/// </summary>
		public class BattleCountPassiveList {
			public List<int> count;
			public BattleCountPassiveList() {
			}
			public int GetCount(int idx) {
				int count = -1;
				// Returns -1 unless the COUNTPASSIVE bit is set; otherwise returns the bits under
				// COUNTPASSIVEAREA. The constructor leaves count unassigned, so it must be set
				// before this is called.
				if ((this.count[idx] & HDDataSetDef.COUNTPASSIVE) > 0) {
					count = this.count[idx] & HDDataSetDef.COUNTPASSIVEAREA;
				}
				return count;
			}
		}

		public class UnitBackUp {
			public List<UnitData> unit;
			public UnitBackUp() {
				// One slot per division position, six in all, matching the six slots used
				// elsewhere.
				unit = HDDataSetDef.SetInitialize<DataSet.UnitData>(6);
			}
		}

		/// <summary>
		/// 先制と後攻判定を決定するための数値データ
		/// </summary>
		private class InitiativeData {
			public int side;
			public int index;
			public UnitData unit;
			public int value;
			public InitiativeData(int divIndex, int unitIndex, UnitData ud, int initiativeValue) {
				this.side = divIndex;
				this.index = unitIndex;
				this.unit = ud;
				this.value = initiativeValue;
			}
			/// <summary>
			/// Copies the four fields of another entry.
			/// </summary>
			public InitiativeData(InitiativeData dat) {
				this.side = dat.side;
				this.index = dat.index;
				this.unit = dat.unit;
				this.value = dat.value;
			}
		}

		/// <summary>
		/// バトルコマンド
		/// </summary>
		public class BattleCommand {
			public UnitData atack;
			public List<UnitData> defence;
			public List<int> targetIndex;

			public BattleCommand() {
			}
		}

		private class SplitTag {
			public string[] elements;

			public SplitTag() {
			}
		}

		private class LocalTag {
			public List<string> tags = new List<string>();

			public LocalTag() {
			}
			/// <summary>
			/// Adds the tag.
			/// </summary>
			/// <param name="t">T.</param>
			public void Add(List<string> t) {
				// Moves the entries: they are appended here and the caller's list is cleared.
				tags.AddRange(t);
				t.Clear();
			}
		}
	}
}
