/*
 * Drives the save/load modal screen and forwards its drawing to a SaveLoadView. Start registers
 * the object with CoreModalControl, Show sets the mode and activates the modal, and OnOpen/OnClose
 * queue "open"/"close" cues on the view and call EndModelEvent when the cues finish. Slot buttons
 * report a page index from 0 to 10, and GetSaveNumber turns it into an index into
 * GameDatas.Instance.savedataList, with 0 kept as the quick-save slot. Save, load, delete and
 * quick operations queue dialogs through dialogcontrol.QueueDialog: usually a yes/no prompt, then
 * a progress dialog whose callback calls GameDatas. The static _enableLoading flag is raised when
 * an operation is confirmed, and OnOpen reads it to decide whether to unlock input.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;
using RootManagers;

/// <summary>
/// The save load control.
/// </summary>
public class SaveLoadControl : ControlBase {

	#region モードタイプ
	public enum ModeType{
		Save = 0,
		Load
	}   
    #endregion

    #region プレイヤー
    /// <summary>
    /// Only setMode changes this value, and it picks the branch taken in OnSaveLoad and
    /// OnSaveLoadSkip.
    /// </summary>
    ModeType m_mode;

	public ModeType mode
	{
		get { return m_mode; }
	}
	#endregion


	#region セーブリスト
	private GameDatas.SaveLoadAttach[] dataList{
		get { return GameDatas.Instance.savedataList; }
	}
#endregion
	#region ビュー
	[SerializeField] private SaveLoadView		m_ViewBase;
	[SerializeField] [CheckComponent("Panel/ButtonPanel/ButtonH")] private UnityEngine.UI.Button m_HomeButtom;

	#endregion
	/// <summary>
	/// Gets a save number.
	/// </summary>
	/// <returns>The save number.</returns>
	/// <param name="n">N.</param>
	public int GetSaveNumber(int n)
	{
		
		// Slot 0 is the quick-save slot and is returned unchanged. Slots 1–10 are offset by ten
		// per page, so slot 3 on page 2 gives 2*10+3 = 23. Zero or negative n is returned as is,
		// so -1 stays -1.
		if (n > 0)
		{
			return(GameDatas.Instance.systemData.currentUserPage*10)+n;
		}
		return n;
	}

	/// <summary>
	/// Holds the page-level slot index (0–10) of the current selection. m_isProcessNumber copies it
	/// when an operation starts, and the dialog callbacks read only m_isProcessNumber, so a later
	/// OnSelected, which changes only m_targetNumber, does not move the slot they act on.
	/// </summary>
	int m_targetNumber = 1;
	int m_isProcessNumber = -1;

	/// <summary>
	/// Static, so every instance and any other caller of enableLoading share the same flag.
	/// </summary>
	private static bool _enableLoading = false;
	public static bool enableLoading{get{
			return _enableLoading;
		}}
	
	#region コンポーネント
	/// <summary>
	/// Sets the home button.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetHomeButton(bool b)
	{
		m_HomeButtom.interactable = b;
	}
	#endregion
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		// Registering with the modal manager does not show the screen; it appears only when Show
		// calls activeModal.
		_enableLoading = false;
		CoreModalControl.Instance.addModal(gameObject);

	}
		
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
	}

	/// <summary>
	/// Set the specified mode.
	/// </summary>
	/// <param name="md">Md.</param>
	public void setMode (ModeType md)
	{
		// Snapshots are turned on so that ShowMotion in the view captures the screen before the
		// panel appears. SetInit passes the mode on so the view's title, labels and button states
		// follow it.
		m_mode = md;
		m_ViewBase.SetSnapEnable (true);
		m_ViewBase.SetInit(m_mode);
	}
	/// <summary>
	/// Show the specified md.
	/// </summary>
	/// <param name="md">Md.</param>
	public void Show(ModeType md)
	{
		setMode (md);
		CoreModalControl.Instance.activeModal(gameObject);
	}
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		// Returns control to the previous modal through restorModal; m_mode and the selection are
		// kept.
		CoreModalControl.Instance.restorModal();
	}
	/// <summary>
	/// Ons the open.
	/// </summary>
	public override void OnOpen()
	{
		// Redraws the rows and page tabs for the stored page. Here SetExecButtom gets the mapped
		// save number as both arguments.
		m_ViewBase.DrawUpdate();
		m_ViewBase.OnPageMove(GameDatas.Instance.systemData.currentUserPage);

		m_ViewBase.SetExecButtom (GetSaveNumber(m_targetNumber), GetSaveNumber(m_targetNumber));
		m_ViewBase.SetInfoPanel (GetSaveNumber(m_targetNumber));

		// If the screen is already shown, no animation plays: focus and input are unlocked right
		// away unless a confirmed operation has raised _enableLoading. On the first open, the
		// "open" and "wait" cues run first, and focus and input are unlocked in their completion
		// callback. EndModelEvent is called on both paths.
		if (isShow) {
			if(!_enableLoading){
				if (m_targetNumber != -1){
					OnUnlockInputFirst(m_ViewBase.pageButtons[m_targetNumber]);
				}else{
					OnUnlockInput();
				}
			}
			EndModelEvent();
		} else	{
			_enableLoading = false;
			isShow = true;
			m_ViewBase.ResetCue();
			m_ViewBase.AddCue("open");		
			m_ViewBase.AddCue("wait");		
			m_ViewBase.ExecCue(()=>{
				if (m_targetNumber != -1)	{
					OnUnlockInputFirst(m_ViewBase.pageButtons[m_targetNumber]);
				}else{
					OnUnlockInputFirst();
				}
				EndModelEvent();
			});
		}
	}
	/// <summary>
	/// Ons the close.
	/// </summary>
	public override void OnClose()
	{
		// Clearing isShow makes the next OnOpen play the open animation again. The panel is
		// deactivated only after the close and wait cues finish.
		isShow = false;
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue ("close");		
		m_ViewBase.AddCue ("wait");		
		m_ViewBase.ExecCue(()=>{
			m_ViewBase.SetPanelActive (false);
			EndModelEvent();
		});
	}
	/// <summary>
	/// Raises the close end event.
	/// </summary>
	void OnCloseEnd()
	{
		m_ViewBase.SetPanelActive (false);
	}
	#region セーブ・ロード
	/// <summary>
	/// Ons the save load.
	/// </summary>
	/// <param name="ev">Ev.</param>
	public void OnDeletSaveLoad(coreButtonEventData ev){
		
		// Selecting first makes m_targetNumber follow the pressed button. Only a left click that
		// does not end a drag opens the prompt. Confirming deletes the stored data and nulls the
		// list entry at the mapped index.
		OnSelected (ev);
		m_isProcessNumber = m_targetNumber;
		if (!ev.eventData.dragging && ev.eventData.button == UnityEngine.EventSystems.PointerEventData.InputButton.Left){
			Debug.Log ("OnDeletSaveLoad= "+ev.selectTarget.name+" = "+m_isProcessNumber);
			dialogcontrol.QueueDialog ("消去しますか?", (b) => {
				if (b) {
					_enableLoading = true;
					dialogcontrol.QueueDialog ("消去しています", (d) => {
						GameDatas.Instance.deleteSaveUserDatas(GetSaveNumber(m_isProcessNumber));
						GameDatas.Instance.savedataList[GetSaveNumber(m_isProcessNumber)] = null;
						_enableLoading = false;
					}, 0);
				}
			}, DialogControl.Mode.YesNo);
		}
	}
	/// <summary>
	/// Deleteds the save callback exec.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void DeletSaveCallbackExec(bool b)
	{
		// Performs the same deletion as the confirmed path in OnDeletSaveLoad and then redraws the
		// rows; b is ignored.
		GameDatas.Instance.deleteSaveUserDatas(GetSaveNumber(m_isProcessNumber));
		GameDatas.Instance.savedataList[GetSaveNumber(m_isProcessNumber)] = null;
		m_ViewBase.DrawUpdate();
	}

	/// <summary>
	/// Raises the selected event.
	/// </summary>
	/// <param name="n">N.</param>
	public void OnSelected(int n)
	{
		// SetExecButtom gets the page index as i, so that 0 identifies the quick slot, and the
		// mapped number as n for the list lookup.
		m_targetNumber = n;
		m_ViewBase.SetExecButtom (m_targetNumber, GetSaveNumber(m_targetNumber));
		m_ViewBase.SetInfoPanel (GetSaveNumber(m_targetNumber));
	}
    /// <summary>
    /// Raises the selected event.
    /// </summary>
    /// <param name="ev">Ev.</param>
	public void OnSelected(coreButtonEventData ev)
	{
		// Same as the int overload, but the index comes from the button event's buttonIndex.
		m_targetNumber = ev.buttonIndex;
		m_ViewBase.SetExecButtom (m_targetNumber, GetSaveNumber(m_targetNumber));
		m_ViewBase.SetInfoPanel (GetSaveNumber(m_targetNumber));
	}
    /// <summary>
    /// Ons the save load.
    /// </summary>
    /// <param name="ev">Ev.</param>
    public void OnSaveLoad(coreButtonEventData ev){
		OnSelected (ev);
		m_isProcessNumber = m_targetNumber;
		Debug.Log ("OnSaveLoad= "+m_targetNumber+"/"+m_isProcessNumber);
		switch (m_mode){
		case ModeType.Save:
			// The quick slot cannot be chosen for a manual save, and mapped numbers above 100 are
			// rejected. On page 10, slot 1 maps to 101, so no slot on that page can be saved.
			if (m_isProcessNumber == 0){
				return;
			}
			if (GetSaveNumber(m_isProcessNumber) > 100){
				return;
			}
			string str = "保存しますか?";
			// An occupied slot changes the prompt to an overwrite question.
			if (dataList [GetSaveNumber(m_isProcessNumber)] != null) {
				str = "上書きしますか?";
			}

			dialogcontrol.QueueDialog (str, (b) => {
				if (b) {
					_enableLoading = true;
					dialogcontrol.QueueDialog ("セーブしています", userSaveExecCallback, 0); 
				}
			}, DialogControl.Mode.YesNo);

			break;
		case ModeType.Load:
			// An empty slot returns silently, with no dialog.
			if (dataList [GetSaveNumber(m_isProcessNumber)] == null) {
				return;
			}
			dialogcontrol.QueueDialog ("読み込みますか?", (b) => {
				if (b) {
					_enableLoading = true;
					dialogcontrol.QueueDialog ("ロードしています", userLoadExecCallback, 0); 
				}
			}, DialogControl.Mode.YesNo);	
			break;
		}
	}
    /// <summary>
    /// Ons the save load skip.
    /// </summary>
    /// <param name="ev">Ev.</param>
    public void OnSaveLoadSkip(coreButtonEventData ev){
		// Runs the same mode checks as OnSaveLoad, but it queues the progress dialog directly with
		// no yes/no prompt. It acts on the slot already selected; the event argument is not read.
		m_isProcessNumber = m_targetNumber;
		Debug.Log ("OnSaveLoad= "+m_targetNumber+"/"+m_isProcessNumber);
		switch (m_mode){
		case ModeType.Save:
			if (m_isProcessNumber == 0){
				return;
			}
			if (m_isProcessNumber > 100){
				return;
			}
			dialogcontrol.QueueDialog ("セーブしています", userSaveExecCallback, 0); 
			break;
		case ModeType.Load:
			if (dataList [GetSaveNumber(m_isProcessNumber)] == null){
				return;
			}
			dialogcontrol.QueueDialog ("ロードしています", userLoadExecCallback, 0); 	
			break;
		}
	}
	/// <summary>
	/// Users the load exec callback.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void userLoadExecCallback(bool b){
		// b is ignored; the load always runs for the mapped slot.
		GameDatas.Instance.loadProcess(GetSaveNumber(m_isProcessNumber));
	}
	/// <summary>
	/// Users the save exec callback.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void userSaveExecCallback(bool b){
		// The slot is written with the view's last screenshot (shot, filled by snapScreen) and
		// then recorded through saveloadUserCheckAdd. System data is saved last, after the slot
		// has been recorded.
		_enableLoading = false;
			GameDatas.Instance.saveUserDatas(GetSaveNumber(m_isProcessNumber),m_ViewBase.shot);
			GameDatas.Instance.saveloadUserCheckAdd(GetSaveNumber(m_isProcessNumber));
			GameDatas.Instance.saveSystemDatas();
	}
	#endregion
	#region クイックセーブ
	/// <summary>
	/// Raises the quick save call event.
	/// </summary>
	public void OnQuickSaveCall()
	{
		StartCoroutine (OnQuickSaveShow (true, null));
	}
	public void OnQuickSaveCall(GameObject obj)
	{
		StartCoroutine (OnQuickSaveShow (true, obj));
	}
	IEnumerator OnQuickSaveShow(bool sp, GameObject obj)
	{
		// Both callers pass sp as true, so a fresh screenshot is always taken, and the coroutine
		// waits for it before queueing the dialog. That way the save callback stores the current
		// screen. Quick saves always write slot 0. The quickSaveDialog option decides whether a
		// confirmation comes first, and obj is passed only to that confirmation.
		if (sp)
		{
			yield return StartCoroutine(m_ViewBase.snapScreen());
		}
		if (GameDatas.Instance.optoinData.defaultOption.quickSaveDialog) {
			dialogcontrol.QueueDialog ("クイックセーブしますか?", (b) => {
				if (b) {
            		dialogcontrol.QueueDialog ("セーブしています", OnQuickSaveShowCallbackExec, 0);
				} 
            }, DialogControl.Mode.YesNo, obj); 
		}else{
			dialogcontrol.QueueDialog ("セーブしています", OnQuickSaveShowCallbackExec, 0);
		}
    }
	public void OnQuickSaveShowCallbackExec(bool b)
	{
		GameDatas.Instance.saveUserDatas(0,m_ViewBase.shot);
		GameDatas.Instance.saveloadUserCheckAdd(0);
		GameDatas.Instance.saveSystemDatas();
	}
	#endregion
	#region クイックロード
	/// <summary>
	/// Ons the quick load.
	/// </summary>
	/// <param name="ev">Ev.</param>
	public void OnQuickLoad(coreButtonEventData ev){
		OnQuickLoadCall ();
	}
	/// <summary>
	/// Raises the quick load call event.
	/// </summary>
	/// <returns><c>true</c>, if quick load call was oned, <c>false</c> otherwise.</returns>
	public bool OnQuickLoadCall()
	{
		return OnQuickLoadCall(null);
	}

	public bool OnQuickLoadCall(GameObject obj)
	{
		// Returns false with no dialog when slot 0 is empty. Otherwise it returns true once a
		// dialog has been queued, which does not mean the load has finished.
		if (dataList[0] == null){
			return false;
		}
		if (GameDatas.Instance.optoinData.defaultOption.quickLoadDialog) {
			dialogcontrol.QueueDialog ("クイックロードしますか?", (b) => {
				if (b) {
            		dialogcontrol.QueueDialog ("クイックロードしています", OnQuickLoadCallback, 0); 
				}
            }, DialogControl.Mode.YesNo, obj);
		}else{
			dialogcontrol.QueueDialog ("クイックロードしています", OnQuickLoadCallback, 0); 

		}
        return true;
    }
	/// <summary>
	/// The coroutine overload waits until the end of the frame before loading slot 0. The bool
	/// overload loads only when b is true.
	/// </summary>
	public IEnumerator OnQuickLoadCallback()
	{
		yield return new WaitForEndOfFrame ();
		GameDatas.Instance.loadProcess(0);
	}
	public void OnQuickLoadCallback(bool b)
	{
		if (b){
			GameDatas.Instance.loadProcess (0);
		}
	}
	#endregion
	#region ページ

	public void OnPageMove(int n)
	{
		// Pages run from 0 to 10 and wrap: below 0 becomes 10, above 10 becomes 0. The same slot
		// stays selected on the new page, so slot 3 moved to page 4 refers to list index 43.
		if (n < 0){
			n = 10;
		}
		if (n > 10){
			n = 0;
		}
		GameDatas.Instance.systemData.currentUserPage=n;
		m_ViewBase.OnPageMove (GameDatas.Instance.systemData.currentUserPage);
		m_ViewBase.SetExecButtom (GetSaveNumber(m_targetNumber), GetSaveNumber(m_targetNumber));
		m_ViewBase.SetInfoPanel (GetSaveNumber(m_targetNumber));

	}
	public void OnPageMoveCount(int n)
	{
		// Moves relative to the stored page: +1 from page 10 gives 11, which wraps to 0, and -1
		// from page 0 wraps to 10. OnPageMove repeats the wrap, which then has no effect.
		n = GameDatas.Instance.systemData.currentUserPage + n;
		if (n < 0){
			n = 10;
		}
		if (n > 10){
			n = 0;
		}
		OnPageMove (n);
	}
	#endregion
	#region タイトル
	/// <summary>
	/// Raises the title gobback event.
	/// </summary>
	public void OnTitleGobback(){
		// Returns to the title only after the player confirms.
		dialogcontrol.QueueDialog ("タイトルに戻りますか?;保存されてないデータは破棄されます", (b) => {
			if (b) {
				RootManager.OnReturnTitle ();
			}
		}, DialogControl.Mode.YesNo);
	}
	#endregion

	/// <summary>
	/// Quit this instance.
	/// </summary>
	public void onQuit()
	{
		Application.Quit ();
	}
	#region 入力
	/// <summary>
	/// Ons the key update.
	/// </summary>
	public override void OnKeyUpdate()
	{
		// Each input clicks a named button child. The else-if chain handles at most one input per
		// frame. Cancel, SaveMode and LoadMode all click ButtonR. Scrolling up clicks the "<<-"
		// tab and scrolling down the "->>" tab.
		if (Input.GetButtonDown("PageSubmit")) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonExec");
		} else if (Input.GetButtonDown("ResetMode")) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonDel");
		} else if (Input.GetButtonDown("Cancel")) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
		} else if (Input.GetButtonDown("SaveMode")) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
		} else if (Input.GetButtonDown("LoadMode")) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
		} else if(Input.GetAxisRaw("Mouse ScrollWheel") > 0F) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/Tab/<<-");
		}else if(Input.GetAxisRaw("Mouse ScrollWheel") < 0F) {
			CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/Tab/->>");
		}
	}
	/// <summary>
	/// A right click acts like Cancel and clicks ButtonR.
	/// </summary>
	public override void OnRightClick()
    {
		CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
    }
	public override void OnClick()
    {
    }
	#endregion
	public override void OnAddModal()
	{
		// The starting selection comes from systemData.GetSaveTarget(10) each time the screen is
		// added as a modal.
		m_targetNumber = GameDatas.Instance.systemData.GetSaveTarget (10);
	}
}
