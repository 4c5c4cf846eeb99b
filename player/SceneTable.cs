// The scenes the code loads and the root scripts each holds, taken from the code (what the scripts
// find, what CoreModalControl registers, the RootManager mode), with the few values and button wirings
// a scene file would hold. Everything else a script refers to is a blank placeholder
// (Placeholders.Fill). Other scenes join the table as their screens come in.
using System;
using System.Collections.Generic;
using CoreSystem;
using RootManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class SceneTable
    {
        /// <summary>
        /// Scene name -> what builds its objects.
        /// </summary>
        public static readonly Dictionary<string, Action<SceneBuilder>> Scenes = new Dictionary<string, Action<SceneBuilder>>
        {
            // the boot scene (RootManager.titleSceneName): boot, a node's entry, a node's exit
            { "TitleScene", s => s.Root<RootManager>("RootManager", r => r.mode = 0) },
            { "RootManagerStart", s => s.Root<RootManager>("RootManager", r => r.mode = 1) },
            { "RootManagerEnd", s => s.Root<RootManager>("RootManager", r => r.mode = 2) },
            // node scene type "SplashScene": the picture holds, then the node ends (RootManagerEnd)
            { "SplashScene", s => { s.Root<SplashSceneControl>("Splash", c => SceneBuilder.Set(c, "m_startTitle", "RootManagerEnd")); s.Modal(); } },
            // node scene type "MovieScene": the movie plays, then the node ends; a click on the
            // picture ends it sooner
            { "MovieScene", s => { moviePlayControl m = s.Root<moviePlayControl>("Movie"); Click(SceneBuilder.Child<Button>(m, "RawImage"), m, "OnPointerClick"); s.Modal(); } },
            { "TitleMenu", TitleMenu },
            { "MainScene", MainScene },
            // added to MainScene by its CoreModalControl
            { "SaveLoadScene", s => SaveLoad(s) },
            // a game scene opened directly (DebugRootManagerStart): RootManager mode -1 loads save
            // slot debugStartNumber (0, the quick save)
            { "DebugInitGameScene", s => s.Root<RootManager>("RootManager", r => r.mode = -1) },
            // the story layer (StoryScenes): adventure, scenario check / debug, extras pages
            { "avgViews", StoryScenes.AvgViews },
            { "AvgCheck", StoryScenes.AvgCheck },
            { "ExtraScene", StoryScenes.ExtraCg },
            { "ExtraBgmScene", StoryScenes.ExtraBgm },
            { "ExtraReplayScene", StoryScenes.ExtraReplay },
            // added to a scene by its CoreModalControl: option panels, notices with the activity log
            { "OptionScene", StoryScenes.Options },
            { "InformationScene", StoryScenes.Information },
            // the strategy layer (StrategyScenes): mission select and clear, the maps, the menu's screens
            { "MissionScene", StrategyScenes.MissionScene },
            { "MissionClearScene", StrategyScenes.MissionClearScene },
            { "MapScene", StrategyScenes.MapScene },
            { "TreatmentScene", StrategyScenes.TreatmentScene },
            { "FormationScene", StrategyScenes.FormationScene },
            { "EquipmentScene", StrategyScenes.EquipmentScene },
            { "BarrackScene", StrategyScenes.BarrackScene },
            { "ResearchScene", StrategyScenes.ResearchScene },
            // the battle (BattleScenes)
            { "BattleScene", BattleScenes.Battle },
            { "BattleSelecter", BattleScenes.Selecter },
            { "EventBattleScene", StrategyScenes.EventBattleScene },
        };

        /// <summary>
        /// Prefab name (Resources.Load) -> what builds it.
        /// </summary>
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
        {
            { "DefaultDialogPrefab", Dialog },
            { "DefaultHelpPrefab", StoryScenes.HelpPrefab },
            { "DebugCanvasScenePrefab", DebugCanvas },
        };

        /// <summary>
        /// EngineHost.SceneLoader: builds the named scene; a scene not in the table is empty.
        /// </summary>
        public static void Load(string name)
        {
            Action<SceneBuilder> build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.Log("SceneTable: no scene " + name);
                return;
            }
            var s = new SceneBuilder();
            build(s);
            s.Activate();
        }

        /// <summary>
        /// EngineHost.PrefabLoader.
        /// </summary>
        public static GameObject LoadPrefab(string path)
        {
            Func<GameObject> build;
            return Prefabs.TryGetValue(path, out build) ? build() : null;
        }

        public static T Prefab<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            return (T)Placeholders.Add(go, typeof(T));
        }

        // ---- wiring a scene file holds ----

        /// <summary>
        /// A button at path under parent whose click calls target.method(coreButtonEventData) with
        /// this button index, as the scene's coreButtonExpander would.
        /// </summary>
        public static Button Button(Component parent, string path, Component target, string method, int index = -1, string label = null)
        {
            Button b = SceneBuilder.Child<Button>(parent, path);
            Click(b, target, method, index);
            if (label != null) SceneBuilder.Label(b, label);
            return b;
        }

        public static void Click(Button b, Component target, string method, int index = -1)
        {
            coreButtonExpander e = SceneBuilder.Add<coreButtonExpander>(b.gameObject);
            e.buttonIndex = index;
            SceneBuilder.Get<coreButtonEvent>(e, "m_OnClick").AddPersistentListener(target, method);
        }

        // ---- scenes ----

        // The title: new game and extra go on along the graph (DebugButton's label jump), continue
        // opens the save list to load, quit asks the player to quit.
        static void TitleMenu(SceneBuilder s)
        {
            SaveLoadControl saveLoad = SaveLoad(s);
            GameObject menu = s.Root("TitleMenu");
            string[] items = { "NewGame", "Continue", "Extra", "Quit" };
            string[] labels = { "はじめから", "つづきから", "エクストラ", "終了" };
            for (int i = 0; i < items.Length; i++)
            {
                Button b = SceneBuilder.Child<Button>(menu.transform, items[i]);
                SceneBuilder.Label(b, labels[i]);
                switch (items[i])
                {
                    case "NewGame":
                    case "Extra":
                        DebugButton jump = s.Script<DebugButton>(b.gameObject, d => { d.numeric = false; d.id = items[i] == "NewGame" ? "newgame" : "extra"; });
                        b.onClick.AddPersistentListener(jump, "OnJumpID");
                        break;
                    case "Continue":
                        b.onClick.AddPersistentListener(saveLoad, "Show", SaveLoadControl.ModeType.Load);
                        break;
                    case "Quit":
                        b.onClick.AddPersistentListener(saveLoad, "onQuit");
                        break;
                }
            }
            s.Modal();
        }

        // The main menu (MenuHandler's fifteen items) over the map picture, with the game info its
        // Info item opens; the save list is added.
        static void MainScene(SceneBuilder s)
        {
            StrategyScenes.InfoSub(s);
            MainControl main = s.Root<MainControl>("Main", c => SceneBuilder.Set(c, "m_ViewBase",
                s.Script<MainView>(c.gameObject, v => SceneBuilder.Set(v, "m_menuPanel", SceneBuilder.Child<MenuHandler>(v, "MenuPanelPrefab")))));
            MenuHandler menu = main.GetComponentInChildren<MenuHandler>(true);
            StrategyScenes.LogButton(main.GetComponentInChildren<StatusHandler>(true));
            main.firstSelected = MenuItems(menu)[0].gameObject;
            Button(main, "MissionDone", main, "onMissionDone", -1, "MissionDone");
            Button(main, "MapDone", main, "onMapDone", -1, "MapDone");
            SceneBuilder.Set(menu, "_helpImage", "help/main01;help/main02");
            // opened directly (no root manager started): starts from the quick save
            s.Script<TestMapLOader>(s.Root<DebugRootManagerStart>("DebugRootManagerStart").gameObject);
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        // MenuHandler's fifteen items: each button calls OnManuScene with its index; the first is
        // where the menu starts. The items the screens click by name (the map on a right click, the
        // save, load, option and help items) bear the names the code finds them by.
        public static Selectable[] MenuItems(MenuHandler menu)
        {
            string[] items = { "Map", "Treatment", "Formation", "Equipment", "Barrack", "Research", "Info", "WinSkip",
                "End", "Save", "Load", "QuickSave", "QuickLoad", "Option", "Help" };
            string[] names = { "Toggle_map", "Treatment", "Formation", "Equipment", "Barrack", "Research", "Info", "WinSkip",
                "End", "uiInfo_bt_save", "uiInfo_bt_load", "uiInfo_bt_saveQ", "uiInfo_bt_loadQ", "uiInfo_bt_opt", "uiInfo_bt_que" };
            var menus = new Selectable[items.Length];
            for (int i = 0; i < items.Length; i++)
                menus[i] = Button(menu, names[i], menu, "OnManuScene", i, items[i]);
            SceneBuilder.Set(menu, "_menus", menus);
            SceneBuilder.Set(menu, "_startTarget", menus[0].gameObject);
            return menus;
        }

        // The save/load list: eleven slots (0 quick save, 1..10 of the page), eleven page tabs,
        // execute, delete, return, home (title).
        static SaveLoadControl SaveLoad(SceneBuilder s)
        {
            SaveLoadControl c = s.Root<SaveLoadControl>("SaveLoad", ctl =>
            {
                // the detail panel of the selected slot shows with the list
                SaveLoadView v = s.Script<SaveLoadView>(ctl.gameObject, view => SceneBuilder.Set(view, "m_saveloadInfoHandler",
                    SceneBuilder.Child<SaveloadInfoHandler>(ctl, "Panel/InfoPanel")));
                SceneBuilder.Set(ctl, "m_ViewBase", v);
            });
            GameObject[] slots = SceneBuilder.Get<GameObject[]>(c.GetComponent<SaveLoadView>(), "m_pageButtons");
            for (int i = 0; i < slots.Length; i++)
            {
                Button b = SceneBuilder.Add<Button>(slots[i]);
                s.Script<SaveloadButtonHandler>(slots[i]);
                Click(b, c, "OnSaveLoad", i);
                Click(SceneBuilder.Child<Button>(slots[i].GetComponent<SaveloadButtonHandler>(), "DeleteButton"), c, "OnDeletSaveLoad", i);
            }
            // the page tabs: a click opens the tab's page (the view turns its tab on); the arrows
            // step pages
            ToggleGroup tab = SceneBuilder.Get<ToggleGroup>(c.GetComponent<SaveLoadView>(), "m_pageButton");
            for (int p = 0; p <= 10; p++)
            {
                Toggle t = SceneBuilder.Child<Toggle>(tab, "Page" + p);
                t.group = tab;
                SceneBuilder.Get<coreButtonEvent>(SceneBuilder.Add<coreToggleExpander>(t.gameObject), "m_OnClick").AddPersistentListener(c, "OnPageMove", p);
            }
            SceneBuilder.Child<Button>(tab, "<<-").onClick.AddPersistentListener(c, "OnPageMoveCount", -1);
            SceneBuilder.Child<Button>(tab, "->>").onClick.AddPersistentListener(c, "OnPageMoveCount", 1);
            SceneBuilder.Child<Text>(c, "Panel/ButtonPanel/TitleTextImage/TitleText");
            Button(c, "Panel/ButtonPanel/ButtonExec", c, "OnSaveLoadSkip", -1);
            // delete acts on the selected slot, as its own delete button does (OnDeletSaveLoad takes
            // the clicked slot's index, and no handler deletes the selected one): a run-time call
            Button del = SceneBuilder.Child<Button>(c, "Panel/ButtonPanel/ButtonDel");
            del.onClick.AddListener(() =>
            {
                int i = Array.IndexOf(slots, EventSystem.current.currentSelectedGameObject);
                if (i >= 0) CoreModalControl.ExecuteEventClick(slots[i].transform.Find("DeleteButton").gameObject);
            });
            SceneBuilder.Child<Button>(c, "Panel/ButtonPanel/ButtonR").onClick.AddPersistentListener(c, "Hide");
            SceneBuilder.Label(SceneBuilder.Get<Button>(c, "m_HomeButtom"), "タイトル");
            SceneBuilder.Get<Button>(c, "m_HomeButtom").onClick.AddPersistentListener(c, "OnTitleGobback");
            return c;
        }

        // The debug canvas a development build adds to every scene (CoreModalControl): DebugButton's
        // graph links (next, win, lose, jump) and its jump by id to the debug node (70, AvgCheck).
        static GameObject DebugCanvas()
        {
            var canvas = new GameObject("DebugCanvasScenePrefab");
            foreach (string m in new[] { "OnNext", "OnNextWin", "OnNextLose", "OnJump", "OnJumpID" })
            {
                Button b = SceneBuilder.Child<Button>(canvas.transform, "Debug" + m.Substring(2));
                DebugButton d = b.gameObject.AddComponent<DebugButton>();
                d.id = "70";
                b.onClick.AddPersistentListener(d, m);
                SceneBuilder.Label(b, m.Substring(2));
            }
            return canvas;
        }

        // The dialog box: yes / no / ok answer through onButtonEvent.
        static GameObject Dialog()
        {
            DialogControl d = Prefab<DialogControl>("DefaultDialogPrefab");
            SceneBuilder.Get<Button>(d, "m_yesButton").onClick.AddPersistentListener(d, "onButtonEvent", true);
            SceneBuilder.Get<Button>(d, "m_noButton").onClick.AddPersistentListener(d, "onButtonEvent", false);
            SceneBuilder.Get<Button>(d, "m_okButton").onClick.AddPersistentListener(d, "onButtonEvent", true);
            SceneBuilder.Label(SceneBuilder.Get<Button>(d, "m_yesButton"), "はい");
            SceneBuilder.Label(SceneBuilder.Get<Button>(d, "m_noButton"), "いいえ");
            SceneBuilder.Label(SceneBuilder.Get<Button>(d, "m_okButton"), "OK");
            // はい stands left of いいえ: Right and Left move between them
            Navigation toNo = new Navigation(), toYes = new Navigation();
            toNo.selectOnRight = SceneBuilder.Get<Button>(d, "m_noButton");
            toYes.selectOnLeft = SceneBuilder.Get<Button>(d, "m_yesButton");
            SceneBuilder.Get<Button>(d, "m_yesButton").navigation = toNo;
            SceneBuilder.Get<Button>(d, "m_noButton").navigation = toYes;
            return d.gameObject;
        }
    }
}
