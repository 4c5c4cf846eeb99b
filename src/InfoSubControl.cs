using UnityEngine;
using CoreSystem;

/// <summary>
/// The game info ("InfoSub", opened from the menu's Info and the event battle): the mission's moves,
/// law, chaos, ruin and the unit rows of the flags; Cancel closes it. It slides in and out as the
/// investment box does, with that box's view.
/// </summary>
public class InfoSubControl : ControlBaseT<InvestmentView> {
	[SerializeField, SetComponent("Stage/GameInfo")] private MissionGameInfoHandler _MissionGameInfoHandler;

	[SerializeField] AudioClip _soundCancel;

	void Start() {
	}

	void Update() {
	}

	public override void OnOpen() {
		if (isShow) {
			OnUnlockInput();
			EndModelEvent();
		} else {
			_MissionGameInfoHandler.DrawList();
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
	}

	public override void OnRightClick() {
		SoundManager5.Instance.PlaySystem(_soundCancel);
		CoreModalControl.Instance.restorModal(gameObject);
	}

	public override void OnClick() {
	}
}
