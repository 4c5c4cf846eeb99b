/*
 * Defines a title: id, medal conditions, name, rank, position, status skills, tribe, special,
 * divine level, an attached SkillData, recipe and comment. Getters normalize on read and store the
 * result: they clamp ints, replace null strings with HDDataSetDef.NULL, and recreate null lists or
 * a null attach. tribe and special go through NTCheckStr with HDDataSetDef constants and do not
 * store anything. Set and Clone copy medal, status and attach into new objects, so copies share no
 * mutable state with the source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// TitleDataSetクラス
	/// </summary>
	[Serializable]
	public class TitleDataSet : ICloneable {
		[SerializeField]private int _index;				//index
		[SerializeField]private string _id;				//識別Id
		[SerializeField]private List<int> _medal;		//称号取得条件
		[SerializeField]private string _name;			//称号名
		[SerializeField]private int _rank;				//ランク
		[SerializeField]private int _pos;				//ポジション
		[SerializeField]private List<SkillData> _status;	//ステータス
		[SerializeField]private string _tribe;			//種族
		[SerializeField]private string _special;		//特種スキル
		[SerializeField]private int _divine;			//神格
		[SerializeField]private SkillData _attach;		//付加
		[SerializeField]private string _recipe;			//組合せ効果
		[SerializeField]private string _comment;		//ゲーム中表示テキスト

		public TitleDataSet() {
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			// TITLEDATASET_MEDAL slots, each starting at NONINDEX as "no condition".
			_medal = HDDataSetDef.SetInitialize<int>(HDDataSetDef.TITLEDATASET_MEDAL, HDDataSetDef.NONINDEX);
			_name = HDDataSetDef.NULL;
			_rank = HDDataSetDef.MINRANK;
			_pos = HDDataSetDef.MINTITLEDATASETPOS;
			// Pre-sized to TITLEDATASET_STATUS entries; the status getter recreates this shape if
			// the field becomes null.
			_status = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.TITLEDATASET_STATUS);
			_tribe = HDDataSetDef.NULL;
			_special = HDDataSetDef.NULL;
			_divine = HDDataSetDef.NONDIVINE;
			_attach = new SkillData();
			_recipe = HDDataSetDef.NULL;
			_comment = HDDataSetDef.NULL;
		}
		public TitleDataSet(TitleDataSet dat) {
			Set(dat);
		}

		/// <summary>index</summary>
		public int index {
			get {
				return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index));
			}
			set {
				_index = value;
			}
		}
		/// <summary>識別Id</summary>
		public string id {
			get {
				return _id = _id == null ? HDDataSetDef.NULL : _id;
			}
			set {
				_id = value;
			}
		}
		/// <summary>称号取得条件</summary>
		public List<int> medal {
			get {
				if (_medal == null) {
					_medal = HDDataSetDef.SetInitialize<int>(HDDataSetDef.TITLEDATASET_MEDAL, HDDataSetDef.NONINDEX);
				}
				return _medal;
			}
			set {
				_medal = value;
			}
		}
		/// <summary>称号名</summary>
		public string name {
			get {
				return _name = _name == null ? HDDataSetDef.NULL : _name;
			}
			set {
				_name = value;
			}
		}
		/// <summary>ランク</summary>
		public int rank {
			get {
				return _rank = Math.Min(HDDataSetDef.MAXRANK, Math.Max(HDDataSetDef.MINRANK, _rank));
			}
			set {
				_rank = value;
			}
		}
		/// <summary>ポジション</summary>
		public int pos {
			get {
				return _pos = Math.Min(HDDataSetDef.MAXTITLEDATASETPOS, Math.Max(HDDataSetDef.MINTITLEDATASETPOS, _pos));
			}
			set {
				_pos = value;
			}
		}
		/// <summary>ステータス</summary>
		public List<SkillData> status {
			get {
				if (_status == null) {
					_status = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.TITLEDATASET_STATUS);
				}
				return _status;
			}
			set {
				_status = value;
			}
		}
		/// <summary>種族</summary>
		public string tribe {
			get {
				// The result of NTCheckStr is returned without being stored, so _tribe keeps its
				// raw value; special below works the same way.
				return _tribe.NTCheckStr(HDDataSetDef.STRTRIBE);
			}
			set {
				_tribe = value;
			}
		}
		/// <summary>特種スキル</summary>
		public string special {
			get {
				return _special.NTCheckStr(HDDataSetDef.STRSPECIAL);
			}
			set {
				_special = value;
			}
		}
		/// <summary>神格</summary>
		public int divine {
			get {
				// NONDIVINE is the lower bound, so values below it read back as NONDIVINE.
				return _divine = Math.Min(HDDataSetDef.MAXDIVINE, Math.Max(HDDataSetDef.NONDIVINE, _divine));
			}
			set {
				_divine = value;
			}
		}
		/// <summary>付加</summary>
		public SkillData attach {
			get {
				if (_attach == null) {
					_attach = new SkillData();
				}
				return _attach;
			}
			set {
				_attach = value;
			}
		}
		/// <summary>組合せ効果</summary>
		public string recipe {
			get {
				return _recipe = _recipe == null ? HDDataSetDef.NULL : _recipe;
			}
			set {
				_recipe = value;
			}
		}
		/// <summary>ゲーム中表示テキスト</summary>
		public string comment {
			get {
				return _comment = _comment == null ? HDDataSetDef.NULL : _comment;
			}
			set {
				_comment = value;
			}
		}
		/// <summary>
		/// 複製
		/// </summary>
		public void Set(TitleDataSet dat) {
			_index = dat.index;
			_id = dat.id;
			// medal is copied through its getter, so a null source list is rebuilt first. status
			// and attach below read the source fields directly, so a null there throws.
			_medal = new List<int>(dat.medal);
			_name = dat.name;
			_rank = dat.rank;
			_pos = dat.pos;
			_status = new List<SkillData>();
			foreach (SkillData d in dat._status) {
				_status.Add((SkillData)d.Clone());
			}
			_tribe = dat.tribe;
			_special = dat.special;
			_divine = dat.divine;
			_attach = (SkillData)dat._attach.Clone();
			_recipe = dat.recipe;
			_comment = dat.comment;
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			//ディープコピー
			TitleDataSet dat = (TitleDataSet)this.MemberwiseClone();
			// Goes through the medal getter, which may also initialize the source's own _medal.
			// MemberwiseClone shared all three references, so each one is replaced here.
			dat._medal = new List<int>(medal);
			dat._status = new List<SkillData>();
			foreach (SkillData d in _status) {
				dat._status.Add((SkillData)d.Clone());
			}
			dat._attach = (SkillData)_attach.Clone();
			return dat;
		}
	}
}
