/*
 * Describes one kind of city investment and works out what it yields each turn. Offset picks a
 * table entry from the difficulty and the category. Production adds a per-rank bonus to a base
 * amount, and adds adds to that the base total scaled by a difficulty coefficient.
 */
using System;

namespace DataSet
{
    /// <summary>
    /// 都市（国内投資）1種類分の情報。category が資源の番号を兼ねる
    /// </summary>
    [Serializable]
    public class BaseInfo : ICloneable
    {
        public int category;
        /// <summary>投資ランク</summary>
        public int rank;
        public int rankLimit = 10;
        /// <summary>投資に払う資源の番号（2つ目は category 4以上で使う）</summary>
        public int[] type = new int[2];
        /// <summary>この種類の拠点数</summary>
        public int baseCount;
        /// <summary>この種類の拠点の資源合計</summary>
        public int baseCountValue;

        /// <summary>
        /// There are six entries per difficulty, so difficulty 2 with category 3 reads entry 15 of
        /// each table.
        /// </summary>
        int Offset { get { return GameDatas.Instance.userData.gameData.difficulty * 6 + category; } }

        /// <summary>拠点の資源合計×難易度係数</summary>
        public int baseCountValueCof { get { return (int)(baseCountValue * HDDataSetDef.DIFFICULTYCOEFF[Offset]); } }
        /// <summary>投資による生産（基本量＋ランク×係数）</summary>
        public int Production { get { return HDDataSetDef.BASEADD[Offset] + rank * HDDataSetDef.RANKBOUNUSCOEFF[Offset]; } }
        /// <summary>ターンごとの増加量</summary>
        public int adds { get { return Production + baseCountValueCof; } }
        /// <summary>次のランクへの費用</summary>
        public int next { get { return (rank + 1) * 100; } }

        public object Clone()
        {
            BaseInfo clone = (BaseInfo)MemberwiseClone();
            // The payment-resource array is copied so that changing the clone's type does not
            // change this one.
            clone.type = (int[])type.Clone();
            return clone;
        }
    }
}
