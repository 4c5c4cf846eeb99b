/*
 * Holds one division's savable state: a unique name, leader index, mission target, a fixed-size
 * array of target territory numbers, strategy, state and tactics. Each numeric getter clamps its
 * field into the range given by HDDataSetDef and writes the clamped value back, and the reference
 * getters replace null with a default, so reading also repairs values that arrived out of range
 * from deserialization or a setter. An instance is filled from defaults, copied from a
 * DivisionData through Set, or duplicated by Clone, which copies the array and the tactics so the
 * copy shares no mutable parts with the source.
 */
using UnityEngine;
using System;

namespace DataSet
{
    /// <summary>
    /// 師団データ
    /// (保存するデータということでUnityEngine.SerializeField属性を使用)
    /// </summary>

    [System.Serializable]
    public class DivisionDataTemp : System.ICloneable
    {
        /// <summary>
        /// ゲーム進行中のみのデータ
        /// リストに代入されているかどうかのチェック
        /// </summary>
        [SerializeField]
        private int _listIndex;
        /// <summary>
        /// Plain pass-through with no clamping; Set never assigns it, so an object built from a
        /// DivisionData keeps the default 0.
        /// </summary>
        public int listIndex
        {
            get { return _listIndex; }
            set { _listIndex = value; }
        }

        /// <summary>
        /// 師団のユニーク名
        /// </summary>
        [SerializeField]
        private string _unique;
        public string unique
        {
            get { return _unique = (_unique == null) ? HDDataSetDef.NULL : _unique; }
            set { _unique = value; }
        }

        /// <summary>
        /// 師団の指揮官リストインデックス
        /// </summary>
        [SerializeField]
        private int _leader;
        public int leader
        {
            // Clamps between NONLEADER and MAXLEADER and stores the result, so a stored value
            // above MAXLEADER reads as MAXLEADER and stays that way from then on.
            get { return _leader = Math.Min(HDDataSetDef.MAXLEADER, Math.Max(HDDataSetDef.NONLEADER, _leader)); }
            set { _leader = value; }
        }

        /// <summary>
        /// 師団の任務目標
        /// 0:攻撃 1:防衛 2:太守防衛
        /// </summary>
        [SerializeField]
        private int _target;
        public int target
        {
            get { return _target = Math.Min(HDDataSetDef.MAXTARGET, Math.Max(HDDataSetDef.MINTARGET, _target)); }
            set { _target = value; }
        }

        /// <summary>
        /// 師団の攻撃対象（リストに格納されている領地番号）
        /// </summary>
        [SerializeField]
        private int[] _divs;
        public int[] divs
        {
            // A null array, as after deserializing data without it, is rebuilt with
            // DIVISIONDATA_DIVS entries all set to NONINDEX; an existing array is returned as is,
            // whatever its length.
            get { return _divs = _divs == null ? HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray() : _divs; }
            set { _divs = value; }
        }

        /// <summary>
        /// 師団の戦略
        /// </summary>
        [SerializeField]
        private int _strategy;
        public int strategy
        {
            get { return _strategy = Math.Min(HDDataSetDef.MAXSTRATEGY, Math.Max(HDDataSetDef.MINSTRATEGY, _strategy)); }
            set { _strategy = value; }
        }

        /// <summary>
        /// 師団の状態
        /// </summary>
        [SerializeField]
        private int _state;
        public int state
        {
            get { return _state = Math.Min(HDDataSetDef.MAXSTATE, Math.Max(HDDataSetDef.MINSTATE, _state)); }
            set { _state = value; }
        }

        /// <summary>
        /// 師団の戦術
        /// </summary>
        [SerializeField]
        private TacticalData _tactics;
        public TacticalData tactics
        {
            get
            {
                if( _tactics == null )
                {
                    _tactics = new TacticalData();
                }
                return _tactics;
            }
            set { _tactics = value; }
        }

        /// <summary>
        /// プロパティを初期化するだけでは意味がないのでコンストラクタ作った
        /// </summary>
        public DivisionDataTemp()
        {
            _unique = HDDataSetDef.NULL;
            _leader = HDDataSetDef.NONLEADER;
            _target = HDDataSetDef.MINTARGET;
            _divs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
            _strategy = HDDataSetDef.MINSTRATEGY;
            _state = HDDataSetDef.MINSTATE;
            _tactics = new TacticalData();
        }

        public DivisionDataTemp( DivisionData dat )
        {
            Set( dat );
        }

        //コピー
        public void Set( DivisionData dat )
        {
            _unique = dat.unique;
            _leader = dat.leader;
            _target = dat.target;
            // The array and the tactics are cloned so that later edits to this division do not
            // reach back into the source DivisionData.
            _divs = (int[])dat.divs.Clone();
            _strategy = dat.strategy;
            _state = dat.state;
            _tactics = (TacticalData)dat.tactics.Clone();
        }

        public object Clone()
        {
            DivisionDataTemp clone = (DivisionDataTemp)MemberwiseClone();
            // MemberwiseClone alone would share the same array and TacticalData with this object,
            // so both are replaced with copies; this reads the raw fields, which the constructors
            // set to non-null values.
            clone._divs = (int[])_divs.Clone();
            clone._tactics = (TacticalData)_tactics.Clone();

            return clone;
        }
    }
}
