/*
 * Applies status ailments, plus several area damage and recovery effects, inside the partial
 * BattleCalc component. TacticsAilment gives tactics-skill ailments or a cure to units chosen by
 * SetSelectTarget. SkillExec20A, 20B and 20C add to or subtract from each unit's BattleDamages
 * total; they do not change HP directly. SetAilmentBefore and SetAilmentAfter fill a flag list of
 * at least twelve entries: first with the ailments the target already has, then with new ones they
 * apply, and they record panel ids in shared lists. The Before path decides each ailment through
 * CheckAilment, which either grants it outright or rolls against a resistance score scaled by
 * GetAilmentDivine.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DataSet;

namespace BattleSystem{
	public partial class BattleCalc : MonoBehaviour{

		/// <summary>
		/// Returns "Cure" only from the "治療付与" branch and "Ailment" from every other branch, even
		/// when no unit was affected. Units whose tribe matches any entry of tribes are skipped.
		/// </summary>
		public string TacticsAilment(DivisionData divFrom, UnitData unitFrom, string id, string name, int power, string target, int index, SkillConfig.SkillBase.SkillTiming timing, params string[] tribes){
			Debug.Log("戦術スキル：状態異常付与[" + name + "]");
			DivisionData divTo;
			List<UnitData> unitTo;
			// The target side is the division opposite the caster: dominions 0 picks
			// battleDivision[1], anything else picks battleDivision[0].
			divFrom.SetSelectTarget(divFrom.dominions == 0 ? battleDivision[1]: battleDivision[0], target, divFrom.GetDivsIndex(index), (divFrom.dominions == 0)? Player2EnemyTarget : Enemy2PlayerTarget, out divTo, out unitTo, timing);
			// The mapped name, not the raw one, selects the branch and is the key into
			// TAGAILMENTNAME, so an unmapped name that is missing there throws.
			name = GetTacticsAilmentName(name);
			string ret = "Ailment";
			Debug.Log("\u3000=>付与異常：" + name);
			if(name=="魅了攻撃"){
				foreach(UnitData tUnitTo in unitTo){
					// A unit is skipped when its CalcG006 is nonzero, when it has an active "勇猛果敢"
					// skill, or when its tribe is excluded.
					if(tUnitTo.battle.CalcG006 == 0 && tUnitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && tUnitTo.tribe.NTCompareStr(tribes) == false){
						// Only a "男"/"女" pairing between caster and target gets the mapped ailment
						// at full power. Any other pairing, including a caster with neither tribe,
						// gets "H104" with a value of 1.
						if((unitFrom.tribe.NTCompareStr("男") && tUnitTo.tribe.NTCompareStr("女")) || (unitFrom.tribe.NTCompareStr("女") && tUnitTo.tribe.NTCompareStr("男"))){
							tUnitTo.skills.AddSkillsId(HDDataSetDef.TAGAILMENTNAME[name], power, unitFrom.location, divFrom.dominions, SkillConfig.SkillBase.MAXCOUNT);
							tUnitTo.battle.Ailment = true;
						}else{
							tUnitTo.skills.AddSkillsId("H104", 1);
							tUnitTo.battle.Ailment = true;
						}
					}
				}
			}else if(name=="封印攻撃"){
				foreach(UnitData tUnitTo in unitTo){
					if(tUnitTo.battle.CalcG006 == 0 && tUnitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && tUnitTo.tribe.NTCompareStr(tribes) == false){
						tUnitTo.skills.AddSkillsId(HDDataSetDef.TAGAILMENTNAME[name], power, unitFrom.location, divFrom.dominions, SkillConfig.SkillBase.MAXCOUNT);
						tUnitTo.battle.Ailment = true;
					}
				}
			}else if(name == "治療付与"){
				// The cure branch ignores the unitTo list: it tags the caster with "G005" and
				// clears ailments across the whole target division.
				unitFrom.skills.AddSkillsId("G005", power, unitFrom.location, divFrom.dominions, 0);
				// Each entry of del is matched to a unit slot by index, and CheckUnit skips empty
				// slots so unit[i] is only read where a unit exists.
				List<bool> del = divTo.DelAilment2All();
				for(int i=0;i<del.Count;i++){
					if(divTo.CheckUnit(i)){
						divTo.unit[i].battle.cure = del[i];
					}
				}
				divTo.battle.cure = 1;
				ret = "Cure";
			}else{
				foreach(UnitData tUnitTo in unitTo){
					// Only this generic branch skips dead units; the charm and seal branches do
					// not check DEATH.
					if(tUnitTo.DEATH == true){
						continue;
					}else{
						Debug.Log(tUnitTo.unique + "への" + name + "：[絶対治療：" + divTo.battle.CalcG001 + "]" +
								  "(種族：" + string.Join(",",tribes.ToArray()) + ") ");
						int antiAilment = GetAntiAilment(name, divTo.battle);
						Debug.Log("治癒＝"+antiAilment);
						// On top of the unit's own CalcG006 and tribe checks, the division's
						// CalcG005 and the matching anti-ailment value from GetAntiAilment must
						// both be zero.
						if(tUnitTo.battle.CalcG006 == 0 && divTo.battle.CalcG005 == 0 && antiAilment == 0 && tUnitTo.tribe.NTCompareStr(tribes) == false){
							tUnitTo.skills.AddSkillsId(HDDataSetDef.TAGAILMENTNAME[name], power, unitFrom.location, divFrom.dominions, SkillConfig.SkillBase.MAXCOUNT);
							tUnitTo.battle.Ailment = true;
						}
					}
				}
			}
			return ret;
		}
		//全体ダメージ
		public void SkillExec20A(DivisionData divTo, DivisionData divFrom, UnitData unitFrom, SkillConfig.SkillBase.SkillTiming timing, string id, int staA, int hp, bool invalid, int skill){
			List<UnitData> unitTo;
			DivisionData divTop;
			// The loop below hits every living unit in divTo. This selection only supplies
			// unitTo[0], which takes the damage2 share.
			divTo.SetSelectTarget(divFrom, HDDataSetDef.STREFFECTTARGET[0], -1, divTo.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divTop, out unitTo, timing);
			for(int i = 0;i < divTo.divs.Length;i++){
				if(divTo.CheckAlive(i)){
					int targetStat=0;
					// "T001" and "T002" are checked against DEF; every other id, including "T005",
					// is checked against WIS.
					if(id == "T001" || id == "T002"){//物理ダメージの場合
						targetStat = divTo.unit[i].DEF;
					}else{//魔法ダメージの場合
						targetStat = divTo.unit[i].WIS;
					}
					// Example: staA 80 against a stat of 40 gives 100 + 20 = 120, which is then
					// clamped to the MINSTARTCOEFF to MAXSTARTCOEFF range.
					int startCoefficent = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, (int)(100d + (staA-targetStat) / 2d)));
					// Example: hp 1000, skill 50 and a coefficient of 120 give 1000 × 50 × 0.01 ×
					// 120 / 100 = 600.
					double damage = hp * skill * 0.01 * startCoefficent / 100d;
					double damage2 = 0;
					if(invalid == false){
						if(id == "T005"){
							// damage2 and the CalcE004 addition use the damage before reduction,
							// so the reductions below do not lower them.
							damage2 =  damage * (divTo.unit[i].battle.CalcE003_2 / 100d);//死属性
							divTo.battle.CalcE004 += (int)(damage * (divTo.unit[i].battle.CalcE004_2 / 100d));		// HPに還元
						}
						// During the opening timing only CalcE005_2 reduces damage. Otherwise the
						// three percentages multiply, so 20, 0 and 50 leave 0.8 × 1 × 0.5 = 40%.
						if(timing == SkillConfig.SkillBase.SkillTiming.開幕){
							damage *= 1.0 - divTo.unit[i].battle.CalcE005_2 / 100d;	// 初撃ダメージ減算
						}else{
							damage *= (1.0 - divTo.unit[i].battle.CalcE001_2 / 100d) *
									  (1.0 - divTo.unit[i].battle.CalcE003_2 / 100d) *
									  (1.0 - divTo.unit[i].battle.CalcE004_2 / 100d);	// 各系統ダメージ減算
						}
					}else{
						// When invalid is true, no reductions apply and the only change is halving
						// if the division has "解毒治療" active.
						if(divTo.GetActiveSkills("解毒治療") > 0){
							damage /= 2d;
						}
					}
					divTo.unit[i].battle.BattleDamages += (int)damage;
					// unitTo must hold at least one unit. That unit gets damage2 once for each
					// living unit hit, and damage2 is zero unless id is "T005" and invalid is
					// false.
					unitTo[0].battle.BattleDamages += (int)damage2;
				}
			}
		}

		//円形１ダメージ
		public void SkillExec20B(DivisionData divTo, DivisionData divFrom, UnitData unitFrom, SkillConfig.SkillBase.SkillTiming timing, string id, int staA, int hp, bool invalid, int skill){
			DivisionData divFromTop;
			List<UnitData> unitFromList;
			// The first selection gives the unit that takes the main damage; the second gives the
			// unit that takes damage2.
			divFrom.SetSelectTarget(divTo, HDDataSetDef.STREFFECTTARGET[0], -1, divFrom.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divFromTop, out unitFromList, timing);
			DivisionData divToTop;
			List<UnitData> unitToList;
			divTo.SetSelectTarget(divFrom, HDDataSetDef.STREFFECTTARGET[0], -1, divTo.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divToTop, out unitToList, timing);
			// When the first selection is empty, nothing is applied. unitToList is not checked and
			// must be non-empty.
			if (unitFromList.Count > 0)
			{
				int startCoefficent = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, 100 + (staA - unitFromList[0].WIS) / 2));
				// Unlike SkillExec20A this uses integer math, so each step truncates: hp 1000,
				// skill 55 and coefficient 110 give 550 × 110 / 100 = 605.
				int damage = hp * skill / 100 * startCoefficent / 100;
				int damage2 = 0;
				if (invalid == false){
					damage2 = (int)(damage * (unitFromList[0].battle.CalcE003_2 / 100d));//死属性
					divTo.battle.CalcE004 += (int) (damage * (unitFromList[0].battle.CalcE004_2 / 100d));		// HPに還元
					damage = (int)(damage * (1.0 - unitFromList[0].battle.CalcE001_2 / 100d) * 
				              (1.0 - unitFromList[0].battle.CalcE003_2 / 100d) *
						      (1.0 - unitFromList[0].battle.CalcE004_2 / 100d));	// 各系統ダメージ減算
				}else{
					if(divTo.GetActiveSkills("解毒治療") > 0){
						damage /= 2;
					}
				}
				unitFromList[0].battle.BattleDamages += damage;
				// damage2 comes from the damage before reduction, as in SkillExec20A, but here it
				// applies whatever the id.
				unitToList[0].battle.BattleDamages += damage2;
			}
		}

		//回復（回復不能時は無効）
		public void SkillExec20C(UnitData to, DivisionData divFrom, UnitData unitFrom, SkillConfig.SkillBase.SkillTiming timing, string id, int staA, int hp, bool invalid, int skill){
			// Here staA is added whole rather than halved, with no target stat. staA 20 gives a
			// coefficient of 120 before clamping to the recovery range.
			int startCoefficent = Math.Min(HDDataSetDef.MAXRECOVERYCOEFF, Math.Max(HDDataSetDef.MINRECOVERYCOEFF, 100 + staA));
			double damage = hp * skill * 0.01 * startCoefficent / 100d;
			List<int> ailments = to.skills.skills.GetAilment();
			// GetAilment must return at least four entries. A value of 1 at index 3 blocks healing
			// entirely.
			if (ailments[3] != 1)
			{//回復不能以外の場合、回復
				// Healing is stored as negative damage in the same BattleDamages total.
				to.battle.BattleDamages -= (int)damage;
			}
		}

		/// <summary>
		/// type 0 is the attacker after damage and any other value is the counter side. i is the
		/// hit index within an area attack. Panel ids are added only when missing, so repeated
		/// calls do not duplicate them.
		/// </summary>
		private List<int> SetAilmentAfter(List<int> ret, int type, UnitData unitFrom, UnitData unitTo, DivisionData divTo, int i, ref List<string> panelAtt, ref List<string> panelDef){
			Debug.Log((type == 0 ? "+++ダメージ後<color=red>攻撃側</color>異常判定+++" : "+++ダメージ前<color=green>反撃側</color>異常判定+++"));
			Debug.Log("\u3000\u3000範囲回数:" + i + " /\u3000" + unitTo.unique + ".異常耐性" + unitTo.battle.CalcG006);

			// H102 is skipped, so ids H101 and H103 to H113 map to flags 0 to 11 in order.
			if(unitTo.skills.skills.GetSkillIdActiveCount("H101")>0)ret[0] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H103")>0)ret[1] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H104")>0)ret[2] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H105")>0)ret[3] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H106")>0)ret[4] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H107")>0)ret[5] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H108")>0)ret[6] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H109")>0)ret[7] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H110")>0)ret[8] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H111")>0)ret[9] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H112")>0)ret[10] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H113")>0)ret[11] = 1;

			if(type == 0){
				Debug.Log(unitFrom.unique + ".複数異常" + unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") + " .CalcH014=" + unitFrom.battle.CalcH014);
				// For the attacker, a target with CalcG006 blocks new ailments. So does any hit
				// after the first (i > 0), unless CalcH014 is nonzero.
				if((unitTo.battle.CalcG006 > 0) || (i > 0 && unitFrom.battle.CalcH014 == 0)) return ret;
				if(unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") > 0){
					if(panelAtt.FindIndex(a => a == "H014") == -1)panelAtt.Add("H014");
				}
			}else{
				// The counter side applies only on the first hit, only against a target without
				// CalcG006, and only if the caster has "反撃異常" active.
				if(i > 0 || unitTo.battle.CalcG006 > 0 || unitFrom.skills.skills.GetSkillNameActiveCount("反撃異常") == 0) return ret;
				if(unitFrom.skills.skills.GetSkillNameActiveCount("反撃異常") > 0){
					if(panelDef.FindIndex(a => a == "H015") == -1)panelDef.Add("H015");
				}
			}
			Debug.Log(unitFrom.unique + ".魅了攻撃=" + unitFrom.battle.CalcH006);
			// Charm needs CalcH006 above zero and a target that lacks both "思考停止" and "勇猛果敢" and
			// whose tribe is neither "炎" nor "超". Charm and seal ids go to panelAtt even when type
			// is the counter side.
			if(unitFrom.battle.CalcH006 > 0 && unitTo.skills.skills.GetSkillNameActiveCount("思考停止") == 0 && unitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && unitTo.tribe.NTCompareStr("炎", "超") == false){//魅了攻撃 
				if((unitFrom.tribe.NTCompareStr("男") && unitTo.tribe.NTCompareStr("女")) || (unitFrom.tribe.NTCompareStr("女") && unitTo.tribe.NTCompareStr("男"))){
					unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[4], unitFrom.battle.CalcH006);
					if(panelAtt.FindIndex(a => a == "H006") == -1)panelAtt.Add("H006");
					ret[4] = 1;
				}else{
					// A pairing that is not opposite-sex falls back to STRTAGAILMENT[2] with value
					// 1, which sets flag 2 instead of flag 4.
					unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[2], 1);
					if(panelAtt.FindIndex(a => a == "H004") == -1)panelAtt.Add("H004");
					ret[2] = 1;
				}
			}
			// Seal does not test CalcG006 itself; the early returns above already guarantee it is
			// zero here.
			if(unitFrom.battle.CalcH007 > 0 && unitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && unitTo.tribe.NTCompareStr("超")==false){//封印攻撃
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[5]);
				if(panelAtt.FindIndex(a => a == "H007") == -1)panelAtt.Add("H007");
				ret[5] = 1;
			}
			return ret;
		}
		/// <summary>
		/// Mirrors SetAilmentAfter but does not return early on CalcG006; CheckAilment handles that
		/// for each ailment.
		/// </summary>
		private List<int> SetAilmentBefore(List<int> ret, int type, UnitData unitFrom, UnitData unitTo, DivisionData divTo, int i, ref List<string> panelAtt, ref List<string> panelDef){
			Debug.Log((type == 0 ? "+++ダメージ前<color=red>攻撃側</color>異常判定+++" : "+++ダメージ前<color=green>反撃側</color>異常判定+++"));
			Debug.Log("\u3000\u3000範囲回数:" + i + " /\u3000" + unitTo.unique + ".異常耐性"+ unitTo.battle.CalcG006 + " 絶対治療：" + divTo.GetActiveSkills("絶対治療"));
			if(unitTo.skills.skills.GetSkillIdActiveCount("H101")>0)ret[0] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H103")>0)ret[1] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H104")>0)ret[2] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H105")>0)ret[3] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H106")>0)ret[4] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H107")>0)ret[5] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H108")>0)ret[6] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H109")>0)ret[7] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H110")>0)ret[8] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H111")>0)ret[9] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H112")>0)ret[10] = 1;
			if(unitTo.skills.skills.GetSkillIdActiveCount("H113")>0)ret[11] = 1;

			if(type == 0){
				// Extra hits are allowed when the caster has "複数異常" active, whereas the After path
				// tests CalcH014 instead.
				if(i>0 && unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") == 0) return ret;
				if(unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") > 0){//複数異常
					if(panelAtt.FindIndex(a => a == "H014") == -1)panelAtt.Add("H014");
				}
			}else{//反撃側発動
				if(i>0 || unitFrom.skills.skills.GetSkillNameActiveCount("反撃異常") == 0) return ret;
				if(unitFrom.skills.skills.GetSkillNameActiveCount("反撃異常") > 0){//反撃異常
					if(panelDef.FindIndex(a => a == "H015") == -1)panelDef.Add("H015");
				}
			}

			// Each call passes the caster's power for that ailment, the division's guard value and
			// the tribes that are immune. For example, CalcG004 guards the last five checks
			// together.
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH003, divTo.battle.CalcG001, "死", "毒", "超")){//即死
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[1], unitFrom.battle.CalcH003);
				if(panelAtt.FindIndex(a => a == "H003") == -1)panelAtt.Add("H003");
				ret[1] = 1;
			}

			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH004, divTo.battle.CalcG003, "雷", "超")){//麻痺
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[2], unitFrom.battle.CalcH004);
				if(panelAtt.FindIndex(a => a == "H004") == -1)panelAtt.Add("H004");
				ret[2] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH005, divTo.battle.CalcG002, "神", "超")){//暗闇
				// This ailment and the one at index 6 are added without a power value, unlike the
				// others.
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[3]);
				if(panelAtt.FindIndex(a => a == "H005") == -1)panelAtt.Add("H005");
				ret[3] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH008, divTo.battle.CalcG004, "超")){
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[6]);
				if(panelAtt.FindIndex(a => a == "H008") == -1)panelAtt.Add("H008");
				ret[6] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH009, divTo.battle.CalcG004, "超")){//毒
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[7], unitFrom.battle.CalcH009);
				if(panelAtt.FindIndex(a => a == "H009") == -1)panelAtt.Add("H009");
				ret[7] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH010, divTo.battle.CalcG004, "超")){
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[8], unitFrom.battle.CalcH010);
				if(panelAtt.FindIndex(a => a == "H010") == -1)panelAtt.Add("H010");
				ret[8] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH011, divTo.battle.CalcG004, "超")){//骨折
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[9], unitFrom.battle.CalcH011);
				if(panelAtt.FindIndex(a => a == "H011") == -1)panelAtt.Add("H011");
				ret[9] = 1;
			}
			if(CheckAilment(unitFrom, unitTo, divTo, unitFrom.battle.CalcH012, divTo.battle.CalcG004, "超")){//脱水
				unitTo.skills.AddSkillsId(HDDataSetDef.STRTAGAILMENT[10], unitFrom.battle.CalcH012);
				if(panelAtt.FindIndex(a => a == "H012") == -1)panelAtt.Add("H012");
				ret[10] = 1;
			}
			return ret;
		}
		/// <summary>
		/// The result is not a product. Each match overwrites it, so the last matching pair wins:
		/// from [0] and to [1, 0] sets 2 and then 0.5, giving 0.5. Values outside 0 to 5 leave it
		/// at 1.
		/// </summary>
		private float GetAilmentDivine(List<int> from, List<int> to){
			float ret = 1f;
			foreach(int i in from){
				if(i == HDDataSetDef.NONDIVINE)continue;
				
				switch(i){
				   	case 0://火
						foreach(int j in to){
							if(j == 0) ret = 0.5f;
							if(j == 1) ret = 2f;
						}
						break;
					case 1://水
						foreach(int j in to){
							if(j == 1) ret = 0.5f;
							if(j == 0) ret = 2f;
						}
						break;
					case 2://風
						foreach(int j in to){
							if(j == 2) ret = 0.5f;
							if(j == 3) ret = 2f;
						}
						break;
					case 3://地
						foreach(int j in to){
							if(j == 3) ret = 0.5f;
							if(j == 2) ret = 2f;
						}
						break;
					case 4://明
						foreach(int j in to){
							if(j == 4) ret = 0.5f;
							if(j == 5) ret = 2f;
						}
						break;
					case 5://暗
						foreach(int j in to){
							if(j == 5) ret = 0.5f;
							if(j == 4) ret = 2f;
						}
						break;
				}
			}
			return ret;
		}
		/// <summary>
		/// The sure path needs power, no guard, no CalcG006 and no immune tribe. If that fails, a
		/// caster with CalcH016 above zero still gets a roll; the roll ignores guard and CalcG006,
		/// and tribe counts only through the "超" penalty.
		/// </summary>
		private bool CheckAilment(UnitData unitFrom, UnitData unitTo, DivisionData divTo, int ailmentPower, int ailmentGuard, params string[] tribe){;
			bool ret = false;
			int ailmentSkill = unitFrom.battle.CalcH016;
			
			// 判定
			if(ailmentPower > 0 && ailmentGuard == 0 && unitTo.battle.CalcG006 == 0 && unitTo.tribe.NTCompareStr(tribe) == false){

				//確定
				ret = true;
				Debug.Log("　　⇨通常判定：<color=red>異常付与</color>");
			}else if(ailmentSkill > 0 && ailmentPower > 0){
				//状態異常付与の分子
				double attacker = (float)((unitFrom.SPD - unitTo.SPD) < 0 ? 0 : unitFrom.SPD - unitTo.SPD);
				float divine = GetAilmentDivine(unitFrom.divine, unitTo.divine);
				
				//ユニット属性の分母
				int attacked = unitTo.skills.skills.GetSkillNameActiveCount("異常耐性") * 10 
					         + unitTo.tribe.NTCountStr("超") * 15
					         + divTo.GetActiveSkills("絶対治療") * 10;
				// A higher-level target lowers the chance and a lower-level one raises it, within
				// the MINH016 to MAXH016 range.
				int lvGap = Math.Min(HDDataSetDef.MAXH016,Math.Max(HDDataSetDef.MINH016,unitTo.level - unitFrom.level));
				// Example: CalcH016 30, a Sqrt term of 4, attacked 10, a lvGap of 4 and divine 1
				// give 20, which succeeds on dice 0 to 19, so a 20% chance.
				int ailmentTotal = (int)((ailmentSkill + attacker.Sqrt() - attacked - lvGap) * divine);
				// The integer Range excludes 100, so dice is 0 to 99: a total of 100 or more
				// always succeeds and a total of 0 or less never does.
				int dice = UnityEngine.Random.Range(0,100);
				if(ailmentTotal > dice){
					ret = true;
				}else{
					ret = false;
				}
				Debug.Log("　　⇨抵抗判定：" + (ret ? "<color=red>異常付与</color>" : "異常抵抗"));
			}
			return ret;
		}
	}
}
