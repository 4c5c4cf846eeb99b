/*
 * Holds one item's record as a Unity-serializable class whose private fields are read through
 * properties that clamp the value or replace null, then write the corrected value back into the
 * field, so reading a property also repairs the stored data. Set copies every field from another
 * instance and backs the copy constructor, while UpdateSet copies all fields except _max and
 * _equips. Clone starts from a memberwise copy and then gives the copy its own lists, its own
 * equip type and cloned skill entries. clear zeroes the equipped count and sets max to 0 or -1
 * depending on rarity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet
{

        // アイテムデータセット
        [Serializable]
        public class ItemDataSet : ICloneable
        {
            // プロパティ(データ保持（リスト）)
            [SerializeField]
            private int                 _index;     // 識別番号(0-n)
            [SerializeField]
            private string              _id;        // ID（ItemDropで作成 属性1桁+レアランク）
            [SerializeField]
            private int                 _flags;     // アイテムフラグ
            [SerializeField]
            private string              _name;      // アイテム名
            [SerializeField]
            private List<string>        _image;     // アイテム画像
            [SerializeField]
            private int                 _max;       // 所有可能
            [SerializeField]
            private int                 _equips;    // 所有数（装備数）
            [SerializeField]
            private int                 _rare;      // レアアイテム[レアリティ段階]
            [SerializeField]
            private int                 _price;     // 通常価格
            [SerializeField]
            private List<int>           _cost;      // 売却価格
            [SerializeField]
            private bool                _sale;      // 売買フラグ（ON:売却可）
            [SerializeField]
            private int                 _limit;     // 入手制限
            [SerializeField]
            private string              _comment;   // アイテムの説明
            // 装備対象タイプ
            [SerializeField]
            private EquipType           _equipType;
            // ステータス修正
            [SerializeField]
            private List<SkillData>     _status;
            // 特殊効果データ
            [SerializeField]
            private List<SkillData>     _attach;

            /// <summary>
            /// コンストラクタ１
            /// </summary>
            public ItemDataSet()
            {
                _index      = HDDataSetDef.NONINDEX;
                _id         = HDDataSetDef.NULL;
                _flags      = HDDataSetDef.MINITEMDATASETFLAGS;
                _name       = HDDataSetDef.NULL;
                _max        = HDDataSetDef.MINITEMDATASETMAX;
                _equips     = HDDataSetDef.MINITEMDATASETEQUIPS;
                _rare       = HDDataSetDef.MINITEMDATASETRARE;
                _price      = HDDataSetDef.MINITEMDATASETPRICE;
                // The cost list starts with two entries, -1 and 0. The cost property has no
                // setter, so callers change these entries in place through the returned reference.
                _cost       = new List<int>() { -1, 0};
                _sale       = true;
                _limit      = HDDataSetDef.MINITEMDATASETLIMIT;
                _comment    = HDDataSetDef.NULL;
                // The image list is built by HDDataSetDef.SetInitialize from the ITEMDATASET_IMAGE
                // count, with HDDataSetDef.NULL as the fill value.
                _image      = HDDataSetDef.SetInitialize<string>(HDDataSetDef.ITEMDATASET_IMAGE, HDDataSetDef.NULL);
                _equipType  = new EquipType();
                _status     = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.ITEMDATASETE_STATUS);
                _attach     = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.ITEMDATASET_ATTACH);
            }
            /// <summary>
            /// コンストラクタ２
            /// </summary>
            public ItemDataSet(ItemDataSet dat) { Set(dat); }

            // プロパティ
            public int index
            {
                // The getter clamps into [NONINDEX, MAXINDEX] and stores the result, so a read can
                // change the field. For example, an _index below NONINDEX reads back as NONINDEX
                // and keeps that value afterwards.
                get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
                set { _index = value; }
            }
            public string id
            {
                // A null ID is replaced by HDDataSetDef.NULL and stored, so later reads never
                // return null. name and comment use the same rule.
                get { return _id = (_id == null) ? HDDataSetDef.NULL : _id; }
                set { _id = value; }
            }
            public int flags
            {
                get { return _flags = Math.Min(HDDataSetDef.MAXITEMDATASETFLAGS, Math.Max(HDDataSetDef.MINITEMDATASETFLAGS, _flags)); }
                set { _flags = value; }
            }
            public string name
            {
                get { return _name = (_name == null) ? HDDataSetDef.NULL : _name; }
                set { _name = value; }
            }
            public int max
            {
                // The upper bound is the limit property rather than a MAX constant, and limit
                // itself is never clamped. With _max 12 and limit 10 the read returns 10 and
                // stores it. If limit is below MINITEMDATASETMAX, Math.Min yields limit.
                get { return _max = Math.Min(limit,Math.Max(HDDataSetDef.MINITEMDATASETMAX, _max)); }
                set { _max = value; }
            }
            public int equips
            {
                get { return _equips = Math.Min(HDDataSetDef.MAXITEMDATASETEQUIPS, Math.Max(HDDataSetDef.MINITEMDATASETEQUIPS, _equips)); }
                set { _equips = value; }
            }
            public int rare
            {
                get { return _rare = Math.Min(HDDataSetDef.MAXITEMDATASETRARE, Math.Max(HDDataSetDef.MINITEMDATASETRARE, _rare)); }
                set { _rare = value; }
            }
            public int price
            {
                get { return _price = Math.Min(HDDataSetDef.MAXITEMDATASETPRICE, Math.Max(HDDataSetDef.MINITEMDATASETPRICE, _price)); }
                set { _price = value; }
            }
            public bool sale
            {
                // sale and limit are returned as stored, with no range check.
                get { return _sale; }
                set { _sale = value; }
            }
            public int limit
            {
                get { return _limit; }
                set { _limit = value; }
            }
            public string comment
            {
                get { return _comment = (_comment == null) ? HDDataSetDef.NULL : _comment; }
                set { _comment = value; }
            }
            public List<string> image
            {
                get
                {
                    if (_image != null)
                    {
                        // Null entries are replaced in place with HDDataSetDef.NULL. A null list
                        // is rebuilt at its default size instead.
                        for (int i = 0; i < _image.Count; i++) { _image[i] = (_image[i] == null) ? HDDataSetDef.NULL : _image[i]; }
                    }
                    else
                    {
                        _image = HDDataSetDef.SetInitialize<string>(HDDataSetDef.ITEMDATASET_IMAGE, HDDataSetDef.NULL);
                    }
                        return _image;
                }
                set { _image = value; }
            }
            public List<int> cost
            {
                // Read-only: the list itself is handed out, so a caller's edits change this item.
                get { return _cost; }
            }
            public EquipType equipType
            {
                // The equip type is created on first access when it is missing. status and attach
                // likewise rebuild a default-sized list when theirs is null.
                get { if (_equipType == null) { _equipType = new EquipType(); } return _equipType; }
                set { _equipType = value; }
            }
            public List<SkillData> status
            {
                get { if (_status == null) {_status = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.ITEMDATASETE_STATUS); }　return _status; }
                set { _status = value; }
            }
            public List<SkillData> attach
            {
                get { if (_attach == null) { _attach = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.ITEMDATASET_ATTACH); }　return _attach; }
                set { _attach = value; }
            }

            // 基本クラスのメソッドの複製
            public void Set(ItemDataSet dat)
            {
            // Scalars are read through dat's properties, so dat's own fields get clamped or
            // null-filled as a side effect and the copied values are the corrected ones. The lists
            // are read straight from dat's fields, so dat must already hold non-null lists.
            _index          = dat.index;
                _id         = dat.id;
                _flags      = dat.flags;
                _name       = dat.name;
                // The copied max is the clamped value, so it is already capped by dat's limit.
                _max        = dat.max;
                _equips     = dat.equips;
                _rare       = dat.rare;
                _price      = dat.price;
                // New lists are made so that the two items never share a list. Changing one item's
                // cost or image afterwards leaves the other unchanged.
                _cost       = new List<int>(dat._cost);
                _sale       = dat._sale;
                _limit      = dat.limit;
                _comment    = dat.comment;
                _image      = new List<string>(dat._image);
                _equipType  = (EquipType)dat._equipType.Clone();
                // Each SkillData is cloned one by one, so later edits to a status or attach entry
                // on either item stay separate.
                _status     = new List<SkillData>();　foreach (var old in dat._status) { _status.Add((SkillData)old.Clone());}
            _attach = new List<SkillData>(); foreach (var old in dat._attach) { _attach.Add((SkillData)old.Clone()); }
            }
            /// <summary>
            /// DB更新用
            /// </summary>
            public void UpdateSet(ItemDataSet dat)
            {
                // DB更新 所有可能数・装備数は更新しない
                _index = dat.index;
                // The remaining copies follow the same rules as Set: clamped reads from dat, and
                // fresh lists with cloned entries.
                _id = dat.id;
                _flags = dat.flags;
                _name = dat.name;
                _rare = dat.rare;
                _price = dat.price;
                _cost = new List<int>(dat._cost);
                _sale = dat._sale;
                _limit = dat.limit;
                _comment = dat.comment;
                _image = new List<string>(dat._image);
                _equipType = (EquipType)dat._equipType.Clone();
                _status = new List<SkillData>(); foreach (var old in dat._status) { _status.Add((SkillData)old.Clone()); }
                _attach = new List<SkillData>(); foreach (var old in dat._attach) { _attach.Add((SkillData)old.Clone()); }
            }

            /// <summary>
            /// 複製
            /// </summary>
            public object Clone()
            {
                // MemberwiseClone copies the value fields and string references. The reference
                // fields below are then replaced, so the clone shares no mutable list or object
                // with this item.
                var res = (ItemDataSet)this.MemberwiseClone();

                res._image = new List<string>(this._image);
                res._equipType = (EquipType)this._equipType.Clone();
                res._cost = new List<int>(this._cost);

                res._status = new List<SkillData>();
                foreach (var old in _status) { res._status.Add((SkillData)old.Clone()); }

                res._attach = new List<SkillData>();
                foreach (var old in _attach) { res._attach.Add((SkillData)old.Clone()); }
                return res;
            }

            /// <summary>
            /// 破棄
            /// </summary>
            public void clear()
            {
                // Goes through the setters, so nothing is clamped until the next read. rare is
                // read through its clamping getter.
                equips = 0;
                // For rare below 3, max becomes 0. For rare 3 and up, max becomes -1, the state
                // that ItemDrop.OpenRankItems searches for and turns back into 0.
                if (rare<3)
                {
                    max = 0;
                }
                else
                {
                    max = -1;
                }
            }
        }
}
