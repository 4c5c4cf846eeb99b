/*
 * Holds one user's save state together with the game tables loaded beside it. Fields marked
 * NonSerialized are not saved; they are read with BinaryLoad.ReadDataSet in OnExternalLoad or in
 * the OnDeserialized hook. OnInitialization reads UnitDataSet to build the player units, so
 * OnExternalLoad must fill it first. After a save is loaded, the hook refreshes items from the
 * current table, and OnRestor restores map and skill state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

using DataSet;

[Serializable]
public class userDataSet {
	public int[]			Flags;
	public int debugLevel; //暫くお蔵入り
	public ActiveLogControl activeLogControl;
    public Queue<InformationCutinControl.CutinQueueData> DialogQueue;
	public GameData		gameData;
	public ForceData	forceData;
    [NonSerialized]
    public SkillConfig.SkillListControl skillList;
	public UnitDataControl	UnitData;
    [NonSerialized]
    public List<UnitDataSet> UnitDataSet;
    public DivisionDataControl	Divisions;
	public FieldMapSaveSet fieldMap;
    [NonSerialized]
    public List<TacticsDataSet> tacticsDatas;

    public List<ItemDataSet> itemDatas;

    /// <summary>
    /// Returns a new list of the items whose equipType id is 11 on each access, or an empty list
    /// when itemDatas is null.
    /// </summary>
    public List<ItemDataSet> resourceType { get {
        return itemDatas != null ? itemDatas.FindAll(
            delegate(ItemDataSet a) {
                return a.equipType.id == 11;
            }
        ) : new List<ItemDataSet>(); } 
    }
    [NonSerialized]
    public List<TitleDataSet> titelData;
    public bool unitDataRead;
    [NonSerialized]
    public List<ResearchMatrixSet> ResearchMatrixData;
    [NonSerialized]
    public List<MedalDataSet> medalData;

    public DefaultScreenSet defaultScreenSet;
    
    public userDataSet() {
        debugLevel = 0;
		Flags = new int[200];
		activeLogControl = new ActiveLogControl();
        DialogQueue = new Queue<InformationCutinControl.CutinQueueData>();
		gameData = new GameData();
		forceData = new ForceData();
        skillList = new SkillConfig.SkillListControl();
        UnitData = new UnitDataControl();
        Divisions = new DivisionDataControl(); 
        fieldMap = new FieldMapSaveSet();
        // itemDatas is still null at this point in the constructor, so the item table is always
        // read here.
        itemDatas = itemDatas ?? BinaryLoad.ReadDataSet<ItemDataSet>();
        defaultScreenSet = new DefaultScreenSet();
    }
    public void OnInitialization () {
        Debug.Log("userDataSet.OnInit");
        fieldMap.InitRead ();
        // Each unit starts outside any division (-1) with standby -1.
        for (int i = 0; i < UnitDataSet.Count; i++) {
            UnitData data = new UnitData(UnitDataSet[i]);
            data.division = -1;
            data.GetMaxLevel();
            data.standby = -1;
            UnitData.player.Add(data);
        }
        Debug.Log("userDataSet.end");
        unitDataRead = true;
        // This needs at least 36 player units and 10 division slots, because the test setup
        // indexes them directly.
        CreatePlayerDivisionTest ();
        for (int i = 0; i < itemDatas.Count; i++) {
            ItemDataSet item = itemDatas[i];
            // Items with rare 2 or below get max 0.
            if (item.rare <= 2) item.max = 0;
        }
    }
    public void OnExternalLoad(GameDatas gamedatas) {
        UnitDataSet = UnitDataSet ?? BinaryLoad.ReadDataSet<UnitDataSet>();

        tacticsDatas = tacticsDatas ?? BinaryLoad.ReadDataSet<TacticsDataSet>();
        titelData = titelData ?? BinaryLoad.ReadDataSet<TitleDataSet>();
        ResearchMatrixData = ResearchMatrixData ?? BinaryLoad.ReadDataSet <ResearchMatrixSet> ();
        // SetInstance runs on every entry each time this method is called, even when the list was
        // already loaded.
        foreach (ResearchMatrixSet rms in ResearchMatrixData) {
            rms.SetInstance(forceData);
        }
        medalData = medalData ?? BinaryLoad.ReadDataSet<MedalDataSet>();
    }
    public void OnPostInitialization() {
        // ここからは探索ファイルを使用後、復帰した直後に持つ
        fieldMap.RestorData ();
        UnitData.RestoreSkills();
        Divisions.RestoreSkills();
        UnitData.InitBattleHP();
    }
// デバッグ用
    void DebugProc () {
        // Sets every player unit's valor and each medal count to their maxima, and each resource's
        // current amount to 10,000,000.
        foreach (UnitData ud in UnitData.player) {
            ud.valor = HDDataSetDef.MAXVALOR;
        }
        for (int i = 0; i < forceData.medals.Count; i++) {
            forceData.medals [i] = HDDataSetDef.MAXMEDALS;
        }
        foreach (ResourceData rd in forceData.resource) {
            rd.now = 10000000;
        }
    }
    public void OnRestor() {
        OnPostInitialization();
    }
    [OnDeserialized()]
    internal void OnDeserializingMethod(StreamingContext context) {
        // skillList is never saved, so it is recreated after every load. The following fields are
        // rebuilt only when the save lacked them.
        skillList = new SkillConfig.SkillListControl();
        activeLogControl = activeLogControl ?? new ActiveLogControl();
        DialogQueue = DialogQueue ?? new Queue<InformationCutinControl.CutinQueueData>();
        defaultScreenSet = defaultScreenSet ?? new DefaultScreenSet();

        List<ItemDataSet> idata = BinaryLoad.ReadDataSet<ItemDataSet>();
        // Saved items beyond the table's length stay untouched. For example, with 5 saved items
        // and a table of 7, the first 5 are updated and the last 2 are appended.
        itemDatas = itemDatas ?? new List<ItemDataSet>();
        for (int i = 0; i < idata.Count; i++) {
            // Overlays the current table onto saved items by index; items missing from the save
            // are taken from the table.
            if (i < itemDatas.Count) itemDatas[i].UpdateSet (idata[i]);
            else itemDatas.Add (idata[i]);
        }
        forceData.resource[3].MaxLimit(); //bintype

        UnitDataSet = UnitDataSet ?? BinaryLoad.ReadDataSet<UnitDataSet>();
        // Asks for entries to cover the gap between GAMEDATA_SCRIPTEVENTS and the saved count. For
        // example, with a limit of 100 and 80 saved entries, 20 are requested.
        gameData.scriptEvents.AddRange(HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_SCRIPTEVENTS - gameData.scriptEvents.Count, false));
        UnitData.UpdateSet();
    }

    void CreatePlayerDivisionTest () {
        Debug.Log ("Divisions.player." + GameDatas.Instance.userData.Divisions.player.Count);
        Debug.Log ("Unit.player." + GameDatas.Instance.userData.UnitData.player.Count);
        // All ten division slots are replaced with fresh DivisionData, reached through
        // GameDatas.Instance.userData.
        for (int i = 0; i < 10; i++) {
            GameDatas.Instance.userData.Divisions.player[i] = new DivisionData();
        }
        // Division i takes units i*6 through i*6+5, so division 2 gets units 12–17. Those units
        // get standby 0, which BarrackControl treats as eligible for medallions but blocks from
        // the barracks. The leader is slot 0, and the division's trick is copied from that unit.
        for (int i = 0; i < 6; i++) {
        	DivisionData div = GameDatas.Instance.userData.Divisions.player[i];
        	div.index = i;
			div.unique = "第" + i.ToString("000") + "てすと師団";
			div.leader = 0;
			div.dominion = 1;

            for (int j = 0; j < 6; j++) {
                div.SetUnit(j, GameDatas.Instance.userData.UnitData.player[i * 6 + j]);
                GameDatas.Instance.userData.UnitData.player[i * 6 + j].standby = 0;
            }
            div.trick = div.unit[div.leader].trick;
            div.force = 0;
            div.barrier = 0;
            div.wall = 0;
            GameDatas.Instance.userData.Divisions.player[i] = div;
        }
        Debug.Log ("テスト用プレイヤー師団作成 終了---");
    }
    void CreatePlayerDivisionTest2 () {
        Debug.Log ("Divisions.players." + GameDatas.Instance.userData.Divisions.players.Count);
        for (int i = 0; i < 10; i++) {
            DivisionData div = new DivisionData();
            div.index = i;
            div.unique = "第" + i.ToString("000") + "テスト師団Sub";
            div.leader = 0;
            div.dominion = 1;

            for (int j = 0; j < 6; j++) {
                // Unit i*6+j gets division i and location j, and the division records that unit's
                // index in divs, so this uses 60 units.
                GameDatas.Instance.userData.UnitData.player[i * 6 + j].division = i;
                GameDatas.Instance.userData.UnitData.player[i * 6 + j].location = j;
                div.divs[j] = GameDatas.Instance.userData.UnitData.player [i * 6 + j].index;
            }
            div.trick = div.unit[div.leader].trick;
        }
        Debug.Log ("テスト用プレイヤー師団作成2 終了---");
    }

	public void OnDataReset () {
    
	}
    public void OnDataResetData (List<bool> b) {
		// Clears the scenario log held in the shared avgDataUser record.
		GameDatas.Instance.avgDataUser.scenarioLog.Clear ();
    }
    public void OnCreateData () {
	}

	public void OnReturnTitle () {
		// Zeroes every user flag.
		for (int i = 0; i < Flags.Length; i++) Flags [i] = 0;
	}
}
