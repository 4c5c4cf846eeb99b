/*
 * Describes one national policy: a clamped index, a display id and a name, whether it can be used,
 * and its list of SkillData effects. The getters turn a null string into HDDataSetDef.NULL and a
 * null effect list into a freshly initialized one, writing that default back into the field. Set
 * and Clone both build a new list of cloned SkillData, so copies never share effect objects with
 * their source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace DataSet
{
    [System.Serializable]
    public class DomesticSkillDataSet : System.ICloneable
    {
        /// <summary>
        /// 国策のインデックス
        /// </summary>
        [SerializeField]
        private int _index;
        public int index
        {
            // Clamped into NONINDEX..MAXINDEX and stored, so an index past MAXINDEX reads as
            // MAXINDEX from then on.
            get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
            set { _index = value; }
        }

        /// <summary>
        /// テキストデータベース上、プレイヤーが見れる国策の名前
        /// </summary>
        [SerializeField]
        private string _id;
        public string id
        {
            get { return _id = (_id == null) ? HDDataSetDef.NULL : _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 国策名
        /// </summary>
        [SerializeField]
        private string _name;
        public string name
        {
            get { return _name = (_name == null) ? HDDataSetDef.NULL : _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 国策が使用できるか
        /// </summary>
        [SerializeField]
        private bool _release;
        public bool release
        {
            get { return _release; }
            set { _release = value; }
        }

        /// <summary>
        /// DomesticSkillに登録されている効果リスト
        /// </summary>
        [SerializeField]
        private List<SkillData> _effects;
        public List<SkillData> effects
        {
            // Lazily creates the default list of DOMESTICSKILLDATASET_EFFECTS entries when the
            // field is null, for example after deserializing data that lacks it.
            get { return _effects = (_effects == null) ? _effects = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.DOMESTICSKILLDATASET_EFFECTS) : _effects; }
            set { _effects = value; }
        }

        public DomesticSkillDataSet()
        {
            _index	= HDDataSetDef.NONINDEX;
            _id		= HDDataSetDef.NULL;
            _name	= HDDataSetDef.NULL;
            _release = false;
            _effects = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.DOMESTICSKILLDATASET_EFFECTS);
        }

        public DomesticSkillDataSet( DomesticSkillDataSet dat )
        {
            Set( dat );
        }

        public void Set( DomesticSkillDataSet dat )
        {
            _index	= dat.index;
            _id		= dat.id;
            _name	= dat.name;
            _release = dat.release;

            _effects = new List<SkillData>();
            // Iterates dat._effects directly, bypassing the lazy default in effects, so the
            // source's list must already exist; a null list here throws.
            foreach( var _dat in dat._effects )
            {
                _effects.Add( (SkillData)_dat.Clone() );
            }
        }

        public object Clone()
        {
            DomesticSkillDataSet clone = ( DomesticSkillDataSet )MemberwiseClone();
            // Replaces the list that MemberwiseClone shared with one holding cloned effects; the
            // other fields are value types or immutable strings, so the shallow copy already
            // covers them.
            clone._effects = new List<SkillData>();
            foreach( var _dat in _effects )
            {
                clone._effects.Add( (SkillData)_dat.Clone() );
            }

            return clone;
        }
    }
}
