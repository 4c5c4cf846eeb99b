/*
 * Keeps a current and a maximum value. On every read, max is clamped into MINHP..MAXHP and now
 * into MINHP..max, and the clamped value is written back. Setters and Set(int, int) store raw
 * numbers, so the range is applied lazily. The remaining methods derive from these two:
 * percentages of max or of now, reductions that stop at 1, and heals that add to now.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DataSet
{
    /// <summary>
    /// ステータスクラス
    /// </summary>
    [Serializable] public class HPMP : ICloneable
    {
        public HPMP(){
            _max           = HDDataSetDef.MINHP;
            _now           = HDDataSetDef.MINHP;
        }
        //コピーコンストラクタ
        public HPMP(HPMP dat){
            Set(dat);
        }
        /// <summary>
        /// Starts full: both now and max take dat.hp.
        /// </summary>
        public HPMP(AbilityBase dat){
            Set(dat.hp, dat.hp);
        }

        [SerializeField] private int _max;
        [SerializeField] private int _now;

        public int max{ get { return _max = Math.Min(HDDataSetDef.MAXHP, Math.Max(HDDataSetDef.MINHP, _max)); } set { _max = value; } }
        /// <summary>
        /// now clamps against the max getter, so reading now also repairs max. Example: with max
        /// 100, setting now to 130 reads back as 100.
        /// </summary>
        public int now{ get { return _now = Math.Min(max, Math.Max(HDDataSetDef.MINHP, _now)); } set { _now = value; } }


        /// <summary>
        /// 割合
        /// </summary>
        public float Per { get { return (float)now / max; } }

        /// <summary>
        /// 死んだ
        /// </summary>
        public bool Death { get { return now == HDDataSetDef.MINHP ? true : false; } }

        //----------------------------------------------------------
        //必要なメソッド
        /// <summary>
        /// クローンメソッド
        /// </summary>
        public void Set(HPMP dat){
            // Reads through the source's getters, so the copied values are already clamped.
            _max = dat.max;
            _now = dat.now;
        }
        /// <summary>
        /// The current value comes first and the maximum second, the reverse of the stored field
        /// order.
        /// </summary>
        public void Set(int argnow, int argmax){
            _max = argmax;
            _now = argnow;
        }
        public object Clone() { return (HPMP)this.MemberwiseClone(); }
        public int Full(){
            // max = max stores the clamped maximum, then now is filled up to it; the return is the
            // new now.
            max = max;
            now = max;
            return now;
        }
        public int SetMaxNow(){return max = now;}
        public int SetNow1(){return now = 1;}
        public int SetNow0(){return now = 0;}

        /// <summary>
        /// Sets now to per percent of max, truncated, rather than adding to it. Example: max 200
        /// and per 25 give now 50.
        /// </summary>
        public int AddPer(Float per){return now = (int)GetPerMax(per);}

        /// <summary>
        /// 1以上で減算したminus1も返す
        /// </summary>
        public int Sub1(int val) { now = Math.Min(now, Math.Max(1, now-val)); return now;}
        /// <summary>
        /// Sub1 lowers now by val but not below 1, and never raises it. Example: now 10 with val 15
        /// gives 1, while a now already at 0 stays 0. Here val is per percent of max.
        /// </summary>
        public int Sub1Per(Float per) { return Sub1((int)GetPerMax(per));} /// HP割合で減らす

        public int Sub1PerNow(Float per) { return Sub1((int)GetPerNow(per)); } /// カレントHP割合で減らす
        public bool Check(int val) { return now >= val ? true : false; }
        /// <summary>
        /// per is compared with Per, the ratio of now to max, not with a percentage.
        /// </summary>
        public bool CheckPer(Float per) { return per >= Per ? true : false; }
        /// <summary>
        /// パーセントで数値取得
        /// </summary>
        public Float GetPerMax(Float per) { return max * per / 100.00f; }
        /// <summary>
        /// カレントパーセントで数値取得
        /// </summary>
        public Float GetPerNow(Float per) { return now * per / 100.00f; }

        public int DiffMaxNow { get { return max - now; } }
        /// <summary>
        /// Adds the fraction per of the missing amount, truncated. Example: max 100, now 40 and per
        /// 0.5 add 30, giving 70. Both Heal overloads return the assigned sum, and the clamp to max
        /// applies only on the next read: Heal(20) at now 90 of 100 returns 110, while now then
        /// reads 100.
        /// </summary>
        public int Heal(float per){return now = now + (int)((double)DiffMaxNow * per);}
        public int Heal(int add){return now = now + add;}
    }
}
