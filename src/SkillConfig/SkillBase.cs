/*
 * Defines the common state and helpers for every skill. That covers the hierarchy, mode, type and
 * timing enumerations, the battle fields a skill acts on, and SkillSaveData, the reduced record
 * that is saved and restored. A concrete skill sets its identity in setInfo, which the
 * parameterless constructor calls before it enables execution. Before a skill runs, the battle
 * side passes in divisions and units through the setBase overloads, which only replace values for
 * non-null arguments. The subclass's execCalac then reads them through the typed divFrom, divTo,
 * unitFrom and unitTo casts. Saved state goes from SkillBase to SkillSaveData through
 * SetDataObject and comes back through LoadSet2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;
using BattleSystem;

namespace SkillConfig
{
	/// <summary>
	/// スキル基本クラス<br>
	/// <br>
	/// 各スキルクラスはこのクラスを継承し、<br>
	/// setInfoで固有の値を設定する。<br>
	/// </summary>
	[Serializable]
	abstract public class SkillBase : ICloneable
	{
		/// <summary>
		/// ENUM 階層
		/// </summary>
		public enum SkillHierarchy:int
		{
			/// <summary>
			/// Modes come first (Title 0, Item 50), passives take 90 through 109, then title and
			/// item skills, with Active highest at 200; the Hierarchy property picks one of these
			/// from mode and type.
			/// </summary>
			Title     = 0,
			Item      = 50,
			InitPassive = 90,
			Passive   = 100,
			Passive1  = 101,
			Passive2  = 102,
			Passive3  = 103,
			Passive4  = 104,
			Passive5  = 105,
			Passive6  = 106,
			Passive7  = 107,
			Passive8  = 108,
			Passive9  = 109,
			TitleSkill  = 110,
			ItemSkill   = 120,
			Active    = 200,
		}
		/// <summary>
		/// ENUM モード
		/// </summary>
		public enum SkillMode:int
		{
			/// <summary>
			/// Only Title, Item, TitleSkill and ItemSkill change the Hierarchy result; every other
			/// mode falls through to the type check.
			/// </summary>
			Title     = 0,
			Item      = 1,
			Skill     = 2,
			TitleSkill  = 3,
			ItemSkill   = 4,
			enemy     = 5,
			BaseSkill   = 6,
			EquipSkill  = 7,
			Attachment  = 8,
			TrickSkill  = 9,
		}
		/// <summary>
		/// ENUM タイプ
		/// </summary>
		public enum SkillType:int
		{
			/// <summary>
			/// Passive1 to Passive9 sit at 21 to 29, one above Passive at 20, and map one to one
			/// onto SkillHierarchy 101 to 109.
			/// </summary>
			Active    = 10,

			InitPassive = 19,
			Passive   = 20,
			Passive1  = 21,
			Passive2  = 22,
			Passive3  = 23,
			Passive4  = 24,
			Passive5  = 25,
			Passive6  = 26,
			Passive7  = 27,
			Passive8  = 28,
			Passive9  = 29,
			
		}
		/// <summary>
		/// ENUM タイミング
		/// </summary>
		[Flags]
		public enum SkillTiming:int
		{
			/// <summary>
			/// These are bit flags, and combined members are ORs of single bits: 0x03 = 0x01|0x02,
			/// 0x06 = 0x04|0x02, 0x87 = 0x80|0x04|0x02|0x01 and 0x700 = 0x100|0x200|0x400.
			/// CheckTacticsStart compares with ==, so a combined value matches none of its three
			/// single-bit cases.
			/// </summary>
			開幕     = 0x01,
			継続     = 0x02,
			開幕継続   = 0x03,
			ラウンド   = 0x04,
			ラウンド継続 = 0x06,
			
			初期化    = 0x10,
			計算時    = 0x20,
			報酬	= 0x80,
			オール		= 0x87,
			
			チャージ後即発動 = 0x100,
			ラウンド開始時のみ = 0x200,
			ラウンド終了時のみ = 0x400,
			
			戦術全タイミング = 0x700,
		}
		
		
		
		//* バトルに使用するデータ
		[NonSerialized]
		public string id;					// ID
		/// <summary>
		/// Only the SerializeField fields are kept by Unity serialization. The NonSerialized ones
		/// (id, name, comment, battle references) have to be refilled by setInfo or setBase rather
		/// than from saved data.
		/// </summary>
		[SerializeField]
		public SkillType type;				// 処理タイプ
		[SerializeField]
		public SkillMode mode;				// モード
		[SerializeField]
		public SkillTiming timing;			// 発動タイミング
		[NonSerialized]
		public string name;					// 名前
		[NonSerialized]
		public SkillHierarchy hierarchy;	// 処理階層
		[NonSerialized]
		public string comment;				// 説明
		/// <summary>
		/// fromDiv, toDiv, from and to are held as object and cast on read by divFrom, divTo,
		/// unitFrom and unitTo. Storing any other non-null type makes those getters throw
		/// InvalidCastException.
		/// </summary>
		[NonSerialized]
		public object fromDiv;				// 部隊・自
		[NonSerialized]
		public object toDiv;				// 部隊・敵
		[NonSerialized]
		public object from;					// ユニット・自
		[NonSerialized]
		public object[] to;					// ユニット・敵
		[SerializeField]
		public int power;					// 威力
		[SerializeField]
		public int count;					// カウント
		[SerializeField]
		public int dominion;				// 陣営
		[SerializeField]
		public int index;					// ユニットのインデックス
		
		[SerializeField]
		public bool execActive;				// 実行有効
		
		/// <summary>
		/// trickDiv starts at -1 and is copied by neither Set nor LoadSet2.
		/// </summary>
		[NonSerialized]
		public int trickDiv = -1;
		[NonSerialized]
		public string attribute;			// 属性
		[NonSerialized]
		public string target;				// 効果対象
		[NonSerialized]
		public Double damage;				// 被害
		
		[NonSerialized]
		public BattleCalc btlCalc;
		
		
		public static readonly int CHECKCOUNT = 1000;
		public static readonly int MINCOUNT   = 0;
		/// <summary>
		/// MAXCOUNT is the count each shown subclass starts with in setInfo.
		/// </summary>
		public static readonly int MAXCOUNT   = 99999;
		
		
		/// <summary>
		/// setInfo is a virtual call made from the base constructor, so the subclass override runs
		/// before the derived constructor body; InitExecActive then enables execution after the
		/// identity is set.
		/// </summary>
		public SkillBase()
		{
			setInfo();
			InitExecActive();
		}
		/// <summary>
		/// Copies values through Set without calling setInfo or InitExecActive, so execActive and
		/// trickDiv keep their defaults (false and -1) rather than taking the source's values.
		/// </summary>
		public SkillBase( SkillBase dat )
		{
			Set( dat );
		}
		public abstract void setInfo();
		#region インターフェイス
		public int Power
		{
			get{
				return power;
			}
		}
		public int Count
		{
			get{
				return count;
			}
		}
		public int Dominion
		{
			get{
				return dominion;
			}
		}
		public int Index
		{
			get{
				return index;
			}
		}
		/// <summary>
		/// gamedata and tacticsdata read the GameDatas singleton on every access, so they reflect
		/// the current user data rather than a copy taken at construction.
		/// </summary>
		public GameData gamedata
		{
			get{
				return GameDatas.Instance.userData.gameData;
			}
		}
		public List<TacticsDataSet> tacticsdata
		{
			get{
				return GameDatas.Instance.userData.tacticsDatas;
			}
		}
		public DivisionData divFrom
		{
			get{
				return (DivisionData)fromDiv;
			}
		}
		public DivisionData divTo
		{
			get{
				return (DivisionData)toDiv;
			}
		}
		public UnitData unitFrom
		{
			get{
				return (UnitData)from;
			}
		}
		public UnitData[] unitTo
		{
			get{
				return (UnitData[])to;
			}
		}
		#endregion
		
		
		/// <summary>
		/// 値クローン用
		/// </summary>
		public void Set( SkillBase dat )
		{
			// This is a shallow copy: the division, unit and battle-calculator references are
			// shared with dat, not duplicated, and execActive and trickDiv are left unchanged.
			id       = dat.id      ;
			type     = dat.type    ;
			mode     = dat.mode    ;
			timing   = dat.timing  ;
			name     = dat.name    ;
			hierarchy= dat.hierarchy;
			comment  = dat.comment ;
			fromDiv  = dat.fromDiv ;
			toDiv    = dat.toDiv   ;
			from     = dat.from    ;
			to       = dat.to      ;
			power    = dat.power   ;
			count    = dat.count   ;
			dominion = dat.dominion;
			index    = dat.index   ;
			attribute= dat.attribute;
			target   = dat.target  ;
			damage   = dat.damage;
			btlCalc  = dat.btlCalc;
		}
		public virtual object Clone()
		{
			// MemberwiseClone also copies references shallowly, but unlike Set it includes
			// execActive and trickDiv.
			var result = (SkillBase)MemberwiseClone();
			return result;
		}
		
		#region Set関連
		/// <summary>
		/// 軍団・将軍情報セット
		/// </summary>
		/// <param name="fd">
		/// 部隊・自
		/// </param>
		/// <param name="td">
		/// 部隊・敵
		/// </param>
		/// <param name="f">
		/// ユニット・自
		/// </param>
		/// <param name="d">
		/// ユニット・敵
		/// </param>
		public void setBase( object fd, object td, object f, object[] d)
		{
			// Divisions are set before units; both steps skip null arguments, so a caller can
			// update one side and leave the other as it was.
			SetDivs(fd,td);
			SetUnits(f,d);
		}
		/// <summary>
		/// 軍団・将軍情報セット
		/// </summary>
		/// <param name="fd">
		/// 部隊・自
		/// </param>
		/// <param name="td">
		/// 部隊・敵
		/// </param>
		/// <param name="f">
		/// ユニット・自
		/// </param>
		/// <param name="d">
		/// ユニット・敵
		/// </param>
		/// <param name="c">
		/// カウント
		/// </param>
		public void setBase( object fd, object td, object f, object[] d, int c)
		{
			setBase(fd,td,f,d);
			// count is overwritten whatever its value, so passing 0 replaces the MAXCOUNT that
			// setInfo gave.
			count = c;
		}
		/// <summary>
		/// 軍団・将軍情報セット
		/// </summary>
		/// <param name="fd">
		/// 部隊・自
		/// </param>
		/// <param name="td">
		/// 部隊・敵
		/// </param>
		/// <param name="f">
		/// ユニット・自
		/// </param>
		/// <param name="d">
		/// ユニット・敵
		/// </param>
		/// <param name="c">
		/// カウント
		/// </param>
		/// <param name="p">
		/// 威力
		/// </param>
		public void setBase( object fd, object td, object f, object[] d, int c, int p)
		{
			setBase(fd,td,f,d,c);
			SetPower(p);
		}
		/// <summary>
		/// 威力を設定する
		/// </summary>
		/// <returns>
		/// The power.
		/// </returns>
		/// <param name='pow'>
		/// 威力
		/// </param>
		public int SetPower(int pow)
		{
			return power = pow;
		}
		/// <summary>
		/// 軍団情報をセット
		/// </summary>
		/// <param name="fd">
		/// 部隊・自
		/// </param>
		/// <param name="td">
		/// 部隊・敵
		/// </param>
		public void SetDivs( object fd, object td )
		{
			// A null argument keeps the current reference.
			fromDiv = (fd != null) ? fd : fromDiv;
			// Dominion is reset on every call. It becomes the dominion of fd's enemyDivision, or 0
			// when fd is null or has no enemyDivision, even though a null fd leaves fromDiv itself
			// unchanged.
			SetDominion( (fd == null || ((DivisionData)fd).enemyDivision == null) ? 0 : ((DivisionData)fd).enemyDivision.dominion );
			toDiv   = (td != null) ? td : toDiv;
		}
		/// <summary>
		/// 陣営をセット
		/// </summary>
		/// <param name="dom">
		/// 陣営
		/// </param>
		public void SetDominion( int dom )
		{
			dominion = dom;
		}
		/// <summary>
		/// 将軍情報をセット
		/// </summary>
		/// <param name="fu">
		/// ユニット・自
		/// </param>
		/// <param name="tu">
		/// ユニット・敵
		/// </param>
		public void SetUnits( object fu, object[] tu )
		{
			from = (fu != null) ? fu : from;
			// index follows the new unit's own index; with a null unit, both from and index stay
			// as they were.
			index=(fu != null)? ((UnitData)fu).index : index;
			to   = (tu != null) ? tu : to;
			
		}
		/// <summary>
		/// モードを設定する
		/// </summary>
		/// <param name="md">
		/// モード
		/// </param>
		public void SetMode(SkillMode md)
		{
			mode = md;
		}
		/// <summary>
		/// 実行タイミングを設定する
		/// </summary>
		/// <param name="tm">
		/// 実行タイミング
		/// </param>
		public void SetTiming(SkillTiming tm)
		{
			timing = tm;
		}
		/// <summary>
		/// 属性を設定する
		/// </summary>
		/// <param name="atr">
		/// 属性
		/// </param>
		public void SetAttribute( string atr )
		{
			attribute = atr;
		}
		/// <summary>
		/// 効果対象を設定する
		/// </summary>
		/// <param name="efftarget">
		/// 効果対象
		/// </param>
		public void SetTarget( string efftarget )
		{
			target = efftarget;
		}
		#endregion
		
		#region スキルチェック関連
		/// <summary>
		/// 階層を取得する
		/// </summary>
		/// <value>
		/// The hierarchy.
		/// </value>
		public SkillHierarchy Hierarchy
		{
			get{
				// Mode is checked before type, so a Title, TitleSkill, Item or ItemSkill mode wins
				// whatever the type. Otherwise the type decides, and any type not listed ends at
				// Passive9. Example: Skill_Z001 has mode Skill and type Passive9, giving Passive9
				// (109).
				return mode == SkillMode.Title 			? SkillHierarchy.Title : 
					   mode == SkillMode.TitleSkill 	? SkillHierarchy.TitleSkill :
					   mode == SkillMode.Item 			? SkillHierarchy.Item : 
					   mode == SkillMode.ItemSkill 		? SkillHierarchy.ItemSkill : 
					   type == SkillType.Active 		? SkillHierarchy.Active : 
					   type == SkillType.InitPassive 	? SkillHierarchy.InitPassive : 
					   type == SkillType.Passive 		? SkillHierarchy.Passive : 
					   type == SkillType.Passive1 		? SkillHierarchy.Passive1 : 
					   type == SkillType.Passive2 		? SkillHierarchy.Passive2 : 
					   type == SkillType.Passive3 		? SkillHierarchy.Passive3 : 
					   type == SkillType.Passive4 		? SkillHierarchy.Passive4 : 
					   type == SkillType.Passive5 		? SkillHierarchy.Passive5 : 
					   type == SkillType.Passive6 		? SkillHierarchy.Passive6 : 
					   type == SkillType.Passive7 		? SkillHierarchy.Passive7 : 
					   type == SkillType.Passive8 		? SkillHierarchy.Passive8 : 
					   SkillHierarchy.Passive9;
			}
		}
		/// <summary>
		/// 戦術の開始判定を行う
		/// </summary>
		/// <returns>
		/// 開始していいならばtrueで<br>
		/// 駄目ならば　　　　falseを返す
		/// </returns>
		/// <param name='usercost'>
		/// 使用コスト
		/// </param>
		public bool CheckTacticsStart(int usercost)
		{
			bool ret = false;
			
			// divFrom must be set. The cost check runs first, so with too little force no timing
			// is examined.
			if(divFrom.force >= usercost)
			{// コストが足りているかチェック
				// Only exact timing matches pass. Timing 0x100 needs no battle state, while 0x200
				// and 0x400 also require btlCalc.timingNow to be the matching round phase, so
				// btlCalc must be set for them. Example: force 30, usercost 20 and timing 0x200
				// during the round-end phase returns false.
				if(	timing == SkillTiming.チャージ後即発動 ||
					(timing == SkillTiming.ラウンド開始時のみ && btlCalc.timingNow == HDDataSetDef.ENUMTIMINGNOW.ラウンド開始スキル効果) ||
					(timing == SkillTiming.ラウンド終了時のみ && btlCalc.timingNow == HDDataSetDef.ENUMTIMINGNOW.ラウンド終了スキル効果) )
				{
					ret = true;
				}
			}
			
			return ret;
		}
		#endregion
		
		#region スキル最終結果を記録する
		/// <summary>
		/// Records the final result in damage and returns the same value so callers can use it
		/// inline.
		/// </summary>
		public Double SetDamage( Double dam )
		{
			return damage = dam;
		}
		
		#endregion
		#region 外部表示用のスキルデータに保存する
		/// <summary>
		/// SetPanelAtt, SetPanelDef and SetPanelEnv each append this skill's id to the matching
		/// list in ud.battle only when it is not already there, so repeated calls add no further
		/// copies.
		/// </summary>
		public void SetPanelAtt(UnitData ud)
		{
			if(ud.battle.panelAtt.FindIndex(a=>a==this.id) == -1)
			{
				ud.battle.panelAtt.Add(this.id);
			}
		}
		public void SetPanelDef(UnitData ud)
		{
			if(ud.battle.panelDef.FindIndex(a=>a==this.id) == -1)
			{
				ud.battle.panelDef.Add(this.id);
			}
		}
		public void SetPanelEnv(UnitData ud)
		{
			if(ud.battle.panelEnv.FindIndex(a=>a==this.id) == -1)
			{
				ud.battle.panelEnv.Add(this.id);
			}
		}
		#endregion
		
		#region 戦闘計算式あるかな
		public void GetBattleCalcObj()
		{
			// The calculator is looked up by object name on every call, which searches the whole
			// scene.
			GameObject cscosc = GameObject.Find(HDDataSetDef.STRBATTLECALC);
			
			if(cscosc != null)
			{
				// An existing btlCalc is kept while the object exists; it is only cleared when the
				// named object can no longer be found.
				if(btlCalc == null)
				{
					btlCalc = cscosc.GetComponent<BattleCalc>();
				}
			}
			else
			{
				btlCalc = null;
			}
		}
		#endregion
		
		#region 戦術実行有効関連
		public void InitExecActive()
		{
			SetExecActive();
		}
		/// <summary>
		/// Both return the value they assign, true here and false in LockExecActive; the shown
		/// execCalac overrides do nothing while execActive is false.
		/// </summary>
		public bool SetExecActive()
		{
			return execActive = true;
		}
		public bool LockExecActive()
		{
			return execActive = false;
		}
		public abstract string GetTypeName();
		#endregion
		
		/// <summary>
		/// 外部データから最小のみ書き込む
		/// </summary>
		public void LoadSet2(object dat)
		{
			// dat must be a SkillSaveData; any other type throws InvalidCastException.
			SkillSaveData d = (SkillSaveData)dat;
			
			power        = d.power;
			count        = d.count;
			dominion     = d.dominion;
			index        = d.index;
			execActive   = d.execActive;
			// Zero in type, mode or timing means keep the current value, and SkillSaveData's
			// default constructor stores 0 there. A saved mode of Title (0) therefore leaves the
			// current mode in place.
			type         = (d.type > 0) ? (SkillType)d.type : type;
			mode         = (d.mode > 0) ? (SkillMode)d.mode : mode;
			timing       = (d.timing > 0) ? (SkillTiming)d.timing : timing;
		}
		public abstract void LoadSet(object dat);
		public abstract List<string> execCalac();
	}
	
	[Serializable]
	public class SkillSaveData : ICloneable
	{
		/// <summary>
		/// Holds the SkillBase the record was built from when SetDataObject is used; it is not
		/// serialized.
		/// </summary>
		[NonSerialized]
		private object _data;
		
		
		[SerializeField]
		public int power;					// 威力
		[SerializeField]
		public int count;					// カウント
		[SerializeField]
		public int dominion;				// 陣営
		[SerializeField]
		public int index;					// ユニットのインデックス
		
		[SerializeField]
		public bool execActive;				// 親クラス実行有効
		
		[SerializeField]
		public int type;				// 処理タイプ
		[SerializeField]
		public int mode;				// モード
		[SerializeField]
		public int timing;			// 発動タイミング
		
		/// <summary>
		/// The -1 for dominion and index matches the -1 that setInfo gives in the shown skills, and
		/// the 0 in type, mode and timing tells LoadSet2 to keep the skill's own values.
		/// </summary>
		public SkillSaveData()
		{
			_data = new object();
			power = 0;
			count = 0;
			dominion = -1;
			index = -1;
			execActive = true;
			
			type = 0;
			mode = 0;
			timing = 0;
		}
        /// <summary>
        /// Fills every field from a SkillBase via SetDataObject; o must be a SkillBase or the cast
        /// throws.
        /// </summary>
        public SkillSaveData( object o )
        {
            SetDataObject( o );
        }
		public SkillSaveData( SkillSaveData dat )
		{
			Set( dat );
		}
		public object data
	    {
	       // The getter replaces a null backing value with a new placeholder object, so data never
	       // returns null.
	       get { return _data = (_data == null) ? new object() : _data; }
	       private set { _data = value; }
	    }

		#region インターフェイス
		public int Power
		{
			get{
				return power;
			}
		}
		public int Count
		{
			get{
				return count;
			}
		}
		public int Dominion
		{
			get{
				return dominion;
			}
		}
		public int Index
		{
			get{
				return index;
			}
		}
		#endregion
		
		public void Set( SkillSaveData dat )
		{
	        // Reading dat.data can itself create a placeholder on dat when its backing value was
	        // null.
	        _data    = dat.data			;
			power    = dat.power			;
			count    = dat.count			;
			dominion = dat.dominion			;
			index    = dat.index			;
			execActive = dat.execActive		;
			type     = dat.type				;
			mode     = dat.mode				;
			timing   = dat.timing			;
		}
		
        public void SetDataObject( object o )
        {
            this.data     = o					;
			power         = ((SkillBase)o).power			;
			count         = ((SkillBase)o).count			;
			dominion      = ((SkillBase)o).dominion			;
			index         = ((SkillBase)o).index			;
			
			execActive    = ((SkillBase)o).execActive		;
			
			// Enums are stored as their int values, for example SkillType.Active as 10 and timing
			// 0x100 as 256.
			type          = (int)((SkillBase)o).type				;
			mode          = (int)((SkillBase)o).mode				;
			timing        = (int)((SkillBase)o).timing			;
        }
	    [System.Runtime.Serialization.OnDeserializedAttribute()]
        internal void OnDeserializingMethod (System.Runtime.Serialization.StreamingContext context) {
        }
		public object Clone()
		{
			// This is a shallow copy, so the copy shares the same data object.
			return (SkillSaveData)MemberwiseClone();
		}
	}
}
