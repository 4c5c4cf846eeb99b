/*
 * Tracks a resource amount now, its cap limit, an add amount and a reward amount. now is clamped
 * to [MINBASEINFONEXT, limit], and limit is clamped to [INITLIMIT, MAXBASEINFONEXT]. Lowering the
 * cap therefore lowers now on its next read. GetAdd fills add from difficulty-indexed tables, and
 * the limit helpers raise, reset or max out the cap.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class ResourceData : ICloneable
    {

		[SerializeField]
		private int    _now;
        [SerializeField]
		private int    _limit;
        [SerializeField]
        private int    _add;
        [SerializeField]
        private int    _reward;

		//--------------------		

		public ResourceData() {
		
			_now	= HDDataSetDef.MINBASEINFONEXT;	
			_limit	= HDDataSetDef.INITLIMIT;
			_add	= HDDataSetDef.MINBASEINFONEXT;	
			_reward	= HDDataSetDef.MINBASEINFONEXT;

		}
		public ResourceData( ResourceData dat ) {
		
			Set( dat );	
		
		}

		//--入手Pointの上限  ＨＤ５のＰＯＩＮＴ、を一部変えて流用

		public int now{
			set{
				_now	= value;
			}
			// limit is read through its getter, so the cap is normalized first; for example, now
			// set to 80 under a limit of 50 reads, and is saved, as 50.
			get{ return	_now = Math.Min( limit , Math.Max( HDDataSetDef.MINBASEINFONEXT , _now ) ); }
		}

		public int limit{
			set{
				_limit	= value;
			}
			get{ return _limit = Math.Min( HDDataSetDef.MAXBASEINFONEXT , Math.Max( HDDataSetDef.INITLIMIT , _limit ) ); }
		}

        private ForceData forcedata
        {
            get
            {
                return GameDatas.Instance.userData.forceData;
            }
        }

        private int RankOffset
        {
            get
            {
                // Each difficulty owns six consecutive table entries, so difficulty 2 starts at
                // entry 12.
                return GameDatas.Instance.userData.gameData.difficulty * 6;
            }
        }

        public int add{
			set{
				_add	= value;
			}
			get{ return _add = Math.Min( HDDataSetDef.MAXBASEINFONEXT , Math.Max( HDDataSetDef.MINBASEINFONEXT , _add ) ); }
		}

        public int reward{
			set{
				_reward	= value;
			}
			get{ return _reward = Math.Min( HDDataSetDef.MAXBASEINFONEXT , Math.Max( HDDataSetDef.MINBASEINFONEXT , _reward ) ); }
		}

		//--------------------

		public void Set( ResourceData dat ){
		
			_now	= dat.now;
			_limit	= dat._limit;
			_add	= dat.add;
		    _reward	= dat.reward;
			
		}

        //--------------------

        public void GetAdd(int rank, int baseCountValue, int i)
        {
            // Example: difficulty 1 and i = 2 use entry 8. With table values 10 and 3, rank 4 and
            // baseCountValue 5, add is 10 + 12 + 5 = 27 before the getter's clamp.
            add = HDDataSetDef.BASEADD[RankOffset + i] + (rank * HDDataSetDef.RANKBOUNUSCOEFF[RankOffset + i]) + baseCountValue;

            Debug.Log("　基本増加量[RankOffset:" + (RankOffset + i) + "]：" + HDDataSetDef.BASEADD[RankOffset + i] + "＋");
            Debug.Log("　ランク：" + rank + " × ランクボーナス係数：" + HDDataSetDef.RANKBOUNUSCOEFF[RankOffset + i] + "＋");
            Debug.Log("　都市資源合計：" + baseCountValue + " × 難易度増加係数：" + HDDataSetDef.DIFFICULTYCOEFF[RankOffset + i]);
        }

        //--Limit値を上げる

        public int SetLimitUp()
        {
            int n;
            // Returns the sum before clamping, while the stored limit is clamped on its next read,
            // so near MAXBASEINFONEXT the returned value can exceed limit.
            limit = n = limit + HDDataSetDef.ADDLIMIT;
            return n;
        }

        //--Limit値の値が上限に達したか

        public bool isLimitMax
        {
            get
            {
                return limit >= HDDataSetDef.MAXBASEINFONEXT ? true : false;
            }
        }

        //--現在値がLimit値に達したか

        public bool isLimit
        {
            get
            {
                // now never reads above limit, so this is true exactly when now equals limit.
                return now >= limit ? true : false;
            }
        }

        //--Limit値を初期値にする

        public void InitLimit()
        {
            _limit = HDDataSetDef.INITLIMIT;
        }

        //--Limit値を最大値にする

        public void MaxLimit()
        {
            _limit = HDDataSetDef.MAXBASEINFONEXT;
        }

        //--------------------------------
        //--クローン化用
        //--------------------------------

        public object Clone(){
        	return this.MemberwiseClone ();
        }

    }

}
