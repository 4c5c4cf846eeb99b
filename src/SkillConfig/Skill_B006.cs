/*
 * Defines skill B006, a continuous-damage skill whose description names the 神 attribute. execCalac
 * calls SkillExec02 with an empty race array, so no race name is given for exclusion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：神術放射
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_B006 : SkillBase {
        public Skill_B006() {}

        public override void setInfo() {
            this.id = "B006";
            this.type = SkillType.Passive2;
            this.mode = SkillMode.Skill;
            this.name = "神術放射";
            // Power 0 is what SkillExec02 receives until LoadSet restores a saved power.
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            this.timing = SkillTiming.継続;
            // Names no immune race, consistent with the empty array.
            this.comment = "目標に神属性の継続ダメージ。障壁・結界・吸収・反射で効果軽減";
            this.count = MAXCOUNT;
            this.dominion = -1;
            this.index = -1;
        }

        public override void LoadSet(System.Object dat) {
            var sc = (SkillBase)dat;
            this.power = sc.power;
            this.count = sc.count;
            this.dominion = sc.dominion;
            this.index = sc.index;
        }

        // スキルのタイプ名を返す
        public override string GetTypeName() {
            // Returns "SkillConfig.Skill_B006" via the runtime type.
            return base.GetType().FullName;
        }

        // スキルの効果１処理
        public override List<string> execCalac() {
            if (this.execActive) {
                // Runs ahead of the btlCalc call below.
                GetBattleCalcObj();
                // 継続ダメージ処理
                btlCalc.SkillExec02(divTo, divFrom, index, timing, unitFrom, id, name, power, false, new string[] { });
            }
            return null;
        }
    }

}
