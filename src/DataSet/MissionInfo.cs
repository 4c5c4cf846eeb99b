/*
 * Stores one mission's result record, serializable by Unity: index, name, two difficulty values,
 * rank, rate, score, turn count and kill count. Each getter clamps its field into HDDataSetDef
 * bounds, or replaces a null string with HDDataSetDef.NULL, and writes the result back, while
 * setters store values unchecked. Set copies every field through those getters; Clone is a plain
 * MemberwiseClone.
 */
using System;

using UnityEngine;

namespace DataSet
{
	/// --------------------------------------------------
	/// <summary>
	/// ミッションジャーナル用情報
	/// </summary>
	/// <remarks>
	/// S1ユーザージャーナル情報格納クラス
	/// </remarks>
	/// --------------------------------------------------

	[Serializable]
	public class MissionInfo : System.ICloneable
	{
		[SerializeField]
		private int     _index;            //インデックス
		[SerializeField]
		private string  _name;             //ミッション名
		[SerializeField]
		private int     _difficulty;       //難度
		[SerializeField]
		private int     _difficulty2;      //ハロ部屋用
		[SerializeField]
		private string  _rank;             //クリアランク
		[SerializeField]
		private Float   _rate;             //評価率
		[SerializeField]
		private string  _score;            //スコア
		[SerializeField]
		private int     _log;              //消費ターン数
		[SerializeField]
		private int     _killed;           //撃墜数

		//コンストラクタ
		public MissionInfo()
		{
			this._index       = HDDataSetDef.NONINDEX;
			this._name        = HDDataSetDef.NULL;
			this._difficulty  = HDDataSetDef.MINDIFFICULTY;
			this._difficulty2 = HDDataSetDef.MINDIFFICULTY2;
			this._rank        = HDDataSetDef.NULL;
			this._rate        = HDDataSetDef.MINMISSIONINFORATE;
			this._score       = HDDataSetDef.NULL;
			this._log         = HDDataSetDef.MINMISSIONS;
			this._killed      = HDDataSetDef.MINMISSIONINKILLED;
		}

		//クローンコンストラクタ
		public MissionInfo(MissionInfo dat)
		{
			Set (dat);
		}

		// Properties ------------------------------

		public int index 
		{
			get 
			{
				return this._index = Math.Min(HDDataSetDef.MAXINDEX,Math.Max(HDDataSetDef.NONINDEX,this._index));
			}
			set 
			{
				this._index = (value);
			}
		}
		public string name 
		{
			get 
			{
				return this._name = (this._name==null) ? HDDataSetDef.NULL : this._name;
			}
			set 
			{
				this._name= (value);
			}
		}
		public int difficulty 
		{
			get 
			{
				return this._difficulty = Math.Min(HDDataSetDef.MAXDIFFICULTY,Math.Max(HDDataSetDef.MINDIFFICULTY,this._difficulty));
			}
			set 
			{
				this._difficulty = (value);
			}
		}
		public int difficulty2 
		{
			get 
			{
				return this._difficulty2 = Math.Min(HDDataSetDef.MAXDIFFICULTY2,Math.Max(HDDataSetDef.MINDIFFICULTY2,this._difficulty2));
			}
			set 
			{
				this._difficulty2 = (value);
			}
		}
		public string rank 
		{
			get 
			{
				return this._rank = (this._rank==null) ? HDDataSetDef.NULL : this._rank;
			}
			set 
			{
				this._rank = (value);
			}
		}
		public Float rate 
		{
			get 
			{
				// The explicit cast rounds _rate to three decimals. The result is clamped into
				// MINMISSIONINFORATE..MAXMISSIONINFORATE, and the implicit float-to-Float
				// conversion rounds again and stores a new Float. A stored 0.12345 becomes 0.123
				// if that lies within the bounds.
				return this._rate = Mathf.Min(HDDataSetDef.MAXMISSIONINFORATE,Mathf.Max(HDDataSetDef.MINMISSIONINFORATE,(float)this._rate));
			}
			set 
			{
				this._rate = (value);
			}
		}
		public string score 
		{
			get 
			{
				return this._score = (this._score==null) ? HDDataSetDef.NULL : this._score;
			}
			set 
			{
				this._score = (value);
			}
		}
		public int log 
		{
			get 
			{
				return this._log = Math.Min(HDDataSetDef.MAXMISSIONS,Math.Max(HDDataSetDef.MINMISSIONS,this._log));
			}
			set 
			{
				this._log = (value);
			}
		}
		public int killed 
		{
			get 
			{
				return this._killed = Math.Min(HDDataSetDef.MAXMISSIONINKILLED,Math.Max(HDDataSetDef.MINMISSIONINKILLED,this._killed));
			}
			set 
			{
				this._killed = (value);
			}
		}


		// Method ----------------------------------

		public void Set(MissionInfo dat)
		{
			this._index       = dat.index;
			this._name        = dat.name;
			this._difficulty  = dat.difficulty;
			this._difficulty2 = dat.difficulty2;
			this._rank        = dat.rank;
			// Reading dat.rate builds a new Float, so the copy does not share a Float object with
			// dat.
			this._rate        = dat.rate;
			this._score       = dat.score;
			this._log         = dat.log;
			this._killed      = dat.killed;
		}

		//クローン用関数
		public System.Object Clone()
		{
			// Shallow copy: the name, rank and score strings and the _rate Float reference are
			// shared with the original.
			return (MissionInfo)this.MemberwiseClone();
		}

		public void SetLog(int turn)
		{
			// Goes through the log setter, so turn is stored unchecked; the clamp into
			// MINMISSIONS..MAXMISSIONS applies at the next read of log.
			this.log = turn;
		}
	}
}
