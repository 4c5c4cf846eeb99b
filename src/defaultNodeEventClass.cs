/*
 * Scenario node event handlers for a game that mixes story scenes with turn-based map battles.
 * Public int handlers take their arguments from the m_option strings, and several of them switch
 * on m_type so that they act only in the Pre or the Post phase of the node that calls them. They
 * choose where control goes next through SetGoNode, or through RootManager.SetToRootNode for a
 * hard jump. The handlers pass information to one another mainly through numbered Flags slots and
 * gameData fields of the user data: Flags[145] carries an event battle result and Flags[151]
 * switches unit handling between modes. The map turn handlers also share the instance field
 * flgClear, which CheckClear sets and which sends later turn steps straight to "end".
 */
using System.Collections.Generic;
using RootManagers;
using DataSet;
using System;
using UnityEngine;
using AvgSystem;
using Conditions;

public class defaultNodeEventClass : RootManagerEvent {
	public static bool EventBattleRes = false;
	/// <summary>
	/// Set true by CheckClear when the mission's clear condition holds; FlgClear, TrunStart and
	/// EncountBattle put it back to false.
	/// </summary>
	bool flgPlayWin = false;
    /// <summary>
    /// Holds a mission clear found by CheckClear. While it is set, TrunEnd skips enemy movement,
    /// and GetBase and TrunEnd route to "end" without testing again. Only FlgClear (through
    /// BattleNodeFlgClear and WinCheck) and the Post phase of BattleEnd reset it. Being an instance
    /// field, it lasts only as long as this handler object.
    /// </summary>
    bool flgClear = false;
    /// <summary>
    /// Static, so every instance shares one value. SetAlbumSceneFind routes to the out node with
    /// this name and falls back to "next" when no out node matches. It starts empty and nothing in
    /// this class assigns it.
    /// </summary>
    public static string AlbumSceneFlag = string.Empty;
	public defaultNodeEventClass () {
	}
	
	// =================================
	// ディフォルトノードイベント内容の記述
	// =================================
	// ----------------------------------------------------------
    // OPファイルからの飛び先変更(デバック用)
	// ----------------------------------------------------------
	public int SetDebugRoot() {
		// In Pre, takes the option indexed by GameDatas.debugLevel, turns it into a node id
		// through m_node.GetNodeId, stores it in m_savenode.nextNode.id and returns 1. For
		// example, with debugLevel 2 and three options, the third option becomes the next node. A
		// level at or beyond the option count leaves the next node alone and returns 0, as does
		// the Post phase.
		switch (m_type) {
		case EventType.Pre:
			if (GameDatas.debugLevel < m_option.Length) {
				string rootAgent = m_option [GameDatas.debugLevel];
				m_savenode.nextNode.id = m_node.GetNodeId (rootAgent);
				return 1;
			}
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;			
	}
	/// <summary>
	/// Temp, Temp2, Temp3 and Node4 return 0 in both phases and change no state.
	/// </summary>
	public int Temp() {
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
	public int Temp2() {
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
	public int Temp3() {
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
	public int Node4() {
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
	
	// ---------------------------------------------
	// シーン回想モード起動チェック
	// ---------------------------------------------
	public int SetSceneMode() {
		// In Pre, sets AvgDataControl.sceneRecollectionMode from the first option. Only the exact
		// lowercase string "true" turns it on, so "True" or an empty option turns it off.
		switch (m_type) {
		case EventType.Pre:
			string st = m_option [0];
			AvgDataControl.sceneRecollectionMode = (st=="true")?true:false;
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}

	// ----------------------------------------------------------
    // 特定シナリオシーンを分岐
    // ----------------------------------------------------------
    public int eventFire() {
		// Acts only in Pre, and only while userData.debugLevel is 1. It looks up this node's
		// record in m_savenode.isNodes; the record's count picks the option to use, and that
		// option must read "node,nextCount" or int.Parse throws. For example, with count 0 and
		// m_option[0] = "x,2" it routes to "x", stores 2 so the next visit reads m_option[2], and
		// returns 1. With no record it returns 0 and leaves routing alone.
		switch (m_type) {
		case EventType.Pre:
			if (GameDatas.Instance.userData.debugLevel == 1) {
				RootManagerSaveSet.isNodeData isn = m_savenode.isNodes.Find (s => s.id == m_node.id);
				if (isn != null) {
					string[] argv = m_option [isn.count].Split (new char[]{ ',' });
					SetGoNode (argv [0]);
					isn.count = int.Parse (argv [1]);
					return 1;
				}
			}
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;	
    }
    // ----------------------------------------------------------
    // キューのクリア
    // ----------------------------------------------------------

    public int infoQueClear() {
		// In Pre, discards every cut-in message queued through QueueInfo before this node.
		switch (m_type) {
		case EventType.Pre:
			InformationCutinControl.ClearQueue ();
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;	
    }
    // ----------------------------------------------------------
    //クリアフラグ処理
    // ----------------------------------------------------------
    public int SetClearQuest() {
		// Pre-phase bookkeeping when a mission is cleared. The mission id picks one story flag to
		// write: mostly Flags[99], and Flags[90] for q011. An id outside the list writes nothing.
		// The method then resets Flags[135] and Flags[86] and adds 3 to moved, capped at 12, so 11
		// becomes 12 rather than 14. It counts the clear in missionClear and steps Flags[80] by
		// one while Flags[80] lies in 80..89, so 89 becomes 90 and then stops moving.
		switch (m_type) {
		case EventType.Pre:
            switch (_userData.gameData.mission)
            {
                case "q001":
                    GameDatas.Instance.userData.Flags[99] = 11;
                    break;
                case "q002":
                    GameDatas.Instance.userData.Flags[99] = 12;
                    break;
                case "q011":
                    GameDatas.Instance.userData.Flags[90] = 1;
                    break;
                case "q020":
                    GameDatas.Instance.userData.Flags[99] = 61;
                    break;
                case "q021":
                    GameDatas.Instance.userData.Flags[99] = 62;
                    break;
                case "q022":
                    GameDatas.Instance.userData.Flags[99] = 63;
                    break;
                case "q023":
                    GameDatas.Instance.userData.Flags[99] = 71;
                    break;
                case "q024":
                    GameDatas.Instance.userData.Flags[99] = 72;
                    break;
                case "q025":
                    GameDatas.Instance.userData.Flags[99] = 73;
                    break;
                case "q026":
                    GameDatas.Instance.userData.Flags[99] = 71;
                    break;
                case "q027":
                    GameDatas.Instance.userData.Flags[99] = 72;
                    break;
                case "q028":
                    GameDatas.Instance.userData.Flags[99] = 73;
                    break;
                case "q029":
                    GameDatas.Instance.userData.Flags[99] = 81;
                    break;
            }


            // Difficulty 0 or 1, or anything lower, also applies SetMapBaseOverrideMapBase(1) to
            // the field map; higher difficulties skip it.
            if (GameDatas.Instance.userData.gameData.difficulty <= 1)
            {
                GameDatas.Instance.userData.fieldMap.SetMapBaseOverrideMapBase(1);
            }
            GameDatas.Instance.userData.Flags[135] = 0;
            _userData.gameData.moved += 3;
            if (_userData.gameData.moved >12)
            {
                _userData.gameData.moved = 12;
            }

            _userData.gameData.missionClear++;
            if(GameDatas.Instance.userData.Flags[80]>=80 && GameDatas.Instance.userData.Flags[80] < 90)
            {
                GameDatas.Instance.userData.Flags[80]++;
            }

            _userData.gameData.ResetMissionDataSet();
            GameDatas.Instance.userData.gameData.ClearFinalViewData();
            // Flags[86] returns to 0 here; SetMovePointHeal is the handler that sets it to 1.
            _userData.Flags[86]= 0;
            return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	} 
	
    /// <summary>
    /// Clear bookkeeping like SetClearQuest, but without its reward steps. moved and missionClear
    /// are left as they are, Flags[80] is not stepped and no map override is applied; instead the
    /// week advances through IncTurnWeek. The s ids write Flags[99], the yx ids write one slot
    /// among Flags[90] to Flags[98], and unknown ids write nothing.
    /// </summary>
    public int SetClearQuestNoReward()
    {
        switch (m_type) {
		case EventType.Pre:
            switch (_userData.gameData.mission)
            {
                case "s601":
                    _userData.Flags[99] = 60;
                    break;
                case "s701":
                    _userData.Flags[99] = 70;
                    break;
                case "s751":
                    _userData.Flags[99] = 70;
                    break;
                case "s801":
                    _userData.Flags[99] = 80;
                    break;
                case "yx01":
                    _userData.Flags[91] = 1;
                    break;
                case "yx02":
                    _userData.Flags[91] = 2;
                    break;
                case "yx03":
                    _userData.Flags[90] = 2;
                    break;
                case "yx04":
                    _userData.Flags[92] = 1;
                    break;
                case "yx05":
                    _userData.Flags[92] = 2;
                    break;
                case "yx06":
                    _userData.Flags[92] = 3;
                    break;
                case "yx07":
                    _userData.Flags[93] = 1;
                    break;
                case "yx08":
                    _userData.Flags[93] = 2;
                    break;
                case "yx09":
                    _userData.Flags[93] = 3;
                    break;
                case "yx10":
                    _userData.Flags[94] = 1;
                    break;
                case "yx11":
                    _userData.Flags[94] = 2;
                    break;
                case "yx12":
                    _userData.Flags[94] = 3;
                    break;
                case "yx13":
                    _userData.Flags[95] = 1;
                    break;
                case "yx14":
                    _userData.Flags[95] = 2;
                    break;
                case "yx15":
                    _userData.Flags[95] = 3;
                    break;
                case "yx16":
                    _userData.Flags[96] = 1;
                    break;
                case "yx17":
                    _userData.Flags[96] = 2;
                    break;
                case "yx18":
                    _userData.Flags[96] = 3;
                    break;
                case "yx19":
                    _userData.Flags[97] = 1;
                    break;
                case "yx20":
                    _userData.Flags[97] = 2;
                    break;
                case "yx21":
                    _userData.Flags[97] = 1;
                    break;
                case "yx22":
                    _userData.Flags[97] = 2;
                    break;
                case "yx23":
                    _userData.Flags[98] = 1;
                    break;
            }
            // Flags[135], which EventBattleStartUp sets to 1 for the yx missions, is zeroed on
            // every clear.
            GameDatas.Instance.userData.Flags[135] = 0;
            _userData.gameData.moved = _userData.gameData.moved;

            GameDatas.Instance.userData.gameData.IncTurnWeek();

            _userData.gameData.ResetMissionDataSet();
            GameDatas.Instance.userData.gameData.ClearFinalViewData();
            return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }
    

    /// <summary>
    /// In Pre, adds 2 to moved with the same cap of 12 as SetClearQuest, so 11 gives 12. It also
    /// sets Flags[86] to 1, which SetClearQuest later resets to 0.
    /// </summary>
    public int SetMovePointHeal()
    {
        switch (m_type) {
            case EventType.Pre:
                _userData.gameData.moved += 2;
                if (_userData.gameData.moved > 12)
                {
                    _userData.gameData.moved = 12;
                }
                _userData.Flags[86] = 1;
                return 0;
            case EventType.Post:
                return 0;
        }
        return 0;	   
    } 
	
    // ----------------------------------------------------------
    //ゲームクリアフラグ処理
    // ----------------------------------------------------------
    public int SetClearGame() {
		// In Pre, sets userData Flags[100] and Flags[151] to 1. While Flags[151] is 1 or more,
		// RemovePlayerUnitPre, RemovePlayerUnitPost, reentryUnit and AddPlayerUnit follow their
		// alternate paths. Difficulty 4 or higher also sets Flags[7] in _systemData rather than in
		// userData. Transfers runs last.
		switch (m_type) {
		case EventType.Pre:
            GameDatas.Instance.userData.Flags[100] = 1;
            GameDatas.Instance.userData.Flags[151] = 1;
            if (4 <= _userData.gameData.difficulty)
            {
                _systemData.Flags[7] = 1;
            }

            Transfers();
            return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
    // ----------------------------------------------------------
    //ゲームオーバーフラグ処理
    // ----------------------------------------------------------
	public int SetGameOver() {
		// In Pre, sets _systemData Flags[6] and puts userData Flags[151] back to 0, so the
		// Flags[151] >= 1 paths elsewhere stop applying. It then discards queued cut-in messages
		// and runs Transfers.
		switch (m_type) {
		case EventType.Pre:
            _systemData.Flags[6] = 1;
            GameDatas.Instance.userData.Flags[151] = 0;
            InformationCutinControl.ClearQueue();
            Transfers();
            return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }
        // ----------------------------------------------------------
        //最善エンドフラグチェック
        // ----------------------------------------------------------
    public int checkBadEndScenario()
    {
        // In Pre, sends missions q006, q010, q015 and q019 each to its own ending node, and any
        // other mission to "next". The Post phase does no routing.
        switch (m_type)
        {
            case EventType.Pre:

                switch (_userData.gameData.mission)
                { 
                    case "q006":
                        SetGoNode("ub99hed");
                        //バッドエンド１用を呼ぶ。
                        break;
                    case "q010":
                        //バッドエンド２用を呼ぶ。
                        SetGoNode("uc99hed");
                        break;
                    case "q015":
                        //バッドエンド３用を呼ぶ。
                        SetGoNode("ud99hed");
                        break;
                    case "q019":
                        //バッドエンド４用を呼ぶ。
                        SetGoNode("ue99hed");
                        break;
                    default:
                        SetGoNode("next");
                        break;

                }
                return 0;
            case EventType.Post:
                return 0;
        }
        return 0;
    }

    // ------------------------------------------------------------
    // トライアルシーン判定・リザルト通過ノードチェンジ(allUp)
    // ------------------------------------------------------------
    public int trialRootChanger() {
		// Acts only in Post. When Flags[149] is 1 it routes to the node named by the first option;
		// otherwise routing stays as it was.
		switch (m_type) {
		case EventType.Pre:
			return 0;
        case EventType.Post:
                if (GameDatas.Instance.userData.Flags[149] == 1)
                    SetGoNode(m_option[0]);
                return 0;
		}
		return 0;
	
    }

    // ------------------------------------------------------------
    // オーバーマインドクリアフラグによるルート変化判定
    // ------------------------------------------------------------
    public int secondRootChanger() {
		// In Pre, routes to the node named by the first option once gameData.clear is above 0. A
		// clear value of 0 or below leaves routing alone.
		switch (m_type) {
		case EventType.Pre:
                if (GameDatas.Instance.userData.gameData.clear > 0)
                    SetGoNode(m_option[0]);
                return 0;
		case EventType.Post:
			return 0;
		}
		return 0;	
    }

    // ----------------------------------------------------------
    // ゲームで設定されているクエストのシーンを呼ぶ。
    // ----------------------------------------------------------
    public int SetInterMission()
    {
		// Routes to the out node whose name equals the current mission id, or to "next" when no
		// out node has that name. For example, mission "q005" goes to "q005" only if this node
		// defines an out node with that name. It does not test m_type, so it routes the same way
		// in whichever phase it runs, and it always returns 2.
		string next = GameDatas.Instance.userData.gameData.mission;
		int ix = m_node.outNode.FindIndex (a => a.name == next);
		Debug.Log ("SetInterMission.no= " + GameDatas.Instance.userData.gameData.mission);
		Debug.Log ("SetInterMission.next= " + next);
		Debug.Log ("SetInterMission.ix= " + ix);
		if (ix == -1) {
			SetGoNode ("next");
		} else {
			SetGoNode(next);
		}
		return 2;
    }

	// ----------------------------------------------------------
	// アルバムシーンチェンジ
	// ----------------------------------------------------------
	public int SetAlbumSceneFind()
	{
		// Same lookup as SetInterMission, keyed on the static AlbumSceneFlag instead of the
		// mission id. When no out node matches the name, control goes to "next". It ignores m_type
		// and returns 2.
		int ix2 = m_node.outNode.FindIndex (a => a.name == AlbumSceneFlag);
		Debug.Log ("======================>SetInterMission.next= " + AlbumSceneFlag);
		Debug.Log ("SetInterMission.ix= " + ix2);
		if (ix2 == -1) {
			SetGoNode ("next");
		} else {
			SetGoNode (AlbumSceneFlag);
		}
		return 2;
	}

	// ----------------------------------------------------------
	// 連続戦闘終了時シーン変化
	// ----------------------------------------------------------
	public int SetEventBattleField()
	{
		// Stores the selected field id and BGM for an event battle from the first two options. The
		// first option must be an integer string or int.Parse throws. Runs in any phase and
		// returns 0.
		_userData.fieldMap.selectID = int.Parse (m_option [0]);
		_userData.fieldMap.selectBgm = m_option [1];
		Debug.Log ("--------------------------------------------------------->SetEventBattleField= " + _userData.fieldMap.selectID);
		return 0;
	}

	// ----------------------------------------------------------
	// 連続戦闘終了時シーン変化、勝敗分岐
	// ----------------------------------------------------------
	public int SetEventBattleRes()
	{
		// Branches on Flags[145]. EventBattleStartUp resets it to 0, EventBattleWinProc sets it to
		// 1 and EventBattleLoseTrunEnd sets it to 2. Only 1 goes to "win"; 0, 2 or any other value
		// goes to "lose". Ignores m_type and returns 2.
		Debug.Log ("<color=red><b>イベントバトル結果：" + GameDatas.Instance.userData.Flags [145] + "</b></color>");
		if (GameDatas.Instance.userData.Flags [145] == 1) {
			SetGoNode ("win");
		} else {
			SetGoNode ("lose");
		}
		return 2;
	}

	// ---------------------------------------------
	// 新規ゲーム時の初期化
	// ---------------------------------------------
    public int firstFlagReset() {
                // Full reset for a new game, run without checking m_type. It calls the four
                // resetBackendStatus helpers and InitResource on force data, sets Flags[80] and
                // Flags[151] to 0, and gives units m1000, m1001 and m1002 magnitude 0.75.
                // SetModeConfig calls it from Post when gameData.transfers is 0.
                resetBackendStatusADV();
                // resetBackendStatusMember must run after resetBackendStatusADV, because the ADV
                // reset zeroes Flags[0] to Flags[99] and would wipe the Member values in
                // Flags[40], Flags[46] and Flags[55].
                resetBackendStatusMember();
                resetBackendStatusSLG();
                resetBackendStatusTxt();

				GameDatas.Instance.userData.forceData.InitResource ();
                // Flags[80] is already 0 after the ADV reset clears slots 0..99. Flags[151] lies
                // outside every reset range, so only this explicit write clears it.
                GameDatas.Instance.userData.Flags[80] = 0;
                GameDatas.Instance.userData.Flags[151] = 0;

            SetUnitMagnitude("m1000", 0.75f);
            SetUnitMagnitude("m1001", 0.75f);
            SetUnitMagnitude("m1002", 0.75f);
        return 0;
	}

    // ---------------------------------------------
    // 新規ゲーム時の初期化
    // ---------------------------------------------
    public int secondFlagReset()
    {
        // Reset that SetModeConfig uses when gameData.transfers is not 0. It differs from
        // firstFlagReset only in skipping InitResource and leaving Flags[151] as it is, so a value
        // set by SetClearGame survives into the next run.
        resetBackendStatusADV();
        resetBackendStatusMember();
        resetBackendStatusSLG();
        resetBackendStatusTxt();

        GameDatas.Instance.userData.Flags[80] = 0;

        SetUnitMagnitude("m1000", 0.75f);
        SetUnitMagnitude("m1001", 0.75f);
        SetUnitMagnitude("m1002", 0.75f);
        return 0;
    }

    /// <summary>
    /// Pre-only variant of the reset. Like firstFlagReset it calls InitResource, but like
    /// secondFlagReset it leaves Flags[151] untouched.
    /// </summary>
    public int secondFlagResetFirstPlayMode()
    {
        switch (m_type)
        {
            case EventType.Pre:
                resetBackendStatusADV();
                resetBackendStatusMember();
                resetBackendStatusSLG();
                resetBackendStatusTxt();

                GameDatas.Instance.userData.forceData.InitResource();
                GameDatas.Instance.userData.Flags[80] = 0;

                SetUnitMagnitude("m1000", 0.75f);
                SetUnitMagnitude("m1001", 0.75f);
                SetUnitMagnitude("m1002", 0.75f);
                return 0;
            case EventType.Post:
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Pre-only reset that skips resetBackendStatusMember, so Flags[40], Flags[46] and Flags[55]
    /// stay at 0 after the ADV reset. It starts Flags[80] at 80, the bottom of the 80..89 band that
    /// SetClearQuest steps and that resetSaveTitle and actAutoSave test. Every player unit gets
    /// magnitude 1.0, instead of the 0.75 the other resets give to three units.
    /// </summary>
    public int DeusFirstFlagReset()
    {
        switch (m_type)
        {
            case EventType.Pre:
                resetBackendStatusADV();
                resetBackendStatusSLG();
                resetBackendStatusTxt();

                GameDatas.Instance.userData.Flags[80] = 80;

                SetUnitMagnitude(1.0f);
                return 0;
            case EventType.Post:
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Zeroes Flags slots 0..99, 136..139 and 170..179 (bounds inclusive), then sets Flags[133] to
    /// -50 and Flags[134] to 100. Slots outside these ranges keep their values, among them 135,
    /// 145, 149, 150, 151 and 199.
    /// </summary>
    public void resetBackendStatusADV() {
        for (int i = 0; i <= 99; i++)
            GameDatas.Instance.userData.Flags[i] = 0;
        for (int i = 136; i <= 139; i++)
            GameDatas.Instance.userData.Flags[i] = 0;
        for (int i = 170; i <= 179; i++)
            GameDatas.Instance.userData.Flags[i] = 0;

        GameDatas.Instance.userData.Flags [133] = -50;
		GameDatas.Instance.userData.Flags [134] = 100;
    }

	/// <summary>
	/// Sets Flags[40], Flags[46] and Flags[55] to 1. It has to run after resetBackendStatusADV,
	/// which would zero them again.
	/// </summary>
	public void resetBackendStatusMember() {
		GameDatas.Instance.userData.Flags[40] = 1;
		GameDatas.Instance.userData.Flags[46] = 1;
		GameDatas.Instance.userData.Flags[55] = 1;
	}

	/// <summary>
	/// Resets the field map's read data and the gameData progress counters: chapter and missions
	/// start at 1, and the others start at 0 or empty. Difficulty is not reset, so the starting law
	/// and chaos values follow the difficulty already stored. natutal gives 10 each, unnatutal
	/// gives 20 each, and any other value gives 0.
	/// </summary>
	public void resetBackendStatusSLG() {
        GameDatas.Instance.userData.fieldMap.ResetMapBaseReadData();

		// もろもろ初期値再セット
		_userData.gameData.chapter = 1;
		_userData.gameData.title = string.Empty;
		_userData.gameData.stage = 0;
		_userData.gameData.mission = string.Empty;
		_userData.gameData.advance = 0;
		_userData.gameData.missionClear = 0;
		_userData.gameData.moved = 0;

        if (_userData.gameData.difficulty == (int)hdGameDifficulty.natutal)
        {
            _userData.gameData.law = 10;
            _userData.gameData.chaos = 10;
        }
        else if (_userData.gameData.difficulty == (int)hdGameDifficulty.unnatutal)
        {
            _userData.gameData.law = 20;
            _userData.gameData.chaos = 20;
        }
        else
        {
            _userData.gameData.law = 0;
            _userData.gameData.chaos = 0;
        }
		_userData.gameData.ruin = 0;
		_userData.gameData.route = 0;
		_userData.gameData.turn = 0;
		_userData.gameData.missions = 1;

		_userData.gameData.ResetMissionDataSet ();

		// Replaces the clear history with a new empty list instead of clearing the old list in
		// place. scriptEvents is rebuilt through SetInitialize with GAMEDATA_SCRIPTEVENTS and
		// false.
		GameDatas.Instance.userData.forceData.missions = new List<MissionInfo>();
		Debug.Log ("//クエストクリア履歴を削除");
		_userData.gameData.scriptEvents = SetInitialize<bool>(GAMEDATA_SCRIPTEVENTS, false);//イベントセーブデータ
    }



	/// <summary>
	/// Discards queued cut-in messages, clears the active log and calls OnDataResetData with null.
	/// </summary>
	public void resetBackendStatusTxt() {
        InformationCutinControl.ClearQueue();
        GameDatas.Instance.userData.activeLogControl.ClearActiveLog();
        GameDatas.Instance.userData.OnDataResetData(null);
	}

    // ----------------------------------------------------------
    // オプションの時間設定
    // ----------------------------------------------------------

    public int SetModeConfig() {
		// Pre clears Flags[199]. Post then runs the new-game reset chosen by gameData.transfers
		// before routing: 0 picks firstFlagReset and any other value picks secondFlagReset.
		// Flags[199] lies outside the ranges the resets clear, so it can be 1 in Post only if
		// something writes it between the two phases.
		switch (m_type) {
		case EventType.Pre:
                GameDatas.Instance.userData.Flags[199] = 0;
                return 0;
		case EventType.Post:
                if (_userData.gameData.transfers == 0) firstFlagReset();
                else secondFlagReset();

                // Both routing tests run, in this order. With gameMode 1 and Flags[199] at 1,
                // SetGoNode is called with "deus" and then with "End".
                if (_userData.gameData.gameMode == 1) SetGoNode("deus");
                if (GameDatas.Instance.userData.Flags[199] == 1) SetGoNode("End");
                
                return 0;
		}
	    return 0;
	}
    // ----------------------------------------------------------
    //好感度のカウント
    // ----------------------------------------------------------
    public int addHeroineEventCount() {
		// In Pre, adds 1 to Flags[170 + n], where n is the first option parsed as an integer;
		// option "2" bumps Flags[172]. Values 0 to 9 keep the counter inside the 170..179 block
		// that resetBackendStatusADV zeroes.
		switch (m_type) {
		case EventType.Pre:
            int heroine = int.Parse(m_option[0]);
            GameDatas.Instance.userData.Flags[170 + heroine]++;
            return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }
    // ----------------------------------------------------------
    //章始めの処理
    // ----------------------------------------------------------
    public int getChapterStartSetting() {
		// In Pre, sets Flags[90] to 1 and zeroes Flags[91] to Flags[98]; Flags[99] is left alone
		// because the loop stops below 99. The first option then decides Flags[138], and anything
		// other than "1" zeroes it.
		switch (m_type) {
		case EventType.Pre:
                GameDatas.Instance.userData.Flags[90] = 1;
                for (int i = 91; i < 99; i++)
                {
                    GameDatas.Instance.userData.Flags[i] = 0;
                }

                if (m_option[0] != "1")
                {

                    GameDatas.Instance.userData.Flags[138] = 0;
                }
                else
                {
                    // With option "1", Flags[138] = step × (Flags[84] − 2), where step is 0, 5 or
                    // 10 for difficulty 0, 1 or 2 and 15 for any other difficulty. For example,
                    // Flags[84] = 4 at difficulty 2 gives 10 × 2 = 20. Flags[84] = 1 gives a
                    // negative value, such as −5 at difficulty 1.
                    int fn = GameDatas.Instance.userData.Flags[84] - 2;
                    int value = 0;

                    switch (GameDatas.Instance.userData.gameData.difficulty)
                    {

                        case 0:
                            value = 0;
                            break;
                        case 1:
                            value = 5;
                            break;
                        case 2:
                            value = 10;
                            break;
                        default:
                            value = 15;
                            break;
                    }


                    GameDatas.Instance.userData.Flags[138] = value * fn;
                }
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }
    // ----------------------------------------------------------
    //章の終わりの処理
    // ----------------------------------------------------------
    public int getChapterEndSetting() {
		// In Pre, advances gameData.chapter and Flags[84] together by one so the two stay in step.
		// getChapterRooting later copies Flags[84] back into chapter.
		switch (m_type) {
		case EventType.Pre:
                GameDatas.Instance.userData.gameData.chapter += 1;
                GameDatas.Instance.userData.Flags[84] += 1;

			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }

    // ----------------------------------------------------------
    //章の終わりの処理
    // ----------------------------------------------------------
    public int getChapterRooting()
    {
        // Routes by the chapter counter in Pre only, and returns 2 on every path.
        switch (m_type)
        {
            case EventType.Pre:
                // Flags[84] is the value that counts: chapter is overwritten with it before
                // routing. Chapter 3 and any value outside 3..6 go to "t201", 4 goes to "chap3"
                // and 5 goes to "t401". Chapter 6 sets Flags[80] to 27 before going to "chap6".
                int ch = GameDatas.Instance.userData.Flags[84];
                GameDatas.Instance.userData.gameData.chapter = ch;
                switch (ch)
                {
                    case 3:
                        SetGoNode("t201");
                        break;
                    case 4:
                        SetGoNode("chap3");
                        break;
                    case 5:
                        SetGoNode("t401");
                        break;
                    case 6:
                        GameDatas.Instance.userData.Flags[80] = 27;
                        SetGoNode("chap6");
                        break;
                    default:
                        SetGoNode("t201");
                        break;
                }

                return 2;
            case EventType.Post:
                return 2;
        }
        return 2;
    }


    //----------------------------------------------------------
    //OverMineが20以下かどうかの分岐
    //OverMineが20以下であれば、s605の分岐を呼ぶ。
    //----------------------------------------------------------

    public int decision_s605bad()
    {
        // In Pre, route 1 passes to "next" when law is at least 20, and route 2 when chaos is at
        // least 20. Any other route, or a value below 20, goes to "s605bad". For example, route 2
        // with chaos 19 goes to "s605bad", while route 1 with law 20 passes. Returns 2 in every
        // phase.
        switch (m_type)
        {
            case EventType.Pre:
                int count = 20;
                
                if (GameDatas.Instance.userData.gameData.route == 1 && count <= GameDatas.Instance.userData.gameData.law)
                {
                    SetGoNode("next");
                }else if (GameDatas.Instance.userData.gameData.route == 2 && count <= GameDatas.Instance.userData.gameData.chaos)
                {
                    SetGoNode("next");
                }
                else
                {
                    //バッドエンド用を呼ぶ。
                    SetGoNode("s605bad");
                }
                
                return 2;
        }
        return 2;
    }

    //----------------------------------------------------------
    //q022終了後
    //----------------------------------------------------------
    public int q22EndSetting()
    {
        // In Pre, route 1 goes to "law" and every other route value, including 0, goes to "chaos".
        switch (m_type)
        {
            case EventType.Pre:
                if (GameDatas.Instance.userData.gameData.route == 1)
                {
                   SetGoNode("law");
                }
                else
                {
                    SetGoNode("chaos");
                }
                return 2;
        }
        return 2;
    }

    //----------------------------------------------------------
    //s704終了後
    //----------------------------------------------------------
    public int requirementTrueEnd()
    {
        // In Pre, passes to "next" only when Flags[80] is exactly 41; every other value goes to
        // "s705ed".
        switch (m_type)
        {
            case EventType.Pre:
                if (GameDatas.Instance.userData.Flags[80] == 41)
                {
                    SetGoNode("next");
                }
                else 
                {
                    //バッドエンド用を呼ぶ。
                    SetGoNode("s705ed");
                }

                return 2;
        }
        return 2;
    }

    //----------------------------------------------------------
    //デウスモードについて、OMの分岐をする。
    //確認するものは、
    //①デウスフラグが付いているかどうか。
    //②パワースポットイベントをみたかどうか。
    //----------------------------------------------------------
    public int checkEnding()
    {
        // Three tests in priority order during Pre. First, having seen scene log "H_uw02h" routes
        // to "v003ed" whatever the flags hold. Otherwise, with Flags[85] at 0, reaching "next"
        // needs Flags[80] = 91 and Flags[54] plus Flags[61] to Flags[65] all at 1; anything else
        // goes to "end". With Flags[85] nonzero it goes straight to "next".
        switch (m_type)
        {
            case EventType.Pre:
                //パワースポットイベントをみた判定
                if (GameDatas.Instance.avgDataUser.CheckSceneLog("H_uw02h"))
                {
                    SetGoNode("v003ed");
                }
                //デウスフラグについての判定
                else if (GameDatas.Instance.userData.Flags[85] == 0)
                {	
					if (GameDatas.Instance.userData.Flags [80] == 91 && GameDatas.Instance.userData.Flags [61] == 1 && GameDatas.Instance.userData.Flags [62] == 1 && GameDatas.Instance.userData.Flags [63] == 1 && GameDatas.Instance.userData.Flags [64] == 1 && GameDatas.Instance.userData.Flags [65] == 1 && GameDatas.Instance.userData.Flags [54] == 1) {
						SetGoNode ("next");
					} else {
						SetGoNode ("end");
					}
                }
                else
                {
                    //そのまま
                    SetGoNode("next");
                }
                return 2;
        }
        return 2;
    }

    //----------------------------------------------------------
    //タイトルに戻る時にセーブのタイトルをリセット
    //----------------------------------------------------------
    public int resetSaveTitle() {
		// In Pre, SaveName is set only while Flags[80] is in 80..89; otherwise it keeps whatever
		// it held. SaveSubName takes the first option, or a fixed default text when that option is
		// the empty string. A null option is not equal to string.Empty, so it would be stored as
		// is.
		switch (m_type) {
		case EventType.Pre:
                //2周目以降はデウスモードに設定する。
                if (80 <= GameDatas.Instance.userData.Flags[80] && GameDatas.Instance.userData.Flags[80] < 90)
                {
                    GameDatas.Instance.rootManagerSave.SaveName = "デウスモード";
                }

                string rt = m_option[0];
                if (rt == string.Empty)
                {
                    GameDatas.Instance.rootManagerSave.SaveSubName = "インターミッション";
                }
                else
                {
                    GameDatas.Instance.rootManagerSave.SaveSubName = rt;
                }

                return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
    }

    //----------------------------------------------------------
    //オートセーブをサムネイルリストにセットする。
    //①フラグの値から何章のオートセーブかを判明する。
    //②ステージと章から、セーブ場所を判明する。
    //----------------------------------------------------------
    public int actAutoSave()
    {
        // Builds a save title from the progress flags and writes an auto save in Pre. The subtitle
        // texts are indexed by the first option, with index 0 left empty, and the array is rebuilt
        // on every call.
        string[] mainText = new string[]
                            {
                                string.Empty,
                                "光輝の戦女神-AutoSave-",
                                "天雷、密林に轟く-AutoSave-",
                                "予言の大地-AutoSave-",
                                "希望を導く唄-AutoSave-",
                                "楽園の守護者-AutoSave-",
                                "鍵ふたつ-AutoSave-",
                                "滅びを呼ぶ創世神話-AutoSave-",
                                "夜を極めし使い手-AutoSave-",
                                "根の道より至りて-AutoSave-",
                                "ステージ開始-AutoSave-",
                                "邪竜が牙を剥く-AutoSave-",
                                "終末を孕む繭-AutoSave-",
                                "-死者に呑まれた都市-AutoSave-",
                                "-聖地は血に染まる-AutoSave-"
                            };

        switch (m_type)
        {
            case EventType.Pre:
                // Flags[80] in 80..89 takes precedence. Then no = Flags[80] − 79 runs from 1 to 10
                // and picks the numbered Deus title; for example, 83 gives 4. Otherwise Flags[84]
                // must be 1..8 to pick a chapter title, and any other chapter returns 0 without
                // saving anything.
                int stageflg = GameDatas.Instance.userData.Flags[80];
                int chapter = GameDatas.Instance.userData.Flags[84];
                string mainName = "";

                if (80<=stageflg && stageflg<90)
                {
                    int no = stageflg - 79;
                    switch (no)
                    {
                        case 1:
                            mainName = "デウス１";
                            break;
                        case 2:
                            mainName = "デウス２";
                            break;
                        case 3:
                            mainName = "デウス３";
                            break;
                        case 4:
                            mainName = "デウス４";
                            break;
                        case 5:
                            mainName = "デウス５";
                            break;
                        case 6:
                            mainName = "デウス６";
                            break;
                        case 7:
                            mainName = "デウス７";
                            break;
                        case 8:
                            mainName = "デウス８";
                            break;
                        case 9:
                            mainName = "デウス９";
                            break;
                        case 10:
                            mainName = "デウス１０";
                            break;
                        default:
                            return 0;
                    }
                }
                else
                {
                    int no = chapter;
                    switch (no)
                    {
                        case 1:
                            mainName = "１章";
                            break;
                        case 2:
                            mainName = "２章";
                            break;
                        case 3:
                            mainName = "３章";
                            break;
                        case 4:
                            mainName = "４章";
                            break;
                        case 5:
                            mainName = "５章";
                            break;
                        case 6:
                            mainName = "６章";
                            break;
                        case 7:
                            mainName = "７章";
                            // Only chapter 7 adds a suffix, taken from gameData.route for route 1
                            // or 2. Other route values keep the plain chapter title.
                            if (_userData.gameData.route == 1)
                            {
                                mainName += "ロウ";
                            }
                            else if (_userData.gameData.route == 2)
                            {
                                mainName += "カオス";
                            }
                            break;
                        case 8:
                            mainName = "８章";
                            break;
                        default:
                            return 0;
                    }
                }


                GameDatas.Instance.rootManagerSave.SaveName = mainName;
                //章のメインタイトルのネーム
                int internalChapterNo = int.Parse(m_option [0]);
                Debug.Log(">>>>>internalChapterNo= "+ internalChapterNo);
                if (internalChapterNo != 99) {
                    GameDatas.Instance.rootManagerSave.SaveSubName = mainText[internalChapterNo];
                    GameDatas.Instance.saveUserDatasCall(100 + chapter, "autosaveImage_" + (100 + internalChapterNo).ToString() + ".jpg.bytes");
                } else {
                    // Option 99 always saves to slot 110 and names the subtitle after the current
                    // mission data. The "-AutoSave-" suffix is in place while saveUserDatasCall
                    // runs, and afterwards SaveSubName holds the bare mission name.
                    GameDatas.Instance.rootManagerSave.SaveSubName = _userData.gameData.missionData.name + "-AutoSave-";
                    GameDatas.Instance.saveUserDatasCall(110, "autosaveImage_110.jpg.bytes");
                    GameDatas.Instance.rootManagerSave.SaveSubName = _userData.gameData.missionData.name;
                }

                return 0;
            case EventType.Post:
                return 0;
        }
        return 0;

    }

    //----------------------------------------------------------
    //オートセーブをサムネイルリストにセットする。
    //①フラグの値から何章のオートセーブかを判明する。
    //②ステージと章から、セーブ場所を判明する。
    //----------------------------------------------------------
    public int setStageSaveSubName()
    {


        // Copies the current mission name into SaveSubName in Pre; returns 2 in every phase.
        switch (m_type)
        {
            case EventType.Pre:
                GameDatas.Instance.rootManagerSave.SaveSubName = _userData.gameData.missionData.name;
                return 2;
            case EventType.Post:
                return 2;
        }
        return 2;

    }

    //----------------------------------------------------------
    //ExtraScene開始時の初期化
    //----------------------------------------------------------
    public int ExtraSceneStartSet()
    {
          // Flags[150] is 1 from ExtraSceneStartSet until ExtraSceneFinishSet, and each of them
          // acts in Pre only. No reset helper here touches slot 150.
          switch (m_type)
          {
            case EventType.Pre:

                GameDatas.Instance.userData.Flags[150] = 1;
                return 2;

            case EventType.Post:
                return 2;
          }
          return 2;
    }
    //----------------------------------------------------------
    //ExtraScene終了時の初期化
    //----------------------------------------------------------
    public int ExtraSceneFinishSet()
    {
        switch (m_type)
        {
            case EventType.Pre:

                GameDatas.Instance.userData.Flags[150] = 0;
                return 2;

            case EventType.Post:
                return 2;
        }
        return 2;
    }

    //----------------------------------------------------------
  //聖樹の鍵のパワーアップイベント
  //----------------------------------------------------------
	public int holyKeyGetPower()
	{
		// Runs only in Pre. It sets magnitude 1.0 on every player unit, queues the power-up cut-in
		// message, then sets 1.0 by id on m1000, m1001 and m1002. The QueueInfo text joins the
		// message, a number, an image id and a sound path with commas, the same layout the other
		// QueueInfo calls in this class use.
		if(m_type==EventType.Pre)
		{
			SetUnitMagnitude(1.0f);

			string commentText = "聖樹の鍵により、ヴァーリが強化された！";
			InformationCutinControl.QueueInfo (commentText+", 1.5,bf1000,se/SE0046_armshoot_sword03", commentText,"cut3");
			SetUnitMagnitude("m1000",1.0f);
			SetUnitMagnitude("m1001",1.0f);
			SetUnitMagnitude("m1002",1.0f);
		}
		return 0;
	}

    /// <summary>
    /// Clears both turn flags, so a clear that CheckClear latched stops steering TrunEnd and
    /// GetBase.
    /// </summary>
    private void FlgClear()
    {
        flgPlayWin = false;
        flgClear = false;
    }

    /// <summary>
    /// Calls FlgClear in Pre and returns 2 in every phase.
    /// </summary>
    public int BattleNodeFlgClear()
    {
        switch (m_type)
        {
            case EventType.Pre:
                FlgClear();
                break;
            case EventType.Post:
                break;
        }
        return 2;
    }

	/// <summary>
	/// Pre setup for the map turn loop. missions is set to MINMISSIONS, and weekTime and turn each
	/// step back by one. Division missions and reinforcements, the field map's start bases and the
	/// attack map are reset, medals due for release are announced, and the kill count starts over.
	/// Returns 2 in every phase.
	/// </summary>
	public int TrunInit() {
		switch (m_type) {
		case EventType.Pre:
                _userData.gameData.missions = MINMISSIONS;
                _userData.gameData.weekTime.Dec();
                _userData.gameData.turn--;
                _userData.Divisions.ClearMissionAll();
                _userData.Divisions.InitReinforcementsAll();
                _userData.fieldMap.InitStartToBase();
                _userData.fieldMap.ClearAttackMap();
			SetMedalReleaseInfo ();
            GameDatas.Instance.userData.forceData.killing = 0;
            // resultNow is replaced with a new value from SetInitialize(5, 0), the helper
            // resetBackendStatusSLG also uses for scriptEvents.
            GameDatas.Instance.userData.forceData.resultNow = SetInitialize<int>(5, 0);

            GameDatas.Instance.userData.gameData.ResetWinSkip();
            break;
		case EventType.Post:
			break;
		}
		return 2;
	}

	public int EncountStart(int p,int e,int field) {
        switch (m_type)
        {
            // Adds one battle pairing in Pre: player division index p, enemy division index e and
            // the field id, with result[1] preset to 1. Unlike EncountBattle it does not clear the
            // list first, so repeated calls add up.
            case EventType.Pre:
                GameData.BattleSettingData bsd = new GameData.BattleSettingData();
			bsd.battling [0] = p;
			bsd.battling [1] = e;
			bsd.battleField = field;
			bsd.result [1] = 1;
			_userData.gameData.battleSettingData.Add (bsd);
                break;
            case EventType.Post:
                break;
        }
        return 2;
	}

	public int EncountBattle() {
		switch (m_type) {
		case EventType.Pre:
                flgPlayWin = false;
                // Rebuilds battleSettingData by pairing active player divisions with the field
                // map's enemy entries by position, up to the shorter list. With three player
                // entries and two enemy entries, only two pairings are made.
                List<int> bm = _userData.Divisions.GetPlayerToBaseActiveMach();
                List<int[]> em = _userData.fieldMap.GetEnamyToBaseActiveMach();
                int cnt = (bm.Count > em.Count) ? em.Count : bm.Count;
			_userData.gameData.battleSettingData.Clear ();
			for (int i = 0; i < cnt; i++) {
				GameData.BattleSettingData bsd = new GameData.BattleSettingData ();
				bsd.battling [0] = bm [i];
				// Each enemy entry holds the enemy's index at [0] and the battle field at [1]. The
				// index is matched against enemy.index, and the pairing stores that division's
				// listIndex, which BattleEnd later uses as a position in Divisions.enemy.
				bsd.battling [1] = _userData.Divisions.enemy.Find(a=>a.index==em [i][0]).listIndex;
				bsd.battleField = em [i][1];
				bsd.result [1] = 1;
				_userData.gameData.battleSettingData.Add (bsd);
			}
			break;
		case EventType.Post:
			break;
		}
		return 0;
	}

    /// <summary>
    /// Pre setup for an event battle. Player divisions with a leader get force 100. Flags[145] is
    /// reset to 0, so SetEventBattleRes reads "lose" until EventBattleWinProc runs. Difficulty
    /// below 1 fully restores all player units, and each enemy division's force is copied back from
    /// its enemyDivision data.
    /// </summary>
    public int EventBattleStartUp()
    {
        switch (m_type)
        {
            case EventType.Pre:
                _userData.Divisions.ClearStandby();
                // ノーマルモード以下はユニット回復
                SetDivisionForce(100);
                GameDatas.Instance.userData.Flags[145] = 0;

                if (_userData.gameData.difficulty < 1)
                {
                    _userData.Divisions.FullAllPlayer();
                }

                ResetDivisionForce();

                string ms = _userData.gameData.mission.Substring(0, 1);
                switch (ms)
                {
                    case "s":
                    case "q":
                        break;
                    default:
                        break;
                }

                // Flags[135] becomes 1 for mission ids yx01 to yx23 and 0 for any other mission.
                // The clear handlers zero it again.
                int difficulty = 0;
                switch (_userData.gameData.mission)
                {
                    case "yx01":
                        difficulty = 1;
                        break;
                    case "yx02":
                        difficulty = 1;
                        break;
                    case "yx03":
                        difficulty = 1;
                        break;
                    case "yx04":
                        difficulty = 1;
                        break;
                    case "yx05":
                        difficulty = 1;
                        break;
                    case "yx06":
                        difficulty = 1;
                        break;
                    case "yx07":
                        difficulty = 1;
                        break;
                    case "yx08":
                        difficulty = 1;
                        break;
                    case "yx09":
                        difficulty = 1;
                        break;
                    case "yx10":
                        difficulty = 1;
                        break;
                    case "yx11":
                        difficulty = 1;
                        break;
                    case "yx12":
                        difficulty = 1;
                        break;
                    case "yx13":
                        difficulty = 1;
                        break;
                    case "yx14":
                        difficulty = 1;
                        break;
                    case "yx15":
                        difficulty = 1;
                        break;
                    case "yx16":
                        difficulty = 1;
                        break;
                    case "yx17":
                        difficulty = 1;
                        break;
                    case "yx18":
                        difficulty = 1;
                        break;
					case "yx19":
						difficulty = 1;
						break;
					case "yx20":
						difficulty = 1;
						break;
					case "yx21":
						difficulty = 1;
						break;
					case "yx22":
						difficulty = 1;
						break;
					case "yx23":
						difficulty = 1;
						break;
                }
                GameDatas.Instance.userData.Flags[135] = difficulty;
                break;
            case EventType.Post:
                break;
        }
        return 2;
    }
    // ---------------------------------------------
    // 無血占領を開始する。
    // ---------------------------------------------
    public int GetBase()
    {
        // Handles taking a base without a battle, in Pre. The base held in
        // MapSelectorControl.mapBaseData gets dominion DomestyData.domestyID.enemy, and a cut-in
        // message built from its name and structure is queued. Returns 2 in every phase.
        switch (m_type)
        {
            case EventType.Pre:
                Debug.Log("無血占領");
                MapSelectorControl.mapBaseData.dominion= (int)DomestyData.domestyID.enemy;
                List<string> commentText = new List<string>{
												MapSelectorControl.mapBaseData.name+"を無血占領しました。",
												"1",
												"map_cityBaseObjectB"+MapSelectorControl.mapBaseData.structure,
												"se/SE0222_battlefield"
				};
				InformationCutinControl.QueueInfo(string.Join (",", commentText.ToArray ()), commentText [0], "cut2");
			// Once flgClear is set, short-circuit evaluation skips CheckClear and its extra
			// TurnEnd calls. On a clear, domestic data is refreshed and control goes to "end".
			if (flgClear || CheckClear ()) {
                _userData.forceData.domestic.UpdateDatas (_userData.fieldMap);
                SetGoNode ("end");
            }
		break;
        }
		return 2;
    }
	public int TrunStart() {
		switch (m_type) {
		case EventType.Pre:
                // In Pre, clears standby states and advances the missions week. If
                // CheckTurnOverFlow reports an overflow, it leaves at once through the same
                // SetToRootNode(209, "rootnode_k") jump that JumpToGameOver and TrunEnd use,
                // returning that call's result instead of 2. Otherwise domestic data is refreshed
                // and flgPlayWin is cleared.
                _userData.Divisions.ClearStandby();
                _userData.gameData.IncMissionsWeek();
               
            if (_userData.gameData.CheckTurnOverFlow)
            {
                return RootManager.SetToRootNode(209, "rootnode_k");
            }
            
			_userData.forceData.domestic.UpdateDatas (_userData.fieldMap);
                flgPlayWin = false;
			break;
		case EventType.Post:
			break;
		}
		return 2;
	}

	public int JumpToGameOver() {
		// In Pre, returns the result of the same root jump that TrunStart and TrunEnd use on a
		// turn overflow. Any other phase returns 2 without jumping.
		switch (m_type) {
		case EventType.Pre:
            return RootManager.SetToRootNode(209, "rootnode_k");
		}
		return 2;
	}

	public int TrunEnd() {
		switch (m_type) {
		case EventType.Pre:
                // The Pre-phase end of a map turn runs in this order: overflow check, TurnEnd on
                // force, unit and division data, relocation counter and progress updates, enemy
                // placement, enemy movement and the clear test. The domestic refresh and attack
                // map clear come last. Each early exit skips every step after it.
                int turnOverFlow = 10;
            if (_userData.gameData.CheckTurnOverFlow)
            {
                return RootManager.SetToRootNode(209, "rootnode_k");
            }
            _userData.forceData.TurnEnd();
            _userData.UnitData.TurnEnd();
            _userData.Divisions.TurnEnd();
            _userData.Divisions.SubRelocationCounter();

            _userData.Divisions.AddProgress();
                // A return of 0 from SetEnamyToBaseDivision triggers the same root jump as a turn
                // overflow.
                if (_userData.fieldMap.SetEnamyToBaseDivision (_userData.Divisions.enemy) == 0)
                {
                    return RootManager.SetToRootNode(209, "rootnode_k");
                }
                // Once a clear is latched, enemies no longer move and crops are not updated.
                if (!flgClear)
                {
                    foreach (DivisionData d in _userData.Divisions.enemy)
                    {
                        _userData.fieldMap.SetEnamyToBase(d, d.CheckMove());
                    }
                    _userData.fieldMap.UpdateCrops(_userData.Divisions.enemy);
                }
                // On a clear, control goes to "end" before the domestic refresh and
                // ClearAttackMap. When CheckClear succeeds here it runs its own TurnEnd calls, so
                // force, unit and division TurnEnd run twice in that turn.
                if (flgClear || CheckClear())
                {
                    SetGoNode("end");
                    return 2;
                }
		        _userData.forceData.domestic.UpdateDatas (_userData.fieldMap);
                _userData.fieldMap.ClearAttackMap();
                break;
		case EventType.Post:
			break;
		}
		return 2;
	}
	public bool CheckClear() {
        // Asks a new MissionConditions whether the current mission is cleared, and only a result
        // of 1 counts. On a clear it runs TurnEnd on force, unit and division data, logs the map
        // base override counts, latches flgPlayWin and flgClear, routes to "end" and returns true.
        // Otherwise it changes nothing and returns false. GetBase, TrunEnd and BattleEnd call it.
        bool ret = false;

		MissionConditions conditionMission = new MissionConditions();

		if( conditionMission.GetClear(_userData.gameData.mission) == 1 ){
			// 動かないと勝てない場合は味方ターンを戻す
			_userData.forceData.TurnEnd();
			_userData.UnitData.TurnEnd();
			_userData.Divisions.TurnEnd();

			// データ強制更新作業
			int[] c = _userData.fieldMap.GetMapBaseOverrideCount();
			
			for (int i = 0; i < c.Length; i++)
			{
				Debug.Log("ret[" + i + "]=" + c[i]);				
			}
            flgPlayWin = true;
                SetGoNode("end");
                ret = true;
                flgClear = true;
		}
		return ret;
	}
	public int BattleEnd() {
		// Post-phase cleanup after the battles in battleSettingData. It unlatches flgClear, resets
		// battle HP and status for each paired division, and puts enemies that still have
		// survivors back on standby 0. It then updates crops, applies each battle result to base
		// ownership and refreshes domestic data. A fresh CheckClear decides the return: 2 on a
		// clear, already routed to "end", and 0 otherwise.
		switch (m_type) {
		case EventType.Pre:
			break;
		case EventType.Post:
                flgClear = false;

			foreach (GameData.BattleSettingData bp in _userData.gameData.battleSettingData) {
				// battling[0] and battling[1] must be valid positions in Divisions.player and
				// Divisions.enemy, as EncountStart or EncountBattle filled them. The null checks
				// only skip null entries.
				DivisionData pd = _userData.Divisions.player [bp.battling [0]];
				if (pd != null) {
					pd.ClearBattleHPAll ();
					pd.SetStatusAll ();
				}
				DivisionData ed = _userData.Divisions.enemy [bp.battling [1]];
				if (ed != null) {
					ed.ClearBattleHPAll ();
					ed.SetStatusAll ();
					if (!ed.CheckAllDeath ()) {
						ed.SetStandby (0);
					}
				}
            }
                _userData.fieldMap.UpdateCrops(_userData.Divisions.enemy);
                foreach (GameData.BattleSettingData bp in _userData.gameData.battleSettingData) {
                _userData.fieldMap.SetPlayerToEnamyBase(bp);
                Debug.Log("拠点占拠処理バトル終了用：" + bp.result[0] + " / " + bp.result[1]);
                }

                _userData.forceData.domestic.UpdateDatas (_userData.fieldMap);

                if (CheckClear()) return 2;
			break;
		}
		return 0;
	}

	public int WinCheck() {
		// In Pre, unlatches both turn flags, advances the missions week and clears division forces
		// through SLGEndProc. Returns 0 in every phase.
		switch (m_type) {
		case EventType.Pre:
                Debug.Log("WinCheck Start");
                FlgClear();
				_userData.gameData.IncMissionsWeek ();
                SLGEndProc();//バックアップ用データをクリアし、強制移動データもクリアする。
				break;
		case EventType.Post:
			break;
		}
		return 0;
	}

	public int WinCheckSLGSkip() {
		// Skip variant of WinCheck. It keeps flgClear and flgPlayWin as they are, adds turn
		// missions through AddTurnMissions, and returns 2 from Pre and 0 otherwise.
		switch (m_type) {
		case EventType.Pre:
                Debug.Log("WinCheckSLGSkip Start");
				_userData.gameData.IncMissionsWeek ();
                SLGEndProc();
                Debug.Log("スキップ勝利");

                			_userData.gameData.AddTurnMissions();
				return 2;
		case EventType.Post:
			break;
		}
		return 0;
	}

	public int EventBattleTrunInit() {
		// Event battle counterpart of TrunInit, with the same division, medal, kill count,
		// resultNow and win skip resets. It uses InitStartToBaseEvent and leaves missions,
		// weekTime, turn and the attack map alone.
		switch (m_type) {
		case EventType.Pre:
                _userData.Divisions.ClearMissionAll();
                _userData.Divisions.InitReinforcementsAll();
                _userData.fieldMap.InitStartToBaseEvent();
                SetMedalReleaseInfo ();
                GameDatas.Instance.userData.forceData.killing = 0;
                GameDatas.Instance.userData.forceData.resultNow = SetInitialize<int>(5, 0);
                GameDatas.Instance.userData.gameData.ResetWinSkip();
                break;
		case EventType.Post:
			break;
		}
		return 2;
	}

	public int EventBattleTrunEnd() {
        // Post-phase end of an event battle turn. A clear found by EventBattleCheckClear has
        // already routed to "next". Without a clear, the player loses, going to "lose", only when
        // CheckAllDeathPlayer holds and CheckActivePlayer equals the player division count. In
        // every other case battle HP, enemy placement, crops, base ownership and domestic data are
        // updated. A cleared battle then returns 2 and keeps "next", while an ongoing one goes to
        // "loop" and returns 0.
        bool efg = false;
		switch (m_type) {
		case EventType.Pre:
			break;
		case EventType.Post:
                if (EventBattleCheckClear())
                {
                    efg = true;
                }

                if (!efg && _userData.Divisions.CheckAllDeathPlayer() && _userData.Divisions.CheckActivePlayer() == _userData.Divisions.player.Count)
                { 
                    SetGoNode("lose");
                }
                else {
			foreach (GameData.BattleSettingData bp in _userData.gameData.battleSettingData) {
				DivisionData pd = _userData.Divisions.player [bp.battling [0]];
				if (pd != null) {
					pd.ClearBattleHPAll ();
					pd.SetStatusAll ();
				}
				DivisionData ed = _userData.Divisions.enemy [bp.battling [1]];
				if (ed != null) {
					ed.ClearBattleHPAll ();
					ed.SetStatusAll ();
					// Unlike BattleEnd, every paired enemy division is placed back on the map
					// through SetEnamyToBase with no CheckAllDeath test, and crops are updated
					// with the extra argument 1.
					_userData.fieldMap.SetEnamyToBase (ed);
				}
			}
                _userData.fieldMap.UpdateCrops(_userData.Divisions.enemy,1);

                foreach (GameData.BattleSettingData bp in _userData.gameData.battleSettingData) {
                _userData.fieldMap.SetPlayerToEnamyBase(bp);
                Debug.Log("拠点占拠処理バトル終了用：" + bp.result[0] + " / " + bp.result[1]);
                }
                _userData.forceData.domestic.UpdateDatas (_userData.fieldMap);
                if (efg) return 2;
                SetGoNode("loop");
			}
			break;
		}

		return 0;
	}

        private bool EventBattleCheckClear()
        {
            // Routes to "next" and returns true when the field map reports that all event battle
            // enemies are dead; otherwise it changes nothing.
            bool ret = false;
            if (_userData.fieldMap.CheckEnemyDeathEventBattle())
            {
                SetGoNode("next");
                ret = true;
            }
            return ret;
    }


    public int EventBattleWinProc() {
        // Pre-phase win step. It clears division forces, runs unit TurnEnd and EventBattleHP1, and
        // sets Flags[145] to 1, the only value SetEventBattleRes sends to "win".
        switch (m_type) {
		case EventType.Pre:
                Debug.Log("WinProc Start");
                SLGEndProc();
                _userData.UnitData.TurnEnd();
                _userData.UnitData.EventBattleHP1();
                _userData.Flags [145] = 1;
			break;
		case EventType.Post:
			break;
		}
        return 0;
	}


	public int EventBattleLoseTrunEnd() {
        // Pre-phase loss step. It runs unit TurnEnd and sets Flags[145] to 2, which
        // SetEventBattleRes treats as "lose", like any value other than 1.
        switch (m_type) {
		case EventType.Pre:
			_userData.UnitData.TurnEnd ();
                    _userData.Flags [145] = 2;
                    break;
		case EventType.Post:
			break;
		}
		return 0;
	}

	public void SLGEndProc()
	{
        // Clears force on every division; the overload below clears only the division it is given.
        _userData.Divisions.ClearForceAll ();
	}
	public void SLGEndProc( DivisionData dd)
	{
		dd.ClearForce ();
	}

	public void SwitchUnit(string suidx,string duidx) {
        // Swaps the player unit with id suidx for the unit with id duidx and queues a cut-in
        // message. Nothing happens when either id is missing from UnitData.player. With Flags[151]
        // at 2, the target unit only gets barrack 2, and no swap or message follows.
        DataSet.UnitData sud = _userData.UnitData.player.Find(a => a.id == suidx);
        DataSet.UnitData dud = _userData.UnitData.player.Find(b => b.id == duidx);

        if(sud != null &&dud != null)
        {
            if (_userData.Flags[151] == 2)
            {  //エクストラでは交換したものを除隊
                _userData.UnitData.player.Find(a => a.id == duidx).barrack = 2;
                return;
            }

            //交換スイッチの処理
            if (_userData.UnitData.player[sud.index].division > HDDataSetDef.NONDIVISION)
            {
                // Taken when the source unit sits in a division, and hands the swap to the index
                // overload. With division equal to NONDIVISION, the target takes over through
                // SetSwitch instead; with division below NONDIVISION neither runs, but the message
                // is still queued. Both tests read player[sud.index], so sud.index must be sud's
                // position in UnitData.player.
                SwitchUnit(sud.index, dud.index);
            }
            else if (_userData.UnitData.player[sud.index].division == HDDataSetDef.NONDIVISION)
            {
                dud.SetSwitch(sud);
            }
            string ms = setSwitchQue(sud, dud);

            InformationCutinControl.QueueInfo(ms + ", 1.5," + dud.image1[0] + ",se/SE0805_comedy.09", ms, "cut3");
        }
    }

    public string setSwitchQue( DataSet.UnitData beforeUd,DataSet.UnitData afterUd) {
        // Picks the switch message by target id: m1001 and m1002, two groups of five ids, and
        // m1035 each have their own text, and any other id gets a default text. Only the m1035
        // text names the unit that arrives; the others name the unit being replaced.
        string retQue = string.Empty;

        switch (afterUd.id)
        {
            case "m1001":
            case "m1002":
                retQue = beforeUd.unique + "は新世代の王として覚醒した！";
                break;

            case "m1012":
            case "m1015":
            case "m1018":
            case "m1021":
            case "m1024":
                retQue = beforeUd.unique + "は悪の女神となった！";
                break;
            case "m1013":
            case "m1016":
            case "m1019":
            case "m1022":
            case "m1025":
                retQue = beforeUd.unique + "は凶徒の女神となった！";
                break;

			
			case "m1035":
				retQue = afterUd.unique  + "が仲間になった！";
				break;

            default:
                retQue = beforeUd.unique + "は真の力に目覚めた！";
                break;
            }
            return retQue;
    }


	public void SwitchUnit(int suidx,int duidx) {
		// Index-based swap. It runs only when both indexes fall inside UnitData.player and the
		// source unit's division is a valid position in Divisions.player; that division's
		// SwitchUnit then does the work. For example, with five player units suidx 5 is rejected.
		// If any test fails, nothing happens.
		if (suidx > NONINDEX && suidx < _userData.UnitData.player.Count 
			&& duidx > NONINDEX && duidx < _userData.UnitData.player.Count
			&& _userData.UnitData.player [suidx].division > NONDIVISION
			&& _userData.UnitData.player [suidx].division < _userData.Divisions.player.Count) {
			_userData.Divisions.player[_userData.UnitData.player [suidx].division].SwitchUnit ( suidx, duidx);
		}
	}

	public void Transfers() {
		// Runs UnitData.Transfers and then clears all division forces; SetClearGame and
		// SetGameOver call it as their last step.
		_userData.UnitData.Transfers ();
		_userData.Divisions.ClearForceAll ();
        }

        /// 離脱処理
        public void RemovePlayerUnit(string id, bool queflg)
        {
            // Takes the unit with the given id out of the party, but only when it is currently in
            // barrack or camp; missing ids and other barrack values are ignored. The unit is
            // removed through Divisions.RemovePlayerUnit, its barrack value goes up by 2, standby
            // resets to 0 and all equipment is removed. With queflg set, a departure cut-in
            // message is queued.
            DataSet.UnitData ud = _userData.UnitData.player.Find(a => a.id == id);

            if (ud != null)
            {
                if (ud.barrack == (int)HDDataSetDef.barrackIndex.barrack || ud.barrack == (int)HDDataSetDef.barrackIndex.camp)
                {
                    _userData.Divisions.RemovePlayerUnit(ud);
                    ud.barrack += 2;
                    ud.standby = 0;
                    ud.RemoveEquipAll();

                    if(queflg)
                    {
                        string commentText = ud.unique + "が戦線を離脱した。";
                        InformationCutinControl.QueueInfo(commentText + ", 1.5," + ud.image1[0] + ",se/SE0011_humandown", commentText, "cut3");
                    }
                }
            }
        }

        public int RemovePlayerUnitPre()
        {
			// Pre-phase removal of every non-empty id in the options, with messages. While
			// Flags[151] is 1 or more, it removes nobody.
			switch (m_type) {
			case EventType.Pre:
				if (1 <= _userData.Flags [151]) {
					return 0;
				}
                    foreach (string id in m_option)
                    {
                        if (!string.IsNullOrEmpty(id))
                            RemovePlayerUnit(id, true);
                    }

                    break;
			case EventType.Post:
				break;
			}
            return 0;
        }

        public int RemovePlayerUnitPost()
        {
            // Post-phase counterpart of RemovePlayerUnitPre, with the same Flags[151] guard.
            if (m_type == EventType.Post)
            {
				if (1 <= _userData.Flags [151]) {
					return 0;
				}
                foreach (string id in m_option)
                {
                    if (!string.IsNullOrEmpty(id))
                        RemovePlayerUnit(id, true);
                }
            }
            return 0;
        }

        public void AddPlayerUnit(string id, bool isNewMember)
        {
            // Puts the unit with the given id into barrack with standby 0. It returns early and
            // changes nothing when the id is missing or the unit is already in barrack or camp. It
            // also returns early while Flags[151] is 1 or more, for a new member that
            // isMemberAfterType reports as already present under another id.
            DataSet.UnitData ud = _userData.UnitData.player.Find(a => a.id == id);

            if (ud != null)
            {
                if (ud.barrack == (int)HDDataSetDef.barrackIndex.barrack || ud.barrack == (int)HDDataSetDef.barrackIndex.camp)
                {
                    return;
                }
				if (1 <= _userData.Flags [151] && isNewMember && isMemberAfterType (id)) {
					return;
				}
                ud.barrack = (int)HDDataSetDef.barrackIndex.barrack;
                ud.standby = 0;

                // Only new members of category 0 get a join message and the level catch-up. Among
                // m1007, m1053, m1054 and m1055, only m1007 queues a message, so adding the four
                // together, as conditionallyChangeUnit does, shows a single message.
                if (isNewMember && ud.category == 0)
                {
                    string commentText = string.Empty;

                    string[] vir = new string[] { "m1007", "m1053", "m1054", "m1055" };
					if (Array.IndexOf (vir, id) != -1) {
						if (id == "m1007") {
							commentText = "覇王ロキと始祖女神が仲間になった！";
							InformationCutinControl.QueueInfo (commentText + ", 1.5," + ud.image1 [0] + ",se/SE0805_comedy.09", commentText, "cut3");
						}
					} else {
                        commentText = ud.unique + "が仲間になった！";
                        InformationCutinControl.QueueInfo (commentText + ", 1.5," + ud.image1 [0] + ",se/SE0805_comedy.09", commentText, "cut3");
					}

                    DataSet.UnitData pud;
                    string[] partnerID = new string[] { "m1000", "m1001", "m1002" };
                    // The catch-up checks m1000, m1001 and m1002 in that order and stops at the
                    // first one in barrack or camp, whether or not it raises the new unit. A new
                    // unit below that reference level L gets exp 10 × (L − 1)² and full HP; for L
                    // = 5 that is exp 160. A unit at or above L is left unchanged.
                    foreach (string nowHero in partnerID)
                    {
                        pud = _userData.UnitData.player.Find(a => a.id == nowHero);
                        if (pud.barrack == (int)HDDataSetDef.barrackIndex.barrack ||
                            pud.barrack == (int)HDDataSetDef.barrackIndex.camp)
                        {
                            if (ud.level < pud.level)
                            {
                                //１つ上のレベルにレベルを設定する。
                                ud.exp = 10 * (pud.level - 1) * (pud.level - 1);
                                ud.hp.now = ud.hp.max;
                            }
                            break;
                        }
                    }
                }
            }
        }
		/// <summary>
		/// idのユニットが書き換え前ユニットタイプかどうか
		/// </summary>
		public bool isMemberAfterType(string id){
			// True when any id that getUnitPattern lists for this id belongs to a player unit in
			// barrack or camp. Ids with no pattern, and listed units absent from the player list,
			// give false. For example, "m1011" gives true while "m1013" is in camp.
			bool ret = false;


			List<string> units = getUnitPattern (id);
			foreach (string auId in units) {
				if (_userData.UnitData.player.Find (a => a.id == auId) == null)
					continue;
				int barrack = _userData.UnitData.player.Find (a => a.id == auId).barrack;
				if(barrack == (int)HDDataSetDef.barrackIndex.barrack || barrack == (int)HDDataSetDef.barrackIndex.camp) {
					ret = true;break;
				}
			}

			return ret;
		}

        public List<string> getUnitPattern(string id)
        {

            // Lists the ids that isMemberAfterType checks for a given id. Most follow the given id
            // numerically, and the list for m1036 also includes m1035. An unlisted id gives an
            // empty list.
            List<string> retList = new List<string>();

            switch (id)
            {
                case "m1000":
                    retList.Add("m1001");
                    retList.Add("m1002");
                    break;
                case "m1003":
                    retList.Add("m1004");
                    break;
                case "m1005":
                    retList.Add("m1006");
                    break;
                case "m1009":
                    retList.Add("m1010");
                    break;
                case "m1011":
                    retList.Add("m1012");
                    retList.Add("m1013");
                    break;
                case "m1014":
                    retList.Add("m1015");
                    retList.Add("m1016");
                    break;
                case "m1017":
                    retList.Add("m1018");
                    retList.Add("m1019");
                    break;
                case "m1020":
                    retList.Add("m1021");
                    retList.Add("m1022");
                    break;
                case "m1023":
                    retList.Add("m1024");
                    retList.Add("m1025");
                    retList.Add("m1026");
                    retList.Add("m1027");
                    break;
                case "m1030":
                    retList.Add("m1031");
                    break;
                case "m1036":
                    retList.Add("m1035");
                    retList.Add("m1037");
                    retList.Add("m1038");
                    break;
                default:
                    break;
            }

            return retList;
        }

        public int AddPlayerUnitPre()
        {
			// Pre-phase add of every non-empty id in the options as a new member.
			switch (m_type) {
			case EventType.Pre:
                    foreach (string id in m_option)
                    {
                        if (!string.IsNullOrEmpty(id))
                            AddPlayerUnit(id, true);
                    }

                    break;
			case EventType.Post:
				break;
			}
            return 0;
        }

        public int AddPlayerUnitPost()
        {
            // Post-phase counterpart of AddPlayerUnitPre.
            if (m_type == EventType.Post)
            {
                foreach (string id in m_option)
                {
                    if (!string.IsNullOrEmpty(id))
                        AddPlayerUnit(id, true);
                }
            }
            return 0;
        }


        public int advanceUnitType()
        {
            // Acts only in Post. For each option id found among the player units, the next id
            // comes from adding 1 to the digits after the first character, written as four digits,
            // so "m1011" becomes "m1012". The unit is swapped for that id through SwitchUnit when
            // it is in barrack or camp. Ids must be one character followed by digits or int.Parse
            // throws; missing units and other barrack values are skipped.
            if (m_type == EventType.Post)
            {
                string nextID = null;

                foreach (string id in m_option)
                {
                    if (string.IsNullOrEmpty(id))
                        continue;

                    DataSet.UnitData ud = _userData.UnitData.player.Find(a => a.id == id);

                    if (ud == null)
                        continue;

                    nextID = "m" + (int.Parse(id.Substring(1)) + 1).ToString("D4");

                    if (ud.barrack != (int)HDDataSetDef.barrackIndex.barrack && ud.barrack != (int)HDDataSetDef.barrackIndex.camp)
                    {
                        continue;
                    }

                    SwitchUnit(id, nextID);
                }
            }

            return 0;
        }

        public int conditionallyChangeUnit() {
			// Unit changes keyed by the first option: "s801" acts in Pre, while "t302", "s604",
			// "s704", "s751" and "s753" act in Post. Any other key does nothing.
			switch (m_type) {
			case EventType.Pre:
                    DataSet.UnitData ud = new DataSet.UnitData();

                    switch (m_option[0])
                    {
                        case "s801":
                            AddPlayerUnit("m1007", true);
                            AddPlayerUnit("m1053", true);
                            AddPlayerUnit("m1054", true);
                            AddPlayerUnit("m1055", true);
                            AddPlayerUnit("m1046", true);


                            // For "s801", the preferred unit is m1026 when Flags[65] is 0 and
                            // m1027 otherwise. The loop stops at the first of m1023 to m1027 with
                            // barrack 0 or 1; if none has one, ud stays at m1027. A swap happens
                            // only when the unit found differs from the preferred one. For
                            // example, m1024 found with Flags[65] at 1 becomes m1027.
                            string[] vss = new string[] { "m1023", "m1024", "m1025", "m1026", "m1027" };
                            string ss = "";
                            if (GameDatas.Instance.userData.Flags[65] == 0)
                            {
                                ss = "m1026";
                            }
                            else
                            {
                                ss = "m1027";
                            }
                            foreach (string vmss in vss)
                            {
                                ud = _userData.UnitData.player.Find(a => a.id == vmss);
                                if (ud.barrack == 0 || ud.barrack == 1)
                                {
                                    break;
                                }

                            }
                            //本命はすでに入っていた場合
                            if (ud.id == ss)
                            {
                                break;

                            }

                            SwitchUnit(ud.id, ss);

                            break;
                        default:
                        break;
                }
                break;
            case EventType.Post:
                switch (m_option[0]) {
                    case "t302":
                            if (GameDatas.Instance.userData.Flags[61] == 1)
                            {
                                // The first option is overwritten with "m1011" so that
                                // advanceUnitType, which reads m_option and acts here because the
                                // phase is Post, advances that unit. It processes any further
                                // option entries as well.
                                m_option[0] = "m1011";
                                advanceUnitType();
                            }
                            break;
                        case "s604":
                        // For "s604" on route 1, when m1001 is not already at barrack 0 or 1, the
                        // first of m1000 and m1002 that is becomes m1001. "s751" below does the
                        // same for m1002, using m1000 and m1001 as sources and without the route
                        // test.
                        if (_userData.gameData.route != 1)
                                break;
					ud = _userData.UnitData.player.Find(a => a.id == "m1001" );
                    if (ud.barrack == 0 || ud.barrack == 1)
                    {
                        break;
                    }

						string[] vs604 = new string[] { "m1000", "m1002" };
                    foreach (string vmss in vs604)
                    {
                        ud = _userData.UnitData.player.Find(a => a.id == vmss);
                        if (ud.barrack == 0 || ud.barrack == 1)
                        {
							SwitchUnit(vmss, "m1001");
                            break;
                        }

                    }
					break;

                    case "s704":
					// For "s704", the first of m1005 and m1006 with barrack 0 or 1 is removed.
					// Then m1009 and m1036 may return, depending on Flags[51] and Flags[49].
					string[] vs704 = new string[] { "m1005", "m1006" };
					foreach (string vmss704 in vs704)
                        {
							ud = _userData.UnitData.player.Find(a => a.id == vmss704);
                            if (ud.barrack == 0 || ud.barrack == 1)
                            {
								RemovePlayerUnit(vmss704, true);
                                break;
                            }

                        }
                        reentryUnit(51, "m1009");
                        reentryUnit(49, "m1036");
					break;

                case "s751":
					ud = _userData.UnitData.player.Find(a =>
						a.id == "m1002");
					if (ud.barrack == 0 || ud.barrack == 1)
					{
						break;
					}

					string[] vs751 = new string[] { "m1000", "m1001" };
					foreach (string vmss751 in vs751)
					{
						ud = _userData.UnitData.player.Find(a => a.id == vmss751);
						if (ud.barrack == 0 || ud.barrack == 1)
						{
							SwitchUnit(vmss751, "m1002");
							break;
						}
					}
					break;
                    case "s753":
                            //クエスト4で変身したアザゼル・セレスがいる場合交換。なければ、とりあえず入れておく。
                        string[] vs753 = new string[]{"m1036",
													  "m1037",
													  "m1038"};
                        // For "s753", the first of m1036, m1037 and m1038 with barrack 0 or 1 is
                        // swapped for m1035. When none qualifies, m1035 is added as a new member
                        // instead.
                        bool fg = false;
                        foreach (string vmss753 in vs753)
                        {
                            ud = _userData.UnitData.player.Find(a => a.id == vmss753);
                            if (ud.barrack == 0 || ud.barrack == 1)
                            {
                                SwitchUnit(vmss753, "m1035");
                                fg = true;
                                break;
                            }

                        }
                        if (!fg)
                        {
                            AddPlayerUnit("m1035", true);
                        }
					break;
                default:
                    break;
                }
            break;
			}
            return 0;
        }

        public int reentryUnitPost()
        {
            // Reads a flag index and a unit id from the first two options. The phase test is
            // inside reentryUnit, so this acts only in Post.
            reentryUnit(int.Parse(m_option[0]), m_option[1]);
            return 0;
        }

        public void reentryUnit(int advflg,string id)
        {
			// In Post, brings back the unit with the given id when Flags[advflg] is nonzero,
			// calling AddPlayerUnit without the new-member steps. It queues a return message
			// whether or not AddPlayerUnit changed the unit. While Flags[151] is 1 or more, the
			// unit instead gets barrack 2 regardless of the flag. A missing id does nothing.
			if (m_type == EventType.Post)
			{
                    DataSet.UnitData ud = _userData.UnitData.player.Find(a => a.id == id);
                    if (ud == null)
                        return;
					if (1 <= _userData.Flags [151]) {
						ud.barrack = 2;
						return;
					}
                    if (_userData.Flags[advflg] != 0)
                    {
                        AddPlayerUnit(id, false);
                        string commentText = ud.unique + "が戦線復帰した！";
                        InformationCutinControl.QueueInfo(commentText + ", 1.5," + ud.image1[0] + ",se/SE0805_comedy.09", commentText, "cut3");

                    }
                }
        }

        //追加処理
        public void SetMedalReleaseInfo()
        {
            // Goes through each medal whose state is -1. For the mission clear medals it asks
            // SetMedalReleaseText whether law, chaos and ruin meet the medal's thresholds, and
            // queues any message that comes back. The list from BinaryLoad is indexed by the same
            // position as forceData.medals, so the two must stay aligned. Medals in any other
            // state, and the listed rank-up medals, are skipped.
            List<MedalDataSet> even = BinaryLoad.ReadDataSet<MedalDataSet>();
            List<string> commentText = new List<string>();
			for (int i = 0 ; i < GameDatas.Instance.userData.forceData.medals.Count; i++) { 
                commentText.Clear(); 
                if (GameDatas.Instance.userData.forceData.medals[i] != -1)
                    continue;
                switch (i)
				{
                    //この数値のメダルはランクアップ時に有効化される。
                    case (int)MEDALENUM.faith_tenchi:
                    case (int)MEDALENUM.faith_gakuen:
                    case (int)MEDALENUM.mosquitonet:
                    case (int)MEDALENUM.ExVideo:
                    case (int)MEDALENUM.Gallery:
                    case (int)MEDALENUM.tenchiost:
                    case (int)MEDALENUM.gakuenost:
                    case (int)MEDALENUM.ryourioml:
                    case (int)MEDALENUM.tanjunapi:
                    case (int)MEDALENUM.ryourijk:
                    case (int)MEDALENUM.stillkids:
                    case (int)MEDALENUM.nkmjk:
                    case (int)MEDALENUM.nontenchiurawaza://ロウ天章
                        break;
					// The threshold arguments are law, chaos, ruin and law + chaos. For
					// missionCliaer6 (999, 7, 999, 10), chaos 7 releases it, and so does law 6
					// with chaos 4 (sum 10). Law 4 with chaos 5 does not (sum 9).
					case (int)MEDALENUM.missionCliaer1:
						commentText = SetMedalReleaseText (even [i], i, 999,1,999,2);
						break;
					case (int)MEDALENUM.missionCliaer2:
						commentText = SetMedalReleaseText (even [i], i, 999,1,999,2);
						break;
					case (int)MEDALENUM.missionCliaer3:
						commentText = SetMedalReleaseText (even [i], i, 1,999,999,2);
						break;
					case (int)MEDALENUM.missionCliaer4:
						commentText = SetMedalReleaseText (even [i], i, 1,999,999,2);
						break;
					case (int)MEDALENUM.missionCliaer5:
						commentText = SetMedalReleaseText (even [i], i, 999,999,999,4);
						break;
					case (int)MEDALENUM.missionCliaer6:
						commentText = SetMedalReleaseText (even [i], i, 999,7,999,10);
						break;
					case (int)MEDALENUM.missionCliaer7:
						commentText = SetMedalReleaseText (even [i], i,  7,999,999,10);
						break;
					case (int)MEDALENUM.missionCliaer8:
						commentText = SetMedalReleaseText (even [i], i,  999,9,999,14);
						break;
					case (int)MEDALENUM.missionCliaer9:
						commentText = SetMedalReleaseText (even [i], i, 999,999,999,15);
						break;
					case (int)MEDALENUM.missionCliaer10:
						commentText = SetMedalReleaseText (even [i], i,  9,999,999,14);
						break;
					case (int)MEDALENUM.missionCliaer11:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,18);
						break;
					case (int)MEDALENUM.missionCliaer12:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,21);
						break;
					case (int)MEDALENUM.missionCliaer13:
						commentText = SetMedalReleaseText (even [i], i,  999,18,999,27);
						break;
					case (int)MEDALENUM.missionCliaer14:
						commentText = SetMedalReleaseText (even [i], i,  18,999,999,27);
						break;
					case (int)MEDALENUM.missionCliaer15:
						commentText = SetMedalReleaseText (even [i], i,  22,999,999,33);
						break;
					case (int)MEDALENUM.missionCliaer16:
						commentText = SetMedalReleaseText (even [i], i,  999,22,999,33);
						break;
					case (int)MEDALENUM.missionCliaer17:
						commentText = SetMedalReleaseText (even [i], i,  999,30,999,45);
						break;
					case (int)MEDALENUM.missionCliaer18:
						commentText = SetMedalReleaseText (even [i], i,  30,999,999,45);
						break;
					case (int)MEDALENUM.missionCliaer19:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,40);
						break;
					case (int)MEDALENUM.missionCliaer20:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,50);
						break;
					case (int)MEDALENUM.missionCliaer21:
						commentText = SetMedalReleaseText (even [i], i,  999,45,999,64);
						break;
					case (int)MEDALENUM.missionCliaer22:
						commentText = SetMedalReleaseText (even [i], i,  45,999,999,64);
						break;
					case (int)MEDALENUM.missionCliaer23:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,68);
						break;
					case (int)MEDALENUM.missionCliaer24:
						commentText = SetMedalReleaseText (even [i], i,  75,999,999,90);
						break;
					case (int)MEDALENUM.missionCliaer25:
						commentText = SetMedalReleaseText (even [i], i,  999,75,999,90);
						break;
					case (int)MEDALENUM.missionCliaer26:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,95);
						break;
					case (int)MEDALENUM.missionCliaer27:
						commentText = SetMedalReleaseText (even [i], i,  999,999,999,100);
						break;
					case (int)MEDALENUM.missionCliaer28:
						commentText = SetMedalReleaseText (even [i], i,  999,999,5,100);
						break;
					}
                if(commentText.Count>0)
				    InformationCutinControl.QueueInfo(string.Join(",", commentText.ToArray()), commentText[0], "cut3");
            }

        }


        //追加処理
        private List<string> SetMedalReleaseText(MedalDataSet medaldata, int no, params int[] elm)
        {
            // Releases medal no by setting its state to 0 when law reaches elm[0], chaos reaches
            // elm[1] or their sum reaches elm[3], and ruin reaches elm[2]. An elm[2] of 999 waives
            // the ruin test. At difficulty 4 or higher, while Flags[80] is at most 1 or at least
            // 80, the message is left out and an empty list returns, but the medal is still
            // released.
            List<string> commentText = new List<string>();
            int LAW = GameDatas.Instance.userData.gameData.law;
            int CHAOS = GameDatas.Instance.userData.gameData.chaos;
            int RUIN = GameDatas.Instance.userData.gameData.ruin;

			if (LAW >= elm [0] || CHAOS >= elm [1] || LAW + CHAOS>= elm [3]) {
				if (elm [2] == 999 || RUIN >= elm [2]) { 

                    if (GameDatas.Instance.userData.gameData.difficulty >= 4 && (GameDatas.Instance.userData.Flags[80]<=1 || GameDatas.Instance.userData.Flags[80] >= 80))
                    {

					}else{

                    commentText.Add(medaldata.name + "のメダリオンが解放された！");
                    commentText.Add("1");
                    commentText.Add("bf1003");
                    commentText.Add("se/SE0589_metalic.03");

                    }

                    GameDatas.Instance.userData.forceData.medals[no] = 0;
                }
            }


            return commentText;
        }

        // ---------------------------------------------
        // ユニット倍力調整
        // ---------------------------------------------
        private void SetUnitMagnitude(string id, float m)
        {
            // Sets the magnitude of the player unit with this id; the id must exist in
            // UnitData.player.
            DataSet.UnitData ud = GameDatas.Instance.userData.UnitData.player.Find(a => a.id == id);
            ud.SetMagnitude(m);
        }
        /// <summary>
        /// Sets the same magnitude on every player unit.
        /// </summary>
        private void SetUnitMagnitude(float m)
        {
            foreach (DataSet.UnitData a in GameDatas.Instance.userData.UnitData.player)
            {
                a.SetMagnitude(m);
            }
        }

        /// <summary>
        /// Only player divisions whose leader is above -1 get the force value; EventBattleStartUp
        /// passes 100.
        /// </summary>
        public static void SetDivisionForce(int f) {
            foreach (DataSet.DivisionData d in GameDatas.Instance.userData.Divisions.player) {
                if (d.leader > -1) {
                    d.force = f;
                }
            }
        }

        /// <summary>
        /// Restores each enemy division's force from its enemyDivision data.
        /// </summary>
        public static void ResetDivisionForce() {
            foreach (DataSet.DivisionData d in GameDatas.Instance.userData.Divisions.enemy) {
                d.force = d.enemyDivision.force;
            }
        }
    }
