using System;
using System.IO;
using System.Linq;
using DataSet;
using Player;
using RootManagers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The start's jobs, driven as a player drives them: the player boots, input lines go through the
    // frame loop (clicks on the title, the main menu, the save list and the dialog box), and the story
    // graph advances through the scene loader.
    public class StartTests : PlayerSession
    {
        // ---- helpers ----

        static RootManagerSaveSet Flow { get { return GameDatas.Instance.rootManagerSave; } }

        // the first resource, shown on the main screen's status bar
        static int Resource
        {
            get { return GameDatas.Instance.userData.forceData.resource[0].now; }
            set { GameDatas.Instance.userData.forceData.resource[0].now = value; }
        }

        string Slot(int n) { return Path.Combine(dir, "user" + n.ToString("000") + ".sav"); }

        static bool Visited(string file, int id)
        {
            return Flow.isNodes.Any(n => n.file == file && n.id == id);
        }

        static bool Shows(string text)
        {
            return Host.Texts().Any(t => t.EndsWith(": " + text));
        }

        static string SlotTitle(int button)
        {
            string line = Host.Texts().First(t => t.StartsWith("SaveLoad/Panel/ListPanel/saveload_" + button + "/TextTitle/Text: "));
            return line.Substring(line.IndexOf(": ") + 2);
        }

        static void AssertAt(string scene, int node, string file = "rootnode_k")
        {
            Assert.True(EngineHost.ActiveSceneName == scene, Host.Screen());
            Assert.Equal(file, Flow.currentNode.file);
            Assert.Equal(node, Flow.currentNode.id);
        }

        // ---- boot and the graph ----

        // Boot (node 0) passes the logo (1) and stops on the title menu (2).
        [Fact]
        public void BootReachesTheTitleMenu()
        {
            AssertAt("TitleMenu", 2);
            Assert.True(Visited("rootnode_k", 0) && Visited("rootnode_k", 1));
            Assert.True(Shows("はじめから") && Shows("つづきから"), Host.Screen());
        }

        // The title's buttons leave node 2 by the out-link their label names.
        [Theory]
        [InlineData("NewGame", 3, 60, "avgViews", 80)]
        [InlineData("Extra", 60, 3, "ExtraScene", 61)]
        public void TitleLabelPicksTheOutLink(string button, int taken, int notTaken, string scene, int node)
        {
            Do("click " + button);
            AssertAt(scene, node);
            Assert.True(Visited("rootnode_k", taken));
            Assert.False(Visited("rootnode_k", notTaken));
        }

        // Node 11 branches by the label of the mission chosen (as the mission list sets it); a mission
        // without a link of its name goes on by "next".
        [Theory]
        [InlineData("s601", 27, 12)]
        [InlineData("m01", 12, 27)]
        [InlineData("q999", 12, 27)]
        public void MissionLabelPicksTheBranch(string mission, int taken, int notTaken)
        {
            NewGame();
            GameDatas.Instance.userData.gameData.SetMissionDataSet(new MissionDataSet { ident = mission, name = mission });
            RootManager.GoToRootNode(11, null);
            Do("wait");
            Assert.True(Visited("rootnode_k", taken), Host.Screen());
            Assert.False(Visited("rootnode_k", notTaken));
        }

        // The opening's third choice, HARD, is difficulty 3, named HARD in the save list and Hard on
        // the mission's clear screen.
        [Fact]
        public void OpeningsDifficultyIsNamedAlikeInTheSaveListAndOnTheClearScreen()
        {
            Do("click NewGame");
            Assert.True(Shows("HARD"), Host.Screen());
            Do("click Select2", "Submit", "Submit");
            Assert.Equal(3, GameDatas.Instance.userData.gameData.difficulty);
            Do("click uiInfo_bt_save", "click saveload_1", "click yesButton");
            Assert.Contains("SaveLoad/Panel/ListPanel/saveload_1/panel/Def/Text: HARD", Host.Texts());

            Do("Cancel", "click MissionDone", "Cancel", "click mission0", "click ExecButton", "Submit", "Submit", "Submit", "Submit", "Submit",
                "click MenuPanelPrefab/WinSkip", "click yesButton");
            AssertAt("MissionClearScene", 22);
            Assert.Contains("MissionClear/Result/Difficulty/value1: Hard", Host.Texts());
        }

        // The opening's first choice, EASY, sets difficulty 1, so the strategy map's menu offers
        // End: it ends the turn (node 18), checks for encounters (node 19) and starts the next turn.
        [Fact]
        public void EasyDifficultyChosenInTheOpeningLetsTheTurnEnd()
        {
            NewGame("Submit");
            GameData game = GameDatas.Instance.userData.gameData;
            Assert.Equal(1, game.difficulty);
            Do("click MissionDone", "Cancel", "click mission0", "click ExecButton", "Submit", "Submit", "Submit", "Submit", "Submit");
            int turn = game.turn + game.missions;
            Assert.True(Shows("End"), Host.Screen());

            Do("click MenuPanelPrefab/End");
            AssertAt("MapScene", 15);
            Assert.True(Visited("rootnode_k", 18) && Visited("rootnode_k", 19));
            Assert.Equal(turn + 1, game.turn + game.missions);
            Assert.Contains("StatusBar/uiInfo/turn/Text: " + (turn + 1), Host.Texts());

            // a turn end with no encounter leaves nothing behind for the next one
            Do("click MenuPanelPrefab/End");
            AssertAt("MapScene", 15);
            Assert.Contains("StatusBar/uiInfo/turn/Text: " + (turn + 2), Host.Texts());
        }

        // New game runs node 7's sub-call through rootnode_sub to its return node and comes back to
        // node 8 of the calling file with the call stack empty.
        [Fact]
        public void SubCallReturnsToTheCaller()
        {
            NewGame();
            Assert.True(Visited("rootnode_sub", 0) && Visited("rootnode_sub", 5));
            AssertAt("MainScene", 8);
            Assert.Empty(Flow.stackList);
        }

        // ---- save, load, delete ----

        // Saved on the main menu, then back at the title with the state changed, "continue" loads the
        // slot: the saved node's screen, the saved state, and isLoaded while the node resumes.
        // The confirmation's "no" saves nothing. A save made before the item table's last entry
        // was added loads with that item taken from the table.
        [Fact]
        public void SaveThenLoadRestoresNodeAndState()
        {
            NewGame();
            Resource = 777;
            var items = GameDatas.Instance.userData.itemDatas;
            string newItem = items.Last().name;
            items.RemoveAt(items.Count - 1);
            Do("click uiInfo_bt_save", "click saveload_1", "click noButton");
            Assert.False(File.Exists(Slot(1)), "no must not save");
            Do("click saveload_1", "click yesButton");
            Assert.True(File.Exists(Slot(1)), Host.Screen());

            Do("click ButtonH", "click yesButton");
            AssertAt("TitleMenu", 2);
            Resource = 1;

            Do("click Continue", "click saveload_1");
            object before = GameDatas.Instance.userData;
            EngineHost.SendInput("click yesButton");
            for (int i = 0; i < 600 && GameDatas.Instance.userData == before; i++) EngineHost.Frame();
            Assert.True(GameDatas.isLoaded);
            Do("wait");
            AssertAt("MainScene", 8);
            Assert.Equal(777, Resource);
            Assert.True(Shows("777"), Host.Screen());
            Assert.Equal(newItem, GameDatas.Instance.userData.itemDatas.Last().name);
        }

        // Quick save writes slot 0 after its question, answered by the keyboard (Left from いいえ to
        // はい, Submit); quick load asks too: no leaves the state, yes brings the saved one back.
        [Fact]
        public void QuickSaveThenQuickLoad()
        {
            NewGame();
            Resource = 555;
            Do("click uiInfo_bt_saveQ");
            Assert.True(Shows("クイックセーブしますか?"), Host.Screen());
            Do("Left", "Submit");
            Assert.True(File.Exists(Slot(0)), Host.Screen());

            Resource = 1;
            Do("click uiInfo_bt_loadQ");
            Assert.True(Shows("クイックロードしますか?"), Host.Screen());
            Do("click noButton");
            Assert.Equal(1, Resource);
            Do("click uiInfo_bt_loadQ", "click yesButton");
            AssertAt("MainScene", 8);
            Assert.Equal(555, Resource);
            Assert.True(Shows("555"), Host.Screen());
        }

        // The delete key on the selected slot asks first: no keeps the file, yes removes it and the
        // slot shows empty.
        [Fact]
        public void DeleteEmptiesTheSelectedSlot()
        {
            NewGame();
            Do("click uiInfo_bt_save", "click saveload_1", "click yesButton");
            Assert.True(File.Exists(Slot(1)));
            Assert.NotEqual("セーブデータがありません", SlotTitle(1));

            Do("ResetMode", "click noButton");
            Assert.True(File.Exists(Slot(1)), "no must not delete");
            Do("ResetMode", "click yesButton");
            Assert.False(File.Exists(Slot(1)), Host.Screen());
            Assert.Null(GameDatas.Instance.savedataList[1]);
            Assert.Equal("セーブデータがありません", SlotTitle(1));
        }

        // The page arrow moves slot 1 of the list to data slot 11 of page 1.
        [Fact]
        public void NextPageSavesToItsOwnSlot()
        {
            NewGame();
            Do("click uiInfo_bt_save", "click ->>");
            Assert.True(Shows("No. 11"), Host.Screen());
            Do("click saveload_1", "click yesButton");
            Assert.True(File.Exists(Slot(11)), Host.Screen());
            Assert.False(File.Exists(Slot(1)));
        }

        // The chapter's end autosaves to slot 100 + chapter, shown on the last page of the list. It
        // comes after a won mission's clear screen: m01, read to its map, won by the win skip.
        [Fact]
        public void ChapterEndAutosaves()
        {
            NewGame();
            int chapter = GameDatas.Instance.userData.Flags[84] + 1;
            Do("click MissionDone", "Cancel", "click mission0", "click ExecButton", "Submit", "Submit", "Submit", "Submit", "Submit",
                "click MenuPanelPrefab/WinSkip", "click yesButton");
            AssertAt("MissionClearScene", 22);
            Assert.False(File.Exists(Slot(100 + chapter)));
            Do("click");
            AssertAt("MainScene", 8);
            Assert.True(File.Exists(Slot(100 + chapter)), "autosave " + (100 + chapter));

            Do("click uiInfo_bt_load", "click <<-");
            Assert.True(Shows("No. " + (100 + chapter)), Host.Screen());
            Assert.EndsWith("-AutoSave-", SlotTitle(chapter));
        }

        // The mission screen's menu bar saves and loads as the main menu's does; its page tab 3
        // moves slot 1 of the list to data slot 31.
        [Fact]
        public void MissionScreensMenuBarSavesAndLoadsOnAPage()
        {
            NewGame();
            Do("click MissionDone", "Cancel");
            Resource = 777;
            Do("click uiInfo_bt_save", "click Page3");
            Assert.True(Shows("No. 31"), Host.Screen());
            Do("click saveload_1", "click yesButton");
            Assert.True(File.Exists(Slot(31)), Host.Screen());

            Resource = 1;
            Do("Cancel", "click uiInfo_bt_load", "click saveload_1", "click yesButton");
            AssertAt("MissionScene", 10);
            Assert.Equal(777, Resource);
        }

        // ---- dialogs and quit ----

        // Quit asks first: no keeps the game running, yes quits (and the system data is written).
        [Fact]
        public void QuitAsksForConfirmation()
        {
            NewGame();
            Do("Quit");
            Assert.True(Shows("ゲームを終了しますか？"), Host.Screen());
            Do("click noButton");
            Assert.False(EngineHost.QuitRequested);
            Assert.False(Shows("ゲームを終了しますか？"));
            AssertAt("MainScene", 8);

            File.Delete(Path.Combine(dir, "system.sav"));
            Do("Quit", "click yesButton");
            Assert.True(EngineHost.QuitRequested);
            Assert.True(File.Exists(Path.Combine(dir, "system.sav")));

            // a player booted again asks again
            Host.Boot();
            Do("Quit");
            Assert.False(EngineHost.QuitRequested);
            Assert.True(Shows("ゲームを終了しますか？"), Host.Screen());
        }
    }
}
