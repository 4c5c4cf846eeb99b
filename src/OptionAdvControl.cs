/*
 * Edits the adventure-text options: text speed, auto wait, skip rules, window alpha and voice
 * switches. avgOption and defaultOption are fetched once from GameDatas and cached. OnOpen finds
 * the adventure window by its scene path and copies the stored values into the selectors through
 * SetOptionViewValue. OnSetParam writes changes back by key string; the keys match the selector
 * object names under Panel. Window alpha is the only value pushed on to the adventure window,
 * through SetOptionValueSet.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using AvgSystem;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;

public class OptionAdvControl : ControlBase,IOptionHandler {

    [SerializeField]
    private OptionControl m_OptionControl;
    [SerializeField]
    [CheckComponent("Panel")]
    private GameObject m_Panel;
    [CheckComponent("Panel/TextAuto")]
    [SerializeField]
    private SliderSelector m_TextAuto;
    [SerializeField]
    [CheckComponent("Panel/TextAuto/waitText")]
    private Text m_TextAutoText;
    [SerializeField]
    [CheckComponent("Panel/TextSpeed")]
    private SliderSelector m_TextSpeed;


    [SerializeField]
    [CheckComponent("Panel/TextSkip")]
    private SideSelector m_TextSkip;

    [SerializeField]
    [CheckComponent("Panel/TextColor")]
    private SideSelector m_TextColor;

    [SerializeField]
    [CheckComponent("Panel/TextSkipSelect")]
    private SideSelector m_TextSkipSelect;


    [SerializeField]
    [CheckComponent("Panel/TextSkipScene")]
    private SideSelector m_TextSkipScene;

    [SerializeField]
    [CheckComponent("Panel/WindowAlpha")]
    private SliderSelector m_WindowAlpha;

    [SerializeField]
    [CheckComponent("Panel/SceneSkip")]
    private SideSelector m_SceneSkip;
    [SerializeField]
    [CheckComponent("Panel/SceneHSkip")]
    private SideSelector m_SceneHSkip;


    [SerializeField]
    [CheckComponent("Panel/SceneHSkipEx")]
    private SideSelector m_SceneHSkipEx;

    [SerializeField]
    [CheckComponent("Panel/windowImageBak/windowImage")]
    private Image m_windowImage;

    [SerializeField]
    [CheckComponent("Panel/BackVoice")]
    private SideSelector m_backVoice;
    [SerializeField]
    [CheckComponent("Panel/viceCut")]
    private SideSelector m_viceCut;
    [SerializeField]
    [CheckComponent("Panel/moveAction")]
    private SideSelector m_moveAction;

    /// <summary>
    /// Found by name in OnOpen; if no such object exists it stays null and SetOptionValueSet does
    /// nothing.
    /// </summary>
    private GameObject m_AdvWindow;

    private AvgOptionDataSet m_avgOption;
    /// <summary>
    /// Cached on first read, so later replacement of GameDatas' option object is not seen here;
    /// defaultOption caches the same way.
    /// </summary>
    public AvgOptionDataSet avgOption
    {
        get
        {
            if (m_avgOption == null)
            {
                m_avgOption = GameDatas.Instance.optoinData.avgOption;
            }
            return m_avgOption;
        }
    }

    private DefaultDataSet m_defaultOption;
    public DefaultDataSet defaultOption
    {
        get
        {
            if (m_defaultOption == null)
            {
                m_defaultOption = GameDatas.Instance.optoinData.defaultOption;
            }
            return m_defaultOption;
        }
    }
    // Use this for initialization
    void Start () {
        m_Panel.SetActive(false);
        CoreModalControl.Instance.addModal(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both sets are reset before the view refresh, so the selectors show the restored values.
    /// SetOptionViewValue already ends with SetOptionValueSet, so the alpha is applied twice.
    /// </summary>
    public void ResetOptionValue()
    {
        defaultOption.ResetValue();
        avgOption.ResetValue();
        SetOptionViewValue();
        SetOptionValueSet();
    }

    /// <summary>
    /// Values arrive as floats: switches become true for any value above 0, and the two scene skip
    /// values are truncated to int, so 1.9 gives 1. Unknown keys are ignored.
    /// </summary>
    public void OnSetParam(string s, float b)
    {
        switch (s)
        {
            case "TextSpeed": avgOption.textSpeeds = b;   break;
            // The wait label uses one decimal place, so 1.5 shows as "1.5秒" and 2 as "2.0秒".
            case "TextAuto": avgOption.autoModeTime = b; m_TextAutoText.text = string.Format("{0:0.0}秒",avgOption.autoModeTime);  break;
            case "TextSkip": avgOption.skipModeType = b>0; break;
            case "TextColor": avgOption.skipModeColor = b > 0; break;
            case "TextSkipSelect": avgOption.skipModeSelect = b > 0; break;
            case "TextSkipScene": avgOption.skipModeScene = b > 0; break;
            case "SceneSkip": avgOption.sceneSkipS = (int)b; break;
            case "SceneHSkip": avgOption.sceneSkipH = (int)b; break;
            case "SceneHSkipEx": avgOption.sceneSkipT = b > 0; break;
            case "viceCut": avgOption.VoiceCutEnable = b > 0; break;
            case "BackVoice":
                avgOption.backVoiceEnable = b > 0;
                // Switching back voice off stops playback only when soundManager.voice.next is
                // true.
                if (!avgOption.backVoiceEnable)
                {
                    if (soundManager.voice.next == true)
                    {
                        soundManager.StopVoice();
                    }
                }                
                break;
            case "moveAction": avgOption.MoveActionEnable = b > 0; break;
            case "WindowAlpha":
                avgOption.windowAlpha = b;
                // The preview image keeps white RGB and takes the new value as alpha. The change
                // then reaches the adventure window at once.
                m_windowImage.color = new Color(1f, 1f, 1f, b);
                SetOptionValueSet();
                break;

        }
    }
    // 表示用のパラメータを作る
    public void SetOptionViewValue()
    {
        m_TextAuto.SetSelect(avgOption.autoModeTime);
        m_TextAutoText.text = string.Format("{0:0.0}秒", avgOption.autoModeTime);

        m_TextSpeed.SetSelect(avgOption.textSpeeds);
        m_TextSkip.SetSelect(avgOption.skipModeType);
        m_TextColor.SetSelect(avgOption.skipModeColor);
        m_TextSkipSelect.SetSelect(avgOption.skipModeSelect);
        m_TextSkipScene.SetSelect(avgOption.skipModeScene);
        m_WindowAlpha.SetSelect(avgOption.windowAlpha);

        m_SceneSkip.SetSelect(avgOption.sceneSkipS);
        m_SceneHSkip.SetSelect(avgOption.sceneSkipH);
        m_SceneHSkipEx.SetSelect(avgOption.sceneSkipT);

        m_backVoice.SetSelect(avgOption.backVoiceEnable);
        m_viceCut.SetSelect(avgOption.VoiceCutEnable);
        m_moveAction.SetSelect(avgOption.MoveActionEnable);

        SetOptionValueSet();
    }

    // 設定を適応する
    public void SetOptionValueSet()
    {
        if (m_AdvWindow)
        {
            m_AdvWindow.GetComponent<AvgUiControl>().SetWindowAlpha( avgOption.windowAlpha);
        }
    }

    /// <summary>
    /// Fades the panel in over 0.1 s and waits the same time before unlocking input, so input opens
    /// after the fade.
    /// </summary>
    IEnumerator ShowMotion()
    {
        GetComponent<CanvasGroup>().alpha = 0f;
        m_Panel.SetActive(true);
        GetComponent<CanvasGroup>().DOFade(1f, 0.1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.1f);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    public override void OnOpen()
    {
        isShow = true;
        if (!m_AdvWindow)
        {
            m_AdvWindow = GameObject.Find("avgPrefab/UiControl");
        }
        SetOptionViewValue();
        m_Panel.SetActive(true);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    public override void OnClose()
    {
        m_Panel.SetActive(false);
        EndModelEvent();
    }
    /// <summary>
    /// Key handling is delegated to the shared OptionControl.
    /// </summary>
    public override void OnKeyUpdate()
    {
        m_OptionControl.OnKeyUpdate();
    }

    public override void OnRightClick()
    {
        // Right click acts as a press on the panel's return button.
        ExecuteEvents.Execute<IPointerClickHandler>(transform.Find("Panel/ButtonPanels/ReturnButton").gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
