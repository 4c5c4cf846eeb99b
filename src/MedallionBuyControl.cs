/*
 * Runs the medallion creation panel. The player spends medal stock slot 0 plus resource slot 2 to
 * add medallions to another slot, in batches sized by the static CountPer. Button handlers
 * validate with CheckOnCreateMedal, apply the purchase through OnCreateMedalExec, then raise
 * CallUpdateDrawEvent so lists and costs redraw. CheckOnCreateAutoMedal and OnCreateAutoMedalExec
 * let MedallionControl cover a medallion shortfall at the moment it attaches titles, when the
 * auto-buy setting is on. OnOpen and OnClose drive the view through queued cues and keep input
 * locked until a cue sequence ends.
 */
using UnityEngine;
using CoreSystem;
using System.Collections.Generic;

public class MedallionBuyControl : ControlBaseT<MedallionBuyView>,IShowInfo
{

    [SetComponent("Stage/MedallionList")]
    [SerializeField]
    MedallionListHandler _MedallionListHandler;
    [SetComponent("Stage/MedallionList/bottum/count")][SerializeField]    SideSelectorButton _count;
    [SerializeField]
    MedallionBuyInfoHandler _medallionBuyInfoHandler;
    [SerializeField]
    TitleListHandler _titleListHandler;
    [SetComponent("Stage/MedallionList/medalac")][SerializeField]    SideSelectorButton _sideSelectorButton;

    [SerializeField]
    AudioClip _soundBuy;
    [SerializeField]
    AudioClip _soundSetCheck;
    [SerializeField]
    AudioClip _soundSetClick;
    [SerializeField]
    AudioClip _soundCancel;

    /// <summary>
    /// Index into the batch-size table read by CountPer. It is static, so MedallionBuyInfoHandler
    /// and every instance share one batch size; OnSetCountPer sets it.
    /// </summary>
    private static int _CountPer=0;
    public static int CountPer
    {
        get {
            
            // Maps the selector index to a batch size: 0 gives 1, 1 gives 4, 2 gives 10.
            var aut = new int[]{1,4,10};
            return aut[_CountPer] ;

        }
    }


    void Start()
    {
        CoreModalControl.Instance.addModal(gameObject);
        // Restores both selectors from saved state: the auto-buy switch from the user's screen
        // settings, and the batch size from the static index.
        _sideSelectorButton.SetSelect(_userData.defaultScreenSet.toAutoMedalBuy);
        _count.SetSelect(_CountPer);
    }
    void Update()
    {
    }
    public override void OnOpen()
    {
        StatusHandler.memoText = "霊素資材を消費してメダリオンを生成します。";
        // When isShow is already true, the panel is showing, so only input is unlocked. Otherwise
        // the list is drawn with no unit, which enables every medal, and the open animation plays
        // before input is released.
        if (isShow)
        {
            OnUnlockInput();
            EndModelEvent();
        }
        else
        {
            _MedallionListHandler.DrawData(null);
            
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
        // Right click follows the same cancel path as the close button.
        OnCloseClick(new coreButtonEventData());
    }
    public override void OnClick()
    {
    }
    public override void OnAddModal()
    {
    }

    public void OnCloseClick(coreButtonEventData ev)
    {
        OnlockInput();
        SoundManager5.Instance.PlaySystem(_soundCancel);
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public void OnCreateMedal(coreButtonEventData ev)
    {
        // Button k maps to medal slot k+1 because slot 0 is the stock that creation spends; a
        // count of -1 makes the click do nothing.
        if (_userData.forceData.medals[ev.buttonIndex+1] == -1) return;
        var result = CheckOnCreateMedal(ev.buttonIndex+1);
        // An empty message means every check passed; otherwise the message goes to a check dialog
        // and nothing is spent.
        if (result == string.Empty)
        {
            OnCreateMedalExec(ev.buttonIndex+1);
        }
        else
        {
            dialogcontrol.QueueDialog(result, null, DialogControl.Mode.Check);
        }

    }
    void OnCreateMedalExec(int n)
    {
        
        // With CountPer 4 and a price of 3, slot n gains 4, slot 0 loses 4 and resource slot 2
        // loses 12.
        _userData.forceData.medals[n] += CountPer;
        _userData.forceData.medals[0] -= CountPer;
        _userData.forceData.resource[2].now -= _userData.medalData[n].price*CountPer;
        SoundManager5.Instance.PlaySystem(_soundBuy);
        CoreModalControl.Instance.CallUpdateDrawEvent();
    }
    string CheckOnCreateMedal(int n)
    {
        var m = _userData.medalData[n];
        // Checks run in order and the first failure supplies the message: the 999 cap on the
        // current count, then enough slot-0 stock for one batch, then enough resource for price
        // times batch.
        if (_userData.forceData.medals[n] >= 999) return "所持個数が限界数に達してます。";
        if (_userData.forceData.medals[0] <CountPer) return "無地のメダリオンが足りません。";
        if (_userData.forceData.resource[2].now < m.price*CountPer) return "コストが足りません。";
        return string.Empty;
    }
    public void OnMedallionShow(coreButtonEventData ev)
    {
        CoreModalControl.Instance.activeModal("MedallionBuy");
    }


    // IShowInfo
    public void InfomationDrawData(object u)
    {


        var m = (DataSet.MedalDataSet)u;
        _medallionBuyInfoHandler.DrawData(m);
        _titleListHandler.DrawData(new DataSet.MedalDataSet[]{m,null},true);
    }
    public void InfomationDrawData()
    {
    }


    public void SetToAutoMedalBuy(string s,float n)
    {
        // The selector reports 1.0 for on; any other value turns auto-buy off.
        _userData.defaultScreenSet.toAutoMedalBuy =  n == 1.0f;
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
    }


    /// <summary>
    /// Applies the cost found by CheckOnCreateAutoMedal and returns the pairs still to be taken
    /// from stock. If the check fails, md comes back unchanged and nothing is spent.
    /// </summary>
    public List<int> OnCreateAutoMedalExec(List<int> md)
    {
        var result = CheckOnCreateAutoMedal(md);
        if (result == null) return md;
        _userData.forceData.medals[0] -= (int)result[1];
        _userData.forceData.resource[2].now -= (int)result[0];
        return (List<int>)result[2];
    }

    /// <summary>
    /// md is a flat list of (medal slot, needed count) pairs as built by GetMedalSetting. Returns
    /// [total price, medallions to create, pairs to take from stock], or null if any slot count is
    /// negative or if slot 0 or resource slot 2 cannot cover the shortfall.
    /// </summary>
    public List<object> CheckOnCreateAutoMedal(List<int> md)
    {
        int price  = 0;
        int   mCount = 0;
        List<int> result = new List<int>();

        for (int i = 0; i < md.Count; i+=2)
        {
            
            int mhave = _userData.forceData.medals[md[i]];

            if(mhave < 0) {
                price= 0;
                mCount = 0;
                return null;
            }

            // Only the shortfall is created and priced, and what is held is listed for deduction.
            // Example: need 2, hold 1, price 3 adds 3 to price, 1 to mCount and the pair (slot,
            // 1). Created medallions never enter the stock, so the caller deducts only the held
            // ones.
            if(mhave < md[i+1])
            {
                price += _userData.medalData[md[i]].price * (md[i + 1]-mhave);
                mCount += (md[i + 1] - mhave);
                // When nothing is held, no pair is added, so the caller deducts nothing for this
                // slot.
                if(mhave > 0)
                {
                    result.Add(md[i]);
                    result.Add(mhave);
                }

            }
            else
            {
                result.Add(md[i]);
                result.Add(md[i + 1]);
            }

        }

        if (_userData.forceData.medals[0] < mCount) return null;
        if (_userData.forceData.resource[2].now < price) return null;

        var ret = new List<object>();
        ret.Add(price);
        ret.Add(mCount);
        ret.Add(result);

        return ret;
    }
    public  void OnSetCountPer(string s, float f)
    {
        // The selector's float becomes the index into CountPer's table; the redraw event refreshes
        // cost displays that read CountPer.
        _CountPer =  (int)f;
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        CoreModalControl.Instance.CallUpdateDrawEvent();

    }
}
