/*
 * Edits battle options: click wait, battle speed and move time, cry voice, cut-ins, particles and
 * a script setting. battleOption is fetched once from GameDatas and cached; dungeonOption is
 * cached the same way. OnOpen copies the stored values into the selectors and the two time labels
 * through SetOptionViewValue. OnSetParam writes each change back into battleOption by a key string
 * that matches the selector names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;

public class OptionBattle2Control : ControlBase,IOptionHandler
{

    [SerializeField]
    private OptionControl m_OptionControl;
    [SerializeField]
    [CheckComponent("Panel")]
    private GameObject m_Panel;
    /// <summary>
    /// Filled through SetComponent rather than CheckComponent. Its first entry reports under the
    /// key "Confirmation_0", which is why the view writes to index 0.
    /// </summary>
    [SerializeField]
    [SetComponent("Panel/Confirmation")]
    private ToggleSelector m_Toggle;
    [CheckComponent("Panel/BattleSpeed")]
    [SerializeField]
    private SliderSelector m_BattleSpeed;
    [SerializeField]
    [CheckComponent("Panel/BattleMoved")]
    private SliderSelector m_BattleMoved;
    [SerializeField]
    [CheckComponent("Panel/BattleSpeed/WaitText")]
    private Text m_WaitText;

    [SerializeField]
    [CheckComponent("Panel/BattleMoved/MoveText")]
    private Text m_MoveText;

    [SerializeField]
    [CheckComponent("Panel/BattleCry")]
    private SideSelector m_BattleCry;

    [SerializeField]
    [CheckComponent("Panel/Cutin")]
    private SideSelector m_Cutin;

    [SerializeField]
    [CheckComponent("Panel/Particle")]
    private SideSelector m_Particle;

    [CheckComponent("Panel/Script")]
    [SerializeField]
    private SideSelector m_Scripts;



    private BattleOptionDataSet m_battleOption;
    public BattleOptionDataSet battleOption
    {
        get
        {
            if (m_battleOption == null)
            {
                m_battleOption = GameDatas.Instance.optoinData.battleOption;
            }
            return m_battleOption;
        }
    }

    /// <summary>
    /// Cached on first read like battleOption; ResetOptionValue resets only battleOption.
    /// </summary>
    private DungeonOptionDataSet m_dungeonOption;
    public DungeonOptionDataSet dungeonOption
    {
        get
        {
            if (m_dungeonOption == null)
            {
                m_dungeonOption = GameDatas.Instance.optoinData.dungeonOption;
            }
            return m_dungeonOption;
        }
    }

    /// <summary>
    /// Resetting just repeats the set-up in SetControlComponents.
    /// </summary>
    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
    }
    void Start()
    {
        m_Panel.SetActive(false);
        CoreModalControl.Instance.addModal(gameObject);
    }

    void Update()
    {

    }

    /// <summary>
    /// The stored values are reset before the view refresh so the selectors show the defaults.
    /// </summary>
    public void ResetOptionValue()
    {
        battleOption.ResetValue();
        SetOptionViewValue();
        SetOptionValueSet();
    }
    /// <summary>
    /// Switch keys become true for any value above 0, and Script is truncated to int. The two time
    /// labels use two decimals, so 0.5 shows as "0.50秒". Unknown keys are ignored.
    /// </summary>
    public void OnSetParam(string s, float b)
    {
        switch (s)
        {
            case "Confirmation_0":battleOption.clickWait = b > 0;  break;
            case "BattleSpeed":
                battleOption.batttleSpeed = b;
                m_WaitText.text = string.Format("{0:0.00}秒", battleOption.batttleSpeed);
                break;
            case "BattleMoved":
                battleOption.batttleMoved = b;
                m_MoveText.text = string.Format("{0:0.00}秒", battleOption.batttleMoved);
                break;
            case "BattleCry": battleOption.voice = b > 0; break;
            case "Cutin": battleOption.cutIn = b > 0; break;
            case "Particle": battleOption.particle = b > 0; break;
            case "Script": battleOption.script = (int)b;  break;
        }
    }
    // 表示用のパラメータを作る
    public void SetOptionViewValue()
    {
        // The labels are set here as well because SetSelect alone does not update the text fields
        // in this class.
        m_Toggle.SetSelect(0,battleOption.clickWait);
        m_BattleSpeed.SetSelect(battleOption.batttleSpeed);
        m_BattleMoved.SetSelect(battleOption.batttleMoved);
        m_WaitText.text = string.Format("{0:0.00}秒", battleOption.batttleSpeed);
        m_MoveText.text = string.Format("{0:0.00}秒", battleOption.batttleMoved);
        m_BattleCry.SetSelect(battleOption.voice);
        m_Cutin.SetSelect(battleOption.cutIn);
        m_Particle.SetSelect(battleOption.particle);
        m_Scripts.SetSelect(battleOption.script);
    }

    // 設定を適応する
    public void SetOptionValueSet()
    {
    }
    /// <summary>
    /// Fades in over 0.1 s and unlocks input only after the fade.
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

    /// <summary>
    /// The selectors are refreshed before the panel is shown, so stored values appear on first
    /// display.
    /// </summary>
    public override void OnOpen()
    {
        isShow = true;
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
