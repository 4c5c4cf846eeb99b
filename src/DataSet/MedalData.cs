/*
 * Describes the cost of one medal kind: a category, clamped when read, plus a base and a growth
 * figure. ConsMedal turns these into a count for a given level using integer arithmetic. All
 * fields are ints, so the memberwise Clone already gives an independent copy.
 */
using UnityEngine;
using System;

namespace DataSet
{
    // メダルデータｾｯﾄ
    [Serializable]
    public class MedalData : ICloneable
    {
        /// <summary>
        /// コンストラクタ１
        /// </summary>
        public MedalData()
        {
            _category = HDDataSetDef.NONMEDALDATACATEGORY;
            _basis = HDDataSetDef.NONINT;
            _growth = HDDataSetDef.NONINT;
        }
        /// <summary>
        /// コンストラクタ２
        /// </summary>
        public MedalData(MedalData dat) { Set(dat); }

        // プロパティ(データ保持（リスト）)
        [SerializeField]
        private int     _category;          // メダルの識別番号 0:黒鉄 1:銀 2:金
        [SerializeField]
        private int     _basis;             // 消費数の基礎値
        [SerializeField]
        private int     _growth;            // 消費数の成長値

        // プロパティ
        public int category
        {
            // Clamped into [NONMEDALDATACATEGORY, MAXMEDALDATACATEGORY], and the result is stored.
            get { return _category = Math.Min(HDDataSetDef.MAXMEDALDATACATEGORY, Math.Max(HDDataSetDef.NONMEDALDATACATEGORY, _category)); }
            set { _category = value; }
        }
        public int basis
        {
            get { return _basis; }
            set { _basis = value; }
        }
        public int growth
        {
            get { return _growth; }
            set { _growth = value; }
        }

        // 基本クラスのメソッドの複製
        public void Set(MedalData dat)
        {
            _category = dat.category;
            _basis = dat.basis;
            _growth = dat.growth;
        }
        /// <summary>
        /// 複製
        /// </summary>
        public object Clone()
        {
            return (MedalData)this.MemberwiseClone();
        }
        /// <summary>
        /// 消費計算
        /// </summary>
        public int ConsMedal(int level)
        {
            // level*growth is computed first and then divided by 10, truncating. basis 5, growth
            // 25 and level 6 give 5 + 150/10 = 20.
            return basis + level * growth/10;
        }
    }
}
