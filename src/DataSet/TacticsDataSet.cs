/*
 * Defines a tactic combination: identifiers, level, cost, extra power, an effect list, timing, a
 * strategy flag, media and text strings, and display positions. Most getters normalize on read and
 * store the result: they clamp ints, replace null strings with HDDataSetDef.NULL, and rebuild null
 * lists through SetInitialize. The image, voice and text getters substitute without storing, and
 * level is returned raw. Set and Clone both rebuild the two lists and clone each Effect, so a copy
 * can be edited without touching its source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// TacticsDataSetクラス
	/// </summary>
	/// <remarks>ユニットの戦術のクラス</remarks>
	[Serializable]
	public class TacticsDataSet : ICloneable {
		[SerializeField]private int _index;				//index
		[SerializeField]private string _id;				//識別Id
		[SerializeField]private string _name;			//戦術名
		[SerializeField]private int _level;				//戦術組合せレベル
		[SerializeField]private int _cost;				//戦術組合せコスト
		[SerializeField]private int _power;				//追加戦力
		[SerializeField]private List<Effect> _effect;	//エフェクト
		[SerializeField]private int _timing;			//発動タイミング
		[SerializeField]private bool _type;				//戦略戦術
		[SerializeField]private string _image;			//戦術ビジュアル
		[SerializeField]private string _voice;			//声の画像
		[SerializeField]private string _text;			//発言テキスト
		[SerializeField]private List<int> _display;		//戦術表示位置
		[SerializeField]private string _memo;			//設定資料
		[SerializeField]private string _comment;		//ゲーム中表示テキスト
		[SerializeField]private string _icon;			//戦術アイコン

		public TacticsDataSet() {
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
			_level = HDDataSetDef.MINLEVEL;
			_cost = HDDataSetDef.MINCOST;
			_power = HDDataSetDef.MINPOW;
			// Pre-sizes the effect list to TACTICSDATASET_EFFECT entries; the effect getter
			// rebuilds the same shape if the field becomes null.
			_effect = HDDataSetDef.SetInitialize<Effect>(HDDataSetDef.TACTICSDATASET_EFFECT);
			_timing = 0;
			_type = false;
			_image = HDDataSetDef.NULL;
			_voice = HDDataSetDef.NULL;
			_text = HDDataSetDef.NULL;
			// Fills TACTICSDATASET_DISPLAY slots with NONINDEX as the unset position.
			_display = HDDataSetDef.SetInitialize<int>(HDDataSetDef.TACTICSDATASET_DISPLAY, HDDataSetDef.NONINDEX);
			_memo = HDDataSetDef.NULL;
			_comment = HDDataSetDef.NULL;
			_icon = HDDataSetDef.NULL;
		}
		public TacticsDataSet(TacticsDataSet dat) {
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
		/// <summary>識別id</summary>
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
		/// <summary>戦術組合せレベル</summary>
		public int level {
			get {
				// Has no clamping, unlike the other numeric getters.
				return _level;
			}
			set {
				_level = value;
			}
		}
		/// <summary>戦術組合せコスト</summary>
		public int cost {
			get {
				// Clamped between MINTACTICSDATASETCOST and MAXTACTICSDATASETCOST, which are
				// separate constants from the MINCOST used in the constructor.
				return _cost = Math.Min(HDDataSetDef.MAXTACTICSDATASETCOST, Math.Max(HDDataSetDef.MINTACTICSDATASETCOST, _cost));
			}
			set {
				_cost = value;
			}
		}
		/// <summary>追加戦力</summary>
		public int power {
			get {
				return _power = Math.Min(HDDataSetDef.MAXTACTICSDATASETPOWER, Math.Max(HDDataSetDef.MINTACTICSDATASETPOWER, _power));
			}
			set {
				_power = value;
			}
		}
		/// <summary>エフェクト</summary>
		public List<Effect> effect {
			get {
				return _effect = _effect == null ? HDDataSetDef.SetInitialize<Effect>(HDDataSetDef.TACTICSDATASET_EFFECT) : _effect;
			}
			set {
				_effect = value;
			}
		}
		/// <summary>発動タイミング</summary>
		public int timing {
			get {
				return _timing = Math.Min(Enum.GetValues(typeof(HDDataSetDef.ENUMTACTICSDATASETTIMING)).Length - 1, Math.Max(0, _timing));
			}
			set {
				_timing = value;
			}
		}
		/// <summary>戦略戦術</summary>
		public bool type {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}
		/// <summary>画像</summary>
		public string image {
			get {
				// Does not write the substitute back, so _image stays null while callers see
				// HDDataSetDef.NULL.
				return _image == null ? HDDataSetDef.NULL : _image;
			}
			set {
				_image = value;
			}
		}
		/// <summary>声</summary>
		public string voice {
			get {
				return _voice == null ? HDDataSetDef.NULL : _voice;
			}
			set {
				_voice = value;
			}
		}
		/// <summary>発言テキスト</summary>
		public string text {
			get {
				return _text == null ? HDDataSetDef.NULL : _text;
			}
			set {
				_text = value;
			}
		}
		/// <summary>戦術表示位置</summary>
		public List<int> display {
			get {
				return _display = _display == null ? HDDataSetDef.SetInitialize<int>(HDDataSetDef.TACTICSDATASET_DISPLAY, HDDataSetDef.NONINDEX) : _display;
			}
			set {
				_display = value;
			}
		}
		/// <summary>設定資料</summary>
		public string memo {
			get {
				return _memo = _memo == null ? HDDataSetDef.NULL : _memo;
			}
			set {
				_memo = value;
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
		/// <summary>戦術アイコン</summary>
		public string icon {
			get {
				return _icon = _icon == null ? HDDataSetDef.NULL : _icon;
			}
			set {
				_icon = value;
			}
		}
		/// <summary>
		/// 複製
		/// </summary>
		public void Set(TacticsDataSet dat) {
			_index = dat.index;
			_id = dat.id;
			_name = dat.name;
			_level = dat.level;
			_cost = dat.cost;
			_power = dat.power;
			_effect = new List<Effect>();
			// Reads the source's _effect field directly, bypassing the getter's null rebuild, so a
			// source with a null list throws here; _display on the copy below behaves the same
			// way.
			foreach (Effect d in dat._effect) {
				_effect.Add((Effect)d.Clone());
			}
			_timing = dat.timing;
			_type = dat.type;
			_image = dat.image;
			_voice = dat.voice;
			_text = dat.text;
			_display = new List<int>(dat._display);
			_memo = dat.memo;
			_comment = dat.comment;
			_icon = dat.icon;
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			//ディープコピー
			TacticsDataSet dat = (TacticsDataSet)this.MemberwiseClone();
			// MemberwiseClone shares the list references, so both lists are replaced with fresh
			// ones, and each Effect is cloned into the new list.
			dat._effect = new List<Effect>();
			foreach (Effect d in _effect) {
				dat._effect.Add((Effect)d.Clone());
			}
			dat._display = new List<int>(_display);
			return dat;
		}
		/// <summary>
		/// レベル取得
		/// </summary>
		public int GetLevel {
			get {
				// Integer division of the clamped cost: a cost of 250 gives 2, and 99 gives 0.
				return cost / 100;
			}
		}
	}
}
