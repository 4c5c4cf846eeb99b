/*
 * Defines skill B008, fire continuous damage over the whole division per its description.
 * execCalac logs its arguments through Unity's Debug.Log, then calls SkillExec01, the routine the
 * A-series skills use, passing its own 継続 timing and race "炎".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：大火炎陣
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_B008 : SkillBase {
        public Skill_B008() {}

        public override void setInfo() {
            this.id = "B008";
            this.type = SkillType.Passive2;
            this.mode = SkillMode.Skill;
            this.name = "大火炎陣";
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            // Reaches SkillExec01 as the timing argument, so B008 to B014 send 継続 where the
            // A-series skills send 開幕.
            this.timing = SkillTiming.継続;
            this.comment = "師団全体に火属性の継続ダメージ。種族「炎」無効。障壁・結界・吸収・反射で効果軽減";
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
                GetBattleCalcObj();
                // Writes divTo, divFrom, index, timing, unitFrom, id, name and power to the Unity
                // console on every active run; the race array and the boolean are not logged.
                Debug.Log(
                    "divTo=" + this.divTo + ", divFrom=" + this.divFrom + ", index=" + index +
                    ", timing=" + this.timing + ", unitFrom=" + this.unitFrom + ", id=" + this.id +
                    ", name=" + this.name + ", power=" + this.power);
                // 継続ダメージ処理
                btlCalc.SkillExec01(divTo, divFrom, index, timing, unitFrom, id, name, power, false, new string[] { "炎" });
            }
            return null;
        }
    }

}
