/*
 * Holds one division's definition as read from data: names, leader, role, movement, AI,
 * reinforcement, force and progress settings, unit slots and images. Every getter repairs the
 * stored value before returning it, clamping numbers to their HDDataSetDef range and replacing
 * null strings or lists with defaults, and writes the repaired value back to the field. Set and
 * Clone build copies with new lists, in which the DiviData entries are cloned one by one.
 */
namespace DataSet {
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    [System.Serializable]
    public class DivisionDataSet : System.ICloneable
    {

        [SerializeField]
        private int _index;
        [SerializeField]
        private string _id;
        [SerializeField]
        private string _name;
        [SerializeField]
        private string _unique;
        [SerializeField]
        private string _troops;
        [SerializeField]
        private int _dominion;
        [SerializeField]
        private int _leader;
        [SerializeField]
        private int _role;
        [SerializeField]
        private int _move;
        [SerializeField]
        private int _ai;
        [SerializeField]
        private int _reinforcements;
        [SerializeField]
        private string _bgm;
        [SerializeField]
        private string _bg;
        [SerializeField]
        private int _force;
        [SerializeField]
        private int _progress;
        /// <summary>
        /// Unit slots, created with DIVISIONDATASET_DIVS entries.
        /// </summary>
        [SerializeField]
        private List<DiviData> _divs;
        [SerializeField]
        private int _script;
        [SerializeField]
        private List<string> _image1;


        // コンストラクタ
        public DivisionDataSet() {
            // Every field starts at its HDDataSetDef lower bound or its empty marker, so a new
            // instance reads the same through the clamping getters.
            this._index = HDDataSetDef.NONINDEX;
            this._id = HDDataSetDef.NULL;
            this._name = HDDataSetDef.NULL;
            this._unique = HDDataSetDef.NULL;
            this._troops = HDDataSetDef.NULL;
            this._dominion = HDDataSetDef.MINDOMINION;
            this._leader = HDDataSetDef.NONLEADER;
            this._role = HDDataSetDef.MINROLE;
            this._move = HDDataSetDef.MINMOVE;
            this._ai = HDDataSetDef.AIATT;
            this._reinforcements = HDDataSetDef.NONREINFORCEMENTS;
            this._bgm = HDDataSetDef.NULL;
            this._bg = HDDataSetDef.NULL;
            this._force = HDDataSetDef.NONINT;
            this._progress = HDDataSetDef.MINPROGRESS;
            this._divs = HDDataSetDef.SetInitialize<DiviData>(HDDataSetDef.DIVISIONDATASET_DIVS);
            this._script = HDDataSetDef.NONINDEX;
            this._image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.DIVISIONDATASET_IMAGE1,HDDataSetDef.NULL);
        }
        // コンストラクタ
        public DivisionDataSet(DivisionDataSet dat) {
            this.Set(dat);
        }

		public int index {
			get {
				// Clamps between NONINDEX and MAXINDEX and stores the result, so reading the
				// property can change the field; a value below NONINDEX comes back as NONINDEX.
				return this._index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, this._index));
			}
			set {
				this._index = value;
			}
		}

		public string id {
			get {
                // A null field becomes HDDataSetDef.NULL on its first read and keeps that value;
                // the other string getters follow the same rule.
                return this._id = (this._id == null) ? HDDataSetDef.NULL : this._id;
			}
			set {
				this._id = value;
			}
		}

		public string name {
			get {
                return this._name = (this._name == null) ? HDDataSetDef.NULL : this._name;
			}
			set {
				this._name = value;
			}
		}

		public string unique {
			get {
                return this._unique = (this._unique == null) ? HDDataSetDef.NULL : this._unique;
			}
			set {
				this._unique = value;
			}
		}

		public string troops {
			get {
                return this._troops = (this._troops == null) ? HDDataSetDef.NULL : this._troops;
			}
			set {
				this._troops = value;
			}
		}

		public int dominion {
			get {
				return this._dominion = Math.Min(HDDataSetDef.MAXDOMINION, Math.Max(HDDataSetDef.MINDOMINION, this._dominion));
			}
			set {
				this._dominion = value;
			}
		}

		public int leader {
			get {
				// A leader below NONLEADER reads as NONLEADER, the value the constructor uses for
				// no leader.
				return this._leader = Math.Min(HDDataSetDef.MAXLEADER, Math.Max(HDDataSetDef.NONLEADER, this._leader));
			}
			set {
				this._leader = value;
			}
		}

		public int role {
			get {
				return this._role = Math.Min(HDDataSetDef.MAXROLE, Math.Max(HDDataSetDef.MINROLE, this._role));
			}
			set {
				this._role = value;
			}
		}

		public int move {
			get {
				return this._move = Math.Min(HDDataSetDef.MAXMOVE, Math.Max(HDDataSetDef.MINMOVE, this._move));
			}
			set {
				this._move = value;
			}
		}

		public int ai {
			get {
				return this._ai = Math.Min(HDDataSetDef.MAXAI, Math.Max(HDDataSetDef.MINAI, this._ai));
			}
			set {
				this._ai = value;
			}
		}

		public int reinforcements {
			get {
				return this._reinforcements = Math.Min(HDDataSetDef.MAXREINFORCEMENTS, Math.Max(HDDataSetDef.NONREINFORCEMENTS, this._reinforcements));
			}
			set {
				this._reinforcements = value;
			}
		}

		public string bgm {
			get {
				return this._bgm = (this._bgm == null) ? HDDataSetDef.NULL : this._bgm;
			}
			set {
				this._bgm = value;
			}
		}

		public string bg {
			get {
				return this._bg = (this._bg == null) ? HDDataSetDef.NULL : this._bg;
			}
			set {
				this._bg = value;
			}
		}

		public int force {
			get {
				return this._force = Math.Min(HDDataSetDef.MAXFORCE, Math.Max(HDDataSetDef.MINFORCE, this._force));
			}
			set {
				this._force = value;
			}
		}

		public int progress {
			get {
				return this._progress = Math.Min(HDDataSetDef.MAXPROGRESS, Math.Max(HDDataSetDef.MINPROGRESS, this._progress));
			}
			set {
				this._progress = value;
			}
		}

		public List<DiviData> divs {
			get {
                // A null list, as left by a load without this field, is recreated with default
                // entries instead of being returned as null.
                if (_divs == null) {
                    _divs = HDDataSetDef.SetInitialize<DiviData>(HDDataSetDef.DIVISIONDATASET_DIVS);
                }
                return _divs;
            }
			set {
				this._divs = value;
			}
		}

		public int script {
			get {
				return this._script = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, this._script));
			}
			set {
				this._script = value;
			}
		}

		public List<string> image1 {
			get {
                if (this._image1 != null) {
                    // Null entries are replaced in place; the length of the list is kept as it is.
                    for (int i = 0; i < this._image1.Count; i++) {
                        this._image1[i] = (this._image1[i] == null) ? HDDataSetDef.NULL : this._image1[i];
                    }
                } else {
                    _image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.DIVISIONDATASET_IMAGE1,HDDataSetDef.NULL);
                }
                return this._image1;
			}
			set {
				this._image1 = value;
			}
		}


        // 自身のインスタンスを、受け取ったインスタンスと、同じ状態にします。
        // 主に、「データセット」を「セーブデータから復元する際」等に使用します。
        public void Set(DivisionDataSet dat) {
            // The values are read through the properties, so the copy receives clamped, non-null
            // values. The lists are read through the properties too, so a missing list is recreated.
            this._index = dat.index;
            this._id = dat.id;
            this._name = dat.name;
            this._unique = dat.unique;
            this._troops = dat.troops;
            this._dominion = dat.dominion;
            this._leader = dat.leader;
            this._role = dat.role;
            this._move = dat.move;
            this._ai = dat.ai;
            this._reinforcements = dat.reinforcements;
            this._bgm = dat.bgm;
            this._bg = dat.bg;
            this._force = dat.force;
            this._progress = dat.progress;
            // The copy gets its own list of cloned slots, so editing a slot in one instance leaves
            // the other unchanged.
            this._divs = new List<DiviData>();
			foreach (var model in dat.divs) {
				this._divs.Add((DiviData)model.Clone());
			}
            this._script = dat.script;
            // A new list holding the same strings.
            this._image1 = new List<string>(dat.image1);
        }
        // 自身のインスタンスの複製を生成して返します。
        public object Clone() {
            // MemberwiseClone copies every field as stored, without clamping, and only the two
            // lists are replaced. The source lists are read through their getters, so null lists
            // in this instance are created as a side effect.
            DivisionDataSet thisDataSet = (DivisionDataSet)this.MemberwiseClone();
            thisDataSet._divs = new List<DiviData>();
			foreach (var model in divs) {
				thisDataSet._divs.Add((DiviData)model.Clone());
            }
            thisDataSet._image1 = new List<string>(image1);
            return thisDataSet;
        }
    }
}
