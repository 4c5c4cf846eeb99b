/*
 * Holds one unit's skills in two forms: live objects in skills, and a serializable snapshot in
 * sv_skillBase (save data) and sv_skillType (type strings), where entry i of each matches
 * skills.skill[i]. DelSkill, Dec and Del(int) change skills and then rebuild the snapshot through
 * SetSkillBaseAll and SetSkillTypeAll. SetSkillsFromType and SetSkills go the other way,
 * recreating skills from sv_skillType through the shared skill list. The Add methods and
 * Del(string, int, int) change skills only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

namespace SkillConfig {
    [Serializable]
    public class SkillDataControl : ICloneable {
        [SerializeField]
        public List<SkillSaveData> sv_skillBase;
        [SerializeField]
        public List<string> sv_skillType;
        /// <summary>
        /// Not serialized, so it has to be rebuilt from sv_skillType by SetSkills or
        /// SetSkillsFromType. Clone tolerates a null value here; Set does not.
        /// </summary>
        [NonSerialized]
        public SkillsControl skills;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SkillDataControl() {
            sv_skillBase = new List<SkillSaveData>();
            sv_skillType = new List<string>();
            skills = new SkillsControl();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SkillDataControl(SkillDataControl dat) {
            // Skips the parameterless constructor, so every field comes from Set, and dat and
            // dat.skills must be non-null.
            this.Set(dat);
        }

        private SkillListControl skillList {
            get { return GameDatas.Instance.userData.skillList; }
        }
        /// <summary>
        /// 指定オブジェクトをセットする
        /// </summary>
        public void Set(SkillDataControl dat) {
            // Builds new list containers and calls Clone on skills and on each save entry, so
            // later edits to dat's lists do not reach this instance.
            this.sv_skillType = new List<string>(dat.sv_skillType);
            this.skills = (SkillsControl)dat.skills.Clone();
            this.sv_skillBase = new List<SkillSaveData>();
            foreach(var v in dat.sv_skillBase) {
                this.sv_skillBase.Add((SkillSaveData)v.Clone());
            }
        }
        /// <summary>
        /// cloneメソッド
        /// </summary>
        public System.Object Clone() {
            var result = new SkillDataControl();
            result.sv_skillType = new List<string>(this.sv_skillType);
            // A null skills gives a fresh empty SkillsControl instead of an exception.
            result.skills = (this.skills != null ? (SkillsControl)this.skills.Clone() : new SkillsControl());
            result.sv_skillBase = new List<SkillSaveData>();
            foreach (var v in this.sv_skillBase) {
                result.sv_skillBase.Add((SkillSaveData)v.Clone());
            }
            return result;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Clear() {
            this.skills = new SkillsControl();
            this.sv_skillBase = new List<SkillSaveData>();
            this.sv_skillType = new List<string>();
        }

        /// <summary>
        /// 指定したIDのスキル設定から指定のスキルを削除し、sv_skillBase、sv_skillTypeを新たに設定する。
        /// </summary>
        /// <param name="args">引数に順位０：index、１：スキルModeを指定する。（-1では減算効果なし消滅スキルとなる。）</param>
        public bool DelSkill(string sid, params int[] args) {
            int i = -1;
            // When sid is HDDataSetDef.NULL no search runs, i stays -1, and the method returns
            // false.
            if(sid != HDDataSetDef.NULL) {
                // The number of args picks the filter. With none, or four or more, the match is by
                // id alone. One arg adds index. Two args also match mode, unless args[1] is
                // negative. Three args also match power. Example: DelSkill("A001", 2, -1, 30)
                // removes the first skill with id A001, index 2 and power 30, whatever its mode.
                switch(args.Length) {
                    case 1:
                        i = skills.skill.FindIndex(a => (a.id == sid && a.index == args[0]));
                        break;
                    case 2:
                        if (args[1] > -1) {
                            i = skills.skill.FindIndex(a => (a.id == sid && a.index == args[0] && (int)a.mode == args[1]));
                        } else {
                            i = skills.skill.FindIndex(a => (a.id == sid && a.index == args[0]));
                        }
                        break;
                    case 3:
                        if (args[1] > -1) {
                            i = skills.skill.FindIndex(a => (a.id == sid && a.index == args[0] && (int)a.mode == args[1] && a.power == args[2]));
                        } else {
                            i = skills.skill.FindIndex(a => (a.id == sid && a.index == args[0] && a.power == args[2]));
                        }
                            break;
                    default:
                        i = skills.skill.FindIndex(a => a.id == sid);
                        break;
                }
                if (i > -1) {
                    // Removes only the first match; duplicates with the same key stay.
                    skills.skill.RemoveAt(i);
                    this.SetSkillBaseAll();
                    this.SetSkillTypeAll();
                }
            }
            return i == -1 ? false : true;
        }

        /// <summary>
        /// sv_skillBaseを新たに設定する。
        /// </summary>
        public void SetSkillBaseAll() {
            this.sv_skillBase = skills.GetSkillBase();
        }

        /// <summary>
        /// sv_skilTypeを新たに設定する。
        /// </summary>
        public void SetSkillTypeAll() {
            this.sv_skillType = skills.GetSkillType();
        }

        /// <summary>
        /// スキルの追加メソッド
        /// </summary>
        public SkillBase AddSkills(string s, params int[] args) {
            return skills.AddSkill(skillList.getClassFindType(s), args);
        }

        /// <summary>
        /// スキルの追加メソッド
        /// </summary>
        public SkillBase AddSkillsId(string s, params int[] args) {
            return skills.AddSkill(skillList.getClassFindId(s), args);
        }

        /// <summary>
        /// スキルの追加メソッド
        /// </summary>
        public SkillBase AddSkillsName(string s, params int[] args) {
            return skills.AddSkill(skillList.getClassFindName(s), args);
        }

        /// <summary>
        /// カウントを減算
        /// </summary>
        public void Dec() {
            // Writes each decremented count into the matching sv_skillBase entry. Del(-1) then
            // removes every expired skill in one pass and rebuilds the snapshot.
            for (int i = 0; i < skills.SkillCount; i++) {
                this.sv_skillBase[i].count = skills.Dec(i);
            }
            this.Del(-1);
        }

        /// <summary>
        /// カウントを減算
        /// </summary>
        public void Dec(int idx) {
            // Assigns and tests in one step. The entry always gets the new count, but only a count
            // of zero or less removes that single skill and rebuilds the snapshot.
            if ((this.sv_skillBase[idx].count = skills.Dec(idx)) <= 0) {
                this.Del(idx);
            }
        }

        /// <summary>
        /// カウント切れのスキルを削除する
        /// </summary>
        public void Del(int idx) {
            // With idx -1, the loop walks from the last skill down to 0 and deletes only skills
            // whose count is zero or less. Example: counts [2, 0, 1, 0] delete index 3, then index
            // 1. With idx 0 or more, the loop runs once and deletes idx unconditionally.
            var j = idx == -1 ? (skills.SkillCount - 1) : idx;
            for (int i = j; i >= (idx == -1 ? 0 : idx); i--) {
                if (idx > -1 || skills.GetCount(i) <= 0) {
                    skills.Del(i);
                }
            }
            this.SetSkillBaseAll();
            this.SetSkillTypeAll();
        }

        public void Del(string sid, int unitIdx, int dom) {
            skills.Del(sid, unitIdx, dom);
        }

        /// <summary>
        /// Unitにスキルをセットする
        /// </summary>
        public void SetSkillsFromType() {
            // Discards saved data. Each skill is added with no args, and a fresh save entry is
            // filled from skills.skill[i], which relies on AddSkills appending so that index i is
            // the skill just added.
            this.sv_skillBase = new List<SkillSaveData>();
            this.skills      = new SkillsControl();
            for (int i = 0; i < sv_skillType.Count; i++) {
                AddSkills(sv_skillType[i]);
                sv_skillBase.Add(new SkillSaveData());
                sv_skillBase[i].SetDataObject(skills.skill[i]);
            }
        }

        /// <summary>
        /// Unitにスキルをセットする
        /// </summary>
        public void SetSkills(UnitData ud) {
            // Keeps sv_skillBase and loads entry i into rebuilt skill i, so it needs at least as
            // many save entries as types. ud is passed both as the unit and as the one-element
            // unit array.
            this.skills = new SkillsControl();
            for (int i = 0; i < sv_skillType.Count; i++) {
                AddSkills(sv_skillType[i]);
                skills.LoadSet(i, sv_skillBase[i]);
                skills.skill[i].SetUnits(ud, new UnitData[] { ud });
            }
        }

    }
}
