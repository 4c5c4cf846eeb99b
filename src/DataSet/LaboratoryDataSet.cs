/*
 * Stores one weapon's research entry as a Unity-serializable record: its level range, experience
 * figures, development premises, resource and medal costs, and release list. Its properties follow
 * the same clamp-or-null-fill-and-store pattern as the other data sets. The level is usually not
 * taken from the stored field but recomputed from the player's global lab experience. GetExp,
 * ConsResource and ConsMedal each scale a base value by level times a growth figure divided by 10.
 * Set and Clone give the copy its own premise, medal and release lists with cloned entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet
{
    // 研究所データセット
    [Serializable]
    public class LaboratoryDataSet : ICloneable
    {
        [SerializeField]
        private int             _index;         // 識別番号(0-n)
        [SerializeField]
        private string          _id;            // ID
        [SerializeField]
        private string          _name;          // 機体名称
        [SerializeField]
        private int             _levelLimit;    // レベル上限
        [SerializeField]
        private int             _level;         // 兵器レベル
        [SerializeField]
        private int             _disclosure;    // 兵器情報の開示（0:非開示 1:開示 2:帝国の遺産）
        // 開発経験値
        [SerializeField]
        private int             _getExp;        // 開発経験基礎値
        [SerializeField]
        private int             _expGrowth;     // 開発経験値成長値
        // 開発条件
        [SerializeField]
        private List<Premise>   _premise;       // 開発・再現に必要な要件リスト
        // 開発・再現に必要なリソース
        [SerializeField]
        private int             _resource;      // 開発・再現に必要なリソース
        // 必要リソース数（基礎値・成長値）
        [SerializeField]
        private int             _basis;         // 必要リソース基礎値
        [SerializeField]
        private int             _growth;        // 必要リソース成長値
        // 製造メダル（複数種類消費）
        [SerializeField]
        private List<MedalData> _medals;        // 製造に必要なメダル
        // 種別
        [SerializeField]
        private int             _type;          // 種別 (0:量産可 1:知の兵器 2:呪の装飾 3:帝国の遺産)
        // リリースリスト
        [SerializeField]
        private List<string>    _release;       // 自分がリリースされると開発フラグが立つIDのリスト
        // メモ
        [SerializeField]
        private string          _memo;          // メモ欄
        /// <summary>
        /// コンストラクタ１
        /// </summary>
        public LaboratoryDataSet()
        {

            // Starting values come from HDDataSetDef. The list fields are built by SetInitialize
            // at their configured sizes.
            _index          = HDDataSetDef.NONINDEX;
            _id             = HDDataSetDef.NULL;
            _name           = HDDataSetDef.NULL;
            _levelLimit     = HDDataSetDef.MINLEVELLIMIT;
            _level          = HDDataSetDef.MINLEVEL;
            _disclosure     = HDDataSetDef.NONINT;
            _getExp         = HDDataSetDef.NONINT;
            _expGrowth      = HDDataSetDef.NONINT;
            _premise        = HDDataSetDef.SetInitialize<Premise>(HDDataSetDef.LABORATORYDATASET_PREMISE);
            _resource       = HDDataSetDef.MINLABORATORYDATASETRESOURCE;
            _basis          = HDDataSetDef.NONINT;
            _growth         = HDDataSetDef.NONINT;
            _medals         = HDDataSetDef.SetInitialize<MedalData>(HDDataSetDef.LABORATORYDATASET_MEDALS);
            _type           = HDDataSetDef.MINLABORATORYDATASETTYPE;
            _release        = HDDataSetDef.SetInitialize<string>(HDDataSetDef.LABORATORYDATASET_RELEASE, HDDataSetDef.NULL);
            _memo           = HDDataSetDef.NULL;
        }
        /// <summary>
        /// コンストラクタ２
        /// </summary>
        public LaboratoryDataSet(LaboratoryDataSet dat) { Set(dat); }

        // プロパティ(データ保持（リスト）)
        public int index
        {
            get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
            set { _index = value; }
        }
        public string id
        {
            get { return _id = (_id == null) ? HDDataSetDef.NULL : _id; }
            set { _id = value; }
        }
        public string name
        {
            get { return _name = (_name == null) ? HDDataSetDef.NULL : _name; }
            set { _name = value; }
        }
        public int levelLimit
        {
            // The level limit is clamped into [MINLEVELLIMIT, MAXLEVELLIMIT] and the clamped value
            // is stored.
            get { return _levelLimit = Math.Min(HDDataSetDef.MAXLEVELLIMIT, Math.Max(HDDataSetDef.MINLEVELLIMIT, _levelLimit)); }
            set { _levelLimit = value; }
        }
        public int level
        {
            // Reading the level goes through GetLevel. A stored value of 0 or more is replaced by
            // the computed one, and only -1 or lower is kept as set.
            get { return GetLevel(); }
            set { _level = value; }
        }
        public int disclosure
        {
            get { return _disclosure; }
            set { _disclosure = value; }
        }
        // 開発経験値
        public int getExp
        {
            get { return _getExp; }
            set { _getExp = value; }
        }
        public int expGrowth
        {
            get { return _expGrowth; }
            set { _expGrowth = value; }
        }
        // 特別な前提条件
        public List<Premise> premise
        {
            // A null premise list is rebuilt with new Premise() as the fill value. medals rebuilds
            // the same way with new MedalData().
            get { return _premise = (_premise == null) ? HDDataSetDef.SetInitialize<Premise>(HDDataSetDef.LABORATORYDATASET_PREMISE, new Premise()) : _premise; }
            set { _premise = value; }
        }
        public int resource
        {
            // resource is clamped into its MIN and MAX constants and the clamped value is stored.
            // type uses the same pattern.
            get { return _resource = Math.Min(HDDataSetDef.MAXLABORATORYDATASETRESOURCE, Math.Max(HDDataSetDef.MINLABORATORYDATASETRESOURCE, _resource)); }
            set { _resource = value; }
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
        // 必要メダル
        public List<MedalData> medals
        {
            get { return _medals = (_medals == null) ? HDDataSetDef.SetInitialize(HDDataSetDef.LABORATORYDATASET_MEDALS, new MedalData()) : _medals; }
            set { _medals = value; }
        }
        // 種別
        public int type
        {
            get { return _type = Math.Min(HDDataSetDef.MAXLABORATORYDATASETTYPE, Math.Max(HDDataSetDef.MINLABORATORYDATASETTYPE, _type)); }
            set { _type = value; }
        }
        // リリースリスト
        public List<string> release
        {
            get {
                if (_release != null)
                {
                    // Null entries are replaced in place. A null list is rebuilt at its default
                    // size.
                    for (int i = 0; i < _release.Count; i++) { _release[i] = (_release[i] == null) ? HDDataSetDef.NULL : _release[i]; }
                }
                else
                {
                    _release = HDDataSetDef.SetInitialize<string>(HDDataSetDef.LABORATORYDATASET_RELEASE, HDDataSetDef.NULL);
                }
                return _release;
            }
            set { _release = value; }
        }
        public string memo
        {
            get { return _memo = (_memo == null) ? HDDataSetDef.NULL : _memo; }
            set { _memo = value; }
        }

        /// <summary>
        /// 複写
        /// </summary>
        public void Set(LaboratoryDataSet dat)
        {
            // Scalars are read through dat's properties, so level is recomputed from the current
            // lab experience unless dat's stored level is -1 or lower.
            _index = dat.index;
            _id = dat.id;
            _name = dat.name;
            _levelLimit = dat.levelLimit;
            _level = dat.level;
            _disclosure = dat.disclosure;
            _getExp = dat.getExp;
            _expGrowth = dat.expGrowth;
            // _premise and _medals are read directly from dat's fields, so dat must hold non-null
            // lists. Each entry is cloned.
            _premise = new List<Premise>(); foreach (var old in dat._premise) { _premise.Add((Premise)old.Clone()); }
            _resource = dat.resource;
            _basis = dat.basis;
            _growth = dat.growth;
            _medals = new List<MedalData>(); foreach (var old in dat._medals) { _medals.Add((MedalData)old.Clone()); }
            _type = dat.type;
            // The release list goes through its property, so null entries in dat are filled before
            // the list is copied.
            _release = new List<string>(dat.release);
            _memo = dat.memo;
        }
        /// <summary>
        /// 複製
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone shares the list references, so each list is rebuilt below.
            var res = (LaboratoryDataSet)this.MemberwiseClone();

            res._premise = new List<Premise>(); foreach (var old in _premise) { res._premise.Add((Premise)old.Clone()); }
            res._medals = new List<MedalData>(); foreach (var old in _medals) { res._medals.Add((MedalData)old.Clone()); }
            res._release = new List<string>(release);

            return res;
        }
        /// <summary>
        /// レベル計算
        /// </summary>
        public int GetLevel()
        {
            // Level is the integer part of sqrt(labExp/10), plus 1. For example, labExp 250 gives
            // sqrt(25)+1 = 6, labExp 300 gives sqrt(30)≈5.48, so 6.48, truncated to 6, and labExp
            // 0 gives 1. The result is stored in _level.
            return _level = (_level > -1) ? (int)(Math.Sqrt((float)GameDatas.Instance.userData.forceData.labExp / 10d) + 1) : _level;
        }
        /// <summary>
        /// 開発経験値　計算
        /// </summary>
        public int GetExp()
        {
            // Multiplication comes before integer division. Level 6 with expGrowth 15 adds 90/10 =
            // 9 to getExp.
            return getExp + (level * expGrowth / 10);
        }
        /// <summary>
        /// 必要リソース　計算
        /// </summary>
        public int ConsResource()
        {
            // Same shape as GetExp. basis 40, growth 25 and level 6 give 40 + 150/10 = 55.
            return basis + (level * growth / 10);
        }
        /// <summary>
        /// 必要メダル全種類 計算
        /// </summary>
        public List<int> ConsMedalAll()
        {
            // One slot for each of the three medal categories. Indices past the end of the medals
            // list give 0.
            var res = new List<int>() { 0,0,0 };
            for(int i = 0;i<res.Count;i++)
            {
                res[i] = ConsMedal(i);
            }
            return res;
        }
        /// <summary>
        /// 必要メダル個数 計算
        /// </summary>
        public int ConsMedal(int medalsNo)
        {
            // Each medal entry works out its own count from the current level.
            return (medalsNo < medals.Count)? medals[medalsNo].ConsMedal(level) : 0;
        }
    }
}
