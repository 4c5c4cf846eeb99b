/*
 * Paged scene-replay gallery with 36 cells per page, built like the image gallery but over the
 * scene handler's scene names. The page number lives in a static array slot chosen by
 * _pageStackNo, so it survives scene loads and each slot keeps its own page until ResetPages
 * clears them. Opening calls Init, which shows the unlock percentage, fills the cells and turns on
 * the current page's toggle. Selecting an unlocked cell stores its scene name in a static field
 * and jumps to the configured root node once the modal is restored; OnViewTitle shows the cell's
 * title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public class ExtraSceneControl : ControlBase
{
    /// <summary>
    /// Three slots, so _pageStackNo must be 0, 1 or 2.
    /// </summary>
    public static int[] pagess = new int[3];
    private int pages
    {
        get { return pagess[_pageStackNo]; }
        set { pagess[_pageStackNo] = value; }
    }

    /// <summary>
    /// Replacing the array puts every slot back to page 0.
    /// </summary>
    public static void ResetPages()
    {
        pagess = new int[3];
    }

    public int selectIndex;

    [SerializeField]
    ExtraSceneDataHandler _Data;

    [SerializeField]
    [SetComponent("this")]
    CanvasGroup _canvs;

    [SerializeField]
    [SetComponent("Panel/ParText")]
    valueControl _ParText;

    [SerializeField]
    [SetComponent("Panel/TitleText")]
    valueControl _TitleText;

    [SetComponent("Panel/Select/CgPrefab ({0})", 36)]
    [SerializeField]
    ExtraCgButtonHandler[] _Cell;

    [SetComponent("Panel/Pages/Toggle{0}",10)]
    [SerializeField]
    GameObject[] _Pages;

    [SerializeField]
    [SetComponent("Front")]
    ViewObjectData _Front;

    [SerializeField]
    Selectable _down;

    [SerializeField]
    int _GotoNode;

    [SerializeField]
    int _pageStackNo;

    public bool testAllTrack = false;

    void Awake()
    {
        _Front.SetAnchoredPositionZero();
        _TitleText.text = string.Empty;
    }

    void Start()
    {

    }

    void Update()
    {

    }


    public void SetPages(coreButtonEventData e)
    {
        pages = e.buttonIndex;
        checkScene();
    }

    public void SetPages(int n)
    {
        pages = n;
        checkScene();
    }

    public void Init()
    {
        // For example, 9 of 12 scenes seen gives 75.
        double perct = Math.Round((double)_Data.nowCount / _Data.maxCount * 100, 4);
        Debug.Log("nowCount= " + _Data.nowCount+" maxCount="+ _Data.maxCount+"="+perct);
        _ParText.Set(perct);

        checkScene();
        // Reopening selects the toggle for the page left last time; _Pages must have a toggle at
        // that index.
        var toggle = _Pages[pages].GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = true;
        }
    }


    public void checkScene()
    {
        List<Selectable> modeList=new List<Selectable>();
        for (var i=0;i<36;i++)
        {
            int count = 36 * pages + i;
            var button = _Cell[i];
            // Blank cells keep index -1, so OnViewShow and OnViewTitle ignore them.
            button.SetData(string.Empty, -1,0,-1);
            // Unlock comes from the scene log, or is skipped when testAllTrack is set.
            if(count<_Data.maxCount)
            {
                bool check = GameDatas.Instance.systemData.avgDataControl.CheckSceneLog2(_Data.scneData[count]);
                if (check  || testAllTrack)
                {
                    button.SetData(_Data.scneData[count], -1, 0,count);
                }
                _Cell[i].gameObject.SetActive(true);
                modeList.Add(_Cell[i].GetComponent<Selectable>());
            }
            else
            {
                _Cell[i].gameObject.SetActive(false);
            }
        }

        NavigationSetters.SetterSelectable(modeList.ToArray(), 6);
        NavigationSetters.SideSetterSelectable(modeList.ToArray(), _down, PositionSide.Down, 6);

    }

    public void SetButtons()
    {
        // Same page rule as the image gallery, e.g. 80 scenes give 80/36 = 2, so toggles 0 to 2
        // are shown.
        int count = _Data.scneData.Count / 36;
        for (int i = 0; i < _Pages.Length; i++)
        {
            _Pages[i].SetActive(i<(count+1));
        }
        // Chains the page toggles horizontally for navigation.
        NavigationSetters.HorizontalSetter(_Pages);
    }



    public void OnViewShow(coreButtonEventData ev)
    {
        if (ev.buttonIndex == -1)
        {
            return;
        }
        selectIndex = ev.buttonIndex;
        // Passes the scene name to the node code through a static field before leaving.
        defaultNodeEventClass.AlbumSceneFlag = _Data.scneData[selectIndex];
        // The jump runs only after the modal is restored.
        CoreModalControl.Instance.restorModalEvent(()=> {
            RootManagers.RootManager.GoToRootNode(_GotoNode, string.Empty);
        });
    }

    public void OnViewTitle(coreButtonEventData ev)
    {
        // Cleared first, so a blank cell leaves no stale title.
        _TitleText.text = string.Empty;
        if (ev.buttonIndex == -1)
        {
            return;
        }
        // scneTitle must line up index for index with scneData.
        _TitleText.text = _Data.scneTitle[ev.buttonIndex];
    }

    public override void OnOpen()
    {
        // Opening while already shown only unlocks input and ends the modal event.
        if (isShow)
        {
            OnUnlockInput();
            EndModelEvent();
        }
        else
        {
            isShow = true;
            Init();
            checkScene();
            SetButtons();
            OnlockInput();
            StartCoroutine(ShowMotion());
        }
    }

    public override void OnClose()
    {
        isShow = false;
        OnlockInput();
        StartCoroutine(CloseMotion());
    }

    public override void OnKeyUpdate()
    {

    }

    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }

    /// <summary>
    /// Right click acts as a click on the extras menu's fifth toggle.
    /// </summary>
    public override void OnRightClick()
    {
        CoreModalControl.ExecuteEventClick("ExtraMainPrefab/Pages/Toggle4");
    }

    IEnumerator ShowMotion()
    {
        _Front.FrontFadeIn(0.3f);
        yield return new WaitForSeconds(0.3f);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    IEnumerator CloseMotion()
    {
        SoundManager5.Instance.SetFadeOutPlayBgm(0.2f);
        _Front.FrontFadeOut(0.2f);
        yield return new WaitForSeconds(0.2f);
        EndModelEvent();
    }
}
