/*
 * Defines skill D001, an InitPassive skill with timing 初期化. When execActive is set, execCalac adds
 * its power to divTo.battle.CalcD001 and returns null, without fetching a battle calculator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：城壁崩し
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_D001 : SkillBase {
        public Skill_D001() {}

        public override void setInfo() {
            this.id = "D001";
            this.type = SkillType.InitPassive;
            this.mode = SkillMode.Skill;
            this.name = "城壁崩し";
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            this.timing = SkillTiming.初期化;
            this.comment = "戦闘開始時に敵軍の城壁防御値を減らす";
            this.count = MAXCOUNT;
            this.dominion = -1;
            this.index = -1;
        }
        /// <summary>
        /// Restores power, count, dominion and index, so the saved power is what the next execCalac
        /// adds.
        /// </summary>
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
                // Accumulates, so repeated runs stack: power 20 on a CalcD001 of 5 gives 25. The
                // power 0 from setInfo leaves it unchanged.
                divTo.battle.CalcD001 += power;
            }
            return null;
        }
    }

}
