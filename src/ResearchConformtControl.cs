/*
 * Confirmation modal for a research level-up. SetData stores the target button index on the OK
 * expander and draws the unit and message. OnExec records the OK event and closes the modal.
 * OnClose then plays the close cue, and only after it finishes does it invoke _exeButton with that
 * event. Cancelling through right-click or the close button leaves the event null, so nothing
 * runs.
 */
using UnityEngine;

public class ResearchConformtControl : ControlBaseT<ResearchConformView> {
	[SetComponent ("Stage/info")]
	[SerializeField]
	private ResearchUnitInfoHandler _ResearchUnitInfoHandler;
	[SerializeField]
	[SetComponent ("Stage/info/okButton")]
	private CoreSystem.coreButtonExpander _okButton = null;
	[SerializeField]
	private CoreSystem.coreButtonEvent _exeButton;
	/// <summary>
	/// Holds the OK event between OnExec and the end of the close animation; null means the dialog
	/// was cancelled.
	/// </summary>
	private CoreSystem.coreButtonEventData _onexec = null;

	[SerializeField]
	private AudioClip _soundCancel = null;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnOpen () {
		// Cleared on every open so a confirmation from an earlier opening is never replayed.
		_onexec = null;
		if (isShow) {
			OnUnlockInput ();
			EndModelEvent ();
		} else {
			isShow = true;
			m_ViewBase.ResetCue ();
			m_ViewBase.AddCue ("open");  // 拡大
			m_ViewBase.AddCue ("wait");  // 待ち
			m_ViewBase.ExecCue (delegate () {
			OnUnlockInputFirst ();
			EndModelEvent ();
			});
		}
	}

	public override void OnClose () {
		isShow = false;
		OnlockInput (); // ロックをする
		m_ViewBase.ResetCue ();
		m_ViewBase.AddCue ("close");
		m_ViewBase.AddCue ("wait");  // 待ち
		m_ViewBase.ExecCue (delegate () {
			EndModelEvent ();
			if (_onexec != null) {
				_exeButton.Invoke (_onexec);
			}
		});
	}

	public override void OnKeyUpdate () {
	}

	public override void OnRightClick () {
		// Right-click builds an empty event and follows the same cancel path as the close button.
		CoreSystem.coreButtonEventData a = new CoreSystem.coreButtonEventData ();
		OnCloseClick (a);
	}

	public override void OnClick () {

	}

	// モーダル状態になったとき
	public override void OnAddModal () {

	}

	public void OnCloseClick (CoreSystem.coreButtonEventData ev) {
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundCancel);
		CoreModalControl.Instance.restorModal (gameObject);
	}

	public void SetData (int n, DataSet.UnitData u, string m) {
		_okButton.buttonIndex = n;
		_ResearchUnitInfoHandler.DrawData (u, m);
	}

	public void OnExec (CoreSystem.coreButtonEventData ev) {
		_onexec = ev;
		CoreModalControl.Instance.restorModal (gameObject);
	}
}
