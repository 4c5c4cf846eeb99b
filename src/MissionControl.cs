/*
 * Runs the mission selection screen. It loads every mission, keeps those whose conditions are met
 * (or all of them when allopen is set), and feeds them to a list expander that calls back to draw
 * and link each row. Selecting a row records its index and shows its details, and confirming opens
 * a dialog with a move-point check. The chosen mission is applied only when the screen closes:
 * MissionSetting stores it, deducts its cost and builds the field map and enemy units.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CoreSystem;
using UnityEngine.EventSystems;
using DataSet;
using UnityEngine.UI;
using RootManagers;

public class MissionControl : ControlBaseT<MissionView>, ICoreListExpander
{
	/// <summary>
	/// Index into missionLists of the highlighted row; it stays 0 until a row is selected.
	/// </summary>
	private int selectMission = 0;
	/// <summary>
	/// When set, OnAddModal lists every mission without testing its conditions.
	/// </summary>
	public bool allopen = false;
	List<MissionDataSet> missionLists = new List<MissionDataSet>();
	List<MissionDataSet> missionDataSet;

	[SerializeField]
	coreListExpander _coreListExpander;
	[SerializeField]
	GameObject _rightTarget;
	[SetComponent ("info")]
	[SerializeField]
	public MissionInfoHandler missionInfoHandler;
	[SetComponent ("list")]
	[SerializeField]
	RectTransform m_ListPanel;
	[SetComponent ("info/ExecButton")]
	[SerializeField]
	GameObject _ExecButton;
	[SetComponent ("backImage{0}", 2)]
	[SerializeField]
	GameObject [] _backImage;
	[SerializeField]
	AudioClip _soundSetClick;

	public List<DivisionData> dplayer;
	public List<DivisionData> denemy;
	public List<UnitData> uenemy;

	Conditions.MissionConditions _MissionConditions;

	public static string testSelectMission = string.Empty;
	public static string startBgm = string.Empty;


	void Start ()
	{
		_MissionConditions = new Conditions.MissionConditions (GameDatas.Instance);

		// Exactly one of the two backgrounds is shown, chosen by the day flag.
		_backImage [0].SetActive (_userData.gameData.Day);
		_backImage [1].SetActive (!_userData.gameData.Day);
		StatusHandler.memoText = string.Empty;
	}

	void Update ()
	{
	}

	// 初期化
	public override void OnOpen ()
	{
		_MissionConditions.OnStartSelectorBgm ();
		if (isShow) {
			OnUnlockInput ();
			EndModelEvent ();
		} else {
			// The first open clears the map data and sizes the list from missionLists, which
			// OnAddModal filled.
			_userData.forceData.domestic.ClearMapDatas ();
			_coreListExpander.SetDataCount (missionLists.Count);
			isShow = true;
			m_ViewBase.ResetCue ();
			m_ViewBase.AddCue ("open");
			m_ViewBase.AddCue ("wait");
			m_ViewBase.ExecCue (() => {
				OnUnlockInputFirst ();
				EndModelEvent ();
				// The help button is clicked automatically once per screen name; the flag is kept
				// in the system data so later visits skip it.
				if (!_systemData.defaultScreenSet.IsScreenFlag (name)) {
					_systemData.defaultScreenSet.AddScreenFlag (name);
					CoreModalControl.ExecuteEventClick ("uiInfo_bt_que");
				}
			});
		}
	}

	// 閉じる
	public override void OnClose ()
	{
		isShow = false;
		OnlockInput ();
		m_ViewBase.ResetCue ();
		m_ViewBase.AddCue ("close");
		m_ViewBase.AddCue ("wait");
		m_ViewBase.ExecCue (() => {
			// The mission is applied only after the close animation, right before returning to the
			// root node.
			MissionSetting ();
			RootManager.GoRootNode ();
		});
	}

	// 更新
	public override void OnKeyUpdate ()
	{
		if (Input.GetButtonDown ("Task")) {
			var g = GameObject.Find ("MenuPanelPrefab");
			if (g != null) {
				g.GetComponent<MenuHandler> ().CallMainMenu ();
			}
		}
	}

	//右クリック処理
	public override void OnRightClick ()
	{
	}

	//左
	public override void OnClick ()
	{
	}

	// モーダル追加中
	public override void OnAddModal ()
	{
		m_ViewBase.SetInitialize ();
		missionDataSet = BinaryLoad.ReadDataSet<MissionDataSet> ("MissionDataSet");
		if (allopen) {
			missionLists = missionDataSet;
		} else {
			missionLists =  missionDataSet.FindAll( a =>_MissionConditions.GetConditions(a.conditions));
		}
		_coreListExpander.SetInit (this);
		CoreModalControl.Instance.activeModal (gameObject);
	}

	public void OnSetDrawData (GameObject g, int n, bool b)
	{
		valueControl _valueControl = g.GetComponent<valueControl> ();
		// An n of -1 marks an unused row: its text is hidden, and its name and button index are
		// left as they were.
		if (n != -1) {
			g.name = "mission" + n;
			g.GetComponent<coreExpanderEventBase> ().buttonIndex = n;
			_valueControl.text = missionLists[n].name;
			_valueControl.SetImage (ExValue.missionIcon[missionLists[n].category]);
		}
		_valueControl.TextTarget.gameObject.SetActive (n != -1);
	}

	public void OnSetNavigation (GameObject[] g)
	{
		Selectable[] _selectables = NavigationSetters.ConvertArray (g);
		NavigationSetters.VerticalSetter (g);
		// The first row is selected only when nothing is selected yet; otherwise SetSelect is
		// called without an argument.
		if (_coreListExpander.SelectSelectable == null) {
			_coreListExpander.SetSelect (_selectables [0]);
		} else {
			_coreListExpander.SetSelect ();
		}
	}

	public void OnMissionSelect (coreButtonEventData b)
	{
		selectMission= b.buttonIndex;
		missionInfoHandler.DrawList (missionLists[selectMission]);
	}

	public void OnMissionDone (coreButtonEventData b)
	{
		// With no missions listed there is nothing to confirm.
		if (missionLists.Count == 0) {
			return;
		}
		CoreSystem.SoundManager5.Instance.PlaySystem( _soundSetClick );
		DialogFunction (OnMissionDoneCheck (missionLists [selectMission]), missionLists [selectMission], (o) => {
			CoreModalControl.Instance.restorModal (gameObject);
		}, null);
	}

	string OnMissionDoneCheck (object obj)
	{
		MissionDataSet mission = (MissionDataSet)obj;
		// Returns a message when gameData.moved is below the mission's moved cost, otherwise an
		// empty string; for example, 2 points against a cost of 3 returns the message.
		if (_userData.gameData.moved < mission.moved) {
			return "行動値が足りません。";
		}
		return string.Empty;
	}

	public void MissionSetting()
	{
		float nowTimer = Time.realtimeSinceStartup;
		// Does nothing on an empty list; otherwise it applies the mission at selectMission.
		if (missionLists.Count == 0) {
			return;
		}
		Debug.Log ("onMissionDoneCallback.ix= " + selectMission);
		Debug.Log ("onMissionDoneCallback.missionList= " + missionLists [selectMission]);
		Debug.Log ("MissionSetting.SetFlgStor= " + (Time.realtimeSinceStartup - nowTimer));
		nowTimer = Time.realtimeSinceStartup;
		_userData.gameData.SetMissionDataSet (missionLists[selectMission]);
		// Deducts the mission's cost: 5 points and a cost of 3 leave 2.
		_userData.gameData.moved -= missionLists [selectMission].moved;

		MissionDataSet mission = GameDatas.Instance.userData.gameData.missionData;
		{
			// Missions without a map data set name skip map and enemy creation. Otherwise the map
			// is built for the chosen difficulty and the enemy divisions, and enemy units are then
			// created from those divisions.
			if (!string.IsNullOrEmpty (_userData.gameData.missionData.mapdataset)) {
				_userData.fieldMap.SetMapBase (
					_userData.gameData.missionData.mapdataset
					, _userData.gameData.difficulty
					, _MissionConditions.OnOverrideMission(_userData.gameData.mission)
					, _userData.Divisions.enemy);
				_userData.Divisions.CreateEnemyUnits (_userData.Divisions.enemy, _userData.UnitData.enemy);
			}
		}
	}
}
