/*
 * Defines skill C001, a Passive1 skill that calls no calculator. When execActive is set and the
 * source unit's ailment array holds a value other than 1 at position 5, execCalac adds its power
 * to unitFrom.battle.CalcC001.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：術式増幅
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_C001 : SkillBase {
        public Skill_C001() {}

        public override void setInfo() {
            this.id = "C001";
            this.type = SkillType.Passive1;
            this.mode = SkillMode.Skill;
            this.name = "術式増幅";
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            this.timing = SkillTiming.開幕継続;
            this.comment = "師団の開幕ダメージ及び継続ダメージと継続回復効果をスキル％増幅させる";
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
            return base.GetType().FullName;
        }

        // スキルの効果１処理
        public override List<string> execCalac() {
            if (this.execActive) {
                // Read on every active run; an array with fewer than six entries makes the next
                // check throw.
                var ailArry = this.unitFrom.skills.skills.GetAilment();
                //混乱でなければ
                if (ailArry[5] != 1) {
                    // Adds rather than assigns, so each active run stacks: power 15 on a CalcC001
                    // of 10 gives 25. The default power 0 changes nothing.
                    this.unitFrom.battle.CalcC001 += this.power;
                }
            }
            return null;
        }
    }

}
