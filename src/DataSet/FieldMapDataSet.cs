/*
 * Loads land-base and terrain lists from binary data and answers counting queries over the land
 * bases by ruling dominion. The constructor leaves both lists null, so InitRead must run before
 * any query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace DataSet{
	/// <summary>
	/// 属する地域や都市番号を保存するリスト
	/// </summary>
	[System.Serializable]
    [System.Obsolete("つかってないよ")]public class FieldMapDataSet
    {
        /// <summary>
        /// 土地データリスト(政治的支配領域や参照している都市)
        /// </summary>
        public List<MapBaseDataSet> mapBase;

        /// <summary>
        /// 地形データリスト(ダメージ率や回避率)
        /// </summary>
        public List<GeographDataSet> geographData;

		/// <summary>
		/// 初期化完了：生成待ちとか
		/// </summary>
		public FieldMapDataSet()
		{
		}

		/// <summary>
		/// 土地データと地形データをバイナリから読み込んで初期化するメソッド
		/// </summary>
		public void InitRead()
		{
			mapBase = BinaryLoad.ReadDataSet<MapBaseDataSet>();
			geographData = BinaryLoad.ReadDataSet<GeographDataSet>();
		}

		/// <summary>
		/// 地域の数を返す
		/// 0：支配0の土地数
		/// 1：支配1の土地数
		/// 2：それ以外の土地数
		/// 3：全土地数
		/// </summary>
		/// <returns></returns>
		public int[] GetMapBaseCount()
		{
			// Slot 0 counts dominion 0, slot 1 counts dominion 1, slot 2 counts everything else
			// and slot 3 counts every base; for example, dominions 0,1,1,5 give {1,2,1,4}.
			int[] dominionCount = new int[4];

			foreach( MapBaseDataSet map in mapBase )
			{
				if (map.dominion == 0) {
					dominionCount[0]++;
				} else if (map.dominion == 1) {
					dominionCount[1]++;
				} else {
					dominionCount[2]++;
				}

				dominionCount[3]++;
			}

			return dominionCount;
		}

		/// <summary>
		/// 固有IDで地域の数を返す
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		public int GetMapBaseCount( int n )
		{
			// Counts only the bases held by dominion 1 whose type equals n.
			return mapBase.Where(a => a.dominion == 1 && a.type == n).Count();
		}

		/// <summary>
		/// 国家nの空き地を返してくれるすて
		/// </summary>
		/// <returns></returns>
		public List<int> GetVacancy(int dominion)
		{
			List<int> list = new List<int>();

			for( int i = 0 ; i < mapBase.Count ; ++i )
			{
				if( mapBase[i].dominion == dominion )
				{
					for( int j = 0 ; j < mapBase[i].corps.Length ; ++j )
					{
						if( mapBase[i].corps[j] == -1)
						{
							// The break adds each base at most once, even when several of its
							// corps slots hold -1.
							list.Add( i );break;
						}
					}
				}
			}

			return list;
		}
    }
}
