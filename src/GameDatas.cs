/*
 * Keeps the game-wide data in one instance, built on first access. The first read of Instance or
 * GetInstance creates it and runs Initialize. Initialize stamps the session start, zeroes the play
 * time, loads the system data, creates empty node-save and scenario holders, and then builds new
 * user data.
 */
using UnityEngine;
using System;
using RootManagers;
using AvgSystem;

/// <summary>
/// ゲーム全体のデータ（ユーザー、システム、ノード進行、シナリオ、オプション）。1つだけ作られる。
/// セーブとロードは GameDatasSaveLoad.cs
/// </summary>
public partial class GameDatas {
	static GameDatas m_instance;

	/// <summary>無ければ作る</summary>
	public static GameDatas Instance {
		get { return GetInstance(); }
	}

	public userDataSet userData;
	public systemDataSet systemData;
	public RootManagerSaveSet rootManagerSave;
	public avgDataControlUser avgDataUser;
	public OptionDataSets optoinData;

	/// <summary>ノードデータのバージョン（RootManager が入れる）</summary>
	public string gameVersion = string.Empty;
	/// <summary>このプログラムのバージョン</summary>
	public string systemVersion = "1.0";
	/// <summary>このセッションの開始時刻</summary>
	public DateTime startPlayTimes;
	/// <summary>ロードしたセーブまでのプレイ時間（Ticks）</summary>
	public long gamePlayTimes;

	public static int debugLevel = 0;
	/// <summary>セーブをロードした直後か（ノードの Pre を二度実行しないため）</summary>
	public static bool isLoaded = false;

	/// <summary>
	/// セーブ一覧の1枠：見出しとサムネイル
	/// </summary>
	public class SaveLoadAttach {
		public userSavedataAttach datas;
		public byte[] image;
	}

	/// <summary>
	/// 唯一のインスタンスを返す。初回は新規ゲームの状態を作る：表を読み（OnExternalLoad）、
	/// プレイヤーのユニットと師団を作り（OnInitialization）、スキルと戦闘HPを整える（OnRestor）
	/// </summary>
	public static GameDatas GetInstance() {
		// The instance is built only on the first call. Later calls return the same object.
		if (m_instance == null) {
			m_instance = new GameDatas();
			m_instance.Initialize();
		}
		return m_instance;
	}

	void Initialize() {
		startPlayTimes = DateTime.Now;
		gamePlayTimes = 0;
		loadSystemDatas();
		rootManagerSave = new RootManagerSaveSet();
		avgDataUser = new avgDataControlUser();
		NewUserData();
	}

	/// <summary>新規ゲームのユーザーデータ：表を読み、ユニットと師団を作り、スキルと戦闘HPを整える</summary>
	public void NewUserData() {
		// The old user data is replaced by a new set. The steps then run in the order the summary
		// gives, and the load step is handed this instance.
		userData = new userDataSet();
		userData.OnExternalLoad(this);
		userData.OnInitialization();
		userData.OnRestor();
	}

	/// <summary>システムデータのフルスクリーン設定を画面に合わせる</summary>
	public static void FullScreenCheck() {
		// Goes through Instance, so calling this before anything else builds the whole game data
		// first.
		Instance.systemData.fullScreen = Screen.fullScreen;
	}
}
