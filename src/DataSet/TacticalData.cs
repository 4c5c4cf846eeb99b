/*
 * Holds one tactic assignment: who uses it, its index, id, name, trigger timing and a fixed flag.
 * Getters clamp the numbers into HDDataSetDef ranges and turn null strings into HDDataSetDef.NULL,
 * then write the corrected value back into the field, so reading a property can change stored
 * state. Set(TacticalData) copies through those getters, so every copy is already normalized.
 * ExchangeTiming converts the stored timing into a SkillTiming. SetUnitTacticalData fills id, name
 * and user from a unit's currently selected tactic.
 */
using UnityEngine;
using System;

namespace DataSet {
	/// <summary>
	/// TacticalDataクラス
	/// </summary>
	[Serializable]
	public class TacticalData : ICloneable {
		[SerializeField]private int _user;				//使用者
		/// <summary>
		/// Unlike the other fields it has no SerializeField, so Unity does not serialize it.
		/// </summary>
		private int _index;								//index
		[SerializeField]private string _id;				//戦術Id
		[SerializeField]private string _name;			//戦術名
		[SerializeField]private int _timing;			//発動タイミング
		[SerializeField]private bool _permanency;		//固定フラグ

		public TacticalData() {
			Init();
		}
		public TacticalData(TacticalData dat) {
			Set(dat);
		}

		/// <summary>ユーザ</summary>
		public int user {
			get {
				// Stores the clamped value, so an out-of-range value assigned through the setter
				// is corrected on its first read.
				return _user = Math.Min(HDDataSetDef.MAXUSER, Math.Max(HDDataSetDef.MINUSER, _user));
			}
			set {
				_user = value;
			}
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
		/// <summary>戦術Id</summary>
		public string id {
			get {
				return _id = _id == null ? HDDataSetDef.NULL : _id;
			}
			set {
				_id = value;
			}
		}
		/// <summary>戦術名</summary>
		public string name {
			get {
				return _name = _name == null ? HDDataSetDef.NULL : _name;
			}
			set {
				_name = value;
			}
		}
		/// <summary>発動タイミング</summary>
		public int timing {
			get {
				// The upper bound is the member count of ENUMTACTICSDATASETTIMING minus one; with
				// three members, a stored 5 reads back as 2 and a stored -1 reads back as 0.
				return _timing = Math.Min(Enum.GetValues(typeof(HDDataSetDef.ENUMTACTICSDATASETTIMING)).Length - 1, Math.Max(0, _timing));
			}
			set {
				_timing = value;
			}
		}
		/// <summary>固定フラグ</summary>
		public bool permanency {
			get {
				return _permanency;
			}
			set {
				_permanency = value;
			}
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init() {
			_user = HDDataSetDef.MINUSER;
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
			_timing = 0;
			_permanency = false;
		}
		/// <summary>
		/// 複製
		/// </summary>
		public void Set(TacticalData dat) {
			_user = dat.user;
			_index = dat.index;
			_id = dat.id;
			_name = dat.name;
			_timing = dat.timing;
			_permanency = dat.permanency;
		}
		/// <summary>
		/// 複製
		/// </summary>
		/// <param name="usr">ユーザ</param>
		/// <param name="idx">index</param>
		/// <param name="tid">Id</param>
		/// <param name="nam">名前</param>
		/// <param name="tmg">発動タイミング</param>
		/// <param name="pmc">固定フラグ</param>
		public void Set(int usr, int idx, string tid, string nam, int tmg, bool pmc) {
			// Only accepts the values when usr and idx are above NONINDEX and tid differs from
			// HDDataSetDef.NULL; otherwise the whole record is reset. nam and tmg are stored raw
			// and are only normalized later by their getters.
			if (usr > HDDataSetDef.NONINDEX && idx > HDDataSetDef.NONINDEX && tid != HDDataSetDef.NULL) {
				_user = usr;
				_index = idx;
				_id = tid;
				_name = nam;
				_timing = tmg;
				_permanency = pmc;
			} else {
				Init();
			}
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			// All fields are ints, bools or immutable strings, so the shallow copy shares no
			// mutable state with the original.
			return this.MemberwiseClone();		//シャローコピー
		}
		/// <summary>
		/// 発動タイミングの変換
		/// </summary>
		public SkillConfig.SkillBase.SkillTiming ExchangeTiming() {
			SkillConfig.SkillBase.SkillTiming rt;

			// Reads through the clamped getter: 1 maps to ラウンド開始時のみ, 2 maps to ラウンド終了時のみ, and 0 or
			// any other value maps to チャージ後即発動.
			switch (timing) {
			case 1:		rt = SkillConfig.SkillBase.SkillTiming.ラウンド開始時のみ;	break;
			case 2:		rt = SkillConfig.SkillBase.SkillTiming.ラウンド終了時のみ;	break;
			default:	rt = SkillConfig.SkillBase.SkillTiming.チャージ後即発動;	break;
			}
			return rt;
		}
		/// <summary>
		/// 戦術情報を設定
		/// </summary>
		/// <param name="u">ユニット</param>
		public void SetUnitTacticalData(UnitData u) {
			// Precondition: u.tactics must have an entry at u.tacticsIndex. timing, index and
			// permanency are left unchanged.
			int now = u.tacticsIndex;

			_name = u.tactics[now].name;
			_id = u.tactics[now].id;
			_user = u.location;
		}
		/// <summary>
		/// 戦術情報を再設定
		/// </summary>
		public void ReetUnitTacticalData() {
			Init();
		}
	}
}
