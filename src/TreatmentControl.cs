using UnityEngine;
using CoreSystem;
using DataSet;

/// <summary>
/// The treatment screen: the divisions with their treatment cost, the picked division's units, and
/// the treatment of all divisions or of one unit, paid in gold (resource 3, the currency items are
/// bought with and battles' funds are paid in; "兵　金" in UnitData.GetHealthCost).
/// </summary>
public class TreatmentControl : ControlBaseT<FormationView> {
	/// <summary>
	/// The treatment rate the screens price healing at: the share of each unit's lost HP that a
	/// treatment restores (1 = all of it), passed to GetHealthCost.
	/// </summary>
	public static float HealthPer = 1.0f;

	[SerializeField, SetComponent("Stage/Divisionlist")] private DivisionlistHandler _DivisionlistHandler;

	[SerializeField] AudioClip _soundSetClick;

	void Start() {
	}

	void Update() {
	}

	/// <summary>
	/// Redraws on every open, so the costs follow a treatment.
	/// </summary>
	public override void OnOpen() {
		CoreModalControl.Instance.CallUpdateDrawEvent();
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
			});
		}
	}

	public override void OnClose() {
		isShow = false;
		OnlockInput();
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait");
		m_ViewBase.ExecCue(EndModelEvent);
	}

	public override void OnKeyUpdate() {
		if (Input.GetButtonDown("Task")) {
			GameObject obj = GameObject.Find("MenuPanelPrefab");
			if (obj != null) { obj.GetComponent<MenuHandler>().CallMainMenu(); }
		} else if (Input.GetButtonDown("HelpMode")) {
			CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_que");
		}
	}

	public override void OnRightClick() {
		CoreModalControl.ExecuteEventClick("MenuPanelPrefab/Toggle_map");
	}

	public override void OnClick() {
	}

	public override void OnAddModal() {
		_DivisionlistHandler.SetData(_userData.Divisions.player);
		CoreModalControl.Instance.activeModal(gameObject);
	}

	/// <summary>
	/// Treats every division that is not on standby.
	/// </summary>
	public void OnHealAll(coreButtonEventData e) {
		OnHeal(_userData.Divisions);
	}

	/// <summary>
	/// Treats the unit in slot buttonIndex of the picked division.
	/// </summary>
	public void OnHealUnit(coreButtonEventData e) {
		UnitData data = _DivisionlistHandler.selectDivision.unit[e.buttonIndex];
		if (data != null) {
			OnHeal(data);
		}
	}

	void OnHeal(IHealControl target) {
		SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(OnHealCheck(target), target, OnHealExec, "治療しますか？", false, this);
	}

	string OnHealCheck(object obj) {
		if (_userData.forceData.resource[3].now < ((IHealControl)obj).GetHealthCost2(HealthPer)) {
			return "コストが足りません。";
		}
		return string.Empty;
	}

	void OnHealExec(object obj) {
		IHealControl target = (IHealControl)obj;
		_userData.forceData.resource[3].now -= target.GetHealthCost2(HealthPer);
		target.Heal2(HealthPer);
	}
}
