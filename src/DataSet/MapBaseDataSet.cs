/*
 * Holds one map area's data as a Unity-serializable record: ID, name, visibility, head, wall,
 * occupation and condition, up to ten stationed corps IDs, dominion, terrain index, structure and
 * material counts. The geograph getter reads global game data and adds 100 at night, and
 * geographDataSet uses that shifted value to index the field map's terrain list. Set copies from
 * another area or from a MissionMapDataSet, while UpdateSet copies a smaller subset. The corps
 * helpers treat CorpsUtility.CO_EMPTY as a free slot.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
    /// <summary>
    /// 地形基本データ
    /// </summary>
    [Serializable]
    public class MapBaseDataSet : ICloneable
    {
        /// <summary>
        /// コンストラクタ１
        /// </summary>
        public MapBaseDataSet()
        {
            // Defaults: ten corps slots filled with -1, and four material counts that start at 0.
            // The targets list is runtime-only and is not serialized.
            _id = -1;
            _name = string.Empty;
            this.admin = 0;
            _visible = true;
            _head = false;
            _wall = 0;
            this._occupation = -1;
            this._condition = 1;
            _corps = HDDataSetDef.SetInitializeArray(10, -1);
            _dominion = 0;
            _geograph = 0;
            _structure = 0;
            _material = new int[4];
            this.memo = string.Empty;
            this.targets = new List<MapBaseDataSet>();
        }

        /// <summary>
        /// コンストラクタ２
        /// </summary>
        public MapBaseDataSet(MapBaseDataSet d) { Set(d); }

        /* - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
         * properties
         * - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - */
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public bool head
        {
            get
            {
                return _head;
            }
            set { _head = value; }
        }

        public GeographDataSet geographDataSet
        {
            get {
                // Returns null when no terrain list is loaded. Otherwise the list is indexed with
                // the day/night-adjusted geograph, so it must have entries at both _geograph and
                // _geograph + 100.
                if(GameDatas.Instance.userData.fieldMap.geographData!=null)
                {
                    return GameDatas.Instance.userData.fieldMap.geographData[geograph];
                }
                else
                {
                    return null;
                }
            }
        }

        public int wall
        {
            get
            {
                return _wall;
            }
            set { _wall = value; }
        }

        public int occupation
        {
            // occupation and condition have no setter and change only through Set or UpdateSet.
            get
            {
                return _occupation;
            }
        }

        public int condition
        {
            get
            {
                return _condition;
            }
        }

        public int[] corps
        {
            get { return _corps; }
            set { _corps = value; }
        }

        public int exp
        {
            get{ return _exp; }
        }
        public int cure
        {
            get{ return _cure; }
        }

        public int force
        {
            get { return _force; }
        }

        public int dominion
        {
            get{ return _dominion; }
            set { _dominion = value; }
        }

        // 地形ID　昼夜で変動させる
        public int geograph
        {
            // In daytime the stored ID is returned; at night 100 is added. For example, a stored
            // value of 7 reads 107 at night.
            get { return (GameDatas.Instance.userData.gameData.Day) ? _geograph : _geograph + 100; }
            set { _geograph = value; }
        }

        public int[] material
        {
            get{ return _material; }
            set { _material = value; }
        }

        public int structure
        {
            get { return _structure; }
        }

        public string memo
        {
            get;
            private set;
        }

        public int admin
        {
            get;
            private set;
        }

        /* - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
         * プロパティ
         * - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - */

        public string typename
        {
            get
            {
                return ComponentsBase.GetEnumEx<typeNames>(type).ToString();
            }
            // The setter stores the enum's integer into the public type field, so 軍事拠点 stores 3,
            // following the enum's declaration order.
            set { type = (int)ComponentsBase.GetEnumEx<typeNames>(value); }
        }

        /* - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
         * データ保持
         * - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - */
        [SerializeField]
        int _id;
        [SerializeField]
        string _name;
        [SerializeField]
        bool _visible;
        [SerializeField]
        bool _head;
        [SerializeField]
        int _wall;
        [SerializeField]
        int _occupation;
        [SerializeField]
        int _condition;
        /// <summary>
        /// 駐留師団（最大10）
        /// </summary>
        [SerializeField]
        int[] _corps;
        [SerializeField]
        int _exp;                       // 経験値
        [SerializeField]
        int _cure;                      // 回復

        [SerializeField]
        int _force;                     //　防衛力
        [SerializeField]
        int _dominion;
        /// <summary>
        /// A public field, so Unity serializes it without SerializeField.
        /// </summary>
        public int type;
        [SerializeField]
        int _geograph;
        [SerializeField]
        int _structure;
        [SerializeField]
        int[] _material;

        /// <summary>
        /// 地形基本データとのリンク用
        /// </summary>
        [NonSerialized]
        [Obsolete("geographDataSet使う")]
        public GeographDataSet geographData;

        [NonSerialized]
        public List<MapBaseDataSet> targets;


        /* - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
         * 関数
         * - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - */
        public void Set(MapBaseDataSet d)
        {
            // Copies every serialized field plus memo and admin, and gives the copy its own corps
            // and material arrays. targets and geographData are not copied, so an area built by
            // the copy constructor has a null targets list.
            this._id = d._id;
            this._name = d._name;
            this.admin = d.admin;
            this._visible = d._visible;
            this._head = d._head;
            this._wall = d._wall;
            this._occupation = d._occupation;
            this._condition = d._condition;
            this._corps = (int[])d.corps.Clone();
            this._exp = d._exp;
            this._cure = d._cure;
            this._force = d._force;
            this.type = d.type;
            this._dominion = d._dominion;
            this._geograph = d._geograph;
            this._structure = d._structure;
            this._material = (int[])d.material.Clone();
            this.memo = d.memo;
        }
        public void SetGeograph(List<GeographDataSet> d)
        {
            // Indexes with the raw _geograph, so unlike geographDataSet there is no night offset.
            this.geographData = d[_geograph];
        }

        /// <summary>
        /// Copies only the mission-map fields. name, visible, geograph, structure, type, exp, cure
        /// and force keep their current values, and targets is reset to an empty list.
        /// </summary>
        public void Set(MissionMapDataSet d)
        {
            this._id = d.id;
            this._head = d.head;
            this._wall = d.wall;
            this._corps = (int[])d.corps.Clone();
            this._dominion = d.dominion;
            this._material = (int[])d.material.Clone();
            this._occupation = d.occupation;
            this._condition = d.condition;
            this.memo = d.memo;
            this.targets = new List<MapBaseDataSet>();
        }

        /// <summary>
        /// Leaves visible, head, condition, corps, dominion, exp, cure, force and type unchanged.
        /// </summary>
        public void UpdateSet(MapBaseDataSet d)
        {
            this._id = d._id;
            this._name = d._name;
	        this.admin = d.admin;
            this._wall = d._wall;
            this._occupation = d._occupation;
            this._geograph = d._geograph;
            this._structure = d._structure;
            this._material = (int[])d.material.Clone();
            this.memo = d.memo;
        }

        public int GetCorpsCount()
        {
            // Counts slots holding a value strictly greater than CO_EMPTY.
            return Array.FindAll(_corps, (index) => index > CorpsUtility.CO_EMPTY).Length;
        }

        /// <summary>
        /// 複製
        /// </summary>
        public object Clone()
        {
            // The arrays are copied, but targets and geographData remain shared with the original
            // through the memberwise copy.
            var res = (MapBaseDataSet)this.MemberwiseClone();

            res._corps = (int[])this._corps.Clone();
            res._material = (int[])this._material.Clone();
            return res;
        }

        /// <summary>
        /// ﾛｸﾞｲﾝ初期化処理
        /// </summary>
        public void ResetCrops()
        {
            // Clears the first CO_MAX_SITUATION_CORPS slots, which therefore must not exceed the
            // array length.
            for (int i = 0; i < CorpsUtility.CO_MAX_SITUATION_CORPS; i++)
            {
                this._corps[i] = CorpsUtility.CO_EMPTY;
            }
        }

        public void AddCrops(int ix)
        {
            for (int i = 0; i < this._corps.Length; i++)
            {
                // Returns at once if the ID is already stationed, so no ID is ever stored twice.
                if (this._corps[i] == ix) { return; }
            }
            for (int i = 0; i < this._corps.Length; i++)
            {
                // The ID goes into the first empty slot. When every slot is taken, nothing is
                // added and no error is raised.
                if (this._corps[i] == CorpsUtility.CO_EMPTY)
                {
                    this._corps[i] = ix;
                    break;
                }
            }
        }

        /// <summary>
        /// 地上マップで表示する敵色の判定用
        /// </summary>
        public bool IsDominionToEnamy()
        {
            for (int i = 0; i < this._corps.Length; i++)
            {
                // Any slot other than CO_EMPTY counts here, unlike the strict greater-than test in
                // GetCorpsCount.
                if (this._corps[i] != CorpsUtility.CO_EMPTY) { return true; }
            }
            return false;
        }

        /// <summary>
        /// プレイヤーの拠点にしかいないことを確認
        /// 地上マップで表示する敵色の判定用
        /// </summary>
        public bool IsDominionPlayerToEnamy()
        {
            // True only when the area is under player dominion and at least one corps slot is
            // occupied.
            if (this.dominion == (int)AreaData.Dominion.Player)
            {
                return IsDominionToEnamy();
            }
            return false;
        }

        /// <summary>
        /// 敵全部死んでるかチェック
        /// </summary>
        public bool CheckEnemyDeathEventBattle()
        {
            for (int i = 0; i < _corps.Length; i++)
            {
                if (_corps[i] != CorpsUtility.CO_EMPTY)
                {
                    // Looks up each stationed ID among the enemy divisions. IDs with no match are
                    // skipped, and the first division that is active and not all dead makes the
                    // result false. An area with no corps gives true.
                    DivisionData enemy = GameDatas.Instance.userData.Divisions.enemy.Find(a => a.index == _corps[i]);
                    if (enemy != null && !enemy.CheckAllDeath() && enemy.CheckActive)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Declaration order sets the values: 屋外 0, 都市 1, 神殿 2, 軍事拠点 3.
        /// </summary>
        public enum typeNames
        {
            屋外,
            都市,
            神殿,
            軍事拠点
        }
    }
}
