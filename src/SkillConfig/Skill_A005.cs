/*
 * Defines skill A005, a poison opening-damage skill. execCalac forwards two race entries, "毒" and
 * "死", to SkillExec01, with the boolean argument set to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：毒気砲弾
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_A005 : SkillBase {
        public Skill_A005() {}

        public override void setInfo() {
            this.id = "A005";
            this.type = SkillType.Passive2;
            this.mode = SkillMode.Skill;
            this.name = "毒気砲弾";
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            this.timing = SkillTiming.開幕;
            // Unlike the other damage skills apart from B005 and B012, this description has no
            // reduction clause. The boolean that execCalac passes is also true, as in those two.
            this.comment = "師団全体に毒属性の開幕ダメージ。種族「毒・死」無効。";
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
            // Skipped entirely while execActive is false; the method returns null either way.
            if (this.execActive) {
                GetBattleCalcObj();
                // ターン開始時に開幕ダメージ処理
                btlCalc.SkillExec01(divTo, divFrom, index, timing, unitFrom, id, name, power, true, new string[] { "毒", "死" });
            }
            return null;
        }
    }

}
