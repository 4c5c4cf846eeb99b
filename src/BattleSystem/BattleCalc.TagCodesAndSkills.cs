/*
 * Builds the battle presentation tags and applies skill effects to units. Each Tag method fills
 * one code object with unit state, effect ids, sounds and panels, then returns its Encode() string
 * as a one-element list, so callers can join tags in playback order. The skill methods compute
 * damage, healing and stacking bonuses and add them into per-unit battle fields such as
 * BattleDamages, CalcL1, CalcM1 and CalcK1, and into division-wide fields. Shared state is
 * battleDivision, unitPre, gamedata and fieldMap. Order matters: TagDefend copies DEATH into
 * battle.Death, so the single-unit defend wrappers must read the life state before that call.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DataSet;
using SkillConfig;

namespace BattleSystem
{
    public partial class BattleCalc: MonoBehaviour
    {
        #region 演技関連の処理
        /// <summary>
        /// 防御演技処理単一部隊
        /// </summary>
        /// <param name="cin"></param>
        /// <param name="side"></param>
        /// <param name="uidx"></param>
        /// <param name="dmg"></param>
        /// <param name="display"></param>
        /// <returns></returns>
        public List<string> TagDefend(bool cin, int side, int uidx, List<int> dmg, List<int> display)
        {
            // Holds the scream text; it stays empty unless the life state chosen below is 死亡演出 or
            // 再生演出.
            string ret = string.Empty;
            // The three checks below run in order and a later match overwrites an earlier one. The
            // last two need DEATH to be false, so they never combine with the first. When
            // battle.Death is true and Resuscitation is above zero, 蘇生演出 wins because it is
            // checked last.
            HDDataSetDef.ENUMTAGLIFE life = HDDataSetDef.ENUMTAGLIFE.演出無し;

            if (battleDivision[side].unit[uidx].DEATH == true)
            {
                life = HDDataSetDef.ENUMTAGLIFE.死亡演出;
            }
            // battle.Death holds the DEATH value copied at the previous full TagDefend call. DEATH
            // false with battle.Death true therefore means the unit was dead at the last defend
            // tag and is alive now.
            if ((battleDivision[side].unit[uidx].DEATH == false) && ((battleDivision[side].unit[uidx].battle.Death == true)))
            {
                life = HDDataSetDef.ENUMTAGLIFE.再生演出;
            }
            if ((battleDivision[side].unit[uidx].DEATH == false) && (battleDivision[side].unit[uidx].battle.Resuscitation > 0))
            {
                life = HDDataSetDef.ENUMTAGLIFE.蘇生演出;
            }

            if ((life == HDDataSetDef.ENUMTAGLIFE.死亡演出) || (life == HDDataSetDef.ENUMTAGLIFE.再生演出))
            {
                ret = SetScream(battleDivision[side].unit[uidx]);
            }

            // A null display gives effect 0. Otherwise the total damage picks the entry: a sum of
            // zero or less, including an empty dmg list, uses display[0], and a positive sum uses
            // display[1]. For example, dmg [0,0] gives display[0] and dmg [30] gives display[1].
            int display2 = (display != null) ? ((dmg.Sum() <= 0) ? display[0] : display[1]) : 0;
            Debug.Log("画面効果：" + display2 +
                      "  効果音：" + EffectSound.SetEffectSound(display2));

            // Forwards with no target (-1, -1, which packs to -11), no attacker effect, no panels
            // and protection -1. The life text is looked up in STRTAGLIFE by the enum's integer
            // value, recovery comes from battle.Recoverys, and the wait is zero.
            return TagDefend(
                side,
                uidx,
                dmg,
                -1,
                -1,
                -1,
                display2,
                null,
                EffectSound.SetEffectSound(display2),
                null,
                null,
                null,
                -1,
                HDDataSetDef.STRTAGLIFE[(int)life],
                battleDivision[side].unit[uidx].battle.Recoverys,
                cin, 0f,
                ret
            );
        }

        /// <summary>
        /// Selects the life state and scream exactly as the single-unit TagDefend above does. Only
        /// the choice of effect differs, and no debug line is written.
        /// </summary>
        public List<string> TagDefendAilment(bool cin, int side, int uidx, List<int> dmg, List<int> display)
        {
            string ret = string.Empty;
            HDDataSetDef.ENUMTAGLIFE life = HDDataSetDef.ENUMTAGLIFE.演出無し;

            if (battleDivision[side].unit[uidx].DEATH == true)
            {
                life = HDDataSetDef.ENUMTAGLIFE.死亡演出;
            }
            if ((battleDivision[side].unit[uidx].DEATH == false) && ((battleDivision[side].unit[uidx].battle.Death == true)))
            {
                life = HDDataSetDef.ENUMTAGLIFE.再生演出;
            }
            if ((battleDivision[side].unit[uidx].DEATH == false) && (battleDivision[side].unit[uidx].battle.Resuscitation > 0))
            {
                life = HDDataSetDef.ENUMTAGLIFE.蘇生演出;
            }

            if ((life == HDDataSetDef.ENUMTAGLIFE.死亡演出) || (life == HDDataSetDef.ENUMTAGLIFE.再生演出))
            {
                ret = SetScream(battleDivision[side].unit[uidx]);
            }

            // The effect does not depend on damage. It is display[0] unless that entry is -1, in
            // which case display[1] is used; a null display gives 0.
            int xdisplay = (display != null) ? ((display[0] == -1) ? display[1] : display[0]) : 0;

            return TagDefend(
                side,
                uidx,
                dmg,
                -1,
                -1,
                -1,
                xdisplay,
                null,
                EffectSound.SetEffectSound(xdisplay),
                null,
                null,
                null,
                -1,
                HDDataSetDef.STRTAGLIFE[(int)life],
                battleDivision[side].unit[uidx].battle.Recoverys,
                cin, 0f,
                ret
            );
        }

        /// <summary>
        /// 防御演技処理複数部隊（通常戦闘、複合戦闘）
        /// </summary>
        /// <param name="side"></param>
        /// <param name="uidx"></param>
        /// <param name="dmg"></param>
        /// <param name="tside"></param>
        /// <param name="tuidx"></param>
        /// <param name="effA"></param>
        /// <param name="effD"></param>
        /// <param name="sndA"></param>
        /// <param name="sndD"></param>
        /// <param name="pAtt"></param>
        /// <param name="pDef"></param>
        /// <param name="pEnv"></param>
        /// <param name="pro"></param>
        /// <param name="lif"></param>
        /// <param name="rec"></param>
        /// <param name="cut"></param>
        /// <param name="wait"></param>
        /// <param name="scream"></param>
        /// <returns></returns>
        public List<string> TagDefend(int side, int uidx, List<int> dmg,
                                      int tside, int tuidx, int effA, int effD, string sndA, string sndD,
                                      List<string> pAtt, List<string> pDef, List<string> pEnv, int pro, string lif,
                                      int rec, bool cut, float wait, string scream)
        {
            // The status list always has six entries in the order HP, MAXHP, POW, DEF, SPD, WIS.
            // TagAttack and TagUpdate use the same order.
            DefendCode def = new DefendCode();
            def.unit.Add(side);
            def.unit.Add(uidx);
            // HP is read from unitPre, while the other five stats are read from battleDivision.
            def.status.Add(unitPre[side].unit[uidx].HP);
            def.status.Add(battleDivision[side].unit[uidx].MAXHP);
            def.status.Add(battleDivision[side].unit[uidx].POW);
            def.status.Add(battleDivision[side].unit[uidx].DEF);
            def.status.Add(battleDivision[side].unit[uidx].SPD);
            def.status.Add(battleDivision[side].unit[uidx].WIS);
            def.ailment = battleDivision[side].unit[uidx].skills.skills.GetAilment();
            // dmg must not be null, because Count is read directly. viewDamage is set only for a
            // non-empty list; otherwise it keeps the DefendCode default.
            if (dmg.Count > 0)
            {
                def.viewDamage = true;
                def.damage.AddRange(dmg);
            }

            // Packs side and index into one int as side*10+index. For example, side 1 with index 3
            // gives 13, and the wrapper values -1, -1 give -11. The result is unique only for
            // indexes 0 to 9.
            def.target = tside * 10 + tuidx;
            def.effectA = effA;
            def.effectD = effD;
            // Only null sounds become STRTAGNONE and an empty string passes through. TagAttack
            // differs here: it treats empty as missing and derives the sound from the effect id.
            def.soundA = (sndA == null) ? HDDataSetDef.STRTAGNONE : sndA;
            def.soundD = (sndD == null) ? HDDataSetDef.STRTAGNONE : sndD;
            def.panelAtt = (pAtt != null) ? pAtt : new List<string>();
            def.panelDef = (pDef != null) ? pDef : new List<string>();
            def.panelEnv = (pEnv != null) ? pEnv : new List<string>();
            def.protection = pro;
            def.life = (lif == null) ? HDDataSetDef.STRTAGNONE : lif;
            def.recovery = rec;
            def.cutin = cut;
            def.wait = wait;
            def.scream = scream;

            // Resets the ailment flag and records the current DEATH value in battle.Death. The
            // next defend call compares against this value, so a second call with no state change
            // selects 演出無し, unless Resuscitation is above zero.
            battleDivision[side].unit[uidx].battle.Ailment = false;
            battleDivision[side].unit[uidx].battle.Death = battleDivision[side].unit[uidx].DEATH;

            // Every Tag method returns this one-element list shape.
            List<string> temp = new List<string>();
            temp.Add(def.Encode());
            return temp;
        }
        /// <summary>
        /// 攻撃演技処理単一部隊（戦術）
        /// </summary>
        /// <param name="side"></param>
        /// <param name="loc"></param>
        /// <param name="type"></param>
        /// <param name="file"></param>
        /// <param name="voice"></param>
        /// <param name="script"></param>
        /// <param name="display"></param>
        /// <param name="all"></param>
        /// <returns></returns>
        public List<string> SetTacticsAttack(int side, int loc, string type, string file,
                                             string voice, string script, List<int> display, bool all)
        {
            // Forwards loc as the unit index. dmg and the targets are null, so TagAttack sets
            // viewDamage false and adds no targets. The attacker effect takes display[1] and the
            // defender effect takes display[0], so display needs at least two entries. The empty
            // sounds are derived from those effects, the script stays empty, and type, file, voice
            // and script fill the four cut-in slots.
            return TagAttack(
                side,
                loc,
                null,
                null,
                null,
                display[1],
                display[0],
                string.Empty,
                string.Empty,
                null
                , null
                , null
                , null
                , null
                , type
                , file
                , voice
                , script,
                all
            );
        }

        /// <summary>
        /// 攻撃演技処理複数部隊（通常戦闘、複合戦闘）
        /// </summary>
        /// <param name="side"></param>
        /// <param name="uidx"></param>
        /// <param name="dmg"></param>
        /// <param name="tside"></param>
        /// <param name="tuidx"></param>
        /// <param name="effA"></param>
        /// <param name="effD"></param>
        /// <param name="sndA"></param>
        /// <param name="sndD"></param>
        /// <param name="pAtt"></param>
        /// <param name="pDef"></param>
        /// <param name="pEnv"></param>
        /// <param name="scnam"></param>
        /// <param name="scser"></param>
        /// <param name="ctunitcg"></param>
        /// <param name="ctfile"></param>
        /// <param name="ctvoice"></param>
        /// <param name="ctserif"></param>
        /// <param name="all"></param>
        /// <returns></returns>
        public List<string> TagAttack(int side, int uidx, List<int> dmg, List<int> tside, List<int> tuidx,
                                      int effA, int effD, string sndA, string sndD, List<string> pAtt, List<string> pDef,
                                      List<string> pEnv, string scnam, string scser, string ctunitcg, string ctfile,
                                      string ctvoice, string ctserif, bool all)
        {
            // The header (unit pair, six stats, ailments) is built the same way as in the defend
            // tag, with HP again taken from unitPre.
            AttackCode atk = new AttackCode();
            atk.unit.Add(side);
            atk.unit.Add(uidx);
            atk.status.Add(unitPre[side].unit[uidx].HP);
            atk.status.Add(battleDivision[side].unit[uidx].MAXHP);
            atk.status.Add(battleDivision[side].unit[uidx].POW);
            atk.status.Add(battleDivision[side].unit[uidx].DEF);
            atk.status.Add(battleDivision[side].unit[uidx].SPD);
            atk.status.Add(battleDivision[side].unit[uidx].WIS);
            atk.ailment = battleDivision[side].unit[uidx].skills.skills.GetAilment();

            // When dmg is given, tside and tuidx must also be given, and tuidx must be at least as
            // long as tside. Each target is packed as side*10+index. The damage and target counts
            // are not checked against each other.
            if (dmg != null)
            {
                atk.damage.AddRange(dmg);
                for (int i = 0; i < tside.Count; i++)
                {
                    atk.target.Add(tside[i] * 10 + tuidx[i]);
                }
            }
            else
            {
                // viewDamage is forced false only for a null dmg; otherwise it keeps the
                // AttackCode default.
                atk.viewDamage = false;
            }

            atk.effectA = effA;
            atk.effectD = effD;
            // A null or empty sound is replaced by EffectSound.SetEffectSound of the matching
            // effect id.
            atk.soundA = (string.IsNullOrEmpty(sndA)) ? EffectSound.SetEffectSound(effA) : sndA;
            atk.soundD = (string.IsNullOrEmpty(sndD)) ? EffectSound.SetEffectSound(effD) : sndD;
            atk.panelAtt = (pAtt != null) ? pAtt : new List<string>();
            atk.panelDef = (pDef != null) ? pDef : new List<string>();
            atk.panelEnv = (pEnv != null) ? pEnv : new List<string>();
            // The script list ends up either empty or exactly [scnam, scser]. If only one of the
            // two is null, that null is still added.
            if ((scnam == null) && (scser == null))
            {
                atk.script.Clear();
            }
            else
            {
                atk.script.Add(scnam);
                atk.script.Add(scser);
            }
            // The cut-in list always has four entries in the order unit CG, file, voice, serif,
            // with nulls kept in place.
            atk.cutin.Add(ctunitcg);
            atk.cutin.Add(ctfile);
            atk.cutin.Add(ctvoice);
            atk.cutin.Add(ctserif);
            atk.displayAll = all;

            List<string> temp = new List<string>();
            temp.Add(atk.Encode());
            return temp;
        }

        /// <summary>
        /// 防御壁演技処理（通常戦闘、複合戦闘
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="vfrom"></param>
        /// <param name="vto"></param>
        /// <param name="eff"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public List<string> TagBarrier(int pwd, int vfrom, int vto, int eff, string panel)
        {
            // Encodes the barrier change as the powered side, a [from, to] value pair, an effect
            // id and a panel name.
            BarrierValueCode val = new BarrierValueCode();
            val.powered = pwd;
            val.value.Add(vfrom);
            val.value.Add(vto);
            val.effect = eff;
            val.panel = panel;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// 防御壁演技処理（戦術スキル
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="vfrom"></param>
        /// <param name="vto"></param>
        /// <param name="eff"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public List<string> TagWalls(int pwd, int vfrom, int vto, int eff, string panel)
        {
            // Has the same layout as TagBarrier but builds a WallsValueCode, and logs the panel
            // name first.
            Debug.Log("panel=" + panel);
            WallsValueCode val = new WallsValueCode();
            val.powered = pwd;
            val.value.Add(vfrom);
            val.value.Add(vto);
            val.effect = eff;
            val.panel = panel;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// 掃滅戦演技処理
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="vfrom"></param>
        /// <param name="vto"></param>
        /// <param name="eff"></param>
        /// <param name="skill"></param>
        /// <returns></returns>
        public List<string> TagForce(int pwd, int vfrom, int vto, int eff, int skill)
        {
            // Has the same [from, to] layout as the barrier tags, with a skill number in place of
            // a panel name.
            ForceValueCode val = new ForceValueCode();
            val.powered = pwd;
            val.value.Add(vfrom);
            val.value.Add(vto);
            val.skill = skill;
            val.effect = eff;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// 差分演技処理
        /// </summary>
        /// <param name="vfrom"></param>
        /// <param name="vto"></param>
        /// <param name="eff"></param>
        /// <returns></returns>
        public List<string> TagDifference(double vfrom, double vto, int eff)
        {
            // The double inputs are narrowed to float before they are stored.
            DifferenceCode val = new DifferenceCode();
            val.value.Add((float)vfrom);
            val.value.Add((float)vto);
            val.effect = eff;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }
        #endregion


        #region 縮小補正値
        /// <summary>
        /// SP処理
        /// </summary>
        /// <param name="bef"></param>
        /// <param name="aft"></param>
        /// <returns></returns>
        public List<int> SetTagSP(List<int> bef, List<int> aft)
        {
            // Returns one entry per STRTRIBE name, each starting at 100. Entries missing from bef
            // or aft count as 0. The x>y branch and the final branch both yield y, so the result
            // equals the aft value except where both values are 0, which gives 100. For example,
            // 120→80 gives 80, 50→90 gives 90, 0→0 gives 100, and bef 10 with aft missing gives 0.
            List<int> sp = HDDataSetDef.SetInitialize<int>(HDDataSetDef.STRTRIBE.Count, 100);
            int x, y;
            for (int i = 0; i < sp.Count; i++)
            {
                x = (i < bef.Count) ? bef[i] : 0;
                y = (i < aft.Count) ? aft[i] : 0;
                sp[i] = (x > y) ? y : (x == 0 && y == 0) ? 100 : y;
            }
            return sp;
        }

        #endregion

        #region 他演技処理
        /// <summary>
        /// 死闘演技処理
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="pow"></param>
        /// <param name="def"></param>
        /// <param name="spd"></param>
        /// <param name="fool"></param>
        /// <param name="cure"></param>
        /// <param name="side"></param>
        /// <returns></returns>
        public List<string> TagField(int pwd, int pow, int def, int spd, int wis, int fool, int cure, bool cin, List<int> sp, List<int> display, int side)
        {
            // Each modifier is stored only when it differs from 100; a value of 100 leaves the
            // FieldCode default. sp and the cut-in flag are always stored.
            FieldCode val = new FieldCode();
            val.powered = pwd;
            if (pow != 100) { val.pow = pow; }
            if (def != 100) { val.def = def; }
            if (spd != 100) { val.spd = spd; }
            if (wis != 100) { val.wis = wis; }
            if (fool != 100) { val.fool = fool; }
            if (cure != 100) { val.cure = cure; }
             val.sp = sp;
            val.cutin = cin;
            // side and the effect list are written only when pwd equals side; otherwise they keep
            // their defaults.
            if (pwd == side)
            {
                val.side = side;
                val.effect = display;
            }
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// 戦術演技処理（スキル演出）
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="unit"></param>
        /// <param name="pow"></param>
        /// <param name="def"></param>
        /// <param name="spd"></param>
        /// <returns></returns>
        public List<string> TagUpdate(int pwd, int unit, int hp, int mhp,
                                      int pow, int def, int spd, int wis, List<int> ail,
                                      bool cutin = false, float wait = 1.5f)
        {
            // The six stats come from the parameters, but the ailments are read again from
            // battleDivision[pwd].unit[unit]. pwd and unit must therefore be valid division and
            // unit indexes.
            UpdateCode val = new UpdateCode();
            val.powered = pwd;
            val.unit = unit;
            val.status.Add(hp);
            val.status.Add(mhp);
            val.status.Add(pow);
            val.status.Add(def);
            val.status.Add(spd);
            val.status.Add(wis);
            val.ailment = battleDivision[pwd].unit[unit].skills.skills.GetAilment();
            val.cutin = cutin;
            val.wait = wait;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// 戦術演技処理（ターン切り替え時）
        /// </summary>
        /// <param name="val"></param>
        /// <param name="plate"></param>
        /// <returns></returns>
        public List<string> TagRound(int val, string plate = "")
        {
            // Fills the week and time from gamedata.weekTime at the moment of the call.
            return TagRound(val, gamedata.weekTime.week, gamedata.weekTime.time, plate);
        }
        /// <summary>
        /// Builds the round tag from explicit values, without reading game data.
        /// </summary>
        public List<string> TagRound(int val, int wk, int tm, string pl)
        {
            RoundCode round = new RoundCode();
            round.value = val;
            round.week = wk;
            round.time = tm;
            round.plate = pl;
            List<string> temp = new List<string>();
            temp.Add(round.Encode());
            return temp;
        }

        /// <summary>
        /// 戦術演技処理（スキル関連）
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="lvl"></param>
        /// <param name="sknm"></param>
        /// <param name="del"></param>
        /// <returns></returns>
        public List<string> TagTactics(int pwd, int lvl, string sknm, bool del = false)
        {
            // Encodes the skill name, level and powered side, plus a delete flag that defaults to
            // false.
            TacticsCode val = new TacticsCode();
            val.powered = pwd;
            val.level = lvl;
            val.skill = sknm;
            val.delete = del;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// damages is always [pdmg, edmg]. A kill count is added only when it is above zero, and
        /// enemy kills are offset by 10. For example, pkill 3 with ekill 2 gives [3, 12], and pkill
        /// 0 with ekill 2 gives [12].
        /// </summary>
        public List<string> TagEncount(int pdmg, int edmg, int pkill, int ekill, int res)
        {
            EncountCode val = new EncountCode();
            val.damages.Add(pdmg);
            val.damages.Add(edmg);
            if (pkill > 0)
            {
                val.killed.Add(pkill);
            }
            if (ekill > 0)
            {
                val.killed.Add(10 + ekill);
            }
            val.result = res;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// Only an empty name, image or voice becomes STRTAGNONE; null is stored as null. end is
        /// written only when true, so false leaves the ScriptCode default.
        /// </summary>
        public List<string> TagScriptEvent(int side, string name, string image, string voice, string line, bool end = false)
        {
            ScriptCode val = new ScriptCode();
            val.side = side;
            val.name = (name == string.Empty) ? HDDataSetDef.STRTAGNONE : name;
            val.image = (image == string.Empty) ? HDDataSetDef.STRTAGNONE : image;
            val.voice = (voice == string.Empty) ? HDDataSetDef.STRTAGNONE : voice;
            val.lines = line;
            if (end) { val.end = true; }
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }

        /// <summary>
        /// Reads the effect array for gamedata.battleField and pairs each non-zero value with the
        /// STRTRIBE name at the same index. STRTRIBE must be at least as long as that array.
        /// </summary>
        public List<string> TagGeographic()
        {
            GeographicCode val = new GeographicCode();
            int[] effs = fieldMap.geographData[gamedata.battleField].effect;
            for(int i=0;i<effs.Length;i++)
            {
                if (effs[i] != 0)
                {
                    val.name.Add(HDDataSetDef.STRTRIBE[i]);
                    val.value.Add(effs[i]);
                }
            }
            // Returns null rather than an empty list when every effect is zero, so callers must
            // check for null before adding the result.
            if (val.value.Count == 0) return null;
            List<string> temp = new List<string>();
            temp.Add(val.Encode());
            return temp;
        }
        #endregion

        #region スキルの実装
        /// <summary>
        /// 巨躯の事前処理
        /// </summary>
        /// <param name="sttdmg"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        private int HugeStature(int sttdmg, UnitData unit)
        {
            // Applies only when CalcJ015 or CalcJ014 is positive, and reduces by the larger of the
            // two as a percentage. For example, J015 30, J014 20 and sttdmg 100 give 1-0.3 = 0.7
            // and a result of 70. The cast truncates toward zero, and no clamp is applied, so a
            // value above 100 yields a negative result.
            if ((unit.battle.CalcJ015 > 0) || (unit.battle.CalcJ014 > 0))
            {
                double damageSTT = 1f;
                if (unit.battle.CalcJ015 > unit.battle.CalcJ014)
                {
                    damageSTT = 1d - (double)unit.battle.CalcJ015 / 100d;
                }
                else
                {
                    damageSTT = 1d - (double)unit.battle.CalcJ014 / 100d;
                }
                sttdmg = (int)((double)sttdmg * damageSTT);
            }
            return sttdmg;
        }

        /// <summary>
        /// 疫毒、黒炎、毒息吹
        /// </summary>
        /// <param name="divTo"></param>
        /// <param name="divFrom"></param>
        /// <param name="timing"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="str"></param>
        public void SkillExec01(DataSet.DivisionData divTo, DataSet.DivisionData divFrom, int index, SkillBase.SkillTiming timing
                            , DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params string[] str)
        {
            // Both checks look at the skill holder, not the target; either one cancels the whole
            // effect.
            if (unitFrom.battle.CalcH107 > 0) { return; } // 恐慌
            if (unitFrom.battle.CalcH106 > 1) { return; } // 魅了付与

            List<UnitData> targetto2;
            DataSet.DivisionData divtto2;
            // Only targetto2[0] is used below, where it receives damageEs. It must hold at least
            // one unit whenever any unit in the loop is processed.
            divTo.SetSelectTarget(divFrom, HDDataSetDef.STREFFECTTARGET[0], divTo.GetDivsIndex(index),
                divTo.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divtto2, out targetto2, timing);

            // Iterates over divs.Length but indexes unit[i]. It skips dead units and units whose
            // tribe matches str.
            for (int i = 0; i < divTo.divs.Length; i++)
            {
                if (!divTo.CheckAlive(i)) continue;
                if (MyStringExtensions.NTCompareStr(divTo.unit[i].tribe, str)) continue;

                int startCoef;

                // At 開幕 the coefficient compares the holder's POW with the target's DEF; at every
                // other timing it compares WIS with WIS.
                if (timing == SkillBase.SkillTiming.開幕)
                {
                    startCoef = (unitFrom.POW - divTo.unit[i].DEF);
                }
                else
                {
                    startCoef = (unitFrom.WIS - divTo.unit[i].WIS);
                }

                // Half the difference is added to 100 using integer division, which truncates
                // toward zero. A difference of 40 gives 120 and -7 gives 97. The result is then
                // clamped between MINSTARTCOEFF and MAXSTARTCOEFF.
                int startup_coefficient = 100 + startCoef / 2;
                startup_coefficient = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, startup_coefficient));

                // Uses integer steps: HP*power/100 first, then times the coefficient /100. For
                // example, HP 1000, power 30 and coefficient 120 give 300*120/100 = 360. C001_2
                // then amplifies the result, so 20 turns 360 into 432.
                int damage = (unitFrom.battle.HP * power / 100) * startup_coefficient / 100;
                damage = (int)((float)damage * (1f + unitFrom.battle.CalcC001_2/100f));

                int damageEs = 0;
                if (!invalid)
                {
                    damageEs = (int)((float)damage * (divTo.unit[i].battle.CalcE003_2 / 100f));
                    divTo.battle.CalcE004 += (int)((float)damage * (divTo.unit[i].battle.CalcE004_2 / 100f));
                    // 守りを突破処理
                    if (timing == SkillBase.SkillTiming.開幕)
                    {
                        damage = (int)((float)damage * (1f - (divTo.unit[i].battle.CalcE005_2 / 100f)));
                    }
                    else
                    {
                        damage = (int)((float)damage * (1f - (divTo.unit[i].battle.CalcE001_2 / 100f))
                                                     * (1f - (divTo.unit[i].battle.CalcE003_2 / 100f))
                                                     * (1f - (divTo.unit[i].battle.CalcE004_2 / 100f)));
                    }
                }
                else
                {
                    // When invalid is set there is no reduction and no damageEs. Damage is halved
                    // with integer division only if the defending division has the 解毒治療 skill
                    // active.
                    if (divTo.GetActiveSkills(new string[] { "解毒治療" }) > 0)
                    {
                        damage /= 2;
                    }
                }
                // Damage is accumulated in BattleDamages rather than applied to HP; SkillHeeling
                // subtracts from the same field.
                divTo.unit[i].battle.BattleDamages += damage;
                targetto2[0].battle.BattleDamages += damageEs;
            }
        }

        /// <summary>
        /// Caps power at 50, takes that percentage of the holder's HP, and halves the result when
        /// G001 is positive. For example, HP 800 with power 70 is capped to 50 and gives 400, and
        /// G001 1 gives 200. HP*power is multiplied as int before conversion.
        /// </summary>
        private double SkillPoison(DataSet.UnitData unitFrom, string id, string name, int power, int G001)
        {
            power = (power > 50) ? 50 : power;
            double per = (double)(unitFrom.battle.HP * power) / 100f;
            if (G001 > 0) { per = per / 2d; }
            Debug.Log(string.Format(
                "毒化ダメージ:{0} = unitFrom.battle.HP:{1} * power:{2} / 100 ({3})"
                , per, unitFrom.battle.HP, power, G001
            ));
            return per;
        }

        /// <summary>
        /// 追加攻撃（前衛狙い、後衛狙い、大追撃）
        /// </summary>
        /// <param name="divTo"></param>
        /// <param name="divFrom"></param>
        /// <param name="timing"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="str"></param>
        public void SkillExec02(DataSet.DivisionData divTo, DataSet.DivisionData divFrom, int index, SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params string[] str)
        {
            // Uses the same holder-state cancellations as SkillExec01.
            if (unitFrom.battle.CalcH107 > 0) { return; } // 恐慌
            if (unitFrom.battle.CalcH106 > 1) { return; } // 魅了付与

            List<UnitData> targetfrom;
            DataSet.DivisionData divfrom;
            // Two selections are made. targetfrom[0] takes the main damage and targetto[0] takes
            // the reflected damageM.
            divFrom.SetSelectTarget(divTo, HDDataSetDef.STREFFECTTARGET[0], divFrom.GetDivsIndex(index),
                divFrom.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divfrom, out targetfrom, timing);

            List<UnitData> targetto;
            DataSet.DivisionData divto;
            divTo.SetSelectTarget(divFrom, HDDataSetDef.STREFFECTTARGET[0], divTo.GetDivsIndex(index),
                divTo.dominions == 0 ? Player2EnemyTarget : Enemy2PlayerTarget, out divto, out targetto, timing);

            // Nothing happens when targetfrom is empty. targetto must be non-empty whenever
            // targetfrom is. A tribe match here ends the method instead of skipping a unit.
            if (targetfrom.Count > 0)
            {
                if (MyStringExtensions.NTCompareStr(targetfrom[0].tribe, str)) return;

                // Always compares WIS, whatever the timing. The damage is computed in floating
                // point, so HP 1000, power 30 and coefficient 120 give 360 before C001_2.
                int startup_coefficient = 100 + (unitFrom.WIS - targetfrom[0].WIS) / 2;
                startup_coefficient = Math.Min(HDDataSetDef.MAXSTARTCOEFF, Math.Max(HDDataSetDef.MINSTARTCOEFF, startup_coefficient));

                int damage = (int)((float)unitFrom.battle.HP * (double)power / 100d * (double)startup_coefficient / 100d);
                damage = (int)((float)damage * (1f + unitFrom.battle.CalcC001_2/100f));
                int damageM = 0;

                if (!invalid)
                {
                    // damageM and the CalcE004 total use the pre-reduction damage and targetfrom's
                    // rates, but the total is added to divTo's battle data. The three-factor
                    // reduction always applies, and there is no 開幕 case.
                    damageM = (int)((float)damage * (targetfrom[0].battle.CalcE003_2 / 100f));

                    divTo.battle.CalcE004 += (int)((float)damage * (targetfrom[0].battle.CalcE004_2 / 100f));

                    damage = (int)((float)damage * (1f - (targetfrom[0].battle.CalcE001_2 / 100f))
                                                 * (1f - (targetfrom[0].battle.CalcE003_2 / 100f))
                                                 * (1f - (targetfrom[0].battle.CalcE004_2 / 100f)));
                }
                else
                {
                    if (divTo.GetActiveSkills(new string[] { "解毒治療" }) > 0)
                    {
                        damage /= 2;
                    }
                }
                targetfrom[0].battle.BattleDamages += damage;
                targetto[0].battle.BattleDamages += damageM;

            }
        }
        #endregion

        #region 回復値処理系
        /// <summary>
        /// ヒール、チャージ
        /// </summary>
        /// <param name="unitFrom"></param>
        /// <param name="unitTo"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        public void SkillHeeling(DataSet.UnitData unitFrom, DataSet.UnitData unitTo, int power, string name)
        {
            // The healer's ailment list must have at least six entries. A value of 1 in slot 4 or
            // slot 5 cancels the heal.
            List<int> ail = unitFrom.skills.skills.GetAilment();
            if (ail[5] == 1 || ail[4] == 1) { return; }

            int allukind = 0;

            // The coefficient is 100 plus the healer's WIS, clamped to the recovery limits. For
            // example, WIS 30 gives 130, so HP 500 with power 20 heals 130, and C001_2 10 raises
            // that to 143.
            int rcvcoef = 100 + unitFrom.WIS;
            Debug.Log("rcvcoef "+rcvcoef+"  unitFrom.WIS "+ unitFrom.WIS);
            rcvcoef = Math.Min(HDDataSetDef.MAXRECOVERYCOEFF, Math.Max(HDDataSetDef.MINRECOVERYCOEFF, rcvcoef));
            Debug.Log("rcvcoef " + rcvcoef);
            allukind = (int)((float)unitFrom.battle.HP * (double)power / 100d * (double)rcvcoef / 100d);
            Debug.Log(name + "値：" + allukind + " = " + "unitFrom.battle.HP:" + unitFrom.battle.HP + " * power:" + power + " / 100" + " * rcvcoef:" + rcvcoef + " / 100");

            allukind = (int)((float)allukind * (1f + unitFrom.battle.CalcC001_2/100f));
            Debug.Log("増幅効果　"+name+"：" + allukind+ " unitFrom.battle.CalcC001_2:" + unitFrom.battle.CalcC001_2);


            // ail is reused for the target's ailment list.
            ail = unitTo.skills.skills.GetAilment();
            if (ail[3] != 1) // 不治の病
            {
                // Healing subtracts from BattleDamages, which can go below zero and offset damage
                // added in the same pass.
                unitTo.battle.BattleDamages -= allukind;
            }
            Debug.Log("中間変数ダメージ値(" + unitTo.unique + ")：" + unitTo.battle.BattleDamages);
        }
        #endregion

        #region バトルスキル補正スタック系
        /// <summary>
        /// 追撃（萌芽）、疾駆（発火）、頑健（術华）
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="unitTo"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        public void SkillExec11(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, DataSet.UnitData[] unitTo, int power, string name, string id, string str, int n)
        {
            // n of -1 adds power to every CalcK1 entry. Any other n must be a valid index and adds
            // to that entry only; only that branch writes a log line.
            if (n == -1)
            {
                for (int i = 0; i < unitFrom.battle.CalcK1.Count; i++ )
                {
                    unitFrom.battle.CalcK1[i] += power;

                }
            }
            else
            {
                unitFrom.battle.CalcK1[n] += power;
                Debug.Log(id + " " + name + "[" + power + "] 所持：" + unitFrom.unique +
                          "　特攻数：" + unitFrom.battle.CalcK1[n]);
            }

        }


        /// <summary>
        /// 技巧、秘匿、神託
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        public void SkillExec12A(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, string str)
        {
            // Adds power to CalcL1 of every other non-null unit that has no positive CalcH108. A
            // unit qualifies when its tribe matches str or when str is null. The holder is
            // excluded by comparing index.
            Debug.Log(id + " " + name + "[" + power + "] 所持：" + unitFrom.unique);
            foreach (UnitData u in divFrom.unit)
            {
                if (u == null) continue;
                if (u.index == unitFrom.index) continue;
                if (u.battle.CalcH108 > 0) continue;

                if ((MyStringExtensions.NTCountStr(u.tribe, str) > 0) || (str == null)) // 種族及び全部隊
                {
                    u.battle.CalcL1 += power;
                }
            }
        }

        /// <summary>
        /// のち（巨躯、機甲、常勢、神性）
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public void SkillExec12B(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, int type)
        {
            // Runs only when CheckAlive() reports more than three, that is at least four. It
            // includes the holder and does not check each unit's life. Types 31 to 34 pick the
            // field; any other type changes nothing.
            if (divFrom.CheckAlive() > 3)
            {
                foreach (UnitData u in divFrom.unit)
                {
                    if (u == null) continue;
                    if (u.battle.CalcH108 > 0) continue;
                    switch (type)
                    {
                        case 31: u.battle.CalcL031 += power; break;
                        case 32: u.battle.CalcL032 += power; break;
                        case 33: u.battle.CalcL033 += power; break;
                        case 34: u.battle.CalcL034 += power; break;
                    }
                }
            }
        }

        /// <summary>
        /// 大旗等
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="type"></param>
        public void SkillExec12C(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, int type)
        {
            // Adds power once for each occurrence of type in a unit's divine list, so repeats
            // stack. For example, divine [5, 5] with type 5 adds twice the power.
            foreach (UnitData u in divFrom.unit)
            {
                if (u == null) continue;
                if (u.index == unitFrom.index) continue;
                if (u.battle.CalcH108 > 0) continue;
                foreach (int x in u.divine)
                {
                    if (x == type)
                    {
                        u.battle.CalcL1 += power;
                    }
                }
            }

        }

        /// <summary>
        /// 方技、凌1、見破
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="str"></param>
        public void SkillExec13A(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, string str)
        {
            // Follows SkillExec12A's filters but adds to CalcM1.
            foreach (UnitData u in divFrom.unit)
            {
                if (u == null) continue;
                if (u.index == unitFrom.index) continue;
                if (u.battle.CalcH108 > 0) continue;

                if ((MyStringExtensions.NTCountStr(u.tribe, str) > 0) || (str == null)) // 種族及び全部隊
                {
                    u.battle.CalcM1 += power;
                }
            }
        }

        /// <summary>
        /// たてすじ
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="type"></param>
        public void SkillExec13B(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, int type)
        {
            // Follows SkillExec12B's four-alive rule and type switch but adds to the CalcM031 to
            // CalcM034 fields.
            if (divFrom.CheckAlive() > 3)
            {
                foreach (UnitData u in divFrom.unit)
                {
                    if (u == null) continue;
                    if (u.battle.CalcH108 > 0) continue;
                    switch (type)
                    {
                        case 31: u.battle.CalcM031 += power; break;
                        case 32: u.battle.CalcM032 += power; break;
                        case 33: u.battle.CalcM033 += power; break;
                        case 34: u.battle.CalcM034 += power; break;
                    }
                }
            }
        }

        /// <summary>
        /// 大回復系
        /// </summary>
        ///<param name="unitFrom"></param>
        public void RecoveryExec(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id)
        {
            // Acts only when the holder's DEATH is true, and is cancelled by an active H105 or
            // H107 skill. Recoverys is overwritten, not added to. For example, max HP 1200 with
            // power 25 gives 300, which TagDefend later passes as the recovery value.
            if (unitFrom.DEATH)
            {
                Debug.Log(id + " " + name + "[" + power + "] 所持：" + unitFrom.unique +
                          " 目標：" + unitFrom.unique);
                int skc = unitFrom.skills.skills.GetSkillIdActiveCount("H105"); // 憑依
                skc += unitFrom.skills.skills.GetSkillIdActiveCount("H107"); // 恐慌
                if (skc > 0) { return; }
                unitFrom.battle.Recoverys = unitFrom.hp.max * power / 100;
                Debug.Log(name + "値：" + unitFrom.hp.max * power / 100 + " = " + "unitFrom.battle.HP:" + unitFrom.hp.max + " * power:" + power + " / 100");
            }
        }

        /// <summary>
        /// 兵卒、頂技
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="power"></param>
        /// <param name="name"></param>
        public void SkillExec13C(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int power, string name, string id, int type)
        {
            // Follows SkillExec12C's divine matching, where repeats stack, but adds to CalcM1.
            foreach (UnitData u in divFrom.unit)
            {
                if (u == null) continue;
                if (u.index == unitFrom.index) continue;
                if (u.battle.CalcH108 > 0) continue;
                foreach (int x in u.divine)
                {
                    if (x == type)
                    {
                        u.battle.CalcM1 += power;
                    }
                }
            }

        }
        #endregion

        #region 抗魔及び戦術スキル
        /// <summary>
        /// 戦術スキル（のち、鼓舞）
        /// </summary>
        /// <param name="divFrom"></param>
        /// <param name="unitFrom"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="power"></param>
        /// <param name="target"></param>
        /// <param name="index"></param>
        /// <param name="timing"></param>
        /// <returns></returns>
        public string TacticsSpecials(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string id, string name, int power, string target, int index, SkillBase.SkillTiming timing)
        {
            // Passes battleDivision[0] when dominions is 0 and battleDivision[1] otherwise. The
            // Enemy2PlayerTarget and Player2EnemyTarget choice is the reverse of the SkillExec
            // methods.
            List<UnitData> uTo;
            DataSet.DivisionData divTo;
            divFrom.SetSelectTarget(divFrom.dominions == 0 ? battleDivision[0] : battleDivision[1], target,
                divFrom.GetDivsIndex(index), divFrom.dominions == 0 ? Enemy2PlayerTarget : Player2EnemyTarget, out divTo,
                out uTo, timing);

            // Reads characters four and five of id as a number and subtracts 20. id needs at least
            // six characters with digits there. If those characters read 23, num is 3, which must
            // be a valid CalcK index.
            int num = int.Parse(id.Substring(4, 2)) - 20;
            // 更新値比較
            if ((divFrom.battle.CalcK[num] != 100) && (divFrom.battle.CalcK[num] >= power)) { return null; }

            // Reached when the stored value is still 100 or is lower than power. For example, 100
            // with power 80 stores 80, while 120 with power 110 returns null before this line.
            divFrom.battle.CalcK[num] = power;
            return "Special";
        }

        /// <summary>
        /// 抗魔スキル名称変更
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetTacticsAilmentName(string name)
        {
            // Maps the six 付与 names to their attack names; any other name is returned unchanged.
            string temp = name;
            switch (name)
            {
                case "毒化付与": temp = "毒化攻撃"; break;
                case "麻痺付与": temp = "麻痺攻撃"; break;
                case "呪い付与": temp = "呪の一撃"; break;
                case "魅了付与": temp = "魅了攻撃"; break;
                case "封印付与": temp = "封印攻撃"; break;
                case "解除付与": temp = "解除攻撃"; break;
            }
            return (temp);
        }

        /// <summary>
        /// 抗魔戦術スキル判定
        /// </summary>
        /// <param name="name"></param>
        /// <param name="anti"></param>
        /// <returns></returns>
        private int GetAntiAilment(string name, DataSet.DivisionDataBattle anti)
        {
            // Only four attack names map to a CalcG value. Every other name gives 0, including
            // 魅了攻撃 and 封印攻撃 from the mapping above.
            int num = 0;
            switch (name)
            {
                case "毒化攻撃": num = anti.CalcG001; break;
                case "呪の一撃": num = anti.CalcG002; break;
                case "麻痺攻撃": num = anti.CalcG003; break;
                case "解除攻撃": num = anti.CalcG004; break;
            }
            return num;
        }
        #endregion
    }
}
