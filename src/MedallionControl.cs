/*
 * Lets the player attach up to two titles to a selected unit by choosing medallions, and also
 * rename the unit, raise its level cap or reset its rank. Per-slot state lives in two-entry
 * arrays: _medalIndex holds the chosen medal slot (or -1), _titleIndex holds the title it selects,
 * and _titleCost holds each slot's valor cost, with the unit's valor in entry 2. Each medal or
 * title click rewrites these arrays and at once previews the titles on the unit through
 * UpdateSkillSet; OnSetTiles only charges valor and medallions. SetData must supply the unit
 * before OnOpen, and cancelling writes back the titles saved in _backupTitleIndex.
 */
using UnityEngine;
using CoreSystem;
using System.Collections.Generic;
using UnityEngine.UI;
public class MedallionControl : ControlBaseT<MedallionView>,IShowInfo {
    [SerializeField, SetComponent("Stage/MedallionList")]
    MedallionListHandler _MedallionListHandler;
    [SerializeField, SetComponent("Stage/degreeList")]
    TitleListHandler _titleListHandler; 
    [SerializeField, SetComponent("Stage/MedallionList/namechenge/InputField")]
    InputField _InputFieldName;
    [SerializeField, SetComponent("Stage/MedallionList/namechenge/exButton")]
    valueControl _RankupButton;

    [SerializeField]
    valueControl[] _medal;
    [SerializeField]
    SingleTitleBlockHandler [] _block;
    [SerializeField]
    MedallionBuyInfoHandler _medallionBuyInfoHandler;

    [SerializeField,SetComponent("./InfoUnitPrefab")]
    UnitInfoHandler _UnitInfoHandler;
    [SerializeField,SetComponent("./MedallionBuy")]
    MedallionBuyControl _MedallionBuyControl;

    DataSet.UnitData _selectUnit;

    [SerializeField]
    AudioClip _soundBuy;
    [SerializeField]
    AudioClip _soundSetCheck;
    [SerializeField]
    AudioClip _soundSetClick;
    [SerializeField]
    AudioClip _soundCancel;
    /// <summary>
    /// Set once a title set is committed. The next OnOpen while shown then closes the panel without
    /// the cancel path, so the committed titles are not rolled back.
    /// </summary>
    [SerializeField]
    bool _afterSet;
    [SerializeField]
    bool _infoSet;
    bool switchAuto;

    /// <summary>
    /// Medal slot chosen for title slot 0 and 1, or -1 for none. Values are button index + 1,
    /// matching the medal stock layout.
    /// </summary>
    int[] _medalIndex = {-1,-1};
    int[] _titleIndex = new int[2];
    /// <summary>
    /// Entries 0 and 1 are per-slot valor costs from DrawMedals; entry 2 is the unit's valor,
    /// passed along for display by DrawDataCost.
    /// </summary>
    int[] _titleCost = new int[3];
    /// <summary>
    /// Title indices the unit held when the panel opened, or -1 for none.
    /// </summary>
    int[] _backupTitleIndex = {-1,-1};

    void Start () {
        CoreModalControl.Instance.addModal(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void OnOpen()
    {


        StatusHandler.memoText = "武勲を消費してユニットのカスタムを行います。";
        // While the panel is already shown, OnOpen either finishes a committed set by closing the
        // panel or just unlocks input.
        if(isShow)
        {
            if(_afterSet)
            {
                OnlockInput();
                CoreModalControl.Instance.restorModal(gameObject);
            }
            else
            {
                OnUnlockInput();    
            }
            EndModelEvent();
        }
        else
        {
            // First open: clear selections, draw lists and costs for the unit given to SetData,
            // and record its current titles before any preview changes them.
            _afterSet = false;
            ResetData();
            _titleCost[2] = _selectUnit.valor;
            _medallionBuyInfoHandler.DrawDataCost(_titleCost);
            _MedallionListHandler.DrawDataReset();
            _MedallionListHandler.DrawData(_selectUnit);
            _titleListHandler.DrawDataClear();
            _InputFieldName.text = _selectUnit.unique;

            // Reparents the unit info panel under this panel before drawing the unit into it.
            _UnitInfoHandler.transform.SetParent(transform);
            _UnitInfoHandler.DrawData(_selectUnit,null);

            //バックアップ
            _backupTitleIndex[0] = _selectUnit.title[0].index;
            _backupTitleIndex[1] = _selectUnit.title[1].index; 

            // A rank-up cost of -1 switches this button to the rank reset action; OnRankUp makes
            // the same choice.
            _RankupButton.text = _selectUnit.GetUnitRankUpCost() == -1 ?"ランク初期化" : "ユニット上限開放";


            isShow = true;
            m_ViewBase.ResetCue();
            m_ViewBase.AddCue("open");
            m_ViewBase.AddCue("wait");
            m_ViewBase.ExecCue(() =>
            {
                OnUnlockInputFirst();
                EndModelEvent();
            });
        }
        
    }
    public override void OnClose()
    {
        OnlockInput();

        isShow = false;
        m_ViewBase.ResetCue();
        m_ViewBase.AddCue("close");
        m_ViewBase.AddCue("wait");
        m_ViewBase.ExecCue(() =>
        {
            EndModelEvent();
        });
    }

    public override void OnKeyUpdate()
    {
    }

    public override void OnRightClick()
    {
        OnCloseClick(new coreButtonEventData());
    }
    public override void OnClick()
    {
    }
    public override void OnAddModal()
    {
    }

    /// <summary>
    /// Cancel path, also reached by right click.
    /// </summary>
    public void OnCloseClick(coreButtonEventData ev)
    {

        //基本ではそのままの値を帰す
        for(int i = 0; i < 2;i++)
        {
            // Undoes preview changes from UpdateSkillSet, back to the titles held at opening or
            // left by a rank reset.
            if (_backupTitleIndex[i] != -1)
            {
                _selectUnit.SetSkillTitleSkill(i, _backupTitleIndex[i], _userData.titelData[_backupTitleIndex[i]]);
            }
            else
            {
            	_selectUnit.SetDelSkillTitleAll(TitleBadge.PosType.Both,i);
            }

        }
        SoundManager5.Instance.PlaySystem(_soundCancel);

        OnlockInput();
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public void OnSetInfoSet(coreButtonEventData ev)
    {
        _infoSet =  ev.selectTarget.GetComponent<Toggle>().isOn;
    }



    public void SetData(DataSet.UnitData u)
    {
        // Must be called before the panel opens, because OnOpen reads _selectUnit without a null
        // check.
        _selectUnit = u;
    }
    public void ResetData()
    {
        _medalIndex[0] = -1;
		_medalIndex[1] = -1;
        _titleIndex[0] = -1;
        _titleIndex[1] = -1;
        _titleCost[0] = 0;
        _titleCost[1] = 0;
        _titleCost[2] = 0;
    }

    /// <summary>
    /// With no title chosen and titles already on the unit, the button offers a reset; with any
    /// title chosen it offers to attach; otherwise it does nothing. CheckOnSetTiles runs now, and
    /// its message goes to DialogFunction together with OnSetTilesExec.
    /// </summary>
    public void OnSetTiles(coreButtonEventData ev)
    {
        if (_titleIndex[0] == -1 && _titleIndex[1] == -1 && _selectUnit.IsTitles() )
        {
            SoundManager5.Instance.PlaySystem(_soundSetClick);
            DialogFunction(CheckOnSetTiles(), null, OnSetTilesExec, "称号をリセットしますか？", true, this);
        }
        else if( _titleIndex[0] != -1 || _titleIndex[1] != -1)
        {
            SoundManager5.Instance.PlaySystem(_soundSetClick);
            DialogFunction(CheckOnSetTiles(), null, OnSetTilesExec, "称号を付けますか?",false, this);
        }

    }

    /// <summary>
    /// The titles are already on the unit from the preview, so this step only pays: first valor for
    /// both slots, then medallions. With auto-buy on, OnCreateAutoMedalExec creates any shortfall
    /// and returns only the pairs still taken from stock. Example: two of slot 5 chosen with one
    /// held means one is created and slot 5 stock drops by 1.
    /// </summary>
    void OnSetTilesExec(object o)
    {

        _afterSet = true;
        _selectUnit.valor -= _titleCost[0] + _titleCost[1];
      
        var m = GetMedalSetting(_medalIndex);

        if(_userData.defaultScreenSet.toAutoMedalBuy)
        {

            m = _MedallionBuyControl.OnCreateAutoMedalExec(m);
        }

        for(int i = 0; i < m.Count; i+=2)
        {

            _userData.forceData.medals[m[i]] -= m[i+1];
        }

        // Clears selections and costs before the lists and cost display redraw.
        ResetData();
        _medallionBuyInfoHandler.DrawDataCost(_titleCost);
        _MedallionListHandler.DrawDataReset();
        _MedallionListHandler.DrawData(_selectUnit);
        _titleListHandler.DrawDataClear();
        CoreModalControl.Instance.CallUpdateDrawEvent();

        _UnitInfoHandler.DrawData(_selectUnit,null);
        SoundManager5.Instance.PlaySystem(_soundSetClick);
    }

    /// <summary>
    /// Turns the two chosen medal slots into (slot, count) pairs. {5,5} gives [5,2], {3,7} gives
    /// [3,1,7,1], {5,-1} gives [5,1] and {-1,-1} gives an empty list.
    /// </summary>
    List<int> GetMedalSetting(int[] m)
    {
        var lis = new List<int>();
        if(m[0] != -1 && m[0] == m[1])
        {
            lis.Add(m[0]);
            lis.Add(2);
            return lis;
        }
        for(int i = 0; i < 2;i++)
        {
            if(m[i] != -1)
           {
                lis.Add(m[i]);
                lis.Add(1);
            }
        }

        return lis;
    }

    /// <summary>
    /// Writes the chosen titles onto the unit slot by slot, or removes a slot's titles when none is
    /// chosen. This is the live preview that OnCloseClick undoes.
    /// </summary>
    void UpdateSkillSet()
    {
        for(int i = 0; i < 2;i++)
        {
            if (_titleIndex[i] != -1)
            {
                _selectUnit.SetSkillTitleSkill(i, _titleIndex[i], _userData.titelData[_titleIndex[i]]);
            }
            else
            {
            	_selectUnit.SetDelSkillTitleAll(TitleBadge.PosType.Both,i);
            }

        }

    }
    /// <summary>
    /// Returns the first failing rule's message, or an empty string. The rules run in order: hero
    /// units are refused, then each medal's rank limit, then medallion supply, then valor.
    /// </summary>
    string CheckOnSetTiles()
    {
        if (_selectUnit.type == "英雄") return "英雄には称号をつけられません。";
        if (_medalIndex[0] != -1 && _userData.medalData[_medalIndex[0]].limit > _selectUnit.rank) return "ランク制限により装着できません。";
        if (_medalIndex[1] != -1 && _userData.medalData[_medalIndex[1]].limit > _selectUnit.rank) return "ランク制限により装着できません。";

        if (_userData.defaultScreenSet.toAutoMedalBuy)
        {
            // With auto-buy on, supply is enough when held plus creatable medallions cover the
            // need.
            var r = _MedallionBuyControl.CheckOnCreateAutoMedal(GetMedalSetting(_medalIndex));
            if (r == null) return "メダリオンが生成できませんでした。";

        }
        else
        {
            // The same medal in both slots needs two in stock; different medals need one each.
            if (_medalIndex[0] != -1 && _medalIndex[0] == _medalIndex[1])
            {
                if (_medalIndex[0] != -1 && _userData.forceData.medals[_medalIndex[0]] < 2) return "メダリオンが足りません。";
            }
            else
            {

                if (_medalIndex[0] != -1 && _userData.forceData.medals[_medalIndex[0]] < 1) return "メダリオンが足りません。";
                if (_medalIndex[1] != -1 && _userData.forceData.medals[_medalIndex[1]] < 1) return "メダリオンが足りません。";
            }
        }

        if (_selectUnit.valor < _titleCost[0] + _titleCost[1]) return "武勲値が足りません。";
        return string.Empty;
    }
    /// <summary>
    /// Clicking a medal body fills the first slot whose title is still unset and ticks that slot's
    /// toggle. If both are set, no slot changes, but the sound and redraw still run. A negative
    /// count ignores the click.
    /// </summary>
    public void OnSetMedalA(coreButtonEventData ev)
    {
        if (_userData.forceData.medals[ev.buttonIndex + 1] < 0) return;
        var ls = ev.selectTarget.transform.Find("panel/ButtonL");
        var rs = ev.selectTarget.transform.Find("panel/ButtonR");

        if (_titleIndex[0] == -1)
        {
            ls.GetComponent<Toggle>().isOn = true;
            OnSetMedalExec(0,ev.buttonIndex, true);
        }else if (_titleIndex[1] == -1)
        {
            rs.GetComponent<Toggle>().isOn = true;
            OnSetMedalExec(1, ev.buttonIndex, true);
        }
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        DrawMedals();
    }
    public void OnSetMedalL(coreButtonEventData ev)
    {
        OnSetMedalExec(0, ev.buttonIndex, ev.selectTarget.GetComponent<Toggle>().isOn);
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        DrawMedals();
    }
    public void OnSetMedalR(coreButtonEventData ev)
    {
        OnSetMedalExec(1, ev.buttonIndex, ev.selectTarget.GetComponent<Toggle>().isOn);
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        DrawMedals();

    }
    /// <summary>
    /// n is the slot, ev the button index and b the toggle state. Ticking picks the first title
    /// whose first medal is this medal and whose pos is 0 or n+1, so pos 1 fits slot 0 and pos 2
    /// fits slot 1. If no title matches, _titleIndex[n] keeps its previous value.
    /// </summary>
    public void OnSetMedalExec(int n, int ev,bool b)
    {
        _medalIndex[n] = b ? ev+1 : -1;

        if(b)
        {
            var m = _userData.medalData[_medalIndex[n]];
            var tl = _userData.titelData.FindAll(a =>{
                return a.medal[0] == m.index && (a.pos == n+1 || a.pos == 0);
            });
            if(tl.Count > 0 )	_titleIndex[n] = tl[0].index;

        }else
        {
            _titleIndex[n] = -1;
        }
    }
    /// <summary>
    /// Recomputes slot costs, previews the titles on the unit, and redraws the cost, the title list
    /// and the unit info.
    /// </summary>
    public void DrawMedals()
    {
        var md = new DataSet.MedalDataSet[2];
        for (int i = 0; i < 2; i++)
        {
            if (_medalIndex[i] != -1)
            {
                md[i] = _userData.medalData[_medalIndex[i]];
                // Cost grows with the square of medal rank: rank 0 costs 0 and rank 2 costs 8.
                _titleCost[i] = (md[i].rank + 1) * (md[i].rank + 1) -1;
            }
            else
                _titleCost[i] = 0;
        }
        if (_selectUnit != null)
        {
            _titleCost[2] = _selectUnit.valor;
        }
        Debug.Log("............................._titleIndex[0]= "+_titleIndex[0]);
        Debug.Log("............................._titleIndex[1]= "+_titleIndex[1]);
        UpdateSkillSet();
        _medallionBuyInfoHandler.DrawDataCost(_titleCost);
        _titleListHandler.DrawData(md, false, _titleIndex);

        _UnitInfoHandler.DrawData(_selectUnit,null);
    }

    public void OnSetTitleL(coreButtonEventData ev)
    {
        // ev.buttonIndex here is the title index that SingleTitleBlockHandler.Set stored on the
        // block.
        OnSetTitleExec(0, ev.buttonIndex, ev.selectTarget.GetComponent<Toggle>().isOn);
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        _titleListHandler.DrawData(_titleIndex);
    }
    public void OnSetTitleR(coreButtonEventData ev)
    {
        OnSetTitleExec(1, ev.buttonIndex, ev.selectTarget.GetComponent<Toggle>().isOn);
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        _titleListHandler.DrawData(_titleIndex);
    }
    /// <summary>
    /// Picking a title directly overrides the one chosen by medal, without changing _medalIndex or
    /// the costs.
    /// </summary>
    public void OnSetTitleExec(int n, int ev, bool b)
    {
        if (b)
        {
            _titleIndex[n] = ev;
        }
        else
        {
            _titleIndex[n] = -1;
        }

        UpdateSkillSet();
        _UnitInfoHandler.DrawData(_selectUnit,null);
    }



    public void OnSetUnique(coreButtonEventData ev)
    {
        // Hero units keep their name, and the field is reset to it.
        if (_selectUnit.type == "英雄")
        {
            _InputFieldName.text = _selectUnit.unique;
            return;
        }
        _selectUnit.unique = _InputFieldName.text;
        SoundManager5.Instance.PlaySystem(_soundSetClick);
        CoreModalControl.Instance.CallUpdateDrawEvent();
        _UnitInfoHandler.DrawData(_selectUnit,null);
    }
    public void OnSetUnique(string s)
    {
        // Same rule as the button overload, taking the text directly.
        if (_selectUnit.type == "英雄")
        {
            _InputFieldName.text = _selectUnit.unique;
            return;
        }
        _selectUnit.unique = s;
        SoundManager5.Instance.PlaySystem(_soundSetClick);
        CoreModalControl.Instance.CallUpdateDrawEvent();
        _UnitInfoHandler.DrawData(_selectUnit,null);
    }

    // IShowInfo
    public void InfomationDrawData(object u)
    {


        // Shows the hovered medal's titles in both slot columns with nothing selected.
        var m = (DataSet.MedalDataSet)u;
        _titleListHandler.DrawData(new DataSet.MedalDataSet[]{m,m},false, new int[]{-1,-1});
        _medallionBuyInfoHandler.DrawData(m);
    }
    public void InfomationDrawData()
    {
    }
    public void OnRankUp(coreButtonEventData ev)
    {
        SoundManager5.Instance.PlaySystem(_soundSetClick);
        // A rank-up cost of -1 turns this into the rank reset dialog; otherwise the rank-up dialog
        // names the cost.
        if (_selectUnit.GetUnitRankUpCost() == -1)  
        {
            DialogFunction(OnRankResetCheck(), null, OnRankResetExec, "ユニットの各ステータスを初期化します。\n実行しますか？;（ＬＶ・成長ランク・称号・武勲・士気）", true, this);
        }else
        {
            DialogFunction(OnRankUpCheck(), null, OnRankUpExec, "武勲" + _selectUnit.GetUnitRankUpCost() + "を消費してＬＶ上限を\nアップします。よろしいですか？;ＬＶが上限に達している必要があります。", true, this);
        }
    }
    void OnRankUpExec(object o)
    {
            _selectUnit.SetUnitRankUp();
            CoreModalControl.Instance.CallUpdateDrawEvent();
            _UnitInfoHandler.DrawData(_selectUnit,null);
    }
    string OnRankUpCheck()
    {
        // Rank-up needs the level to be exactly the rank's maximum and valor to be at least the
        // cost.
        if (_selectUnit.level != _selectUnit.GetRankMaxLevel ) return "ＬＶが上限に達していません。";
        if (_selectUnit.valor < _selectUnit.GetUnitRankUpCost()) return "武勲値が足りません。";
        return string.Empty;
    }

    void OnRankResetExec(object o)
    {
        _selectUnit.SetUnitRankReset();
        // The backup is refreshed to the unit's post-reset titles so that a later cancel keeps
        // them; the button label is chosen again because the cost may change.
        _backupTitleIndex[0] = _selectUnit.title[0].index;
        _backupTitleIndex[1] = _selectUnit.title[1].index;
        CoreModalControl.Instance.CallUpdateDrawEvent();
        _UnitInfoHandler.DrawData(_selectUnit,null);

        _RankupButton.text = _selectUnit.GetUnitRankUpCost() == -1 ? "ランク初期化" : "ユニット上限開放";

    }
    string OnRankResetCheck()
    {
        // Never blocks the reset.
        return string.Empty;
    }

    public void OnInfoUnit(coreButtonEventData ev)
    {
        // Opens the modal registered as ResearchConform for this unit if one exists; otherwise the
        // click is ignored.
        GameObject o = CoreModalControl.Instance.GetModal("ResearchConform");
        if(o != null)
        {
            SoundManager5.Instance.PlaySystem(_soundSetClick);	
            o.GetComponent<ResearchConformtControl>().SetData(0 ,_selectUnit,string.Empty);
            CoreModalControl.Instance.activeModal(o);

        }

    }

}
