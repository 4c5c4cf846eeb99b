/*
 * Turns stacked percentage skill values into combined per-unit figures, applies elemental
 * attribute corrections to tactics damage, recovery and wall damage, and drives the setup of a
 * battle between the divisions in battleDivision. The combining methods merge several percentages
 * multiplicatively, so each extra source shrinks what is left rather than adding linearly, and
 * then blend that result with a unit's own value; results are stored in each unit's battle status.
 * InitBattleCalc must run first: SetBattleData fills battleDivision, walls, skills and leaders,
 * and only then are tactics, init-timing skills, status setup and the shared tags list built.
 * SkillBattleStart later backs up units, runs the opening skill phases in a fixed order, applies
 * damage and returns the same tags list. Many steps index divisions 0 and 1 directly, so two
 * divisions are expected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace BattleSystem
{
    public partial class BattleCalc : MonoBehaviour
    {
        /// <summary>
        /// E+001+002の共通処理を各division単位で行い、結果は各ﾕﾆｯﾄﾃﾞｰﾀのバトルステータスに格納する。
        /// 2回目以降の実行はしないようBoolで管理を行っている。
        /// </summary>
        public void CalcE001002()
        {
            // Each division is handled on its own: the CalcE002 values of its units are merged
            // into one division percent, which is then blended with each unit's own CalcE001 and
            // written to CalcE001_2.
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                // num accumulates the product of (100 - CalcE002) over contributing units and num2
                // the matching power of 100, so num/num2 is the share left after all reductions;
                // both stay 0 when no unit contributes.
                ulong num = 0UL;
                ulong num2 = 0UL;
                for (int j = 0; j < this.battleDivision[i].unit.Length; j++)
                {
                    if (this.battleDivision[i].CheckUnit(j) && this.battleDivision[i].unit[j].battle.CalcE002 > 0)
                    {
                        // The first contributor seeds num with its factor and num2 with 1; later
                        // ones multiply in. Example: values 20 and 50 give num 80, then 80*50 =
                        // 4000, while num2 goes 1, then 100.
                        num = ((num == 0UL) ? ((ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcE002))) : (num * (ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcE002))));
                        num2 = ((num2 == 0UL) ? 1UL : (num2 * 100UL));
                    }
                }
                // percent is 100 × (1 - num/num2). Continuing the example, (100*100 - 4000)/100 =
                // 60, so 20% and 50% stack to 60% rather than 70%. With no contributor the result
                // is 0.
                Double percent = ((num2 == 0UL) ? (Double)0f : ((Double)(float)num2 * 100d - (double)num) / (double)num2);
                for (int k = 0; k < this.battleDivision[i].divs.Length; k++)
                {
                    if (this.battleDivision[i].CheckUnit(k))
                    {
                        if (this.battleDivision[i].unit[k].battle.CalcE001 > 0)
                        {
                            if (percent > 0.0)
                            {
                                // A unit with its own CalcE001 is blended the same way: 100 - (100
                                // - percent)(100 - CalcE001)/100. Example: percent 60 and CalcE001
                                // 30 give (10000 - 40*70)/100 = 72.
                                this.battleDivision[i].unit[k].battle.CalcE001_2 = ((double)((Double)10000f - ((Double)100f - percent) * (double)(100 - this.battleDivision[i].unit[k].battle.CalcE001)) / 100d);
                            }
                            else
                            {
                                // Without a division percent the unit's own value is used
                                // unchanged.
                                this.battleDivision[i].unit[k].battle.CalcE001_2 = (double)(Double)(float)this.battleDivision[i].unit[k].battle.CalcE001;
                            }
                        }
                        else
                        {
                            // Units without CalcE001 simply take the division percent, which may
                            // be 0.
                            this.battleDivision[i].unit[k].battle.CalcE001_2 = (double)percent;
                        }
                    }
                }
            }
            // Marks the combined E001/E002 values as computed; InitClear sets it back to false.
            this.flgCalcE001002 = true;
        }

        /// <summary>
        /// Same stacking as CalcE001002, but over CalcE006 (merged per division) and CalcE005 (per
        /// unit), written to CalcE005_2; only slots passing CheckAlive contribute or receive a
        /// value. SkillBattleStart calls it after opening phases 0 and 1 and CalcC001.
        /// </summary>
        public void CalcE005006()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                ulong num = 0UL;
                ulong num2 = 0UL;
                for (int j = 0; j < this.battleDivision[i].unit.Length; j++)
                {
                    if (this.battleDivision[i].CheckAlive(j) && this.battleDivision[i].unit[j].battle.CalcE006 > 0)
                    {
                        // Same accumulation as above: num collects the product of (100 - CalcE006)
                        // and num2 the matching power of 100.
                        num = ((num == 0UL) ? ((ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcE006))) : (num * (ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcE006))));
                        num2 = ((num2 == 0UL) ? 1UL : (num2 * 100UL));
                    }
                }
                Double percent = ((num2 == 0UL) ? (Double)0f : ((Double)(float)num2 * 100d - (double)num) / (double)num2);
                for (int k = 0; k < this.battleDivision[i].divs.Length; k++)
                {
                    if (this.battleDivision[i].CheckAlive(k))
                    {
                        if (this.battleDivision[i].unit[k].battle.CalcE005 > 0)
                        {
                            if (percent > 0.0)
                            {
                                // Example: division percent 50 and CalcE005 20 give (10000 -
                                // 50*80)/100 = 60.
                                this.battleDivision[i].unit[k].battle.CalcE005_2 = ((double)((Double)10000f - ((Double)100f - percent) * (double)(100 - this.battleDivision[i].unit[k].battle.CalcE005)) / 100d);
                            }
                            else
                            {
                                this.battleDivision[i].unit[k].battle.CalcE005_2 = (double)(Double)(float)this.battleDivision[i].unit[k].battle.CalcE005;
                            }
                        }
                        else
                        {
                            this.battleDivision[i].unit[k].battle.CalcE005_2 = (double)percent;
                        }
                    }
                }
            }
            this.flgCalcE001002 = true;
        }

        /// <summary>
        /// J+023+024の共通処理を各division単位で行い、結果は各ﾕﾆｯﾄﾃﾞｰﾀのバトルステータスに格納する。
        /// 2回目以降の実行はしないようBoolで管理を行っている。
        /// 防御の指揮発動後に実行する。
        /// </summary>
        public void CalcJ023024()
        {
            // CalcJ024 values of living units are stacked into one division percent, as in
            // CalcE001002.
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                ulong num = 0UL;
                ulong num2 = 0UL;
                for (int j = 0; j < this.battleDivision[i].unit.Length; j++)
                {
                    if (this.battleDivision[i].CheckAlive(j) && this.battleDivision[i].unit[j].battle.CalcJ024 > 0)
                    {
                        num = ((num == 0UL) ? ((ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcJ024))) : (num * (ulong)((long)(100 - this.battleDivision[i].unit[j].battle.CalcJ024))));
                        num2 = ((num2 == 0UL) ? 1UL : (num2 * 100UL));
                    }
                }
                Double percent = ((num2 == 0UL) ? (Double)0f : ((Double)(float)num2 * 100d - (double)num) / (double)num2);
                for (int k = 0; k < this.battleDivision[i].divs.Length; k++)
                {
                    if (this.battleDivision[i].CheckAlive(k))
                    {
                        if (this.battleDivision[i].unit[k].battle.CalcJ023 > 0 || this.battleDivision[i].unit[k].battle.CalcJ015 > 0)
                        {
                            // A unit's own value is CalcJ023 plus CalcJ015, capped at 100 so the
                            // factor (100 - negate) cannot go negative. Example: 70 + 50 = 120
                            // becomes 100, and CalcJ023_2 is then 10000/100 = 100 whatever the
                            // division percent.
                            int negate = ((this.battleDivision[i].unit[k].battle.CalcJ023 + this.battleDivision[i].unit[k].battle.CalcJ015) > 100) ? 100 : (this.battleDivision[i].unit[k].battle.CalcJ023 + this.battleDivision[i].unit[k].battle.CalcJ015);
                            if (percent > 0.0)
                            {
                                this.battleDivision[i].unit[k].battle.CalcJ023_2 = ((double)((Double)10000f - ((Double)100f - percent) * (double)(100 - negate)) / 100d);
                            }
                            else
                            {
                                this.battleDivision[i].unit[k].battle.CalcJ023_2 = (double)(Double)(float)negate;
                            }
                        }
                        else
                        {
                            this.battleDivision[i].unit[k].battle.CalcJ023_2 = (double)percent;
                        }
                    }
                }
            }
            // Marks the J023/J024 result as computed; InitClear sets it back to false.
            this.flgCalcJ023024 = true;
        }

        /// <summary>
        /// O+003+004の共通処理をdivision単位で行い、結果は各ﾕﾆｯﾄﾃﾞｰﾀのバトルステータスに格納する。
        /// </summary>
        public int CalcO003004(DataSet.DivisionData defdd)
        {
            // Unlike the methods above, this works on one given division only and also returns the
            // stacked CalcO004 percent.
            ulong num = 0UL;
            ulong num2 = 0UL;
            for (int i = 0; i < defdd.unit.Length; i++)
            {
                if (defdd.CheckAlive(i) && defdd.unit[i].battle.CalcO004 > 0)
                {
                    num = ((num == 0UL) ? ((ulong)((long)(100 - defdd.unit[i].battle.CalcO004))) : (num * (ulong)((long)(100 - defdd.unit[i].battle.CalcO004))));
                    num2 = ((num2 == 0UL) ? 1UL : (num2 * 100UL));
                }
            }
            // The percent is truncated to int after the floating division. Example: CalcO004
            // values 30 and 30 give num 4900 and num2 100, so (10000 - 4900)/100 = 51.
            int percent = (num2 == 0UL) ? 0 : (int)(double)(((Double)(float)num2 * 100d - (double)num) / (double)num2);
            for (int j = 0; j < defdd.unit.Length; j++)
            {
                if (defdd.CheckAlive(j))
                {
                    if (defdd.unit[j].battle.CalcO003 > 0)
                    {
                        if (percent > 0)
                        {
                            // Integer arithmetic, so the division truncates. Example: percent 30
                            // and CalcO003 20 give (10000 - 70*80)/100 = 44.
                            defdd.unit[j].battle.CalcO003_2 = ((10000 - (100 - percent) * (100 - defdd.unit[j].battle.CalcO003)) / 100);
                        }
                        else
                        {
                            defdd.unit[j].battle.CalcO003_2 = defdd.unit[j].battle.CalcO003;
                        }
                    }
                    else
                    {
                        defdd.unit[j].battle.CalcO003_2 = percent;
                    }
                }
            }
            // GetWallDestruct uses this return value, while the per-unit CalcO003_2 written above
            // is the field GetTacticsDamage reads.
            return percent;
        }
        //ここまで計算式
        //ここから戦術スキルダメージ計算

        /// <summary>
        /// 戦術の属性による補正値計算
        /// </summary>
        public int GetAttributeCorrection(int effectAtr, int divineAtr, int sameval, int otherval)
        {
            // Returns sameval when the target attribute is the effect's own, otherval when it is
            // the other member of the pair, and 0 otherwise, including for an effect attribute
            // that matches none of the six cases.
            int val = 0;
            switch ((HDDataSetDef.ENUMEFFECTATTRIBUTE)effectAtr)
            {
                // Attributes pair up as 火/水 on divine values 0 and 1, 風/土 on 2 and 3, and 光/闇 on 4
                // and 5; each member of a pair treats the other as its opposite.
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.火:
                    if (divineAtr == 0){
                        val = sameval;
                    }
                    else if (divineAtr == 1)
                    {
                        val = otherval;
                    }
                    break;
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.水:
                    if (divineAtr == 1)
                    {
                        val = sameval;
                    }
                    else if (divineAtr == 0)
                    {
                        val = otherval;
                    }
                    break;
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.風:
                    if (divineAtr == 2)
                    {
                        val = sameval;
                    }
                    else if (divineAtr == 3)
                    {
                        val = otherval;
                    }
                    break;
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.土:
                    if (divineAtr == 3)
                    {
                        val = sameval;
                    }
                    else if (divineAtr == 2)
                    {
                        val = otherval;
                    }
                    break;
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.光:
                    if (divineAtr == 4)
                    {
                        val = sameval;
                    }
                    else if (divineAtr == 5)
                    {
                        val = otherval;
                    }
                    break;
                case HDDataSetDef.ENUMEFFECTATTRIBUTE.闇:
                    if (divineAtr == 5)
                    {
                        val = sameval;
                    }
                    else if (divineAtr == 4)
                    {
                        val = otherval;
                    }
                    break;
            }
            return val;
        }

        /// <summary>
        /// ダメージ計算時の属性による補正値計算
        /// </summary>
        /// <param name="targetud">防御側</param>
        public int GetAttackCorrection(HDDataSetDef.ENUMEFFECTATTRIBUTE atr, DataSet.UnitData targetud)
        {
            // Argument order matters: unmatched is passed as sameval, so hitting a target of the
            // same attribute gives -75 and the opposing one +50. Every divine entry adds its own
            // amount; example: 火 against divine [0, 3] gives -75 + 0 = -75, against [1, 1] gives
            // +100.
            int corr = 0;
            int unmatched = -75;
            int matched = 50;
            foreach (int at in targetud.divine)
            {
                corr += this.GetAttributeCorrection((int)atr, at, unmatched, matched);
            }
            return corr;
        }
        /// <summary>
        /// 回復計算時の属性による補正値計算
        /// </summary>
        /// <param name="targetud">回復側</param>
        public int GetRecoveryCorrection(HDDataSetDef.ENUMEFFECTATTRIBUTE atr, DataSet.UnitData targetud)
        {
            int corr = 0;
            int matched = 50;
            int unmatched = -75;
            foreach (int at in targetud.divine)
            {
                // Here the same attribute gives +50 and the opposing one -75, the reverse of
                // GetAttackCorrection; the amounts from all of the target's divine entries add up.
                corr += this.GetAttributeCorrection((int)atr, at, matched, unmatched);
            }
            return corr;
        }
        /// <summary>
        /// 壁回復計算時の属性による補正地計算
        /// </summary>
        public int GetRecoveryCorrectionWall(HDDataSetDef.ENUMEFFECTATTRIBUTE atr)
        {
            int corr = 0;
            int matched = 50;
            int unmatched = -75;
            // The wall has no divine list, so the current weekTime.week value is compared as the
            // single target attribute.
            corr += this.GetAttributeCorrection((int)atr, this.gamedata.weekTime.week, matched, unmatched);
            return corr;
        }
        /// <summary>
        /// 壁破壊計算時の属性による補正値計算
        /// </summary>
        public int GetDestroyCorrectionWall(HDDataSetDef.ENUMEFFECTATTRIBUTE atr)
        {
            int corr = 0;
            int unmatched = -75;
            int matched = 50;
            // Same argument order as GetRecoveryCorrectionWall, so a matching week attribute gives
            // +50 here too, unlike GetAttackCorrection.
            corr += this.GetAttributeCorrection((int)atr, this.gamedata.weekTime.week, matched, unmatched);
            return corr;
        }
        /// <summary>
        /// 最終的な攻撃威力計算し取得する（敵味方の場合）
        /// </summary>
        public int GetTacticsDamage(DataSet.UnitData attud, DataSet.DivisionData defdd, DataSet.UnitData defud, string atr, int skillpower)
        {
            Double dou = (Double)0f;
            // The atr string becomes the enum through its position in STREFFECTATTRIBUTE, so the
            // list order must follow the enum values.
            int atcorr = this.GetAttackCorrection((HDDataSetDef.ENUMEFFECTATTRIBUTE)HDDataSetDef.STREFFECTATTRIBUTE.FindIndex((string a) => a == atr), defud);
            // damage = (skillpower + POW) × (1 + 0.01(level + atcorr) - 0.02√DEF) × (1 -
            // 0.02√wall) × (1 - 0.01·CalcO003_2). Example: 100 + 50 power, level 20, atcorr 50,
            // DEF 100, wall 25 and CalcO003_2 20 give 150 × 1.5 × 0.9 × 0.8 = 162.
            dou = (Double)((skillpower + attud.POW) * (1 + 0.01 * (attud.level + atcorr)
                   - 0.02 * ((Double)(float)defud.DEF).Sqrt) * (1d - 0.02 * ((Double)(float)defdd.wall).Sqrt) * (1d - 0.01 * defud.battle.CalcO003_2));
            // A negative result is clamped to 0 before the truncating int conversion.
            dou = dou < 0d ? (Double)0f : dou;
            // The remaining lines only write the breakdown to the Unity log and do not change the
            // returned value.
            string atrstr = string.Join("/", defud.divine.ConvertAll<string>(delegate (int a) { return a.ToString(); }).ToArray());
            Debug.Log(defud.unique + "への戦術スキル攻撃");
            Debug.Log("　補正値：" + atcorr + " 属性＝" + (HDDataSetDef.ENUMEFFECTATTRIBUTE)HDDataSetDef.STREFFECTATTRIBUTE.FindIndex((string a) => a == atr) + " 防御側属性：" + atrstr);
            Debug.Log("　攻撃側POW：" + attud.POW + " スキル威力：" + skillpower);
            Debug.Log("　 ⇨補正計算：" + (1 + 0.01 * (attud.level + atcorr)));
            Debug.Log("　防御側DEF：" + defud.DEF + " √(DEF)：" + ((Double)(float)defud.DEF).Sqrt);
            Debug.Log("　 ⇨防御計算：" + (0.02 * ((Double)(float)defud.DEF).Sqrt));
            Debug.Log("　防御側城壁：" + defdd.wall + " √(城壁)：" + ((Double)(float)defdd.wall).Sqrt);
            Debug.Log("　 ⇨城壁計算：" + (1d - 0.02 * ((Double)(float)defdd.wall).Sqrt));
            Debug.Log("　戦術障壁：" + defud.battle.CalcO003 + " 戦術累計：" + defud.battle.CalcO003_2);
            Debug.Log("　ダメージ：" + dou);
            return (int)(double)dou;
        }
        /// <summary>
        /// 最終的な回復威力計算し取得する（味方だけの場合）
        /// </summary>
        public int GetTacticsRecovery(DataSet.UnitData attud, DataSet.DivisionData defdd, DataSet.UnitData defud, string atr, int skillpower)
        {
            Double dou = (Double)0f;
            if (defud.hp.max > 0) //ユニットが生存しているか
            {
                // Recovery = (skillpower + WIS) × (1 + 0.01(level + correction)), with no DEF or
                // wall term and no clamp. Example: 100 + 40, level 10 and correction 50 give 140 ×
                // 1.6 = 224; a unit with hp.max 0 gets 0.
                dou = (Double)(float)(skillpower + attud.WIS);
                dou *= 1 + 0.01 * (attud.level + this.GetRecoveryCorrection((HDDataSetDef.ENUMEFFECTATTRIBUTE)HDDataSetDef.STREFFECTATTRIBUTE.FindIndex((string a) => a == atr), defud));
            }
            return (int)(double)dou;
        }
        /// <summary>
        /// 最終的な回復威力を計算し取得する（壁を回復）
        /// </summary>
        public int GetTacticsRecovery(DataSet.UnitData attud, DataSet.DivisionData defdd, string atr, int skillpower)
        {
            Double dou = (Double)0f;
            // Same formula as the unit overload, but the attribute correction comes from the week
            // value through GetRecoveryCorrectionWall; defdd is not read.
            dou = (Double)(float)(skillpower + attud.WIS);
            dou *= 1 + 0.01 * (attud.level + this.GetRecoveryCorrectionWall((HDDataSetDef.ENUMEFFECTATTRIBUTE)HDDataSetDef.STREFFECTATTRIBUTE.FindIndex((string a) => a == atr)));
            return (int)(double)dou;
        }
        /// <summary>
        /// 最終的な城壁破壊値を計算し取得する
        /// </summary>
        public int GetWallDestruct(DataSet.UnitData attud, DataSet.DivisionData defdd, string atr, int skillpower)
        {
            Double dou = (Double)0f;
            // Wall damage = (skillpower + POW) × (1 + 0.01(level + correction)) × (1 - 0.015√wall)
            // × (1 - 0.01·stacked CalcO004 percent).
            dou = (Double)(float)(skillpower + attud.POW);
            dou *= 1 + 0.01 * (attud.level + this.GetDestroyCorrectionWall((HDDataSetDef.ENUMEFFECTATTRIBUTE)HDDataSetDef.STREFFECTATTRIBUTE.FindIndex((string a) => a == atr)));
            dou *= 1d - 0.015 * ((Double)(float)defdd.wall).Sqrt;
            // CalcO003004 also rewrites CalcO003_2 on every living unit of defdd. Example: 200
            // power, factor 1.5, wall 16 (√ = 4, so ×0.94) and percent 50 give 200 × 1.5 × 0.94 ×
            // 0.5 = 141.
            dou *= 1d - 0.01 * this.CalcO003004(defdd);
            dou = dou < 0d ? (Double)0f : dou;
            return (int)(double)dou;
        }

        public int GetStatusChange(DataSet.UnitData attud, int skillpower)
        {
            // Adds the week correction for the unit's divine list to skillpower and divides by 100
            // in integer arithmetic, truncating toward zero; example: 250 + 30 = 280 gives 2.
            return (skillpower + this.gamedata.weekTime.GetWeekCorrection(attud.divine)) / 100;
        }

        /// <summary>
        /// 各ﾕﾆｯﾄの開始時のﾊﾞﾄﾙｽﾃｰﾀｽを初期化する
        /// それまでのﾊﾞﾄﾙｽﾃｰﾀｽを強制的に0で上書きしてしまいます。
        /// </summary>
        public void InitStatusUnit(DataSet.DivisionData divFrom, DataSet.DivisionData divTo, DataSet.UnitData ud)
        {
            // Only forwards to the unit, passing its own division and the opposing one.
            ud.SetBattleStatusAll(divFrom, divTo);
        }

        /// <summary>
        /// ﾕﾆｯﾄﾃﾞｰﾀのInitBattleStatus()をdivision単位で行う
        /// </summary>
        public void InitStatusDivisionUnitAll(DataSet.DivisionData dd, DataSet.DivisionData dd2)
        {
            for (int i = 0; i < dd.unit.Length; i++)
            {
                // Only occupied slots are initialised; dd2 is passed through as the other side.
                if (dd.CheckUnit(i))
                {
                    InitStatusUnit(dd, dd2, dd.unit[i]);
                }
            }
        }

        /// <summary>
        /// 初期化タイミングスキルの処理を開始し、スキルの効果計算を各ﾕﾆｯﾄ、各division単位で行う。
        /// </summary>
        public string InitStatusBattleInitSkillExecCalc()
        {
            Debug.Log("初期化スキル");
            int left = 0;
            // left walks forward and right backward, so each division is paired with its mirror;
            // with two divisions, 0 faces 1 and 1 faces 0.
            int right = this.battleDivision.Count - 1;
            while (left < this.battleDivision.Count)
            {
                this.battleDivision[left].BTL_TrickSkillExecCalc(this.battleDivision[right], SkillConfig.SkillBase.SkillTiming.初期化);
                // The division totals are zeroed before the loop adds each living unit's share, so
                // repeated calls do not accumulate.
                this.battleDivision[left].battle.CalcP001 = this.battleDivision[left].battle.CalcP002 = 0;
                for (int i = 0; i < this.battleDivision[left].unit.Length; i++)
                {
                    if (this.battleDivision[left].CheckAlive(i))
                    {
                        // The skill call returns a list whose element 0 goes to CalcP001 and
                        // element 1 to CalcP002, stored per unit and added to the division total.
                        List<int> p = this.battleDivision[left].unit[i].skills.skills.BattleInitSkillExecCalc(this.battleDivision[left], this.battleDivision[right]);
                        this.battleDivision[left].unit[i].battle.CalcP001 = p[0];
                        this.battleDivision[left].unit[i].battle.CalcP002 = p[1];
                        this.battleDivision[left].battle.CalcP001 += p[0];
                        this.battleDivision[left].battle.CalcP002 += p[1];
                    }
                }
                left++;
                right--;
            }
            // Only divisions 0 and 1 are summed, so at least two divisions are needed here.
            int num = this.battleDivision[0].battle.CalcP001 + this.battleDivision[1].battle.CalcP001;
            int num2 = this.battleDivision[0].battle.CalcP002 + this.battleDivision[1].battle.CalcP002;
            int num3 = num - num2;
            // The net difference picks the tag: equal totals give an empty string, a positive
            // difference "P001;n", a negative one "P002;" with the minus sign kept. Example:
            // totals 30 and 45 give "P002;-15". InitBattleCalc passes this on to TagRound.
            return (num3 == 0) ? string.Empty : ((num3 > 0) ? ("P001;" + num3.ToString()) : ("P002;" + num3.ToString()));
        }

        /// <summary>
        /// 全体化タイミングスキルの処理を開始し、スキルの効果計算を各ﾕﾆｯﾄ、各division単位で行う。
        /// 初期化タイミングスキルの結果は、各ユニットの各ステータスに格納される。
        /// </summary>
        public void InitAllTimingSkillExecCalc()
        {
            Debug.Log("オール系スキル集計");
            // Both divisions' L1/M1/N1 are reset before either runs its skill passes.
            this.battleDivision[0].BTL_InitCalcL1M1N1();
            this.battleDivision[1].BTL_InitCalcL1M1N1();
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                // Per division, in order: its own calculation-timing pass, trick skills at 計算時,
                // all-timing skills against the other division, then trick skills at オール. Division
                // 0 finishes all four before division 1 starts.
                this.battleDivision[i].AllBattleCalcTimingSkillExecCalc();
                this.battleDivision[i].BTL_TrickSkillExecCalc(this.battleDivision[(i == 0) ? 1 : 0], SkillConfig.SkillBase.SkillTiming.計算時);
                this.battleDivision[i].AllTimingSkillExecCalc(this.battleDivision[(i == 0) ? 1 : 0]);
                this.battleDivision[i].BTL_TrickSkillExecCalc(this.battleDivision[(i == 0) ? 1 : 0], SkillConfig.SkillBase.SkillTiming.オール);
            }
        }

        /// <summary>
        /// 戦闘に参加している各ユニットのバトルステータス全てを初期化する。
        /// この後で、各ﾕﾆｯﾄと敵ﾕﾆｯﾄのデータを取得しながら計算を進めていく。
        /// </summary>
        public void StatusDivisionAll()
        {
            // The all-timing skill passes run before any unit's battle status is set from its
            // division pair.
            this.InitAllTimingSkillExecCalc();
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                this.InitStatusDivisionUnitAll(this.battleDivision[i], this.battleDivision[(i == 0) ? 1 : 0]);
            }
        }

        /// <summary>
        /// 戦闘に参加している各divisionのﾊﾞﾄﾙｽﾃｰﾀｽを初期化する。
        /// </summary>
        public void InitStatusDivisionAll()
        {
            this.StatusDivisionAll();
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                // After the statuses are set, each division runs ExecSkillD; the value from
                // ExecSkillQ is kept in shift[i] and then used to shift that division's divs.
                this.battleDivision[i].ExecSkillD();
                this.shift[i] = this.battleDivision[i].ExecSkillQ();
                this.battleDivision[i].ShiftDivs(this.shift[i]);
            }
        }

        /// <summary>
        /// ﾊﾞﾄﾙｽﾃｰﾀｽ内に格納される個別計算式用のL1,M1,N1(計算に使う基準値)の加減算を初期化する。
        /// </summary>
        public void BTL_InitCalcL1M1N1()
        {
            this.battleDivision[0].BTL_InitCalcL1M1N1();
            this.battleDivision[1].BTL_InitCalcL1M1N1();
        }
        /// <summary>
        /// ﾊﾞﾄﾙｽﾃｰﾀｽ内に格納される対術の増幅計算に使うI015とJ015の値を初期化する
        /// </summary>
        public void BTL_InitCalcCE()
        {
            Debug.Log("対術増幅系初期化");
            this.battleDivision[0].BTL_InitCalcCE();
            this.battleDivision[1].BTL_InitCalcCE();
        }
        /// <summary>
        /// 戦闘参加ﾕﾆｯﾄのﾕﾆｯﾄﾃﾞｰﾀとﾊﾞﾄﾙｽﾃｰﾀｽをﾊﾞｯｸｱｯﾌﾟする。
        /// グローバルと個別のﾊﾞﾄﾙｽﾃｰﾀｽと在籍者数のｸﾛｰﾝを取り、BattleCalcに格納する。
        /// </summary>
        public void BackUpDivision()
        {
            // unitPre is recreated with two entries on every call, so the backup reflects the
            // state at this moment only.
            this.unitPre = HDDataSetDef.SetInitialize<BattleCalc.UnitBackUp>(2);
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                for (int j = 0; j < this.battleDivision[i].divs.Length; j++)
                {
                    if (this.battleDivision[i].CheckUnit(j))
                    {
                        // Each occupied slot gets a cloned UnitData; battleHP is then assigned
                        // from the live unit, so the backup holds its current value whatever the
                        // clone carries.
                        this.unitPre[i].unit[j] = CloneObj.CloneObject<DataSet.UnitData>(this.battleDivision[i].unit[j]);
                        this.unitPre[i].unit[j].battleHP = this.battleDivision[i].unit[j].battleHP;
                    }
                }
            }
        }
        /// <summary>
        /// 各ユニットの現在HPをバックアップに格納する。
        /// 戦術スキルキャストにより、戦術スキル使用者のHPが減らされることに対応するための措置。
        /// </summary>
        public void BackUpHpNow()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                for (int uni = 0; uni < this.battleDivision[i].divs.Length; uni++)
                {
                    if (this.battleDivision[i].CheckUnit(uni))
                    {
                        // Writes into the UnitData objects made by BackUpDivision, so that method
                        // must have run first for the same slots.
                        this.unitPre[i].unit[uni].hp.now = this.battleDivision[i].unit[uni].HP;
                    }
                }
            }
        }

        /// <summary>
        /// スキル枠ごとに対応する計算ﾒｿｯﾄﾞを呼び出し、state=falseのものだけを計算対象にするよう設定する。
        /// </summary>
        public void SetSkillExecActiveAll()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                for (int j = 0; j < this.battleDivision[i].divs.Length; j++)
                {
                    if (this.battleDivision[i].CheckUnit(j))
                    {
                        // The unit's base skills are rebuilt from unitDatas and the division's
                        // dominion before SetExecActiveAll marks them for execution.
                        this.battleDivision[i].unit[j].SetBaseSkill(this.battleDivision[i].unit[j].unitDatas, this.battleDivision[i].dominion);
                        this.battleDivision[i].unit[j].skills.skills.SetExecActiveAll();
                    }
                }
            }
            // Only division 0's tactics are resolved again: the index is looked up by id in the
            // user's tactics list (-1 if absent) and then applied against division 1.
            DataSet.TacticalData td = this.battleDivision[0].tactics;
            if (!string.IsNullOrEmpty(td.id))
            {
                td.index = GameDatas.Instance.userData.tacticsDatas.FindIndex((DataSet.TacticsDataSet a) => a.id == td.id);
                this.battleDivision[0].SetTacticsData(td.user, td.index, (HDDataSetDef.ENUMTACTICSDATASETTIMING)td.timing, td.permanency, this.battleDivision[1]);
            }
        }

        /// <summary>
        /// 戦闘状態を管理するBattleCalcに、戦闘計算用の各数値(戦闘参加者数、戦力、城壁、ｽｷﾙ効果等)を格納する
        /// </summary>
        private void SetBattleData()
        {
            for (int i = 0; i < this.gamedata.battling.Count; i++)
            {
                // Slot 0 is always taken from player divisions and every later slot from enemy
                // divisions, each keyed by the value in gamedata.battling.
                this.battleDivision[i] = ((i == 0) ? this.divisionData.player[this.gamedata.battling[i]] : this.divisionData.enemy[this.gamedata.battling[i]]);
                this.battleDivision[i].SetBattleHPAll();
                this.battleDivision[i].CreateBattle();
                this.battleDivision[i].InitDividsionField();
                this.battleDivision[i].battle.InitTacticsData();
                // Outside debug battles the wall starts from battleSettingData[0]; in debug
                // battles the division keeps the wall it already has.
                if (!GameDatas.Instance.userData.gameData.debugBattle)
                {
                    this.battleDivision[i].wall = this.gamedata.battleSettingData[0].wall[i];
                }
            }
            if (!GameDatas.Instance.userData.gameData.debugBattle)
            {
                Debug.Log("城壁設定");
                 // Wall bonuses: the player gets 10 per rank of city[5], the enemy 10 per point of
                 // difficulty, difficulty2 and Flags[84] together. Example: rank 3 adds 30;
                 // difficulty 2, difficulty2 1 and flag 0 add 30.
                 this.battleDivision[0].wall += this.force.domestic.city[5].rank * 10;
                 this.battleDivision[1].wall += (this.gamedata.difficulty + this.gamedata.difficulty2 + GameDatas.Instance.userData.Flags[84]) * 10;
            }
            Debug.Log("GameDatas.Instance.userData.gameData.debugBattle＝" + GameDatas.Instance.userData.gameData.debugBattle);
            Debug.Log("城壁値Ｐ＝" + this.battleDivision[0].wall);
            Debug.Log("城壁値Ｅ＝" + this.battleDivision[1].wall);
            this.battleDivision[0].SetUnitDivision();
            this.battleDivision[1].SetUnitDivision();
            // Enemy tactics are cleared here; only division 0's tactics are applied later by
            // SetSkillExecActiveAll.
            this.battleDivision[1].ClearTacticsData();
            if (GameDatas.debugLevel > 1)
            {
                // At debugLevel above 1 both forces are fixed at 500.
                this.battleDivision[0].force = 500;
                this.battleDivision[1].force = 500;
            }
            // These steps read the divisions and walls set above: skill activation, leader skills,
            // round-start reset, trick initialisation, then the passive list count.
            this.SetSkillExecActiveAll();
            this.SetLeader();
            this.InitUnitDataBattleAll();
            this.battleDivision[0].BTL_TrickInit();
            this.battleDivision[1].BTL_TrickInit();
            SetCountPassiveListId();
        }

        /// <summary>
        /// 戦闘計算用に一旦持たせておくバトルステータスをリフレッシュする。
        /// </summary>
        public void InitUnitDataBattle(DataSet.UnitData ud)
        {
            ud.BTL_InitBattleRoundStart();
        }

        /// <summary>
        /// 戦闘計算用に一旦持たせておくバトルステータスをリフレッシュする。division全体に対して行います。
        /// </summary>
        public void InitUnitDataBattleAll()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                // SetStandby runs per division before its occupied units are reset for the round.
                this.battleDivision[i].SetStandby();

                for (int j = 0; j < this.battleDivision[i].divs.Length; j++)
                {
                    if (this.battleDivision[i].CheckUnit(j))
                    {
                        this.InitUnitDataBattle(this.battleDivision[i].unit[j]);
                    }
                }
            }
        }

        /// <summary>
        /// ﾕﾆｯﾄが他のﾕﾆｯﾄにかけるﾘｰﾀﾞｰｽｷﾙをｾｯﾄする
        /// </summary>
        public void SetLeader()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                // The leader skill is set only when the leader slot holds a unit; the division
                // index is passed to it.
                if (this.battleDivision[i].CheckUnit(this.battleDivision[i].leader))
                {
                    this.battleDivision[i].unit[this.battleDivision[i].leader].SetLeaderSkill(i);
                }
            }
        }

        /// <summary>
        /// 戦闘開始時に必ず関わる処理を一通り実行し、戦闘計算に使う各エリアへデータを格納したりする処理を行います。
        /// </summary>
        public void InitBattleCalc(bool mode)
        {
            // SetBattleData fills battleDivision, which BackUpDivs, InitTactics and every later
            // step read, so it must come first.
            this.SetBattleData();
            this.battleDivision[0].BackUpDivs();
            this.battleDivision[1].BackUpDivs();
            // InitTactics runs before the atheist check, so tacticsUD and tacticsCost are filled
            // even when the tactics data is cleared right after.
            this.InitTactics();
            if (this.gamedata.atheist)
            {
                this.battleDivision[0].ClearTacticsData();
                this.battleDivision[1].ClearTacticsData();
            }
            this.SetH101();
            // The init-timing tag is computed before the division statuses are set and is used
            // only later, when the round tag is built.
            string tagH = this.InitStatusBattleInitSkillExecCalc();
            this.InitStatusDivisionAll();
            // tags is shared state; it is cleared and rebuilt in display order: make, register,
            // difference, force, barrier, walls, tactics and H001, then the round, open and wait.
            this.tags.Clear();

            this.SetTagMake();
            this.SetTagRegist();
            this.SetTagDifference();
            // mode selects the encounter variant of the force tag.
            if (mode)
            {
                this.SetTagForceEncount(2, false);
            }
            else
            {
                this.SetTagForce(2, false);
            }
            this.SetTagBarrier(2, false);
            this.SetTagWalls(2, false);
            this.SetTagTactics(2);
            this.SetTagH001();

            this.tags.AddRange(this.TagRound(this.gamedata.battleRound, tagH));
            this.tags.Add("open");
            this.tags.Add("wait");
        }
        /// <summary>
        /// 歩き収集トリックスキル用のタグを生成する
        /// </summary>
        public List<string> SetTrickTag()
        {
            // Clears the shared tags list, so tags built by InitBattleCalc are dropped; the list
            // returned is the field itself, not a copy.
            this.tags.Clear();
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].battle.trick.assist.Count > 0)
                {
                    TrickCode tricode = new TrickCode();
                    // One TrickCode per division with assists; powered records which division it
                    // belongs to.
                    tricode.powered = i;
                    for (int j = 0; j < battleDivision[i].battle.trick.assist.Count; j++)
                    {
                        // For each assist division, the first image of its leader unit and the
                        // name of its first trick are added in matching order.
                        tricode.file.Add(battleDivision[i].battle.trick.assist[j].unit[
                            battleDivision[i].battle.trick.assist[j].leader].image1[0]);
                        tricode.text.Add(battleDivision[i].battle.trick.assist[j].trick[0].name);
                    }
                    tags.Add(tricode.Encode());
                    // Each encoded trick is followed by a wait tag.
                    tags.Add("wait");
                }
            }
            return this.tags;
        }
        //ここからｽｷﾙ系の処理
        /// <summary>
        /// J+023+024共通処理のｺﾙｸﾞﾌﾗｸﾞをfalse初期化する。
        /// </summary>
        public void InitClear()
        {
            // Called at each SkillBattleStart, so both flags start false for that pass.
            this.flgCalcE001002 = false;
            this.flgCalcJ023024 = false;
        }
        /// <summary>
        /// スキルの基礎となる現在HPを各ユニットのHPから取得し
        /// 各ﾊﾞﾄﾙｽﾃｰﾀｽのBattleHPNowに格納する。
        /// </summary>
        public void BackUpHPNowAll()
        {
            this.battleDivision[0].BTL_BackUpHPNowAll();
            this.battleDivision[1].BTL_BackUpHPNowAll();
        }

        /// <summary>
        /// バトル開始時に発動するスキルを実行し、スキルの効果計算を各ﾕﾆｯﾄ、各division単位で行う。
        /// </summary>
        public List<string> SkillBattleStart()
        {
            // The real time is taken here and at the end only to log how long the opening skills
            // took.
            float att = Time.realtimeSinceStartup;
            // Every unit's backup is refreshed and both calculation flags are reset before any
            // opening skill runs.
            this.BackUpDivision();
            this.InitClear();
            this.AllBattleCalcTimingSkillExecCalc();
            // Phase 0 runs for every living unit in both divisions before phase 1 starts, and
            // phase 1 finishes before CalcC001 and CalcE005006, so each phase sees every result of
            // the one before.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Length; j++)
                {
                    if (battleDivision[i].CheckAlive(j))
                    {
                        SkillConfig.SkillsControl skillC = battleDivision[i].unit[j].skills.skills;
                        skillC.BattleStartSkillExecCalc0(battleDivision[i],
                            battleDivision[(i == 0 ? 1 : 0)]);
                    }
                }
            }
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Length; j++)
                {
                    if (battleDivision[i].CheckAlive(j))
                    {
                        SkillConfig.SkillsControl skillC = battleDivision[i].unit[j].skills.skills;
                        skillC.BattleStartSkillExecCalc1(battleDivision[i],
                            battleDivision[(i == 0 ? 1 : 0)]);
                    }
                }
            }
            this.CalcC001();
            // CalcE005_2 is combined only after phases 0 and 1, and before the 開幕 trick skills and
            // phase 2.
            this.CalcE005006();
            this.battleDivision[0].BTL_TrickSkillExecCalc(battleDivision[1], SkillConfig.SkillBase.SkillTiming.開幕);
            this.battleDivision[1].BTL_TrickSkillExecCalc(battleDivision[0], SkillConfig.SkillBase.SkillTiming.開幕);

            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Length; j++)
                {
                    if (battleDivision[i].CheckAlive(j))
                    {
                        SkillConfig.SkillsControl skillC = battleDivision[i].unit[j].skills.skills;
                        skillC.BattleStartSkillExecCalc2(battleDivision[i],
                            battleDivision[(i == 0 ? 1 : 0)]);
                    }
                }
            }
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Length; j++)
                {
                    if (battleDivision[i].CheckAlive(j))
                    {
                        // Division CalcE004 is split across the count from CheckUnit() with
                        // integer division and subtracted from each living unit's damage. Example:
                        // 90 over 3 units lowers each by 30.
                        battleDivision[i].unit[j].battle.BattleDamages -= battleDivision[i].battle.CalcE004 / battleDivision[i].CheckUnit();
                        // HugeStature adjusts the damage for this unit before HP is reduced.
                        battleDivision[i].unit[j].battle.BattleDamages = this.HugeStature(battleDivision[i].unit[j].battle.BattleDamages, battleDivision[i].unit[j]);
                        int before = battleDivision[i].unit[j].HP;
                        battleDivision[i].Sub1HP(battleDivision[i].unit[j].location, battleDivision[i].unit[j].battle.BattleDamages);
                        // For positive damage the stored value becomes the HP actually lost
                        // (before minus after Sub1HP), so it reflects the change Sub1HP made;
                        // non-positive damage stays as computed.
                        if (battleDivision[i].unit[j].battle.BattleDamages > 0)
                        {
                            battleDivision[i].unit[j].battle.BattleDamages = before - battleDivision[i].unit[j].HP;
                        }
                    }
                }
            }
            List<int> tacdefenses = new List<int>();
            tacdefenses.Add(0);
            tacdefenses.Add(0);
            // One zero per division is passed to SetRefreshDefens before the barrier tag is
            // rebuilt.
            this.SetRefreshDefens(tacdefenses);
            this.SetTagBarrier(2, false);
            att = Time.realtimeSinceStartup - att;
            Debug.Log("<b>開幕スキル効果発動処理時間 : "
                    + att.ToString("0.00000") + "</b>");
            return this.tags;
        }
        /// <summary>
        /// 戦闘に参加する戦術発動者の情報を取得
        /// </summary>
        public void InitTactics()
        {
            // The whole tactics table is read from binary data on every call.
            List<DataSet.TacticsDataSet> tacticsDatas = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
            this.tacticsUD = HDDataSetDef.SetInitialize<DataSet.UnitData>(2);
            // Both arrays are reset to two entries, the cost through SetInitialize with 1000; a
            // side without matching tactics or user keeps these defaults.
            this.tacticsCost = HDDataSetDef.SetInitialize<int>(2, 1000);
            for (int i = 0; i < 2; i++)
            {
                // Matched by index, not id; the user index must be above -1 to pick the casting
                // unit, which is passed to the UnitData constructor for tacticsUD.
                DataSet.TacticsDataSet ret = tacticsDatas.Find((DataSet.TacticsDataSet a) => a.index == this.battleDivision[i].tactics.index);
                if (ret != null && this.battleDivision[i].tactics.user > -1)
                {
                    this.tacticsUD[i] = new DataSet.UnitData(this.battleDivision[i].unit[this.battleDivision[i].tactics.user]);
                    this.tacticsCost[i] = ret.cost;
                }
            }
        }
        /// <summary>
        /// 2つの部隊が共に通常の戦い(EXや戦術スキルを含め)をする前提で、初期化と戦術ＥＸを使った計算のコード
        /// </summary>
        public void AllBattleCalcTimingSkillExecCalc()
        {
            // Both divisions run their calculation-timing pass before either runs its 計算時 trick
            // skills, unlike InitAllTimingSkillExecCalc, which interleaves them per division.
            this.battleDivision[0].AllBattleCalcTimingSkillExecCalc();
            this.battleDivision[1].AllBattleCalcTimingSkillExecCalc();
            this.battleDivision[0].BTL_TrickSkillExecCalc(battleDivision[1], SkillConfig.SkillBase.SkillTiming.計算時);
            this.battleDivision[1].BTL_TrickSkillExecCalc(battleDivision[0], SkillConfig.SkillBase.SkillTiming.計算時);
        }
    }
}
