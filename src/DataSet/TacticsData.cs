/*
 * A serializable record of a unit's tactic made of id, name, image, voice and script strings.
 * Every getter replaces null with HDDataSetDef.NULL and stores it, and Set copies through those
 * getters, so a copy never holds null. Clone is a memberwise copy, which shares only immutable
 * strings.
 */
using UnityEngine;
using System;

namespace DataSet {
	/// <summary>
	/// TacticsDataクラス
	/// </summary>
	/// <remarks>ユニットの戦術のクラス</remarks>
	[Serializable]
	public class TacticsData : ICloneable {
		[SerializeField]private string _id;				//識別Id
		[SerializeField]private string _name;			//戦術名称
		[SerializeField]private string _image;			//戦術ビジュアル
		[SerializeField]private string _voice;			//声の画像
		[SerializeField]private string _script;			//発言

		public TacticsData() {
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
			_image = HDDataSetDef.NULL;
			_voice = HDDataSetDef.NULL;
			_script = HDDataSetDef.NULL;
		}
		public TacticsData(TacticsData dat) {
			// Set reads dat's properties, so passing null throws a NullReferenceException.
			Set(dat);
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
		/// <summary>戦術名称</summary>
		public string name {
			get {
				return _name = _name == null ? HDDataSetDef.NULL : _name;
			}
			set {
				_name = value;
			}
		}
		/// <summary>画像</summary>
		public string image {
			get {
				return _image = _image == null ? HDDataSetDef.NULL : _image;
			}
			set {
				_image = value;
			}
		}
		/// <summary>声</summary>
		public string voice {
			get {
				return _voice = _voice == null ? HDDataSetDef.NULL : _voice;
			}
			set {
				_voice = value;
			}
		}
		/// <summary>発言</summary>
		public string script {
			get {
				return _script = _script == null ? HDDataSetDef.NULL : _script;
			}
			set {
				_script = value;
			}
		}
		/// <summary>
		/// 複製
		/// </summary>
		public void Set(TacticsData dat) {
			_id = dat.id;
			_name = dat.name;
			_image = dat.image;
			_voice = dat.voice;
			_script = dat.script;
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			return this.MemberwiseClone();		//シャローコピー
		}
	}
}
