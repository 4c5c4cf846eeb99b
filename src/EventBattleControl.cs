/*
 * Runs the event-battle screen. It puts map selection into battle mode, plays the view's open and
 * close cues, and sends the player to other modals or root nodes. OnAddModal chooses a map base (0
 * when none is set) and activates this modal. On its first OnOpen the screen starts the BGM and
 * open cue, then activates MapSelector; later opens only unlock input. OnTarget passes the chosen
 * map base to MapSelectorControl and the info panel and sets the background. OnClose snapshots the
 * RawImage into MapControl.backImage. The win and end handlers play the close cue before changing
 * root node.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using CoreSystem;
using DataSet;
using RootManagers;

//******************************************************************************
//
public class EventBattleControl
	: ControlBaseT<EventBattleView>
{
	//******************************************************************************
	//
	[SetComponent("BaseInfo")]
	[SerializeField] MapBaseInfoHandler		m_MapBaseInfoHandler;
	/// <summary>
	/// This texture is the source of the snapshot taken in OnClose.
	/// </summary>
	[SerializeField] [SetComponent("RawImage")] RawImage _RawImage;

	[SerializeField] private string m_LoadMap;

	MissionDataSet missionData;
	MapBaseDataSet mapBaseData;

	/// <summary>
	/// Read live from the user data each time, so writes to selectID here persist in the save set.
	/// </summary>
	FieldMapSaveSet selectData { get { return GameDatas.Instance.userData.fieldMap; } }
	bool	startBattle;

	[SerializeField] AudioClip _soundOpen;

	void Start()
	{
		startBattle = false;

		TestMapLOader Test = FindObjectOfType<TestMapLOader>();
		// The test loader supplies data only when a TestMapLOader is in the scene and RootManager
		// has not started.
		if (Test != null && !RootManager.isStart)
		{
			Test.SetData();
		}

		// These static flags are shared with the map selector and cut-in controls.
		MapSelectorControl.battleMode = true;
		InformationCutinControl.isDialog = false;
		m_ViewBase.SetInitialize(this);

		missionData = GameDatas.Instance.userData.gameData.missionData;
	}

	//******************************************************************************
	//
	void OnEnable()
	{
	}

	public void onMenuDoneCallback()
	{
		// The flag is set before MainScene is loaded.
		startBattle = true;

		UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
	}

	void Update()
	{
	}

	//******************************************************************************
	//
	public override void OnOpen()
	{
		Debug.Log(isShow);

		// The standby memo is refreshed on every open.
		OnDrawMemText();

		// isShow true means the screen is already open, so only input is unlocked and the modal
		// event ended, with no BGM or animation.
		if (isShow)
		{
			// 展開済み
			OnUnlockInput();

			EndModelEvent();
		}
		else
		{
			Debug.Log("ShowMotion");

			// The default BGM is used unless fieldMap.selectBgm is non-empty; either name is
			// loaded from the "bgm/" folder.
			string bgmName = "td13_bgm33";
			// 選択BGMを再生
			if (!string.IsNullOrEmpty(_userData.fieldMap.selectBgm))
			{
				bgmName = _userData.fieldMap.selectBgm;
			}

			CoreSystem.SoundManager5.Instance.NewPlayBgm("bgm/" + bgmName);

			CoreSystem.SoundManager5.Instance.PlaySystem (_soundOpen);

			// isShow is set before the cues run, so a second open during the animation takes the
			// first branch.
			isShow = true;

			m_ViewBase.ResetCue ();
			m_ViewBase.AddCue ("open");
			m_ViewBase.AddCue ("wait");
			// The cues run in order, open then wait. After them the modal event is ended and
			// MapSelector is activated.
			m_ViewBase.ExecCue (() => {
				EndModelEvent();
				CoreModalControl.Instance.activeModal("MapSelector");
			});
		}
	}

	public override void OnClose()
	{
		// Each close makes a new 1280x720 ARGB32 render texture and copies the RawImage texture
		// into it for MapControl to use as a background.
		MapControl.backImage = new RenderTexture(1280, 720, 0, RenderTextureFormat.ARGB32);
		Graphics.Blit(_RawImage.texture, MapControl.backImage);
		isShow = false;

		m_ViewBase.ResetCue ();
		m_ViewBase.AddCue ("close");
		m_ViewBase.AddCue ("wait");
		m_ViewBase.ExecCue (() => {
			EndModelEvent();
		});
	}

	//******************************************************************************
	//
	public override void OnKeyUpdate()
	{
	}

	//******************************************************************************
	//
	public override void OnRightClick()
	{
	}

	//******************************************************************************
	//
	public override void OnClick()
	{
	}

	//******************************************************************************
	//
	public override void OnAddModal()
	{
		// -1 means nothing is selected. The default of 0 is written back into fieldMap before use.
		if (selectData.selectID == -1) {
			selectData.selectID = 0;
		}
		OnTarget(selectData.selectID);

		CoreModalControl.Instance.activeModal(gameObject);
	}

	//******************************************************************************
	//
	public void OnDrawMemText()
	{
		// A division counts only if it has a leader and GetStandby(0) is true. With three such
		// divisions the memo reports 3, and with none it stays empty.
		List<DivisionData> Standbys = _userData.Divisions.player.FindAll((DivisionData a) => { return a.leader != -1 && a.GetStandby(0); });
		string Memo = string.Empty;
		if (Standbys.Count > 0)
		{
			Memo += string.Format("{0}師団が待機中です。", Standbys.Count);
		}
		StatusHandler.memoText = Memo;
	}

	//******************************************************************************
	//
	public void OnTarget(int n)
	{
		// -1 is ignored, so the previous map base and background stay.
		if (n == -1) return;

		mapBaseData = selectData.GetMapBase(n);
		MapSelectorControl.mapBaseData = mapBaseData;

		GeographDataSet geo = selectData.GetGeographData(n);
		// The background changes only when geograph data exists, and then uses its first image.
		if (geo != null)
		{
			m_ViewBase.SetBackImage(geo.image[0]);
		}
		m_MapBaseInfoHandler.SetData(mapBaseData);
		m_MapBaseInfoHandler.gameObject.SetActive(true);
	}

	//******************************************************************************
	//
	public void OnSetSelect(coreButtonEventData e)
	{
		CoreModalControl.Instance.activeModal("MapSelector");
	}
		
	//******************************************************************************
	//
	public void OnViewInfo(coreButtonEventData e)
	{
		CoreModalControl.Instance.activeModal("InfoSub");
	}

	//******************************************************************************
	//
	public void OnEasyWinDone(coreButtonEventData e)
	{
		// Closes with the same open-wait cue pattern before going to the "win" root node.
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait");
		m_ViewBase.ExecCue(() =>
			{
				RootManager.GoRootNode("win");
			}
		);
	}

	//******************************************************************************
	//
	public void OnNextDone(coreButtonEventData b)
	{
		// Same close sequence as OnEasyWinDone, but it goes to the "end" root node.
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait");
		m_ViewBase.ExecCue(() =>
			{
				RootManager.GoRootNode("end");
			}
		);
	}
}
