/*
 * Describes one research cell in a grid addressed by index, page and row. It holds a level cap,
 * costs, medallion requirements, and per-level unit IDs, images, function strings and info texts.
 * The current level and open flag live in a linked ForceData, at position index of labLevels and
 * labOpens, so they only take effect after SetInstance. The cost helpers and the level-indexed
 * lookups all read that linked level.
 */
using UnityEngine;
using System;

namespace DataSet
{
[Serializable]
public class ResearchMatrixSet : ICloneable
{

    [SerializeField]
    private string[] _openimage;		//解放リソースファイル名
    [SerializeField]
    private int[] _opendata;			//解放ユニットＩＤ
    [SerializeField]
	private int    [] 	_medalions;		//メダルリオンアイコンＮＯ
	[SerializeField]
	private int    [] 	_medalioncounts;		//消費メダルリオン数
	[SerializeField]
	private string [] 	_function;			//機能文字列
	// 個別研究データ部分を切り出し
	private ForceData _forceData;

    [SerializeField]
    private string[] _infotext;             //インフォテキスト


    public ResearchMatrixSet()
    {
        index = 0;
        page = 0;
        row = 0;
        levelmax = 0;
        // No ForceData is linked yet, so the level and open setters drop these two assignments.
        level = 0;
        open = false;
        coef = 0;
        //原本画像ファイル名リスト
        _openimage = this.InitArray<string>(_openimage, 5, string.Empty);
        //ユニットＩＤリスト
        _opendata = this.InitArray<int>(_opendata, 5, -1);
        _medalions = this.InitArray<int>(_medalions, 3, -1);
        //実装メダルリオンカウント
        _medalioncounts = this.InitArray<int>(_medalioncounts, 3, 0);
        pay = 0;
        cost = 0;
        exp = 0;
        costcoef = 0;
        comment = string.Empty;
        _function = this.InitArray<string>(_function, 5, string.Empty);
        //インフォテキストリスト
        _infotext = this.InitArray<string>(_infotext, 5, string.Empty);
    }

    public ResearchMatrixSet(ResearchMatrixSet dat)
	{

		Set( dat );

	}

	//--研究列

	public int	   	index{
		private set;
		get;
	}
	
	//--研究行

	public int	   	page{
		private set;
		get;
	}
	
	public int	   	row{
		private set;
		get;
	}

	//--研究結果レベル最大値

	public int	   	levelmax{
		private set;
		get;
	}

	//--研究結果レベル

	public int	   	level{
		set{
            // Writes go to the linked ForceData at slot index. Without a link, writes are ignored
            // and the getter reports 0.
            if (_forceData != null) _forceData.labLevels[index] = value;
		}
		get{ return (_forceData != null) ? _forceData.labLevels[index] : 0; }
	}

	//--開放

	public bool	   	open{
		set{
            if (_forceData != null) _forceData.labOpens[index] = value;
		}
		get{ return (_forceData != null) ? _forceData.labOpens[index] : false; }
	}

	public int	   	coef{
		private set;
		get;
	}

	//--解放画面No

	public string [] openimage 		{ 
		get{ return _openimage; }
		private set{ _openimage = value; }
	}

	//--解放ユニットＩＤ

	public int    [] opendata 	{ 
		get{ return _opendata;}
		private set{ _opendata = value; }
	}

	//--メダルリオンアイコンＮＯ

	public int    [] medalions 	{ 
		get{ return _medalions;}
	}

	//--メダルリオン実装ｶｳﾝﾄ

	public int    [] medalioncounts 	{ 
		get{ return _medalioncounts;}
	}

	//--支払い額

	public int	   	pay{
		private set;
		get;
	}

	//--初期費用

	public int	   	cost{
		private set;
		get;
	}

	//--調整値

	public int		costcoef{
		private set;
		get;
	}

	public int	   	exp{
		private set;
		get;
	}

	//--コメント

	public string	   comment{
		private set;
		get;
	}

	//--機能文字列

	public string [] function 		{ 
		get{ return _function;} 
		private set{ _function = value; }
	}

	//--インフォテキスト

	public string [] infotext 		{ 
		get{ return _infotext;}
		private set{ _infotext = value; }
	}


    //--------------------

    public void Set(ResearchMatrixSet dat)
    {

		index		= dat.index;
		page		= dat.page;
		row			= dat.row;
		levelmax	= dat.levelmax;
		level		= dat.level;
		open		= dat.open;
		coef		= dat.coef;
		// The arrays are cloned, so this copy's per-level data is independent. level and open,
		// however, go into this object's own linked ForceData and are dropped if none is linked
		// yet.
		_openimage 	= (string[]) dat._openimage.Clone ();
		_opendata 	= (int[])    dat._opendata.Clone ();
		_medalions 	= (int[])    dat._medalions.Clone ();
		_medalioncounts 	= (int[])    dat._medalioncounts.Clone ();
		pay			= dat.pay;
		cost		= dat.cost;
        exp = dat.exp;
        costcoef = dat.costcoef;
        comment = dat.comment;
		_function 	= (string[]) dat._function.Clone ();
        _infotext = (string[])dat._infotext.Clone();

    }

    //--個別研究情報と結びつける

    public void SetInstance(ForceData dat)
    {
        // Links this cell to the ForceData whose labLevels[index] and labOpens[index] hold its
        // progress.
        _forceData = dat;
    }

    //--------------------------------
    //--クローン化用
    //--------------------------------

    public object Clone()
    {

        // The clone shares the arrays and the ForceData link, so its level and open read and write
        // the same slots as this instance.
        ResearchMatrixSet rs = (ResearchMatrixSet)this.MemberwiseClone();
        return rs;
	}

    //----------

    //--配列を初期化する

    public T[] InitArray<T>(T[] obj, int n, T ini)
    {
        obj = new T[n];
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i] = ini;
        }
        return obj;
    }

    //--次レベルのメダルの必要数を算出

    public int GetMedal( int n )
    {
        // Integer division truncates: medalioncounts[0] = 25, coef = 5 and level = 3 give (25 +
        // 15) / 10 = 4.
        return (medalioncounts[n] + coef * level) / 10;
    }
    
    //--支払い額倍率

    public int GetPay()
    {
        // Example: cost 100, costcoef 20 and level 2 give 140.
        return cost + costcoef * level;
    }

	//--現在の研究Level状態に対応しているユニットを得る

	public UnitData GetUnit()
	{
		return GetUnit( level );
	}

    //--指定研究Level状態に対応しているユニットを得る

    public UnitData GetUnit(int d)
    {
        if (GameDatas.Instance == null) return null;
        // The constructor builds opendata with five entries, so a level above 4 returns null
        // instead of indexing past that length.
        if (d > 4) return null;
        int opendat = opendata[d];
        if (opendat != -1)
        {
            // The entry is used as an index into the player unit list; -1 yields null instead.
            return GameDatas.Instance.userData.UnitData.player[opendat];
        }
        else
        {
            return null;
        }
    }

    public bool IsUnitOpen()
    {
        return (openimage[level] == string.Empty);
    }
    
	//--機能文字列を得る

	public string GetFunction()
    {
        return function[level];
    }

    //----------

    //--完成した

    public bool IsComp
    {
        get
        {
            // With no ForceData linked, level reads 0, so only a levelmax of 0 counts as complete.
            return (level == levelmax);
        }
    }
    //--次が解放された
    
    public bool IsNextOpen
    {
        get
        {
            return (level > 0);
        }
    }

}
}
