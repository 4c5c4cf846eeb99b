/*
 * Holds one mission's definition as a Unity-serializable record: identifiers, texts, map
 * references, numeric limits, the list of appearing characters, a RewardData and condition
 * strings. Most getters normalize on read. A numeric getter clamps its field into HDDataSetDef
 * bounds, and a string getter swaps null for HDDataSetDef.NULL; either one writes the result back,
 * so reading a property also changes the stored field. Set copies another instance mostly through
 * those getters, which normalizes both the copy and the source. Clone copies fields as stored and
 * gives the copy its own character list and reward. The copy constructor just runs Set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




namespace DataSet
{
	/// --------------------------------------------------
	/// <summary>
	/// ミッションデータセット
	/// </summary>
	/// --------------------------------------------------
	[Serializable]
	public class MissionDataSet : System.ICloneable
	{
		[SerializeField]
		private int       _id;                       //ミッションID
		/// <summary>
		/// _ident is not assigned by the default constructor, so it stays null until set, and its
		/// getter returns it without the null substitution used for name.
		/// </summary>
		[SerializeField]
		private string    _ident;
		[SerializeField]
		private string    _name;                     //ミッション名称
		[SerializeField]
		private int		  _chapter;					 //章
		[SerializeField]
		private string    _title;					 //ミッションのタイトル
		[SerializeField]
		private int       _type;                     //ミッションのタイプ
		[SerializeField]
		private int       _category;                 //ミッションのカテゴリー
		[SerializeField]
		private int       _difficulty;               //難度
		[SerializeField]
		private string    _display;                  //表示デバイス
		[SerializeField]
		private string    _mapdata;                  //マップデータ
		[SerializeField]
		private string    _mapdataset;               //マップデータセット
		[SerializeField]
		private string    _connect;
		[SerializeField]
		private string    _comment;                  //コメント
		[SerializeField]
		private int       _limit;                    //制限時間
		[SerializeField]
		private string    _advanceLimit;             //制限条件リスト
		[SerializeField]
		private List<int> _character;                //登場キャラクター
		[SerializeField]
		private int       _moved;                    //登場可能機数
		[SerializeField]
		private int		  _costTurn;				//消費ターン数
		[SerializeField]
		private string    _image;                    //画像名
		[SerializeField]
		private int       _provision;                //支援要請可能回数
		[SerializeField]
		private int       _goal;                     //推奨防衛力
		[SerializeField]
		private int       _attacks;                  //最大出現予測数
		[SerializeField]
		private int       _battleReward;             //撃墜カウンター
		[SerializeField]
		private RewardData _reward;                      //報酬情報
		[SerializeField]
		private int       _conditions;				 //追加初期条件
		[SerializeField]
		private string    _winConditions;            //勝利条件
		[SerializeField]
		private string    _loseConditions;			 //失敗条件
		[SerializeField]
		private string    _spConditions;			 //追加失敗条件


		// Constructor -----------------------------
		public MissionDataSet()
		{
			// Every field except _ident and _conditions is set here; those two keep the C#
			// defaults null and 0, and _costTurn starts at a literal 0 rather than an HDDataSetDef
			// bound.
			this._id            = HDDataSetDef.NONID;
			this._name          = HDDataSetDef.NULL;
			this._chapter		= HDDataSetDef.MINCHAPTER;
			this._title			= HDDataSetDef.NULL;
			this._type          = HDDataSetDef.NONMISSIONTYPE;
			this._category      = HDDataSetDef.MINMISSIONCATEGORY;
			this._difficulty    = HDDataSetDef.MINDIFFICULTY;
			this._display       = HDDataSetDef.NULL;
			this._mapdata       = HDDataSetDef.NULL;
			this._mapdataset    = HDDataSetDef.NULL;
			this._connect       = HDDataSetDef.NULL;
			this._comment       = HDDataSetDef.NULL;
			this._limit         = HDDataSetDef.MINMISSIONLIMIT;
			this._advanceLimit  = HDDataSetDef.NULL;
			// The list comes from HDDataSetDef.SetInitialize with MISSIONDATASET_CHARACTER and
			// NONINDEX, the same call the character getter uses to replace a null list.
			this._character     = HDDataSetDef.SetInitialize(HDDataSetDef.MISSIONDATASET_CHARACTER,HDDataSetDef.NONINDEX);
			this._moved         = HDDataSetDef.MINMOVED;
			this._costTurn		= 0;
			this._image         = HDDataSetDef.NULL;
			this._provision     = HDDataSetDef.MINMISSIONPROVISION;
			this._goal          = HDDataSetDef.MINMISSIONGOAL;
			this._attacks       = HDDataSetDef.MINMISSIONATTACKS;
			this._battleReward  = HDDataSetDef.MINMISSIONBATTLEREWARD;
			this._reward        = new RewardData();
			this._winConditions = HDDataSetDef.NULL;
			this._loseConditions= HDDataSetDef.NULL;
			this._spConditions	= HDDataSetDef.NULL;
		}

		//コピーコンストラクタ
		public MissionDataSet(MissionDataSet dat)
		{
			// Because Set reads through the source's getters, the new object receives normalized
			// values, and the source's own fields are normalized as a side effect.
			Set(dat);
		}
		//ミッションID
		public int id 
		{
			get 
			{
				return this._id;
			}
			set { this._id = value; }
		}
		//ミッション識別名
		public string ident 
		{
			get 
			{
				return this._ident;
			}
			set { this._ident = value; }
		}
		//ミッション名
		public string name 
		{
			get 
			{
				// A null field is replaced by HDDataSetDef.NULL and stored, so later reads see
				// that value until the setter writes null again.
				return this._name = (this._name==null) ? HDDataSetDef.NULL : this._name;
			}
			set { this._name = value; }
		}
		//章
		public int chapter 
		{
			get 
			{
				// Clamps into MINCHAPTER..MAXCHAPTER and stores the result; the setter accepts any
				// int, so an out-of-range value lives in the field only until the next read. With
				// bounds of 1 and 10, a stored 0 reads and stays as 1, and a stored 15 as 10.
				return this._chapter = Math.Min(HDDataSetDef.MAXCHAPTER,Math.Max(HDDataSetDef.MINCHAPTER,this._chapter));
			}
			set { this._chapter = value; }
		}
		//ミッションタイトル
		public string title 
		{
			get 
			{
				return this._title = (this._title==null) ? HDDataSetDef.NULL : this._title;
			}
			set { this._title = value; }
		}

		//ミッションタイプ
		public int type 
		{
			get 
			{
				// type has only a getter, so after construction the field changes only through
				// Set, Clone or serialization; its lower clamp bound is NONMISSIONTYPE, the
				// constant the constructor starts from.
				return this._type = Math.Min(HDDataSetDef.MAXMISSIONTYPE,Math.Max(HDDataSetDef.NONMISSIONTYPE,this._type));
			}
		}
		//カテゴリー
		public int category 
		{
			get 
			{
				return this._category = Math.Min(HDDataSetDef.MAXMISSIONCATEGORY,Math.Max(HDDataSetDef.MINMISSIONCATEGORY,this._category));
			}
			set { this._category = value; }
		}
		//難度
		public int difficulty 
		{
			get 
			{
				return this._difficulty = Math.Min(HDDataSetDef.MAXDIFFICULTY,Math.Max(HDDataSetDef.MINDIFFICULTY,this._difficulty));
			}
		}
		//表示デバイス
		public string display 
		{
			get 
			{
				return this._display = (this._display==null) ? HDDataSetDef.NULL : this._display;
			}
		}
		//マップデータ
		public string mapdata 
		{
			get 
			{
				return this._mapdata = (this._mapdata==null) ? HDDataSetDef.NULL : this._mapdata;
			}
			set 
			{
				this._mapdata = value;
			}
		}
		//マップデータセット
		public string mapdataset 
		{
			get 
			{
				return this._mapdataset = (this._mapdataset==null) ? HDDataSetDef.NULL : this._mapdataset;
			}
			set 
			{
				this._mapdataset = value;
			}
		}
		public string connect 
		{
			get 
			{
				return this._connect = (this._connect==null) ? HDDataSetDef.NULL : this._connect;
			}
		}
		//コメント
		public string comment 
		{
			get 
			{
				return this._comment = (this._comment==null) ? HDDataSetDef.NULL : this._comment;
			}
			set 
			{
				this._comment = value;
			}
		}
		//制限時間
		public int limit 
		{
			get 
			{
				// The lower clamp bound is SPECIALMISSIONLIMIT, not the MINMISSIONLIMIT the
				// constructor assigns, so the range seen on read runs from SPECIALMISSIONLIMIT to
				// MAXMISSIONLIMIT.
				return this._limit = Math.Min(HDDataSetDef.MAXMISSIONLIMIT,Math.Max(HDDataSetDef.SPECIALMISSIONLIMIT,this._limit));
			}
			set 
			{
				this._limit = (value);
			}
		}
		//追加制限条件リスト
		public string advanceLimit 
		{
			get 
			{
				return this._advanceLimit = (this._advanceLimit==null) ? HDDataSetDef.NULL : this._advanceLimit;
			}
			set 
			{
				this._advanceLimit = (value);
			}
		}
		//登場キャラクター
		public List<int> character 
		{
			get 
			{
				// Each read walks the list and clamps every entry in place into
				// NONINDEX..MAXINDEX; a null list is replaced by a freshly initialized one.
				if(this._character!=null)
				{
					for(int i=0; i<this._character.Count ;i++)
					{
						this._character[i] = Math.Min(HDDataSetDef.MAXINDEX,Math.Max(HDDataSetDef.NONINDEX,this._character[i]));
					}
				}
				else
				{
					this._character = HDDataSetDef.SetInitialize(HDDataSetDef.MISSIONDATASET_CHARACTER,HDDataSetDef.NONINDEX);
				}
			
				// Returns the stored list itself, so edits by the caller change this dataset
				// directly.
				return this._character;
			}
			set 
			{
				// Stores the given reference without copying or clamping; entries are clamped on
				// the next read.
				this._character = value;
			}
		}
		//登場機体数制限
		public int moved 
		{
			get 
			{
				return this._moved = Math.Min(HDDataSetDef.MAXMOVED,Math.Max(HDDataSetDef.MINMOVED,this._moved));
			}
			set 
			{
				this._moved = (value);
			}
		}
		//フィールドに登場するボスキャラのターン消費値
		public int costTurn {
			get {
				// costTurn is returned as stored, with no clamping.
				return this._costTurn;
			}
			set {
				this._costTurn = value;
			}
		}
		//画像名
		public string image 
		{
			get 
			{
				return this._image = (this._image==null) ? HDDataSetDef.NULL : this._image;
			}
			set 
			{
				this._image = (value);
			}
		}
		//支援要請可能回数
		public int provision 
		{
			get 
			{
				return this._provision = Math.Min(HDDataSetDef.MAXMISSIONPROVISION,Math.Max(HDDataSetDef.MINMISSIONPROVISION,this._provision));
			}
			set 
			{
				this._provision = (value);
			}
		}
		//目標撃墜数
		public int goal 
		{
			get 
			{
				return this._goal = Math.Min(HDDataSetDef.MAXMISSIONGOAL,Math.Max(HDDataSetDef.MINMISSIONGOAL,this._goal));
			}
			set 
			{
				this._goal = (value);
			}
		}
		//同時出撃上限数
		public int attacks 
		{
			get 
			{
				return this._attacks = Math.Min(HDDataSetDef.MAXMISSIONATTACKS,Math.Max(HDDataSetDef.MINMISSIONATTACKS,this._attacks));
			}
			set 
			{
				this._attacks = value;
			}
		}
		//戦闘報酬
		public int battleReward 
		{
			get 
			{
				return _battleReward = Math.Min(HDDataSetDef.MAXMISSIONBATTLEREWARD,Math.Max(HDDataSetDef.MINMISSIONBATTLEREWARD,this._battleReward));
			}
			set 
			{
				this._battleReward = value;
			}
		}
		//報酬情報格納クラス
		public RewardData reward
		{
			get
			{
				// Creates and keeps a RewardData when the field is null, so this getter does not
				// return null.
				if(this._reward == null)
				{
					this._reward = new RewardData();
				}
				return _reward;
			}
		}

		//追加初期条件
		public int conditions
		{
			get
			{
				return this._conditions;
			}
		}
		
		//勝利条件リスト
		public string winConditions 
		{
			get 
			{
				// The condition getters return the raw fields and do not swap null for
				// HDDataSetDef.NULL as title does.
				return this._winConditions;
			}
		}

		//失敗条件リスト
		public string loseConditions
		{
			get
			{
				return this._loseConditions;
			}
		}
		
		//追加失敗条件リスト
		public string spConditions
		{
			get
			{
				return this._spConditions;
			}
		}


		//セット関数
		public void Set(MissionDataSet dat)
		{
			// Most fields are read through dat's getters, so the copy holds clamped and
			// null-substituted values, and each of those getters also writes the normalized value
			// back into dat.
			this._id			= dat.id;
			// _ident is read raw, so a null identifier is copied as null.
			this._ident			= dat._ident;
			this._name			= dat.name;
			this._type			= dat.type;
			this._chapter		= dat.chapter;
			this._title			= dat.title;
			this._category		= dat.category;
			this._difficulty	= dat.difficulty;
			this._display		= dat.display;
			this._mapdata		= dat.mapdata;
			this._mapdataset	= dat.mapdataset;
			this._connect		= dat.connect;
			this._comment		= dat.comment;
			this._limit			= dat.limit;
			this._advanceLimit	= dat.advanceLimit;
			// Copied from the raw field, not the getter, so the copy gets a separate list whose
			// entries are not clamped at this point.
			this._character		= new List<int>(dat._character);
			this._moved			= dat.moved;
			this._costTurn		= dat.costTurn;
			this._image				= dat.image;
			this._provision		= dat.provision;
			this._goal			= dat.goal;
			this._attacks		= dat.attacks;
			this._battleReward  = dat.battleReward;
			// The reward is taken from RewardData.Clone rather than from the source's reference.
			this._reward        = (RewardData)dat._reward.Clone();
			// The three condition strings are copied raw and may stay null.
			this._conditions	= dat._conditions;
			this._winConditions	= dat._winConditions;
			this._loseConditions= dat._loseConditions;
			this._spConditions	= dat._spConditions;

		}

		//クローン関数
		public System.Object Clone()
		{
			// MemberwiseClone copies _ident and _conditions too; only the list and
			// reward get their own copies.
			MissionDataSet temp = (MissionDataSet)this.MemberwiseClone();
			// Unlike Set, nothing is clamped or null-substituted here: fields are copied exactly
			// as stored.
			temp._character     = new List<int>(this._character);
			temp._reward        = (RewardData)this._reward.Clone();
			return temp;
		}


	}
}
