/*
 * Refreshes the status bar each frame from the global user data: turn, phase, four resources and
 * three totals. It also shows a shared memo string that any screen can set through the static
 * memoText.
 */
using UnityEngine;
using CoreSystem;

public class StatusHandler : ComponentsBase {
	[SerializeField, SetComponent("uiInfo/phase")]
	public valueControl phase;
	[SerializeField, SetComponent("uiInfo/turn")]
	private valueControl turn;
	[SerializeField, SetComponent("uiInfo/resource{0}", 4)]
	public valueControl[] resource;
	[SerializeField, SetComponent("uiInfo/total{0}", 3)]
	public valueControl[] total;

	[CheckComponent("uiInfo/memoText"), SerializeField]
	private valueControl _memoText;

	public static string memoText;

	void Start()
	{

	}

	private DataSet.ForceData forceData { get { return GameDatas.Instance.userData.forceData; } }
	private DataSet.GameData gameData { get { return GameDatas.Instance.userData.gameData; } }
	private DataSet.FieldMapSaveSet fieldMap { get { return GameDatas.Instance.userData.fieldMap; } }

	void Update()
	{
		// Nothing is updated until all three data sets exist.
		if (gameData != null && forceData != null && fieldMap != null)
		{
			// Turn shows turn plus missions, and phase shows missionClear plus one, so zero clears
			// reads as phase 1.
			turn.Check(gameData.turn + gameData.missions);
			phase.Check(gameData.missionClear + 1);

			for (int i = 0; i < 4; i++)
			{
				resource[i].Check(forceData.resource[i].now);
				// Green marks a resource whose isLimit is set.
				resource[i].color = forceData.resource[i].isLimit ? Color.green : Color.white;
			}
			total[0].Check(forceData.domestic.mapOverrideCount[0]);
			total[1].Check(forceData.domestic.mapOverrideCount[1]);
			// The third total reads mapOverrideCount index 3 and skips index 2.
			total[2].Check(forceData.domestic.mapOverrideCount[3]);

			if (_memoText.text != memoText) _memoText.text = memoText;
		}
	}

	public void OnViewLog(coreButtonEventData e) {
		CoreModalControl.Instance.activeModal("ViewLog");
	}
}
