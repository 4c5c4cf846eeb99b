/*
 * Keeps a day (week) and a half-day (time) as public ints. IncTime and Dec move one half-day
 * forward or back and wrap at the HDDataSetDef MIN and MAX bounds. The setters and steppers all
 * return a fresh {week, time} double array. GetWeekCorrection gives 50 when the current week
 * number is in a divine list.
 */
using System;
using System.Collections.Generic;

namespace DataSet
{
    /// <summary>
    /// 曜日（week 0～5）と昼夜（time 0:昼 1:夜）
    /// </summary>
    [Serializable]
    public class WeekTime : ICloneable
    {
        public int week;
        public int time;

        public WeekTime(int wk, int tm) { week = wk; time = tm; }
        public WeekTime(WeekTime dat) { SetTime(dat); }

        /// <summary>{week, time}</summary>
        public double[] GetTime { get { return new double[] { week, time }; } }

        /// <summary>
        /// Convert.ToInt32 takes any convertible value. A double rounds to the nearest integer,
        /// with halves going to the even one, so 2.5 gives 2. A non-numeric string throws.
        /// </summary>
        public double[] SetTime<T>(T wk, T tm)
        {
            week = Convert.ToInt32(wk);
            time = Convert.ToInt32(tm);
            return GetTime;
        }
        /// <summary>
        /// wktm must hold at least two items. Only [0] and [1] are read.
        /// </summary>
        public double[] SetTime<T>(T[] wktm) { return SetTime(wktm[0], wktm[1]); }
        public double[] SetTime(WeekTime wktm) { return SetTime(wktm.week, wktm.time); }

        /// <summary>昼→夜、夜→翌日の昼（土曜5の次は0）</summary>
        public double[] IncTime()
        {
            // At MAXTIME the half-day wraps to MINTIME and the week moves on. If the week is also
            // at MAXWEEK, it wraps to MINWEEK.
            if (time < HDDataSetDef.MAXTIME) {
                time++;
            } else {
                time = HDDataSetDef.MINTIME;
                week = week < HDDataSetDef.MAXWEEK ? week + 1 : HDDataSetDef.MINWEEK;
            }
            return GetTime;
        }
        /// <summary>IncTime を1つ戻す</summary>
        public double[] Dec()
        {
            if (time > HDDataSetDef.MINTIME) {
                time--;
            } else {
                time = HDDataSetDef.MAXTIME;
                week = week > HDDataSetDef.MINWEEK ? week - 1 : HDDataSetDef.MAXWEEK;
            }
            return GetTime;
        }

        /// <summary>曜日の属性（weekの値を属性番号とみる）を持つユニットは威力+50</summary>
        public int GetWeekCorrection(List<int> divine)
        {
            return divine.Contains(week) ? 50 : 0;
        }

        /// <summary>
        /// A shallow copy is enough here, since both fields are ints.
        /// </summary>
        public object Clone() { return MemberwiseClone(); }
    }
}
