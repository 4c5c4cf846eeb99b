/*
 * Keeps per-category national statistics: a list of BaseInfo entries, one per city category, plus
 * land and occupied-land counts taken from the field map. UpdateDatas refreshes both from a
 * FieldMapSaveSet each turn, and ClearMapDatas zeroes the occupied counts at turn end. Set and
 * Clone copy every BaseInfo and both count arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
	[Serializable]
	public class DomesticData : ICloneable
	{
		/// <summary>国情に関連するデータリスト</summary>
		[SerializeField]
		private List<BaseInfo> _city;
		public List<BaseInfo> city
		{
			get{ return _city = _city ?? HDDataSetDef.SetInitialize<BaseInfo>(HDDataSetDef.DOMESTICDATA_CITY); }
		}

		//REC追加要素
		/// <summary>全土地本数</summary>
		[SerializeField]
		public int[] total
		{
			// Computed live from the current user's field map instead of being stored; when no map
			// exists it returns four zeros.
			get{ return _fieldMap != null ? _fieldMap.GetMapBaseCount(0) : new int[4];	}
		}
		/// <summary>REC追加：土地の数</summary>
		public int[] mapCount{ get; private set; }
		/// <summary>REC追加：占領地の数</summary>
		public int[] mapOverrideCount{ get; private set; }

		public DomesticData()
		{
			_city = HDDataSetDef.SetInitialize<BaseInfo>(HDDataSetDef.DOMESTICDATA_CITY);
			// Each entry's category becomes its list position, so the third BaseInfo gets category
			// 2.
			for (int i = 0; i < city.Count; i++){
				_city[i].category = i;
			}
			mapCount		= new int[4];
			mapOverrideCount = new int[4];
		}
		public DomesticData( DomesticData dat )
		{
			Set( dat );
		}

		public void Set( DomesticData dat )
		{
			_city = new List<BaseInfo>();
			foreach( var _dat in dat._city )
			{
				_city.Add( (BaseInfo)_dat.Clone() );
			}

			mapCount		= (int[])dat.mapCount.Clone();
			mapOverrideCount = (int[])dat.mapOverrideCount.Clone();
		}
		public object Clone()
		{
			DomesticData clone = (DomesticData)MemberwiseClone();
			clone._city = new List<BaseInfo>();
			foreach( var _dat in _city )
			{
				clone._city.Add( (BaseInfo)_dat.Clone() );
			}
			clone.mapCount			= (int[])mapCount.Clone();
			clone.mapOverrideCount	= (int[])mapOverrideCount.Clone();

			return clone;
		}

		FieldMapSaveSet _fieldMap{ get{ return GameDatas.Instance.userData.fieldMap; } }
		/// <summary>
		/// 毎ターン更新できまっせ
		/// </summary>
		public void UpdateDatas( FieldMapSaveSet fm )
		{
			mapCount = fm.GetMapBaseCount(0);
			mapOverrideCount = fm.GetMapBaseOverrideCount();

			for( int index = 0 ; index < _city.Count ; index++ ){
				BaseInfo baseDat = _city[index];

				// The list position is passed as the second argument, so each BaseInfo receives
				// the counts for its own index.
				baseDat.baseCount = fm.GetMapBaseCount(0, index);//REC既存変数名
				baseDat.baseCountValue = fm.GetMapBaseValueCount(0, index);//REC既存変数名
			}
		}

		/// <summary>
		/// 占領地の数を全部0でクリアするぞぃ
		/// ターン終了で呼びこむ
		/// </summary>
		public void ClearMapDatas()
		{
			// Only the first four slots are zeroed; mapCount is left unchanged.
			for( int i = 0 ; i < 4 ; ++i )	mapOverrideCount[i] = 0;
		}
	}
}
