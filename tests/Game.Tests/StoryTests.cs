using System;
using System.IO;
using System.Linq;
using AvgSystem;
using Player;
using RootManagers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The story layer's jobs, driven as a player drives them: the player boots to the title, input
    // lines go through the frame loop, and the graph moves between the scenes. Scenario m01: cut 0
    // sets flag 120 and clears flag 122; the choice goes to "go" (ヒルデ's affinity +1) or to "wait"
    // (flag 122, then "go", and cut 4 is skipped); it shows picture cg_m01_a and plays track bgm01.
    public class StoryTests : PlayerSession
    {
        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", null);
            base.Dispose();
        }

        // ---- helpers ----

        // the text shown at path, or null
        static string Shown(string path)
        {
            string line = Host.Texts().FirstOrDefault(t => t.StartsWith(path + ": "));
            return line == null ? null : line.Substring(path.Length + 2);
        }

        static int[] Flags { get { return GameDatas.Instance.userData.Flags; } }

        static avgDataControlSystem Seen { get { return GameDatas.Instance.systemData.avgDataControl; } }

        static void AssertAt(string scene, int node)
        {
            Assert.True(EngineHost.ActiveSceneName == scene, Host.Screen());
            Assert.Equal(node, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // The player started as a development build: the debug canvas's jump goes from the title to
        // the scenario check screen (node 70).
        static void OpenScenarioCheck()
        {
            Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", "1");
            Host.Boot();
            Do("click DebugJumpID");
            AssertAt("AvgCheck", 70);
        }

        // Plays m01 from the check screen, taking the first choice, back to the check screen.
        static void PlayM01()
        {
            OpenScenarioCheck();
            Do("click m01", "Submit", "Submit", "Submit", "Submit", "Submit");
            AssertAt("AvgCheck", 70);
        }

        static ImageViewerControl Viewer { get { return UnityEngine.Object.FindObjectOfType<ImageViewerControl>(); } }

        const string Window = "avgPrefab/UiControl/Window/Text";
        const string PlayTrack = "ExtraBgm/Panel/BgmMode/PlayTrackText";

        // ---- adventure ----

        // A scenario button on the check screen plays the file in avgViews (node 71); text goes on
        // with Submit, the first choice takes "go"; at the end the callbacks' flags are set, the
        // scene is logged and the graph goes on to node 70 again.
        [Fact]
        public void ScenarioPlayedToItsEndSetsItsFlagsAndReturnsToTheGraph()
        {
            OpenScenarioCheck();
            Do("click m01");
            AssertAt("avgViews", 71);
            Assert.Equal("出撃の朝。", Shown(Window));
            Assert.Equal(1, Flags[120]);

            Do("Submit");
            Assert.Equal("すぐに出る", Shown("avgPrefab/UiControl/Select/Select0/Text"));
            Assert.Equal("少し待つ", Shown("avgPrefab/UiControl/Select/Select1/Text"));
            Do("Submit");
            Assert.Equal("行きましょう。", Shown(Window));
            Assert.Equal(1, Flags[1]);
            Do("Submit");
            Assert.Equal("すぐに出発した。", Shown(Window));
            Do("Submit", "Submit");

            AssertAt("AvgCheck", 70);
            Assert.Equal(0, Flags[122]);
            Assert.Contains("m01", GameDatas.Instance.avgDataUser.scenarioLog);
            Assert.True(Seen.CheckSceneLog2("m01"));
        }

        // The second choice (clicked) takes the "wait" branch: its flag is set and the callback that
        // tests it skips cut 4 on the way to the end.
        [Fact]
        public void ChoiceTakesItsBranch()
        {
            OpenScenarioCheck();
            Do("click m01", "Submit", "click Select1");
            Assert.Equal("しばらく待った。", Shown(Window));
            Assert.Equal(1, Flags[122]);

            Do("Submit");
            Assert.Equal("行きましょう。", Shown(Window));
            Do("Submit");
            Assert.Equal("（おわり）", Shown(Window));
            Do("Submit");
            AssertAt("AvgCheck", 70);
        }

        // ---- the final chapter ----

        // Six chapters (m01, won by the win skip) lead from the sixth chapter end (node 25) to the
        // scenario H_uw02h (node 39). Praying there takes the law route with 20 law, and its start
        // sets the story position 41, so the final checks pass to the ending movie (node 45); a click
        // on it goes on to the title (the logo, node 1, then node 2). From the chapter's autosave,
        // hurrying on instead ends in the bad end (node 31).
        [Fact]
        public void FinalChapterEndsInTheEndingMovieOrTheBadEnd()
        {
            NewGame();
            for (int chapter = 1; chapter <= 6; chapter++)
            {
                Do("click MissionDone");
                if (chapter == 1) Do("Cancel");
                Do("click mission0", "click ExecButton", "Submit", "Submit", "Submit", "Submit", "Submit",
                    "click MenuPanelPrefab/WinSkip", "click yesButton", "click");
            }
            AssertAt("avgViews", 39);
            Do("click Select0", "Submit", "Submit");
            AssertAt("MovieScene", 45);
            Do("click RawImage");
            AssertAt("SplashScene", 1);
            Do("wait 20");
            AssertAt("TitleMenu", 2);

            Do("click Continue", "click <<-", "click saveload_6", "click yesButton", "click Select1", "Submit");
            AssertAt("avgViews", 31);
            Assert.Equal("聖樹の地は闇に呑まれた。（バッドエンド）", Shown(Window));
            Do("Submit");
            AssertAt("TitleMenu", 2);
        }

        // ---- notices and the activity log ----

        // New game's chapter start queues notices (and the mission's start those of the medallions
        // its story released); on the strategy map the selector lets them out
        // when it opens again (its first open belongs to its help, and closing the help opens it
        // again): each banner shows in turn and
        // goes into the log that the status bar's log button opens, newest first; Cancel closes it.
        [Fact]
        public void NoticesShowAndGoIntoTheActivityLog()
        {
            NewGame();
            AssertAt("MainScene", 8);
            Assert.NotEmpty(GameDatas.Instance.userData.DialogQueue);

            Do("click MissionDone", "Cancel", "click mission0", "click ExecButton", "Submit", "Submit", "Submit", "Submit", "Submit");
            AssertAt("MapScene", 15);
            string[] queued = GameDatas.Instance.userData.DialogQueue.Select(q => q.log).ToArray();
            Do("click Base2");
            Assert.Equal(queued.Length, GameDatas.Instance.userData.DialogQueue.Count);
            EngineHost.SendInput("Cancel");
            EngineHost.RunSeconds(2f);
            Assert.Equal(queued[0], Shown("InformationCutin/Stage/cut3/Text/Text"));
            EngineHost.RunSeconds(4f * queued.Length);
            Assert.Empty(GameDatas.Instance.userData.DialogQueue);

            Do("click LogButton");
            string log = Shown("ViewLog/Panel/Text");
            Assert.NotNull(log);
            Assert.Equal(queued.Reverse().Select(s => "1>" + s), log.Split(new[] { " / " }, StringSplitOptions.None));
            Do("Cancel");
            Assert.Null(Shown("ViewLog/Panel/Text"));
        }

        // ---- extras ----

        // Nothing seen yet: the gallery is at 0 % and its cell opens no picture, the track does not
        // play, the replay cell goes nowhere.
        [Fact]
        public void ExtrasKeepWhatWasNotSeenLocked()
        {
            Do("click Extra");
            AssertAt("ExtraScene", 61);
            Assert.Equal("0", Shown("ExtraCg/Panel/ParText/Text"));
            Assert.Null(Shown("ExtraCg/Panel/Select/CgPrefab (0)/Count/Text"));
            Do("click CgPrefab (0)");
            Assert.True(Viewer.Images == null || Viewer.Images.Length == 0);

            Do("click Toggle1");
            Assert.Equal("ExtraBgmScene", EngineHost.ActiveSceneName);
            Do("click track0");
            Assert.Null(Shown(PlayTrack));

            Do("click Toggle2");
            Assert.Equal("ExtraReplayScene", EngineHost.ActiveSceneName);
            Do("click CgPrefab (0)");
            Assert.Equal("ExtraReplayScene", EngineHost.ActiveSceneName);
        }

        // The picture m01 showed unlocks in the gallery; its cell opens the viewer on it, and a click
        // on the picture closes the viewer.
        [Fact]
        public void SeenPictureUnlocksInTheGallery()
        {
            PlayM01();
            Do("click ReturnTitle", "click Extra");
            AssertAt("ExtraScene", 61);
            Assert.Equal("100", Shown("ExtraCg/Panel/ParText/Text"));
            Assert.Equal("1/1", Shown("ExtraCg/Panel/Select/CgPrefab (0)/Count/Text"));

            Do("click CgPrefab (0)");
            Assert.Equal(new[] { "cg_m01_a" }, Viewer.Images);
            Assert.NotNull(GameObject.Find("ViewCanvas/Panel"));
            Do("click ViewCanvas/Panel/Button");
            Assert.Null(GameObject.Find("ViewCanvas/Panel"));
        }

        // The track m01 played can be played in the music room.
        [Fact]
        public void SeenTrackPlaysInTheMusicRoom()
        {
            PlayM01();
            Do("click ReturnTitle", "click Extra", "click Toggle1");
            Assert.Equal("ExtraBgmScene", EngineHost.ActiveSceneName);
            Assert.Equal("出撃の朝", Shown("ExtraBgm/Panel/BgmMode/TrackText"));
            Do("click track0");
            Assert.Equal("出撃の朝", Shown(PlayTrack));
            Do("click track0");
            Assert.Null(Shown(PlayTrack));
        }

        // A seen scene's replay cell goes through the album node (62) to the scene's node (63),
        // which plays it; at its end the graph returns to the extras.
        [Fact]
        public void ReplayReachesTheScenesNode()
        {
            PlayM01();
            Do("click ReturnTitle", "click Extra", "click Toggle2", "click CgPrefab (0)");
            AssertAt("avgViews", 63);
            Assert.Equal("出撃の朝。", Shown(Window));

            Do("Submit", "Submit", "Submit", "Submit", "Submit");
            AssertAt("ExtraScene", 61);
        }

        // Two replays in one visit each take their own branch: the second, after the first's
        // "wait", shows cut 4 of "go" again, as m01 clears flag 122 at its start.
        [Fact]
        public void SecondReplayInOneVisitTakesItsOwnBranch()
        {
            PlayM01();
            Do("click ReturnTitle", "click Extra", "click Toggle2", "click CgPrefab (0)", "Submit", "click Select1", "Submit", "Submit", "Submit");
            AssertAt("ExtraScene", 61);
            Do("click Toggle2", "click CgPrefab (0)", "Submit", "Submit", "Submit");
            Assert.Equal("すぐに出発した。", Shown(Window));
        }

        // ---- options and help (main menu) ----

        // The adventure option and the battle option clicked on the option panels are saved with the
        // system data when the player quits, and shown again in a new run.
        [Fact]
        public void OptionChangesAreKeptInANewRun()
        {
            NewGame();
            Do("click uiInfo_bt_opt");
            Assert.Equal("オフ", Shown("OptionScene/Panel/TextSkip/text"));
            Do("click TextSkip", "click BattleButton", "click Confirmation_0");
            Do("click OptionBattle/Panel/ButtonPanels/ReturnButton", "click OptionScene/Panel/ButtonPanels/ReturnButton");
            Do("Quit", "click yesButton");

            Host.Boot();
            NewGame();
            Do("click uiInfo_bt_opt");
            Assert.Equal("オン", Shown("OptionScene/Panel/TextSkip/text"));
            Assert.True(GameDatas.Instance.optoinData.avgOption.skipModeType);
            Assert.True(GameDatas.Instance.optoinData.battleOption.clickWait);
        }

        // The menu's help shows page 1 of the screen's two; next and previous turn the pages and stop
        // at the ends; the cancel button closes it.
        [Fact]
        public void HelpPagesTurn()
        {
            const string Page = "HelpScene/Stage/panel/Text/Text";
            NewGame();
            Do("click uiInfo_bt_que");
            Assert.Equal("1/2", Shown(Page));
            Do("click NextButton");
            Assert.Equal("2/2", Shown(Page));
            Do("click NextButton");
            Assert.Equal("2/2", Shown(Page));
            Do("click RevButton");
            Assert.Equal("1/2", Shown(Page));
            Do("click HelpCancelButton");
            Assert.Null(Shown(Page));
        }

        // The first visit opens the help on Equipment, not on Formation or the map; the second
        // visit to Equipment opens none.
        [Fact]
        public void FirstVisitOpensTheHelpOnlyWhereTheScreenAsksForIt()
        {
            const string Page = "HelpScene/Stage/panel/Text/Text";
            NewGame();
            Do("click Formation");
            Assert.Equal("FormationScene", EngineHost.ActiveSceneName);
            Assert.Null(Shown(Page));
            Do("click Toggle_map");
            Assert.Equal("MapScene", EngineHost.ActiveSceneName);
            Assert.Null(Shown(Page));
            Do("click Equipment");
            Assert.Equal("1/1", Shown(Page));
            Do("Cancel", "click Toggle_map", "click Equipment");
            Assert.Equal("EquipmentScene", EngineHost.ActiveSceneName);
            Assert.Null(Shown(Page));
        }

        // The equipment screen's menu bar opens the options, whose auto-mode wait steps by half a
        // second from 2 s, and the screen's help.
        [Fact]
        public void EquipmentScreensMenuBarOpensOptionsAndHelp()
        {
            NewGame();
            Do("click Equipment", "Cancel", "click uiInfo_bt_opt", "Down", "Right");
            Assert.Equal(2.5f, GameDatas.Instance.optoinData.avgOption.autoModeTime);
            Assert.Equal("2.5秒", Shown("OptionScene/Panel/TextAuto/waitText"));

            Do("Cancel", "click uiInfo_bt_que");
            Assert.Equal("1/1", Shown("HelpScene/Stage/panel/Text/Text"));
        }

        // ---- debug tools ----

        // The check screen's flag rows set and clear the seen-picture and heard-track flags; more
        // picture rows are made, one a scenario file; the picture set
        // there is unlocked in the gallery after the return to the title.
        [Fact]
        public void DebugFlagTogglesSetTheFlags()
        {
            OpenScenarioCheck();
            Do("click CreateCgFlags");
            Assert.Equal("m01", Shown("Debug/CgFlags/m01/Label"));
            Assert.False(Seen.CheckImageLog("cg_m01_a"));
            Assert.False(Seen.CheckBgmLog("bgm01"));

            Do("click cg_m01_a", "click bgm01");
            Assert.True(Seen.CheckImageLog("cg_m01_a"));
            Assert.True(Seen.CheckBgmLog("bgm01"));
            Do("click bgm01");
            Assert.False(Seen.CheckBgmLog("bgm01"));

            Do("click ReturnTitle", "click Extra");
            AssertAt("ExtraScene", 61);
            Assert.Equal("1/1", Shown("ExtraCg/Panel/Select/CgPrefab (0)/Count/Text"));
        }

        // A user flag row shows its flag's value (flag 1, set by m01's first choice); a value typed
        // into its field is set on the flag.
        [Fact]
        public void UserFlagRowShowsAndSetsItsFlag()
        {
            PlayM01();
            Do("click CreateUserFlags");
            Assert.Equal("1", Shown("Debug/UserFlags/#1/Value/Text"));
            Do("click #1/Value", "type 7");
            Assert.Equal(7, Flags[1]);
            Assert.Equal("7", Shown("Debug/UserFlags/#1/Value/Text"));
        }

        // The game-data fields show the resources; one typed over is set by the set button.
        [Fact]
        public void ResourceTypedIntoTheGameDataFieldIsSet()
        {
            OpenScenarioCheck();
            Do("click OnGetResource", "click Resource1", "type 777", "click OnSetResource");
            Assert.Equal(777, GameDatas.Instance.userData.forceData.resource[1].now);
        }
    }
}
