using System;
using System.IO;
using System.Linq;
using DataSet;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The strategy screens' jobs, driven as a player drives them: boot, new game, the main menu's
    // button (or the graph node) that opens the screen, then clicks on its rows and buttons; each
    // test asserts the state the clicked handler leaves.
    public class StrategyTests : PlayerSession
    {
        public StrategyTests()
        {
            NewGame();
            At("MainScene");
        }

        // ---- helpers ----

        internal static userDataSet User { get { return GameDatas.Instance.userData; } }

        static int Res(int i) { return User.forceData.resource[i].now; }

        static string Selected { get { return Host.Path(EventSystem.current.currentSelectedGameObject.transform); } }

        internal static void At(string scene)
        {
            Assert.True(EngineHost.ActiveSceneName == scene, Host.Screen());
        }

        // the text shown at path ("Root/.../Text")
        internal static string Shown(string path)
        {
            string line = Host.Texts().FirstOrDefault(t => t.StartsWith(path + ": "));
            Assert.True(line != null, path + " not shown\n" + Host.Screen());
            return line.Substring(path.Length + 2);
        }

        // The main menu's mission button, the first listed mission (m01) and its start button; with
        // toMap, the mission's story (node 12, five lines) is read to the strategy map (node 15).
        internal static void StartMission(bool toMap = false)
        {
            Do("click MissionDone", "Cancel");
            At("MissionScene");
            Do("click mission0", "click ExecButton");
            if (!toMap) return;
            Do("Submit", "Submit", "Submit", "Submit", "Submit");
            At("MapScene");
        }

        // ---- mission select, attack, clear ----

        // m01's map puts the enemy division its corps names on base 1 and builds its units.
        [Fact]
        public void MissionSelectSetsTheMissionMapAndEnemies()
        {
            StartMission();
            Assert.Equal("m01", User.gameData.mission);
            Assert.Equal("m01", User.gameData.missionData.mapdataset);
            Assert.Equal(1, Assert.Single(User.Divisions.enemy).position);
            Assert.NotEmpty(User.UnitData.enemy);
            Assert.Equal(12, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // The mission select is left only by 出撃: the menu bar's items that leave the screen can't
        // be chosen there (the graph stays at node 10), Info still opens the game info.
        [Fact]
        public void MissionSelectMenuBarLeavesOnlyByTheStartButton()
        {
            Do("click MissionDone", "Cancel", "click Toggle_map", "click Treatment", "click Formation", "click Equipment",
                "click Barrack", "click Research", "click WinSkip", "click End");
            At("MissionScene");
            Assert.Equal(10, GameDatas.Instance.rootManagerSave.currentNode.id);
            Do("click Info");
            Assert.Equal(User.gameData.moved + "/" + HDDataSetDef.MAXMOVED, Shown("InfoSub/Stage/GameInfo/moved/Text"));
            Do("Cancel", "click mission0", "click ExecButton");
            Assert.Equal(12, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // Once the first-visit help is closed the selection is on the list's first row; Task moves it
        // to the menu bar's start item, Info, and a second Task back to the row it left.
        [Fact]
        public void TaskOnTheMissionListMovesTheSelectionToTheMenuAndBack()
        {
            Do("click MissionDone", "Cancel", "Down", "Task");
            Assert.Equal("MenuPanelPrefab/Info", Selected);
            Do("Task");
            Assert.Equal("Mission/coreListExpander/Content/mission1", Selected);
        }

        // On the strategy map base 1 (the enemy's fort) opens the selector with battle (開戦);
        // division 1 is picked and the battle starts with the settings the selector writes.
        [Fact]
        public void AttackOnAnEnemyBaseWritesTheBattleSettingsAndStartsTheBattle()
        {
            StartMission(true);
            Do("click Base1", "Cancel", "wait 30");
            Assert.Equal("開戦", Shown("MapSelector/Panel/Command/Button0/Text"));
            Do("click Panel/Player/List/Group1", "click Panel/Command/Button0");
            At("BattleScene");

            GameData.BattleSettingData bs = Assert.Single(User.gameData.battleSettingData);
            Assert.Equal(new[] { 1, 0 }, bs.battling.Take(2));
            Assert.Equal("東の砦", bs.baseName);
            Assert.Equal(1, bs.mapBase);
            Assert.Equal(20, bs.wall[1]);
            Assert.False(User.gameData.eventBattle);
            Assert.True(MapControl.GoAttack);
            Assert.Equal(2, MapControl.menumode);
            Assert.Equal(17, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // Base 2 (a village no one holds, no enemy) offers occupation (占領): the first division
        // takes it without a fight (node 16), back on the map; its notice shows, into the activity
        // log, when the selector lets the queued notices out (after the chapter start's).
        [Fact]
        public void OccupyingAnEmptyBaseTakesItAndShowsTheNotice()
        {
            StartMission(true);
            Do("click Base2", "Cancel", "wait 30");
            Assert.Equal("占領", Shown("MapSelector/Panel/Command/Button0/Text"));
            Do("click Panel/Command/Button0");
            At("MapScene");
            Assert.Equal(1, User.fieldMap.GetMapBase(2).dominion);

            Do("click Base2", "wait 30");
            Assert.EndsWith(">南の村を無血占領しました。", User.activeLogControl.ActiveLog.First());
        }

        // The mission list's second row, e001, starts the event battle (node 50): its map opens the
        // selector over the enemy's fort, where 開戦 starts the battle (node 54).
        [Fact]
        public void EventBattleMissionStartsFromTheMissionList()
        {
            Do("click MissionDone", "Cancel", "click mission1", "click ExecButton");
            At("EventBattleScene");
            Assert.Equal("e001", User.gameData.mission);
            Assert.Equal("降伏", Shown("MapSelector/Panel/Command/Button2/Text"));
            Do("Cancel", "wait 30", "click Panel/Command/Button0");
            At("BattleScene");
            Assert.True(User.gameData.eventBattle);
            Assert.Equal(54, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // The event battle's 降伏 asks first; yes is the loss (node 56, then the game over, node 30).
        [Fact]
        public void SurrenderInTheEventBattleIsTheLoss()
        {
            Do("click MissionDone", "Cancel", "click mission1", "click ExecButton", "Cancel", "wait 30", "click Panel/Command/Button2");
            Assert.Equal("降伏しますか？", Shown("Dialog/Back/Panel/Text"));
            Do("click yesButton");
            Assert.Contains(GameDatas.Instance.rootManagerSave.isNodes, n => n.id == 56);
            Assert.Contains(GameDatas.Instance.rootManagerSave.isNodes, n => n.id == 30);
        }

        // Choosing to set out at once in m01's story raises chaos to 1, which releases medallion
        // kinds 14 and 15 when the mission's turns start (node 13); their notices show on the map.
        // The event battle won (e001, division 5) drops blank medallions; the forge's tile 13 makes
        // a kind 14 out of one (paid in resource 2), and the title screen of u003, as play leaves it
        // (rank 0, no valor), picks it for the first slot and gives its title 覇者, spending it.
        [Fact]
        public void MedallionReleasedInTheStoryIsForgedFromABattlesBlanksAndGivenAsATitle()
        {
            StartMission(true);
            Assert.Equal(1, User.gameData.chaos);
            Assert.Equal(0, User.forceData.medals[14]);
            Do("click Base1", "Cancel", "wait 30");
            Assert.Contains(User.activeLogControl.ActiveLog, l => l.EndsWith("勲14のメダリオンが解放された！"));

            Do("click Panel/Command/Button2", "click MenuPanelPrefab/WinSkip", "click yesButton", "click",
                "click MissionDone", "click mission1", "click ExecButton", "wait 30", "click Panel/Player/List/Group5", "click Panel/Command/Button0");
            for (int i = 0; i < 30 && EngineHost.ActiveSceneName == "BattleScene"; i++) Do("click Battle", "click WaitButton");
            At("MissionClearScene");
            int blanks = User.forceData.medals[0], stock = Res(2);
            Assert.True(blanks >= 2, blanks.ToString());

            Do("click", "click Barrack", "Cancel", "click MedallionBuyButton", "click MedallionBuy/Stage/MedallionList/List/Medallion13");
            Assert.Equal(1, User.forceData.medals[14]);
            Assert.Equal(blanks - 1, User.forceData.medals[0]);
            Assert.Equal(stock - 100, Res(2));

            UnitData u = User.UnitData.player.First(a => a.id == "u003");
            Do("click MedallionBuy/Stage/CloseButton", "click Unitlist/uiWindow05/Top/Button0", "click Unitlist/ListPanel/Content/Unit0",
                "click MedallionSet/Stage/MedallionList/List/Medallion13", "click MedallionSet/Stage/SetButton");
            Assert.Equal("覇者", u.title[0].name);
            Assert.Equal("覇者", Shown("Barrack/InfoUnitPrefab/InfoImage/Panelname/uiWindowCaption01/Text_Caption0"));
            Assert.Equal(0, User.forceData.medals[14]);

            // At the top rank grade the rank button resets the rank and the titles; closing the
            // title screen afterwards keeps them reset.
            u.rank = 2;
            Do("click Unitlist/ListPanel/Content/Unit0", "click MedallionSet/Stage/MedallionList/namechenge/exButton", "click yesButton",
                "click MedallionSet/Stage/CloseButton");
            Assert.NotEqual("覇者", u.title[0].name);
        }

        // The clear screen adds each resource's reward (the mission's plus the held bases'
        // material times the turn rate) and shows it; the map's win skip reaches it (node 22). A
        // new game's gold (resource 3) has the limit a load gives it, so 990 passes 1000. A
        // click closes it and the graph goes on (nodes 23-25) to the intermission of the next phase.
        // An item never held before (the incense, as its clear() leaves it) is held as many as shown.
        [Fact]
        public void MissionClearAddsTheRewardsAndGoesOnToTheNextPhase()
        {
            StartMission(true);
            int[] funds = { 0, 100, 200, 990 };
            for (int i = 0; i < 4; i++) User.forceData.resource[i].now = funds[i];
            string turn = Shown("StatusBar/uiInfo/turn/Text");
            ItemDataSet incense = User.itemDatas.Find(a => a.name == "暗月の治癒香木");
            incense.clear();
            Do("click MenuPanelPrefab/WinSkip", "click yesButton");
            At("MissionClearScene");
            Assert.Equal("x" + incense.max, Shown("MissionClear/Result/GetItem/GetItemPrefab(Clone)/valueText"));
            int[] reward = Enumerable.Range(0, 4).Select(i => int.Parse(Shown("MissionClear/Result/Reward" + i + "/value"))).ToArray();
            Assert.True(reward[0] > 0, Host.Screen());
            Assert.Equal(reward.Select((r, i) => funds[i] + r), Enumerable.Range(0, 4).Select(Res));

            Do("click");
            At("MainScene");
            Assert.Equal(8, GameDatas.Instance.rootManagerSave.currentNode.id);
            Assert.Equal("2", Shown("Main/statusHandler/uiInfo/phase/Text"));
            Assert.NotEqual(turn, Shown("Main/statusHandler/uiInfo/turn/Text"));
            Assert.Equal(Res(0).ToString(), Shown("Main/statusHandler/uiInfo/resource0/Text"));
        }

        // ---- formation, treatment, info ----

        // Division 1's third unit has learned 火炎砲撃 (T001, level 1); the tactics button opens
        // Operation for the picked division, checking the tactic and closing sets it on the division,
        // and it is checked again when Operation reopens.
        [Fact]
        public void TacticCheckedInTheOperationModalIsSetOnTheDivision()
        {
            DivisionData div = User.Divisions.player[0];
            Do("click Formation");
            At("FormationScene");
            Do("click Group0");
            Assert.Equal(div.unit[0].unique, Shown("Formation/Stage/DivisionInfo/List/Unit0/Panel/Name/Text"));
            Do("click OperationButton", "click unitList/icon2", "click skillList/Toggle0", "click Operation/Panel/Panel/CloseButton");

            Assert.Equal("T001", div.tactics.id);
            Assert.Equal(2, div.tactics.user);
            Assert.Equal(0, div.unit[2].tacticsIndex);
            Assert.Equal("Lv.0 火炎砲撃", Shown("Formation/Stage/DivisionInfo/Image/Caption04c/Text"));
            Do("click OperationButton");
            Assert.True(GameObject.Find("skillList/Toggle0").GetComponent<Toggle>().isOn);
        }

        // Two wounded units of division 1 cost lost HP times their cost in gold (resource 3): with
        // none the treatment is refused; then one unit is treated, then all divisions.
        [Fact]
        public void TreatmentHealsAndPaysInGoldOrIsRefused()
        {
            UnitData[] u = User.Divisions.player[0].unit;
            u[0].hp.now -= 30;
            u[1].hp.now -= 20;
            Do("click Treatment");
            At("TreatmentScene");
            Assert.Equal((30 * u[0].cost + 20 * u[1].cost).ToString(), Shown("Treatment/Stage/Divisionlist/TCost/Text"));
            Do("click HealAll");
            Assert.Contains(Host.Texts(), t => t.EndsWith("コストが足りません。"));
            Assert.Equal(u[0].hp.max - 30, u[0].hp.now);

            User.forceData.resource[3].now = 1000;
            Do("click okButton", "click DivisionInfo/List/Unit0");
            Assert.Equal(u[0].hp.max, u[0].hp.now);
            Assert.Equal(1000 - 30 * u[0].cost, Res(3));
            Do("click HealAll");
            Assert.Equal(u[1].hp.max, u[1].hp.now);
            Assert.Equal(1000 - 30 * u[0].cost - 20 * u[1].cost, Res(3));
        }

        // The menu's Info opens the game info with the mission's moves; Cancel closes it.
        [Fact]
        public void InfoOpensTheGameInfoAndCancelClosesIt()
        {
            Do("click Info");
            Assert.Equal(User.gameData.moved + "/" + HDDataSetDef.MAXMOVED, Shown("InfoSub/Stage/GameInfo/moved/Text"));
            Do("Cancel");
            Assert.DoesNotContain(Host.Texts(), t => t.StartsWith("InfoSub/"));
        }

        // ---- barracks, medallions ----

        // The front list filtered to units in no division starts with u003 (the new game's
        // sub-call takes it out of division 0); its tile opens the title screen, closed again, and
        // HomeMode on the tile sends it to the barracks, taking off its sword.
        [Fact]
        public void UnitMovedIntoTheBarracksLosesItsEquipment()
        {
            UnitData u = User.UnitData.player.First(a => a.id == "u003");
            ItemDataSet sword = User.itemDatas[0];
            sword.max = 1;
            u.SetEquip(0, sword.index);
            Assert.Equal(1, sword.equips);

            Do("click Barrack", "Cancel", "click Unitlist/uiWindow05/Top/Button0", "click Unitlist/ListPanel/Content/Unit0",
                "click MedallionSet/Stage/CloseButton", "HomeMode");
            Assert.Equal(1, u.barrack);
            Assert.Equal(string.Empty, u.equip[0].name);
            Assert.Equal(0, sword.equips);
        }

        // The keys act on the front-line list once Barrack's first-visit help is closed by Cancel:
        // Down moves from the first tile to the one below it (rows of seven), Submit opens that
        // unit's title screen.
        [Fact]
        public void KeysActOnTheBarrackListAfterItsHelpCloses()
        {
            Do("click Barrack", "Cancel", "Down");
            Assert.Equal("Barrack/Unitlist/ListPanel/Content/Unit7", Selected);
            UnitData u = GameObject.Find("Unitlist/ListPanel/Content/Unit7").GetComponent<SingleUnitBlockHandler>().data;
            Do("Submit");
            Assert.Equal(u.unique, Shown("MedallionSet/InfoUnitPrefab/InfoImage/Panelname/uiWindowCaption01/Text_Caption1"));
        }

        // A unit hired by research (row 0, ブレイダー37) joins as the game joins one: the free
        // front-line units are u003, u004 and it; its tile opens the title screen, HomeMode sends it
        // to the barracks and the barracks tile brings it back.
        [Fact]
        public void UnitHiredByResearchMovesToTheBarracksAndBack()
        {
            UnitData recruit = User.UnitData.player[39];
            Do("click Research", "Cancel", "click Res0", "click okButton", "click Barrack", "Cancel",
                "click Unitlist/uiWindow05/Top/Button0", "click Unitlist/ListPanel/Content/Unit2");
            Assert.Equal("編成済:34 未編成:3", Shown("Barrack/Unitlist/Count/Text"));
            Assert.Equal("ブレイダー37", Shown("MedallionSet/InfoUnitPrefab/InfoImage/Panelname/uiWindowCaption01/Text_Caption1"));
            Do("click MedallionSet/Stage/CloseButton", "HomeMode");
            Assert.Equal(1, recruit.barrack);
            Do("click UnitBacklist/ListPanel/Content/Unit0");
            Assert.Equal(0, recruit.barrack);
        }

        // A name typed into the title screen's name field is the unit's new name, shown on its info
        // panel.
        [Fact]
        public void UnitRenamedOnTheMedallionScreen()
        {
            Do("click Barrack", "Cancel", "click Unitlist/uiWindow05/Top/Button0", "click Unitlist/ListPanel/Content/Unit0",
                "click namechenge/InputField", "type ノイン");
            Assert.Equal("ノイン", Shown("MedallionSet/InfoUnitPrefab/InfoImage/Panelname/uiWindowCaption01/Text_Caption1"));
            Assert.Contains(User.UnitData.player, u => u.unique == "ノイン");
        }

        // ---- equipment ----

        // One visit: buy a sword (mode 1), sell it (mode 2), buy it again and put it on division
        // 0's first unit (mode 0: select the unit and the item, "Equip0"), then use the healing
        // incense (mode 3, consumables filter) on the wounded unit.
        [Fact]
        public void ItemsAreBoughtSoldEquippedAndUsed()
        {
            User.forceData.resource[3].now = 1000;
            ItemDataSet sword = User.itemDatas[0], incense = User.itemDatas[3];
            UnitData u = User.Divisions.player[0].unit[0];
            Do("click Equipment", "Cancel");
            At("EquipmentScene");

            Do("click type1", "click Item0");
            Assert.Equal(1, sword.max);
            Assert.Equal(900, Res(3));
            Do("click type2", "click Item0");
            Assert.Equal(0, sword.max);
            Assert.Equal(925, Res(3));
            Do("click type1", "click Item0", "click type0", "click DivisionInfo/List/Unit0", "click Item0", "click Equip0");
            Assert.Equal(825, Res(3));
            Assert.Equal(sword.name, u.equip[0].name);
            Assert.Equal(1, sword.equips);

            u.hp.now = 10;
            Do("click type3", "click filter/Toggle11", "click Item0");
            Assert.Equal(0, incense.max);
            Assert.Equal(110, u.hp.now);
        }

        // A division row shows that division: Group1 opens division 1 in the info panel.
        [Fact]
        public void DivisionRowOpensItsDivision()
        {
            Do("click Equipment", "Cancel", "click Group1");
            Assert.Equal(User.Divisions.player[1].unique, Shown("Equipment/Stage/DivisionInfo/Image/TitleImage/Text"));
        }

        // An equipped sword comes off by its icon: the unit slot's on the division page, the unit
        // tile's on the unit page; the item goes back into stock.
        [Fact]
        public void EquippedSwordIsTakenOffByItsIcon()
        {
            ItemDataSet sword = User.itemDatas[0];
            sword.max = 1;
            UnitData u = User.Divisions.player[0].unit[0];
            u.SetEquip(0, sword.index);
            Do("click Equipment", "Cancel", "click DivisionInfo/List/Unit0/Panel/equ0");
            Assert.Equal(string.Empty, u.equip[0].name);
            Assert.Equal(0, sword.equips);

            Do("click Page1", "click Unitlist/ListPanel/Content/Unit0", "click type0", "click Item0", "click EquipA");
            UnitData t = User.UnitData.player.First(a => a.equip[0].name == sword.name);
            Do("click Unitlist/ListPanel/Content/Unit0/Panel/equ0");
            Assert.Equal(string.Empty, t.equip[0].name);
            Assert.Equal(0, sword.equips);
        }

        // ---- research, investment ----

        // Research row 0 (UnitOpen, opening unit 39): the matrix node and the confirm box's OK pay
        // the cost, raise the level, add lab exp and hire the unit into the chosen barrack (the
        // front line, 0, as the screen starts).
        [Fact]
        public void ResearchLevelUpPaysAndHiresItsUnit()
        {
            UnitData recruit = User.UnitData.player[39];
            Assert.Equal(2, recruit.barrack);
            Do("click Research", "Cancel");
            At("ResearchScene");
            Do("click Res0", "click okButton");

            Assert.Equal(1, User.ResearchMatrixData[0].level);
            Assert.Equal(10, User.forceData.labExp);
            Assert.Equal(900, Res(2));
            Assert.Equal(0, recruit.barrack);
            Assert.True(recruit.isResearch);
        }

        // The research screen's investment button; city 0's button raises its rank, paid in its
        // pay resource; a limit button raises resource 0's limit, paid in resource 2.
        [Fact]
        public void InvestmentRaisesABaseRankAndPaysForIt()
        {
            Do("click Research", "Cancel", "click InvestmentButton");
            BaseInfo city = User.forceData.domestic.city[0];
            int rank = city.rank, pay = city.type[0], cost = city.next, funds = Res(pay);
            Do("click Investment/Stage/List/item0/Button");
            Assert.Equal(rank + 1, city.rank);
            Assert.Equal(funds - cost, Res(pay));

            int limit = User.forceData.resource[0].limit, stock = Res(2);
            Do("click Investment/Stage/List/item6/limit0/Button");
            Assert.Equal(2 * limit, User.forceData.resource[0].limit);
            Assert.Equal(stock - limit / 2, Res(2));
        }

        // ---- status bar ----

        // On the strategy map the bar shows turn, phase, the four resources (green at the limit)
        // and the base counts (player, enemy, all) of m01's map, and follows a change.
        [Fact]
        public void StatusBarShowsTurnResourcesAndBaseCounts()
        {
            StartMission(true);
            Assert.Equal((User.gameData.turn + User.gameData.missions).ToString(), Shown("StatusBar/uiInfo/turn/Text"));
            Assert.Equal((User.gameData.missionClear + 1).ToString(), Shown("StatusBar/uiInfo/phase/Text"));
            Assert.Equal(new[] { "500", "500", "1000", "0" }, Enumerable.Range(0, 4).Select(i => Shown("StatusBar/uiInfo/resource" + i + "/Text")));
            Assert.Equal(new[] { "1", "1", "3" }, Enumerable.Range(0, 3).Select(i => Shown("StatusBar/uiInfo/total" + i + "/Text")));
            Assert.Equal(Color.green, GameObject.Find("StatusBar/uiInfo/resource2/Text").GetComponent<Text>().color);
            Assert.Equal(Color.white, GameObject.Find("StatusBar/uiInfo/resource0/Text").GetComponent<Text>().color);

            User.forceData.resource[1].now = 123;
            Do("wait 1");
            Assert.Equal("123", Shown("StatusBar/uiInfo/resource1/Text"));
        }
    }

    // The turn end's jobs on EASY, the opening's first choice, whose map offers End.
    public class StrategyTurnTests : PlayerSession
    {
        public StrategyTurnTests()
        {
            NewGame("click Select0");
            StrategyTests.StartMission(true);
        }

        static userDataSet User { get { return StrategyTests.User; } }

        // The selector's 全部隊配置 puts every division on (state 1) and 中止 closes it; at the turn
        // end the enemy that moves onto the capital meets the first of them (node 19), and the
        // battle goes back to the map of the next turn.
        [Fact]
        public void DivisionsPutOnMeetTheEnemyAtTheTurnEnd()
        {
            int turn = User.gameData.turn + User.gameData.missions;
            Do("click Base1", "Cancel", "wait 30", "click Panel/Player/AllState1");
            Assert.All(User.Divisions.player.Where(d => d.leader != -1), d => Assert.Equal(1, d.state));

            Do("click Panel/Command/Button2");
            Assert.DoesNotContain(Host.Texts(), t => t.StartsWith("MapSelector/Panel/"));
            Do("click MenuPanelPrefab/End");
            StrategyTests.At("BattleScene");
            Assert.Equal(19, GameDatas.Instance.rootManagerSave.currentNode.id);
            GameData.BattleSettingData bs = Assert.Single(User.gameData.battleSettingData);
            Assert.Equal(0, bs.battling[0]);

            for (int i = 0; i < 30 && EngineHost.ActiveSceneName == "BattleScene"; i++) Do("click Battle", "click WaitButton");
            StrategyTests.At("MapScene");
            Assert.Equal(turn + 1, User.gameData.turn + User.gameData.missions);
        }

        // The status bar counts the bases at the turn's start and end (DomesticData.UpdateDatas):
        // the village occupied (node 16) is counted when the turn ends.
        [Fact]
        public void OccupiedBaseIsCountedOnTheStatusBarAtTheTurnEnd()
        {
            Do("click Base2", "Cancel", "wait 30", "click Panel/Command/Button0");
            StrategyTests.At("MapScene");
            Assert.Equal("1", StrategyTests.Shown("StatusBar/uiInfo/total0/Text"));
            Do("click MenuPanelPrefab/End");
            Assert.Equal(new[] { "2", "1", "3" }, Enumerable.Range(0, 3).Select(i => StrategyTests.Shown("StatusBar/uiInfo/total" + i + "/Text")));
        }
    }
}
