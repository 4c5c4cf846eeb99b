/*
 * Drives a paged gallery with 36 image cells per page. On open it refreshes the unlock percentage,
 * fills each cell from the data handler's image entries, shows as many page toggles as the entry
 * count needs, and fades the front panel in. Cells whose entry is logged, or every in-range cell
 * when testAllTrack is set, get the name, view count, variant count and index; the rest stay blank
 * with index -1. Clicking a filled cell collects that entry's logged variants and hands them to
 * the image viewer modal. SetPages changes page and rebuilds the cells and their navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AvgSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public class ExtraCgControl :ControlBase
{
    [NonSerialized]
    public int pages;

    [SerializeField]
    ExtraCgDataHandler _Data;

    [SetComponent("this")]
    [SerializeField]
    CanvasGroup _canvs;

    [SerializeField]
    [SetComponent("Panel/ParText")]
    valueControl _ParText;

    [SetComponent("Panel/Select/CgPrefab ({0})",36)]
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

    public bool testAllTrack = false;

    void Awake()
    {
        _Front.SetAnchoredPositionZero();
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
        _Data.GetCount();
        
        checkScene();
        SetButtons();
    }

    public void checkScene()
    {
        _Data.GetCount();
        // Completion percentage rounded to four decimals, e.g. 12 unlocked of 48 gives 25.
        double perct = Math.Round( (double)_Data.nowCount/ _Data.maxCount*100,4);
        _ParText.Set(perct);

        List<Selectable> modeList=new List<Selectable>();
        for (var i=0;i<36;i++)
        {
            int count = 36 * pages + i;
            var button = _Cell[i];
            // Every cell is blanked first with index -1, so OnViewShow ignores cells that are
            // locked or have no entry.
            button.SetData(string.Empty, 0, 0,-1);
            if (count < _Data.Images.Length)
            {

                bool check = GameDatas.Instance.systemData.avgDataControl.CheckImageLog2(_Data.Images[count]);
                if(check || testAllTrack){
                    int list = GameDatas.Instance.systemData.avgDataControl.GetImageLogCount(_Data.Images[count]);
                    // The variant count is the number of ';'-separated names in the matching
                    // ImageList entry.
                    button.SetData(_Data.Images[count],list,_Data.ImageList[count].Split(';').Length,count);
                }   
                _Cell[i].gameObject.SetActive(true);
                // Entries in range get an active, navigable cell even when locked, so the grid
                // stays filled up to the last entry.
                modeList.Add(_Cell[i].GetComponent<Selectable>());
            }
            else
            {
                _Cell[i].gameObject.SetActive(false);
            }
        }
        // Links the visible cells for navigation in rows of 6, then attaches the bottom row to
        // _down.
        NavigationSetters.SetterSelectable(modeList.ToArray(),6);
        NavigationSetters.SideSetterSelectable(modeList.ToArray(), _down, PositionSide.Down,6);
    }

    /// <summary>
    /// Sums the logged view counts for the first ';' part of every Images entry.
    /// </summary>
    public int GetCount()
    {
        int count=0;
        for (var i = 0; i < _Data.Images.Length; i++)
        {
            string[] names = _Data.Images[i].Split(';');
            string name = names[0];
            count += GameDatas.Instance.systemData.avgDataControl.GetImageLogCount(name);

        }
        return count;
    }

    public void SetButtons()
    {
        // Pages are counted at 36 entries each, e.g. 40 entries gives 40/36 = 1, so toggles 0 and
        // 1 are shown.
        int count = _Data.Images.Length / 36;
        for (int i = 0; i < _Pages.Length; i++)
        {
            _Pages[i].SetActive(i<(count+1));
        }
    }

    public void OnReturnTitle()
    {
        AvgDataControl.sceneRecollectionMode = false;
    }

    public void OnViewShow(coreButtonEventData ev)
    {
        
        // -1 marks a blank cell set by checkScene.
        if (ev.buttonIndex == -1)
        {
            return;
        }


        var list = new List<string>();
        // Only variants already in the image log are passed on; if none are, the viewer is not
        // opened.
        var imges = _Data.ImageList[ev.buttonIndex].Split(';');
        foreach (var name in imges)
        {
            if (GameDatas.Instance.systemData.avgDataControl.CheckImageLog(name))
            {
                list.Add(name);
            }

        }
        if (list.Count == 0)
        {
            return;
        }


        // If no modal named ViewCanvas is found, nothing happens.
        var SetModal = CoreModalControl.Instance.GetModal("ViewCanvas");
        if (SetModal != null)
        {

            var vc = SetModal.GetComponent<ImageViewerControl>();
            vc.Set(list.ToArray());
            CoreModalControl.Instance.activeModal(SetModal);
        }
    }

    public override void OnOpen()
    {
        // Opening while already shown only unlocks input and ends the modal event; the show
        // sequence is not repeated.
        if (isShow)
        {
            OnUnlockInput();
            EndModelEvent();
        }
        else
        {
            isShow = true;

            // Each fresh open starts at page 0.
            pages = 0;
            _Data.GetCount();
            checkScene();
            SetButtons();
            OnlockInput();
            // Input stays locked until ShowMotion finishes its 0.3 s fade.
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

    public override  void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }


    public override void OnRightClick()
    {
        // Right click acts as a click on the fifth toggle of the extras menu.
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
        // Fades the music and the front panel over 0.2 s before ending the modal event.
        SoundManager5.Instance.SetFadeOutPlayBgm(0.2f);
        _Front.FrontFadeOut(0.2f);
        yield return new WaitForSeconds(0.2f);
        EndModelEvent();
    }
}
