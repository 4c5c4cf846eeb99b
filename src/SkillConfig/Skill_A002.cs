/*
 * Defines skill A002, a water opening-damage skill. setInfo fills defaults, LoadSet restores saved
 * values, and execCalac calls SkillExec01 with "海" as the only race entry, the immunity named in
 * its description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

/// <summary>
/// 説明：
/// ■スキル名：水流砲弾
/// </summary>

namespace SkillConfig {
    [SkillClassSetup]
    [Serializable]
    public class Skill_A002 : SkillBase {
        public Skill_A002() {}

        public override void setInfo() {
            this.id = "A002";
            this.type = SkillType.Passive2;
            this.mode = SkillMode.Skill;
            this.name = "水流砲弾";
            this.power = 0;
            this.hierarchy = base.Hierarchy;
            this.timing = SkillTiming.開幕;
            this.comment = "師団全体に水属性の開幕ダメージ。種族「海」無効。障壁・結界・吸収・反射で効果軽減";
            this.count = MAXCOUNT;
            this.dominion = -1;
            this.index = -1;
        }

        /// <summary>
        /// The cast accepts any SkillBase, so state saved from another skill class still loads. A
        /// non-SkillBase argument throws InvalidCastException, and null throws
        /// NullReferenceException on sc.power.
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
            // base.GetType() reports the runtime type, giving "SkillConfig.Skill_A002".
            return base.GetType().FullName;
        }

        // スキルの効果１処理
        public override List<string> execCalac() {
            if (this.execActive) {
                GetBattleCalcObj();
                // ターン開始時に開幕ダメージ処理
                btlCalc.SkillExec01(divTo, divFrom, index, timing, unitFrom, id, name, power, false, new string[] { "海" });
            }
            return null;
        }
    }

}
