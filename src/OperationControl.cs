/*
 * Controller for the operation modal. It registers its object with CoreModalControl on Start,
 * plays open and close cues on its OperationView, and passes division data to the OperationHander
 * panel. Closing by right click or the close button writes the panel's choices back into the
 * division, plays the cancel sound and calls restorModal.
 */
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.Xml.Serialization;
using DG.Tweening;
using UnityEngine.Events;
using DataSet;


public class OperationControl : ControlBaseT<OperationView> {
	[SerializeField][SetComponent("Panel/Panel")]
	private OperationHander  _OperationHander = null;
	DataSet.DivisionData _data = null;
	[SerializeField]
	private AudioClip _soundCancel = null;
	public OperationControl() : base() {	}

	// Use this for initializationj
	void Start(){
		CoreModalControl.Instance.addModal(gameObject);
	}
	// Update is called once per frame
	void Update () {
	}

	public override void OnOpen(){
		// Reopening while already shown skips the redraw and animation; it only unlocks input and
		// ends the modal event.
		if(isShow) {
			OnUnlockInput();
			EndModelEvent();
		} else {
			_OperationHander.SetDraw();
			isShow = true;
			m_ViewBase.ResetCue();
			m_ViewBase.AddCue(  "open");
			m_ViewBase.AddCue(  "wait");
			// Input unlocking and the end of the modal event are handed to ExecCue as its
			// callback.
			m_ViewBase.ExecCue(new UnityAction(()=>{
				OnUnlockInputFirst();
				EndModelEvent();
			}));
		}
	}
	public override void OnClose(){
		isShow = false;
		OnlockInput();
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait" );
		m_ViewBase.ExecCue(new UnityAction(()=>{
			EndModelEvent();
		}));
	}

	//UpDate
	public override void OnKeyUpdate() {}
	//右クリ
	public override void OnRightClick() {OnCloseClick();}
	//左クリ
	public override void OnClick() {}
	//モーダル開始時の実行
	public override void OnAddModal() {}
	//終了ボタン

	public void OnCloseClick() {
		_OperationHander.SetupData();
		SoundManager5.Instance.PlaySystem(_soundCancel);
		CoreModalControl.Instance.restorModal(gameObject);
	}

	public void SetDraw(DataSet.DivisionData dv) {
		_data = dv;
		_OperationHander.SetInit(_data);
	}
}
