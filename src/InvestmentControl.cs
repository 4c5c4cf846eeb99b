/*
 * Runs the investment modal: opening draws the list from the player's domestic data and plays the
 * open cue, and both purchase buttons go through a check-then-confirm dialog. OnRankUp raises a
 * city's rank, paying next from one resource, or from two resources when the category is 4 or
 * above. OnLimitUp raises a resource cap and pays for it from resource 2. After each purchase the
 * list is redrawn and CallUpdateDrawEvent is raised.
 */
using UnityEngine;
using CoreSystem;

public class InvestmentControl : ControlBaseT<InvestmentView> {
	[SerializeField, SetComponent("Stage/List")]
	private InvestmentListHandler _investmentListHandler;
	[SerializeField]
	private AudioClip _soundSetClick;
	[SerializeField]
	private AudioClip _soundCancel;

	void Start() {
	}

	void Update() {
	}
	
	public override void OnOpen()   {
		StatusHandler.memoText = "投資で収益性が向上。医療はＨＰ自動治癒量、軍事はＥＸＰ自動獲得と城壁に影響。";
		// Already shown: reopening only unlocks input and ends the model event, without replaying
		// the slide.
		if(isShow) {
			OnUnlockInput();
			
			EndModelEvent();
		}
		else {
			_investmentListHandler.DataDaraw(_userData.forceData.domestic);
			isShow = true;
			m_ViewBase.ResetCue();
			m_ViewBase.AddCue("open");
			m_ViewBase.AddCue("wait");
			// Input is unlocked only after the open and wait cues have run.
			m_ViewBase.ExecCue(()=> {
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
		OnCloseClick(new coreButtonEventData());
	}
	public override void OnClick() {
	}

	public override void OnAddModal() {
	}

	public void OnCloseClick(coreButtonEventData ev) {
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundCancel);
		CoreModalControl.Instance.restorModal(gameObject);
	}

	public void OnRankUp(coreButtonEventData e) {
		// buttonIndex picks the city entry, so button indices must follow the city order.
		DataSet.BaseInfo data = _userData.forceData.domestic.city[e.buttonIndex];
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);

		DialogFunction(OnRankUpCheck(data), data, new System.Action<object>(OnRankUpExec), "投資しますか？", false, this);
	}

	private string OnRankUpCheck(object obj) {
		DataSet.BaseInfo data = (DataSet.BaseInfo)obj;
		// Example: rank 3 with rankLimit 3 fails because 3 < 4; an empty string means every check
		// passed.
		if (data.rankLimit < data.rank + 1) return "限界数に達してます。";
		if (_userData.forceData.resource[data.type[0]].now < data.next) return "コストが足りません。";
		if (data.category >= 4) { 
			if (_userData.forceData.resource[data.type[1]].now < data.next) return "コストが足りません。";
		}

		return string.Empty;
	}

	private void OnRankUpExec(object obj) {
		DataSet.BaseInfo data = (DataSet.BaseInfo)obj;

		_userData.forceData.resource[data.type[0]].now -= data.next;
		if (data.category >= 4) { 
			_userData.forceData.resource[data.type[1]].now -= data.next;
		}
		// Rank never goes beyond rankLimit, even if this runs without the check.
		if(data.rank < data.rankLimit) data.rank++;

		_investmentListHandler.DataDaraw(_userData.forceData.domestic);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}

	public void OnLimitUp(coreButtonEventData e) {
		DataSet.ResourceData data = _userData.forceData.resource[e.buttonIndex];
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);

		DialogFunction(OnLimitUpCheck(data), data, new System.Action<object>(OnLimitUpExec), "投資しますか？", false, this);
	}

	private string OnLimitUpCheck(object obj) {
		DataSet.ResourceData data = (DataSet.ResourceData)obj;
		if (data.isLimitMax) return "限界数に達してます。";
		// The limit-up cost always comes from resource 2 and is priced by GetResouceLimitCost on
		// the current limit.
		if (_userData.forceData.resource[2].now < HDDataSetDef.GetResouceLimitCost(data.limit)) return "コストが足りません。";

		return string.Empty;
	}

	private void OnLimitUpExec(object obj) {
		DataSet.ResourceData data = (DataSet.ResourceData)obj;

		// The cost is computed before SetLimitUp, so it is priced at the old limit, which matches
		// the check.
		_userData.forceData.resource[2].now -= HDDataSetDef.GetResouceLimitCost(data.limit);
		data.SetLimitUp();

		_investmentListHandler.DataDaraw(_userData.forceData.domestic);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}
}
