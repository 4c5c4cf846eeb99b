/*
 * Pairs a title index with its name; the index getter clamps into NONINDEX..MAXINDEX and the name
 * getter turns null into HDDataSetDef.NULL, storing the result. Init resets both fields, Set
 * copies through the getters, and Clone is a memberwise copy.
 */
using UnityEngine;
using System;

namespace DataSet {
	/// <summary>
	/// TitleDataクラス
	/// </summary>
	[Serializable]
	public class TitleData : ICloneable {
		[SerializeField]private int _index;				//index
		[SerializeField]private string _name;			//称号名

		public TitleData() {
			Init();
		}
		public TitleData(TitleData dat) {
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
		/// <summary>称号名</summary>
		public string name {
			get {
				return _name = _name == null ? HDDataSetDef.NULL : _name;
			}
			set {
				_name = value;
			}
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init() {
			_index = HDDataSetDef.NONINDEX;
			_name = HDDataSetDef.NULL;
		}
		/// <summary>
		/// 設定
		/// </summary>
		public void Set(TitleData dat) {
			_index = dat.index;
			_name = dat.name;
		}
		/// <summary>
		/// 複製
		/// </summary>
		public object Clone() {
			return this.MemberwiseClone();		//シャローコピー
		}
	}
}
