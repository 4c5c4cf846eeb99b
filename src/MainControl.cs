/*
 * Controls the main screen modal. On start it initialises the view and activates itself as a
 * modal. Its open, mission-done and map-done handlers queue view cues whose completion callbacks
 * unlock input, return to the root node or load the map scene.
 */
using UnityEngine;
using CoreSystem;

public class MainControl : ControlBase {
	[SerializeField]
	private MainView m_ViewBase;

	public override void ResetControlComponents() {
		SetControlComponents();
	}


	public override void SetControlComponents() {
	}

	// Use this for initialization
	void Start() {
		m_ViewBase.SetInitialize();
		CoreModalControl.Instance.activeModal(gameObject);
	}

	public void onMissionDone(coreButtonEventData b) {
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		// Unlike onMapDone, no wait cue is queued before returning to the root node.
		m_ViewBase.ExecCue(this.onMissionDoneCallback);
	}


	public void onMissionDoneCallback() {
		RootManagers.RootManager.GoRootNode();
	}

	public void onMapDone(coreButtonEventData b) {
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait");
		m_ViewBase.ExecCue(this.onMapDoneCallback);
	}

	public void onMapDoneCallback() {
		UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
	}

	// Update is called once per frame
	void Update() {

	}
	public override void OnOpen()  
	{
		if (isShow)
		{
			OnUnlockInput();
			
			EndModelEvent();
		}
		else
		{
			isShow = true;
			m_ViewBase.ResetCue();
			m_ViewBase.AddCue("open");
			m_ViewBase.AddCue("wait");
			m_ViewBase.ExecCue(()=> {
				OnUnlockInputFirst();
				EndModelEvent();
			});
		}
	}
	
	public override void OnClose()
	{
		isShow = false;
		// Close plays no cue; it only clears isShow and ends the model event.
		EndModelEvent();
	}
	
	public override void OnKeyUpdate()
	{
	}
	
	public override void OnRightClick()
	{
	}
	
	public override void OnClick()
	{
	}
	
	public override void OnAddModal()
	{
	}
}
