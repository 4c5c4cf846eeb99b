/*
 * Drives the barracks screen. It moves units between the front line and the barracks, opens the
 * medallion dialogs, and routes keys and right-clicks to menu buttons. Both drag-and-drop and
 * click end in OnSetBarrackExec, which changes a unit's barrack value and then redraws every modal
 * and the unit info panel. The first open plays the view's open cue, while a reopen during display
 * only unlocks input. The two static SwitchDatas objects are handed to the lists in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using DataSet;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BarrackControl : ControlBaseT<BarrackView> {

    [SerializeField, SetComponent("RawImage")]
    RawImage _RawImage;
    [SerializeField, SetComponent("Unitlist")]
    UnitlistBarrackHandler _Unitlist;
    [SerializeField, SetComponent("UnitBacklist")]
    UnitlistHandler _UnitBacklist;
    /// <summary>
    /// These are static, so every BarrackControl shares the list settings stored here, and they
    /// outlast any single instance of the screen.
    /// </summary>
    static public UnitlistHandler.SwitchDatas UnitlistSwitchDatas = new UnitlistHandler.SwitchDatas();
    static public UnitlistHandler.SwitchDatas UnitlistSwitchDatasB = new UnitlistHandler.SwitchDatas();

    [SerializeField, SetComponent("./InfoUnitPrefab")]
    GameObject _showInfo;

    [SerializeField, SetComponent("./MedallionSet")]
    MedallionControl _MedallionControl;

    [SerializeField, SetComponent("./InfoUnitPrefab")]
    UnitInfoHandler _UnitInfoHandler;


    [SerializeField]
    AudioClip _soundSetDrop;
    [SerializeField]
    AudioClip _soundSetClick;
    void Start() {
        // Without a current mission the background keeps whatever texture it already had.
        if(_userData.gameData.missionData != null) {
            _RawImage.texture = BinaryLoad.LoadResources<Texture2D>(ExValue.GetBackImage(_userData.gameData.missionData.id));
        }

        _Unitlist.SetSwitchDatas (UnitlistSwitchDatas);
        _UnitBacklist.SetSwitchDatas(UnitlistSwitchDatasB);
    }
    void Update() {
    }
    public override void OnOpen () {
        CoreModalControl.Instance.CallUpdateDrawEvent();
        _UnitInfoHandler.transform.SetParent(transform);
        StatusHandler.memoText = "前線ユニットを選択で称号付与。兵舎内のユニットは編成時にリストに載りません。";

        // If the screen is already marked as shown, the open animation is skipped and input is
        // only unlocked.
        if (isShow) {
            OnUnlockInput();
            EndModelEvent();
        } else {
            isShow = true;
            m_ViewBase.ResetCue();
            m_ViewBase.AddCue("open");
            m_ViewBase.AddCue("wait");
            m_ViewBase.ExecCue(() => {
                OnUnlockInputFirst();
                EndModelEvent();
                // The help button is clicked automatically only the first time this screen opens,
                // tracked in system data under this object's name.
                if (!_systemData.defaultScreenSet.IsScreenFlag(gameObject.name)) {
                    _systemData.defaultScreenSet.AddScreenFlag(gameObject.name);
                    CoreModalControl.ExecuteEventClick("uiInfo_bt_que");
                }
            });
        }
    }
    public override void OnClose () {
        isShow = false;
        OnlockInput();
        m_ViewBase.ResetCue();
        m_ViewBase.AddCue("close");
        m_ViewBase.AddCue("wait");
        m_ViewBase.ExecCue(() => {
            EndModelEvent();
        });
    }
    public override void OnKeyUpdate() {
        if(Input.GetButtonDown("Task")) {
            GameObject o = GameObject.Find("MenuPanelPrefab");
            if(o != null) o.GetComponent<MenuHandler>().CallMainMenu();
        } else if(Input.GetButtonDown("HelpMode")) {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_que");
        }
    }
    public override void OnRightClick() {
        CoreModalControl.ExecuteEventClick("MenuPanelPrefab/Toggle_map");
    }
    public override void OnClick () {
    }
    public override void OnAddModal() {
        CoreModalControl.Instance.activeModal(gameObject);
    }
    public void OnMedallionBuyShow(coreButtonEventData ev) {
        CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
        CoreModalControl.Instance.activeModal("MedallionBuy");
    }
    public void OnMedallionSetShow (coreButtonEventData ev) {
        DataSet.UnitData data = ev.selectTarget.GetComponent<SingleUnitBlockHandler> ().data;
        // Only units with standby 0 can open the medallion dialog; any other value silently does
        // nothing.
        if (data.standby != 0) {
            return;
        }
        _MedallionControl.SetData(data);
        CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
        CoreModalControl.Instance.activeModal("MedallionSet");

    }
    public void OnSetBarrack(coreButtonEventData e) {
        SingleUnitBlockHandler blockdata = e.selectTarget.GetComponent<SingleUnitBlockHandler>();
        if(blockdata != null) {
            // The drop target's buttonIndex becomes the unit's new barrack value.
            int bar = e.selectTargetDrop.GetComponent<coreDropReciever>().buttonIndex;
            OnSetBarrackExec(blockdata.data, bar);
        }
    }
    public void OnSetBarrackClick(coreButtonEventData e) {
        SingleUnitBlockHandler blockdata = e.selectTarget.GetComponent<SingleUnitBlockHandler>();
        if(blockdata != null) {
            // A click toggles barrack between 0 and 1, and a unit with any other barrack value is
            // left as it is.
            if(blockdata.data.barrack == 0) {
                OnSetBarrackExec(blockdata.data, 1);
            } else
                if(blockdata.data.barrack == 1) {
                OnSetBarrackExec(blockdata.data, 0);
            }
        }
    }
    public void OnSetBarrackExec(DataSet.UnitData target, int bar) {
        if(target == null) return;
        Debug.Log("OnSetBarrack= " + target.unique + "/" + bar);
        // A unit whose standby is not 0, or that belongs to a division (division not -1), is not
        // moved, and no sound or redraw happens.
        if(target.standby != 0) return;
        if(target.division != -1) return;
        // Moving a unit into the barracks (1) strips equipment slots 0 and 1 first.
        if(bar == 1) {
            target.RemoveEquip(0);
            target.RemoveEquip(1);
        }
        target.barrack = bar;
        CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
        CoreModalControl.Instance.CallUpdateDrawEvent();
        _UnitInfoHandler.DrawData();
    }
}
