using UnityEngine;

using CoreSystem;
using DataSet;

/// <summary>
/// The strategy map screen: a base picked on the map shows its info and opens the map selector on
/// it. Its statics are the state the map screen is left with: how the menu was entered, whether an
/// attack was ordered and the picture behind an event battle.
/// </summary>
public class MapControl : ControlBase {
	/// <summary>
	/// 1 after the menu or an occupation, 2 after a battle order.
	/// </summary>
	public static int menumode;
	public static bool GoAttack;
	public static RenderTexture backImage;

	[SetComponent("BaseInfo")]
	[SerializeField] MapBaseInfoHandler m_MapBaseInfoHandler;

	FieldMapSaveSet selectData { get { return GameDatas.Instance.userData.fieldMap; } }

	void Start() {
		// The selector opened from here offers battle or occupation, not the event battle's surrender.
		MapSelectorControl.battleMode = false;
		CoreModalControl.Instance.activeModal(gameObject);
	}

	public override void OnOpen() {
		// Back from the selector the input returns to the base that opened it.
		if (isShow) {
			OnUnlockInput();
		}
		else {
			isShow = true;
			OnUnlockInputFirst();
		}
		EndModelEvent();
	}

	public override void OnClose() {
		isShow = false;
		EndModelEvent();
	}

	public override void OnKeyUpdate() {
	}

	/// <summary>
	/// Base n becomes the selected base, the one the map selector reads.
	/// </summary>
	public void OnTarget(int n) {
		if (n == -1) return;

		selectData.selectID = n;
		MapSelectorControl.mapBaseData = selectData.GetMapBase(n);
		m_MapBaseInfoHandler.SetData(MapSelectorControl.mapBaseData);
		m_MapBaseInfoHandler.gameObject.SetActive(true);
	}

	/// <summary>
	/// A base's button (its index is the base id): picks it and opens the selector on it. The
	/// selector's battle and occupation go on along the graph's map node, so the map opened from the
	/// main menu between missions only shows the base.
	/// </summary>
	public void OnSetSelect(coreButtonEventData e) {
		OnTarget(e.buttonIndex);
		if (GameDatas.Instance.rootManagerSave.loadSceneName == "MapScene") {
			CoreModalControl.Instance.activeModal("MapSelector");
		}
	}
}
