/*
 * Builds and shows the result screen after a mission ends, and writes the outcome into the save
 * data. Start first calls CreateMissionInfoData. That call loads mission data when none is set,
 * grades the run through MR and appends a MissionInfo to forcedata.missions. It also adds
 * resources, grants items and fills every label. Only after that does Start pick the background
 * from the mission id and set the view's isStart flag, which lets the open animation continue. The
 * winSkip flag forces a G grade and suppresses stone drops, and it is reset once items are
 * granted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DataSet;
using RootManagers;
using DG.Tweening;

public class MissionClearControl : ControlBaseT<MissionClearView>
{
	[SetComponent("Back")]
	[SerializeField]
	GameObject _back;
	[SerializeField]
	GameObject _name;
	[SerializeField]
	GameObject _difficulty;
	[SerializeField]
	GameObject _clearTurn;
	[SerializeField]
	GameObject _clash;
	[SerializeField]
	GameObject _occupation;
	[SerializeField]
	GameObject _wins;
	[SerializeField]
	GameObject _lose;
	[SerializeField]
	GameObject _score;
	[SerializeField]
	GameObject _rate;
	[SerializeField]
	GameObject _evaluation;
	[SerializeField]
	List<GameObject> _reward;
	[SerializeField]
	GameObject _getItem;
	[SerializeField]
	List<GameObject> _goals;
	[SerializeField]
	GameObject _getItemPrefab;

	/// <summary>
	/// Icons spawned for granted items; the count of this list sets each new icon's vertical slot,
	/// so it is cleared before a fresh set is laid out.
	/// </summary>
	private List<GameObject> getItems = new List<GameObject>();

	/// <summary>
	/// Both properties read through to the shared user data on each access, so they follow whatever
	/// the singleton currently holds.
	/// </summary>
	private GameData gamedata{ get { return GameDatas.Instance.userData.gameData; } }
	private ForceData forcedata{ 
		get { return GameDatas.Instance.userData.forceData; } 
		set { GameDatas.Instance.userData.forceData = value; }
	}
	/// <summary>
	/// Source of every grade used here: the turn, kill and field grades, the score rate and its
	/// grade, extra material counts and stone drops.
	/// </summary>
	[SerializeField]
	MissionReward MR;

	void Start ()
	{
		// Must run before GetBackfile, which reads missionData, and this call sets missionData
		// when it is null.
		CreateMissionInfoData (gamedata.missions, forcedata.killing);

		_back.GetComponent<Image> ().sprite = Resources.Load<Sprite> (GetBackfile ());
		// Releases ShowMotion in the view, which keeps the panel off-screen until this flag is
		// set, so the slide-in starts only after every label is filled.
		m_ViewBase.isStart = true;

		// Walks the items with equipment type 11 and calls OpenRankItems with each one's position
		// in this filtered list when its max is above -1.
		var items = GameDatas.Instance.userData.itemDatas.FindAll (a => a.equipType.id == 11);
		for (int i = 0;i < items.Count; i++) {
			if (items [i].max > -1) {
				ItemDrop.OpenRankItems (i);
			}
		}
	}

	void Update ()
	{
	}
		
	/// <summary>
	/// Four tables of material names, one per mission tier, built once by the static constructor.
	/// Each has 30 entries, read as six rows of five: the row is the chosen difficulty (0 to 5) and
	/// the column is the stone drop slot.
	/// </summary>
	private class MaterialSelecter{

		public static List<string> First;
		public static List<string> Middle;
		public static List<string> Final;
		public static List<string> Epilogue;

		static MaterialSelecter(){
			var res = new List<string> ();
			res.Add ("銅鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("銅鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");		   
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			First = res;

			res = new List<string> ();
			res.Add ("銅鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("鉄鉱石");					
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");							
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			Middle = res;

			res = new List<string> ();
			res.Add ("銅鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("鉄鉱石");					
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");							
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("ダークマター");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("ダークマター");
			Final = res;

			res = new List<string> ();
			res.Add ("銅鉱石");
			res.Add ("鉄鉱石");
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("鉄鉱石");					
			res.Add ("銀鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("霊銀鉱石");
			res.Add ("金鉱石");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("金鉱石");					
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("ミスリル鉱石");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("ダークマター");
			res.Add ("オリハルコン鉱石");
			res.Add ("エスピリトメタル");
			res.Add ("イシリアルマター");
			res.Add ("ダークマター");
			res.Add ("エリキシルストーン");
			Epilogue = res;
		}
	}
	void CreateMissionInfoData (int log, int killed)
	{
		// Falls back to entry 11 of the mission data set when no mission was set, so the rest of
		// the method always has a missionData to read.
		if (gamedata.missionData == null) {
			var missionDataSet = BinaryLoad.ReadDataSet<MissionDataSet> ();
			gamedata.SetMissionDataSet (missionDataSet [11]);
		}

		// The grade is the turn grade letter followed by two suffixes from the kill and field
		// bonuses; only the exact results S+ and S++ unlock the special item rewards below.
		string rank = HDDataSetDef.STRMISSIONRANK [MR.EvaluateTurn] + HDDataSetDef.STRMISSIONRANKPLUS [MR.AddKilling] + HDDataSetDef.STRMISSIONRANKPLUS [MR.AddField];
		Double rate = MR.ScoreRate;

		string score = HDDataSetDef.STRMISSIONRANK [MR.EvaluateScoreRate];

		//敗北、ユニット選択中断
		if (GameDatas.Instance.userData.gameData.winSkip) {
			// A G grade later zeroes every resource reward and adds the G-only items.
			rank = "G";
			rate = 0.0f;
			score = "G";
		}

		// The record is appended to forcedata.missions before any label is drawn; the braces only
		// group the assignments.
		MissionInfo info = new MissionInfo ();
		{
			info.index = gamedata.missionData.id;
			info.name = gamedata.missionData.name;
			info.difficulty = gamedata.difficulty;
			info.difficulty2 = gamedata.difficulty2;
			info.rank = rank;
			info.rate = (float)rate;
			info.score = score;
			info.log = log;
			info.killed = killed;
			forcedata.missions.Add (info);
		}



		// Both tables are indexed directly by difficulty and difficulty2, so each value must be 0
		// to 5.
		string[] strDifficulty = new string[] {
			"VeryEasy",
			"Easy",
			"Normal",
			"Hard",
			"VeryHard",
			"Nightmare"
		};
		string[] strDifficulty2 = new string[] {
			string.Empty,
			"★",
			"★★",
			"★\n★★",
			"★★\n★★",
			"★★\n★★★"
		};

		_name.GetComponent<Text> ().text = info.name;
		_difficulty.transform.FindChild ("value1").GetComponent<Text> ().text = strDifficulty [info.difficulty];
		_difficulty.transform.FindChild ("value2").GetComponent<Text> ().text = strDifficulty2 [info.difficulty2];
		// Shows one less than the missions count: a count of 8 displays 7.
		_clearTurn.transform.FindChild ("value").GetComponent<Text> ().text = (gamedata.missions - 1).ToString ();
		_wins.transform.FindChild ("value").GetComponent<Text> ().text = forcedata.resultNow [0].ToString ();
		_lose.transform.FindChild ("value").GetComponent<Text> ().text = forcedata.resultNow [1].ToString ();
		_clash.transform.FindChild ("value").GetComponent<Text> ().text = forcedata.killing.ToString ();
		// Each count is right-aligned in two characters, so 3 and 12 render as " 3 / 12".
		_occupation.transform.FindChild ("value").GetComponent<Text> ().text = string.Format ("{0,2} / {1,2}", forcedata.domestic.mapOverrideCount [0], forcedata.domestic.mapOverrideCount [3]);
		_score.transform.FindChild ("value").GetComponent<Text> ().text = forcedata.resultNow[4].ToString ();
		_rate.transform.FindChild ("value").GetComponent<Text> ().text = rate.ToString ();
		_evaluation.transform.FindChild ("value").GetComponent<Text> ().text = rank;
		Debug.Log ("rank:" + rank);

		// 目標
		_goals [0].transform.FindChild ("Label").GetComponent<Text> ().text = string.Format ("{0}ターン以内攻略", gamedata.missionData.goal);
		_goals [1].transform.FindChild ("Label").GetComponent<Text> ().text = string.Format ("{0}師団以上撃破", gamedata.missionData.attacks);
		_goals [2].transform.FindChild ("Label").GetComponent<Text> ().text = "全拠点占領";
		// Goal toggles are only switched off here, never on: a nonzero turn grade index fails the
		// turn goal, and a zero kill or field bonus fails its goal.
		if (MR.EvaluateTurn > 0) {
			_goals [0].GetComponent<Toggle> ().isOn = false;
		}
		if (MR.AddKilling == 0) {
			_goals [1].GetComponent<Toggle> ().isOn = false;
		}
		if (MR.AddField == 0) {
			_goals [2].GetComponent<Toggle> ().isOn = false;
		}

		// 素材
		var rewardMaterial = MR.GetRewardMaterial ();
		// Each of four resource slots gains the mission's base reward plus MR's extra material.
		// For example, a base of 100 and an extra of 20 add 120 to that slot's now value. A G
		// grade gives 0, which is still written to the label.
		for (int i = 0; i < 4; i++) {
			var resNum = rank == "G" ? 0 : gamedata.missionData.reward.resource [i] + rewardMaterial [i];
			forcedata.resource [i].now += resNum;
			_reward [i].transform.FindChild ("value").GetComponent<Text> ().text = resNum.ToString ();
		}

// 特殊アイテム報酬
		var strSpecial = gamedata.missionData.reward.special [gamedata.difficulty].Split (';');
		var getItemList = new Dictionary<string, int> ();
		if (rank == "S+" || rank == "S++") {
			for (int i = 0; i < strSpecial.Length; i += 2) {
				if (string.IsNullOrEmpty (strSpecial [i])) {
					break;
				}
				Debug.Log ("報酬アイテム[" + i + "]=" + strSpecial [i] + "  個数[" + (i + 1) + "]=" + strSpecial [i + 1]);
				getItemList.Add (strSpecial [i], int.Parse (strSpecial [i + 1]));
			}
		}
// 初心者装備（ハード未満）
		if (info.difficulty < 3 && rank == "G") {
			getItemList.Add ("腰蓑", 1);
		}
// 始まりの石
		if (rank == "G") {
			getItemList.Add ("石の塊", 1);
		}
// 地獄のエリクサー
		if (info.difficulty < 3 && rank == "F") {
			getItemList.Add ("地獄のエリクサー", 1);
		}
// 暗月の治癒香木
		if (info.difficulty == 1 || info.difficulty == 2 || info.difficulty == 3) {
			// Difficulties 1 to 3 add this item whatever the grade.
			getItemList.Add ("暗月の治癒香木", 2);
		}


// 特殊素材報酬
		var getStone = new List<int> ();
		// When winSkip is set, getStone stays empty, so the material loop below adds nothing.
		if (!GameDatas.Instance.userData.gameData.winSkip) {
			getStone = MR.GetStone ();
		}
// 特殊素材の難易度補正
		List<string> materials;
		// The table follows the mission's own difficulty tier (2, 3, 4, or anything else for the
		// first table), while the row inside it follows the difficulty the player chose.
		switch (gamedata.missionData.difficulty) {
		case 2:
			materials = MaterialSelecter.Middle;
			break;
		case 3:
			materials = MaterialSelecter.Final;
			break;
		case 4:
			materials = MaterialSelecter.Epilogue;
			break;
		default:
			materials = MaterialSelecter.First;
			break;
		}
		for (int i = 0; i < getStone.Count; i++) {
			// Row from the chosen difficulty, column from the stone slot: difficulty 2 and slot 3
			// give index 13.
			var kind = gamedata.difficulty * 5 + i;
			// A material already in the list, for example from the special reward, has its count
			// summed into the existing entry; zero or negative drops are skipped in both branches.
			if (getItemList.Count > 0 && getItemList.ContainsKey (materials [kind])) {
				if (getStone [i] > 0) {
					getItemList [materials [kind]] += getStone [i];						
				}
			} else {
				if (getStone [i] > 0) {
					getItemList.Add (materials [kind], getStone [i]);
				}
			}
		}

// 取得アイテム表示
		getItems.Clear ();
		// Entries are laid out in dictionary order. An empty name stops the whole listing, while a
		// name with no matching item data is skipped without an icon and without updating max.
		foreach (var g in getItemList) {
			Debug.Log ("Key=" + g.Key + " val=" + g.Value);
			if (g.Key == string.Empty) {
				break;
			}
			var item = GameDatas.Instance.userData.itemDatas.Find (a => a.name == g.Key);
			if (item == null) {
				continue;
			}
			var attr = item.equipType.id;
			var image = GameObject.Instantiate (_getItemPrefab);
			image.transform.SetParent (_getItem.transform);
			image.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			// Each icon sits 35 units below the previous one, starting at y 160: the third icon
			// lands at y 90.
			image.GetComponent<RectTransform> ().localPosition = new Vector3 (-120, 160 + getItems.Count * -35, 0);
			// The icon sprite comes from the equipment type padded to two digits, so type 7 loads
			// battles/ui_icon_item07.
			image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("battles/ui_icon_item" + attr.ToString ("00"));
			image.transform.FindChild ("Name").GetComponent<Text> ().text = g.Key;
			// A single item shows no count; larger counts show as x3 and so on.
			image.transform.FindChild ("valueText").GetComponent<Text> ().text = g.Value == 1 ? string.Empty : "x" + g.Value.ToString ();
			image.SetActive (true);
			getItems.Add (image);
			// max of -1 marks an item never obtained: the first grant sets it to the granted
			// count, and unlocks its rarity rank.
			if (item.max == -1) {
				item.max = g.Value;
				ItemDrop.OpenRankItems (item.rare);
			} else {
				item.max += g.Value;
			}
		}
		// Cleared last, after both the grade override and the stone check have read it, so the
		// next result starts without the skip.
		GameDatas.Instance.userData.gameData.ResetWinSkip ();
	}

	/// <summary>
	/// Maps the mission id to a sprite name under Resources; ids not listed fall back to the same
	/// default the variable starts with.
	/// </summary>
	string GetBackfile ()
	{
		string file = "uiChapterCall_bg0";

		switch (gamedata.missionData.id) {
		case 11:
		case 12:
			file = "uiChapterCall_bg1";
			break;
		case 13:
		case 14:
		case 15:
			file = "uiChapterCall_bg2";
			break;
		case 17:
			file = "uiChapterCall_bg11";
			break;
		case 18:
		case 19:
		case 20:
			file = "uiChapterCall_bg3";
			break;
		case 22:
			file = "uiChapterCall_bg12";
			break;
		case 23:
			file = "uiChapterCall_bg15";
			break;
		case 24:
		case 25:
		case 26:
			file = "uiChapterCall_bg4";
			break;
		case 28:
			file = "uiChapterCall_bg13";
			break;
		case 29:
		case 30:
		case 31:
			file = "uiChapterCall_bg5";
			break;
		case 33:
			file = "uiChapterCall_bg14";
			break;
		case 34:
		case 35:
		case 36:
			file = "uiChapterCall_bg6";
			break;
		case 37:
		case 38:
		case 39:
			file = "uiChapterCall_bg7";
			break;
		case 40:
		case 41:
		case 42:
			file = "uiChapterCall_bg8";
			break;
		case 43:
			file = "uiChapterCall_bg9";
			break;
		case 201:
		case 202:
		case 203:
		case 204:
		case 205:
		case 206:
		case 207:
		case 208:
		case 209:
		case 210:
			file = "ChapterCall_bg16";
			break;
		default:
			file = "uiChapterCall_bg0";
			break;
		}

		return file;
	}

	#region override

	// 初期化
	public override void OnOpen ()
	{
		Debug.Log (("<color=red><b>----->OnOpen(isShow:" + isShow + ") </b></color>"));
		// A repeat open only unlocks input. The first open queues the open animation and a wait,
		// and unlocks input once both cues finish.
		if (isShow) {
			OnUnlockInput ();			  
			EndModelEvent ();
		} else {
			isShow = true;
			m_ViewBase.ResetCue ();
			m_ViewBase.AddCue ("open");
			m_ViewBase.AddCue ("wait");
			m_ViewBase.ExecCue (() => {
				OnUnlockInputFirst ();
				EndModelEvent ();
			});
		}
	}

	// 閉じる
	public override void OnClose ()
	{
		Debug.Log (("<color=red><b><-----OnClose(isShow:" + isShow + ") </b></color>"));
		isShow = false;
		// The turn mission counter advances as soon as closing begins; the root node is entered
		// only after the close animation and wait cues finish.
		gamedata.AddTurnMissions ();
		m_ViewBase.ResetCue ();
		m_ViewBase.AddCue ("close");
		m_ViewBase.AddCue ("wait");
		m_ViewBase.ExecCue (() => {
			RootManager.GoRootNode ();
		});
	}

	// 更新
	public override void OnKeyUpdate ()
	{
	
	}

	//右クリック処理
	public override void OnRightClick ()
	{
		// Both clicks close the screen and hand the modal back to the core modal control.
		OnClose ();
		CoreModalControl.Instance.restorModal (gameObject);
	}

	//左
	public override void OnClick ()
	{
		OnClose ();
		CoreModalControl.Instance.restorModal (gameObject);
	}


	// モーダル追加中
	public override void OnAddModal ()
	{
		Debug.Log ("<color=red><b>OnAddModal</b></color>");
		// The view is initialized before the modal is activated.
		m_ViewBase.SetInitialize ();
		CoreModalControl.Instance.activeModal (gameObject);
	}

	#endregion
}
