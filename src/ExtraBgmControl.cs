/*
 * Runs a music-player screen that lists up to 64 tracks, shows the selected track's name and
 * thumbnail, and plays, pauses, resumes or stops it through SoundManager5. The `played` field
 * holds the player state (0 stopped, 1 playing, 2 paused), `tracks` is the selected index and
 * `playTracks` is the index now sounding, and every play, stop and select method reads and
 * rewrites these three. Update follows playback on the slider and keeps the play and stop toggles
 * in step with `played`. OnOpen stops any music, decides which tracks can be picked and selects
 * track 0, while OnClose stops playback and fades the screen out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;
using System.Collections;
using System.Collections.Generic;

public class ExtraBgmControl : ControlBase
{
    /// <summary>
    /// Only declared here; no method in this class reads or writes it.
    /// </summary>
    public int sceneMode;

    [SetComponent("Panel")]
    [SerializeField]
    CanvasGroup _canvs;

    [SerializeField]
    ExtraBgmDataHandler _datas;

    [SerializeField]
    GameObject _prefab;

    [SetComponent("Panel/BgmMode/TrackText")]
    [SerializeField]
    Text _TrackText;

    [SetComponent("Panel/BgmMode/PlayTrackText")]
    [SerializeField]
    Text _PlayTrackText;

    [SetComponent("Panel/BgmMode/TrackSlider")]
    [SerializeField]
    Slider _TrackSlider;

    [SetComponent("Panel/BgmMode/Track")]
    [SerializeField]
    GameObject _Track;

    [SetComponent("Panel/BgmMode/Images/Image")]
    [SerializeField]
    Image _Images;

    /// <summary>
    /// Filled with the 64 track slots; CreateBuff indexes 0 to 63, so the array must hold at least
    /// 64 entries.
    /// </summary>
    [SetComponent("Panel/BgmMode/Track/Trackz ({0})", 64)]
    [SerializeField]
    GameObject[] _Tracks;

    [SerializeField]
    [SetComponent("Front")]
    ViewObjectData _Front;

    [SerializeField]
    [SetComponent("Panel/BgmMode/Pages/TogglePlay")]
    Toggle _TogglePlay;

    [SerializeField]
    [SetComponent("Panel/BgmMode/Pages/ToggleStop")]
    Toggle _ToggleStop;

    [SerializeField]
    Selectable _down;


    /// <summary>全トラック解放機能
    /// </summary>
    public bool testAllTrack = false;

    /// <summary>
    /// Selected track index; -1 until SelectTrack or BgmTrack sets it, and BgmPlay indexes trakData
    /// with it.
    /// </summary>
    public int tracks = -1;
    /// <summary>
    /// Index of the track now playing or paused; BgmStop resets it to -1, so it differs from any
    /// valid selection while stopped.
    /// </summary>
    public int playTracks = -1;
    public int played = 0;


    void Awake()
    {
        _Front.SetAnchoredPositionZero();
    }

    void Start()
    {
        CreateBuff();
    }

    void Update()
    {
        // The slider follows playback only while playing; when paused (2) it keeps the position
        // that BgmPlay later resumes from.
        if (isShow && played == 1)
        {
            _TrackSlider.value = CoreSystem.SoundManager5.Instance.bgm.PlayPar();
            // Reaching exactly 1 is treated as the end of the track, which stops playback and
            // resets the slider to 0.
            if (_TrackSlider.value == 1f)
            {
                this.BgmStop();
            }
        }

        // Paused (2) counts as not playing here, so the stop toggle is on while paused.
        _TogglePlay.isOn = played == 1;
        _ToggleStop.isOn = played != 1;
    }

    void CreateBuff()
    {
        List<Selectable> l_Selectable = new List<Selectable>();
        GameObject o_g;
        // All 64 slots are set up, but only the first maxCount are active. Buttons show a 1-based
        // label while buttonIndex stays 0-based: slot 0 is shown as "1".
        for (int i = 0; i < 64; i++)
        {
            o_g = _Tracks[i];
            o_g.name = "track" + i;
            o_g.GetComponent<coreExpanderEventBase>().buttonIndex = i;
            o_g.GetComponent<valueControl>().text = (i + 1).ToString();
            l_Selectable.Add(o_g.GetComponent<Selectable>());
            o_g.SetActive(i < _datas.maxCount);
        }
        // The list is in index order, and the same list and 16 are passed to both navigation
        // setters.
        NavigationSetters.SetterSelectable(l_Selectable.ToArray(), 16);
        NavigationSetters.SideSetterSelectable(l_Selectable.ToArray(), _down, PositionSide.Down, 16);
    }

    public void SelectTrack(CoreSystem.coreButtonEventData e)
    {
        SelectTrack(e.buttonIndex);
    }

    public void SelectTrack(int n)
    {
        // Sets the text and thumbnail from trakData[n] but leaves playback alone, so the selected
        // track can differ from playTracks.
        _Tracks[n].GetComponent<Toggle>().isOn = true;
        tracks = n;
        _TrackText.text = _datas.trakData[tracks].name;
        string l_Path = string.Format("extra/thum_{0}.png", _datas.trakData[tracks].track);
        _Images.sprite = BinaryLoad.Load<Sprite>(l_Path);
    }

    /// <summary>ボタンイベント
    /// </summary>
    public void BgmPlay()
    {
        // Resuming needs a paused state on the same track, and it restarts from the slider
        // position kept during the pause.
        if (played == 2 && playTracks == tracks)
        {
            SoundManager5.Instance.PlayPauseBgm(_TrackSlider.value);
            played = 1;
        }
        else
        {
            // Switching tracks while paused first stops playback, which resets the slider to 0, so
            // the new track starts from 0 and not from the old position.
            if (played == 2)
            {
                BgmStop();
            }
            SoundManager5.Instance.PlayBgm("bgm/" + _datas.trakData[tracks].track, _TrackSlider.value);
            played = 1;
        }
        _PlayTrackText.text = _datas.trakData[tracks].name;
        playTracks = tracks;
    }

    /// <summary>ボタンイベント
    /// </summary>
    public void BgmStop()
    {
        SoundManager5.Instance.StopBgm();
        _TrackSlider.value = 0f;
        played = 0;
        playTracks = -1;
        _PlayTrackText.text = string.Empty;
    }

    /// <summary>ボタンイベント
    /// </summary>
    public void BgmPause()
    {
        SoundManager5.Instance.bgm.Pause();
        played = 2;
    }

    public void BgmPlayStop(CoreSystem.coreButtonEventData e)
    {
        // Clicking a slot selects it first, so the branches below compare the new selection with
        // playTracks: no music plays it, another track switches to it, and the same track stops
        // it.
        SelectTrack(e.buttonIndex);
        if (played == 0)
        {
            BgmPlay();
        }
        else if (playTracks != tracks)
        {
            BgmStop();
            BgmPlay();
        }
        else
        {
            BgmStop();
        }
    }

    public void OnSlider(float f)
    {

    }

    /// <summary>増減
    /// </summary>
    /// <param name="nx">false:減少</param>
    public void BgmTrack(bool nx)
    {
        // Wraps around maxCount: with maxCount 10, going up from 9 gives 0 and going down from 0
        // gives 9. Only the index changes; the text and image stay as they were until SelectTrack
        // runs.
        if (nx)
        {
            tracks++;
        }
        else
        {
            tracks--;
        }
        if (tracks < 0)
        {
            tracks = _datas.maxCount - 1;
        }
        if (tracks >= _datas.maxCount)
        {
            tracks = 0;
        }
    }

    /// <summary>
    /// 画面表示
    /// </summary>
    public override void OnOpen()
    {
        this.isShow = true;
        this.OnlockInput();

        for (int i = 0; i < _datas.maxCount; i++)
        {
            // A track can be picked only if CheckBgmLog accepts its name or testAllTrack is set;
            // inactive slots past maxCount are skipped.
            _Tracks[i].GetComponent<Selectable>().interactable = GameDatas.Instance.systemData.avgDataControl.CheckBgmLog(_datas.trakData[i].track) || testAllTrack;
        }
        // Stopping before selecting leaves `played` at 0 and the slider at 0, so the first play
        // starts track 0 from the beginning.
        BgmStop();
        SelectTrack(0);
        // Input stays under OnlockInput until ShowMotion finishes its 0.3 s fade and calls
        // OnUnlockInputFirst.
        StartCoroutine(ShowMotion());
    }

    /// <summary>
    /// 画面非表示
    /// </summary>
    public override void OnClose()
    {
        isShow = false;
        // isShow is cleared first so Update stops writing the slider, and then playback is stopped
        // before the fade-out starts.
        BgmStop();
        this.OnlockInput();
        StartCoroutine(CloseMotion());
    }

    /// <summary>キー入力
    /// </summary>
    public override void OnKeyUpdate() { }

    /// <summary>モーダルの登録
    /// </summary>
    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }

    public override void OnRightClick()
    {
        // A right click is passed on as a click on the toggle at this path.
        CoreModalControl.ExecuteEventClick("ExtraMainPrefab/Pages/Toggle4");
    }

    IEnumerator ShowMotion()
    {
        _Front.FrontFadeIn(0.3f, 0f);
        yield return new WaitForSeconds(0.3f);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    IEnumerator CloseMotion()
    {
        CoreSystem.SoundManager5.Instance.SetFadeOutPlayBgm(0.2f);
        _Front.FrontFadeOut(0.2f, 0f);
        yield return new WaitForSeconds(0.2f);
        EndModelEvent();
    }
}
