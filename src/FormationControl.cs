using UnityEngine;
using CoreSystem;

/// <summary>
/// The formation screen: the division list, the picked division's units (a unit's click shows it in
/// the unit info), and the division tactics modal opened for the picked division.
/// </summary>
public class FormationControl : ControlBaseT<FormationView> {
	[SerializeField, SetComponent("Stage/Divisionlist")] private DivisionlistHandler _DivisionlistHandler;
	[SerializeField, SetComponent("./Operation")] private OperationControl _OperationControl;

	[SerializeField] AudioClip _soundSetClick;

	void Start() {
	}

	void Update() {
	}

	/// <summary>
	/// Redraws on every open, so a tactic set in the modal shows when the screen comes back.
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
	/// Opens the division tactics for the division picked in the list.
	/// </summary>
	public void OnOperation(coreButtonEventData e) {
		SoundManager5.Instance.PlaySystem(_soundSetClick);
		_OperationControl.SetDraw(_DivisionlistHandler.selectDivision);
		CoreModalControl.Instance.activeModal(_OperationControl.gameObject);
	}
}
