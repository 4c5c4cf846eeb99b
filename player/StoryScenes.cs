// The story layer's scenes and modals, as their scene files would hold them (rows of SceneTable):
// the adventure player, the scenario check / debug screen, the extras pages (gallery with its image
// viewer, music room, scene replay), the option panels, the notice banners with the activity log,
// and the help prefab. Root scripts and names are taken from the code (what the scripts find and
// open by name); everything else a script refers to is a blank placeholder (Placeholders.Fill).
using System.Collections.Generic;
using AvgSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class StoryScenes
    {
        // ---- adventure ----

        /// <summary>
        /// "avgViews": the adventure player; its window under avgPrefab/UiControl (the path
        /// OptionAdvControl finds).
        /// </summary>
        public static void AvgViews(SceneBuilder s)
        {
            s.Root<AvgDataControl>("avgPrefab");
        }

        /// <summary>
        /// "AvgCheck" (the graph's debug node): a button per scenario file under Canvas/Panel (a
        /// click plays it through the graph), back to the game, and the debug tools: CG / BGM seen
        /// flags, the user flag rows, the resource fields, return to the title.
        /// </summary>
        public static void AvgCheck(SceneBuilder s)
        {
            GameObject canvas = s.Root("Canvas");
            Placeholders.Child(canvas.transform, "Panel");
            AvgCheckControl check = s.Root<AvgCheckControl>("AvgCheck", c =>
            {
                // the scenario button (a prefab): its click hands the clicked (selected) button to OnAvgRoot
                Button btn = SceneBuilder.Child<Button>(c, "btn");
                btn.onClick.AddPersistentListener(c, "OnAvgRoot", new ClickEventData());
                c.btn = btn.gameObject;
            });
            Button back = SceneBuilder.Child<Button>(check, "Back");
            SceneBuilder.Label(back, "ゲームへ");
            back.onClick.AddPersistentListener(check, "OnDebugMain");

            GameObject debug = s.Root("Debug");
            // seen-image rows: one for the gallery's picture, more from the scenario files (made
            // from it into CgFlags, which CreatePrefabs empties first, so it stands beside it)
            DebugFlagSetControl cgFlags = s.Script<DebugFlagSetControl>(Placeholders.Child(debug.transform, "CgFlags").gameObject, c =>
            {
                SceneBuilder.Set(c, "_directory", "StreamingAssets/scenario");
                SceneBuilder.Set(c, "_files", "*.bytes");
            });
            Toggle cgRow = FlagRow<DebugCgFlag>(debug.transform, "cg_m01_a");
            SceneBuilder.Set(cgFlags, "_prefab", cgRow.gameObject);
            SceneBuilder.Child<Button>(debug.transform, "CreateCgFlags").onClick.AddPersistentListener(cgFlags, "CreatePrefabs");
            Toggle bgmRow = FlagRow<DebugBgmFlag>(debug.transform, "bgm01");
            SceneBuilder.Set(bgmRow.GetComponent<DebugBgmFlag>(), "_toggle", bgmRow);
            // user flag rows: each shows its flag in its field and sets the value typed there
            DebugFlagInputSetControl sysFlags = s.Script<DebugFlagInputSetControl>(Placeholders.Child(debug.transform, "UserFlags").gameObject, c =>
            {
                GameObject row = Placeholders.Child(c.transform, "FlagRow").gameObject;
                DebugSystemFlag flag = row.AddComponent<DebugSystemFlag>();
                SceneBuilder.Child<Text>(row.transform, "Index");
                InputField value = SceneBuilder.Child<InputField>(row.transform, "Value");
                SceneBuilder.Set(flag, "_value", value);
                value.onEndEdit.AddPersistentListener(flag, "OnSet");
                SceneBuilder.Set(c, "_prefab", row);
                SceneBuilder.Set(c, "_count", 10);
            });
            SceneBuilder.Child<Button>(debug.transform, "CreateUserFlags").onClick.AddPersistentListener(sysFlags, "CreatePrefabs");
            // resources, medals, division standby
            DebugGameDataHander data = s.Script<DebugGameDataHander>(Placeholders.Child(debug.transform, "GameData").gameObject, c =>
            {
                SceneBuilder.Set(c, "_resource", Fields(c, "Resource{0}", 8));
                SceneBuilder.Set(c, "_medals", Fields(c, "Medal{0}", 41));
                SceneBuilder.Set(c, "_div", Fields(c, "Div{0}", 2));
            });
            foreach (string m in new[] { "OnGetResource", "OnSetResource", "OnGetMedal", "OnSetMedal", "OnSetDiv" })
                SceneBuilder.Child<Button>(data, m).onClick.AddPersistentListener(data, m);
            DebugEventControl title = s.Script<DebugEventControl>(debug);
            SceneBuilder.Child<Button>(debug.transform, "ReturnTitle").onClick.AddPersistentListener(title, "OnReturnTitle");
        }

        // the event data a scene's event trigger hands over (selectedObject: the clicked button); made
        // without arguments so that a copy of the button (Instantiate) carries its own
        class ClickEventData : BaseEventData
        {
            public ClickEventData() : base(EventSystem.current) { }
        }

        // a flag row: a Toggle with its Label, its flag script named as the flag; a flip sets the flag
        static Toggle FlagRow<T>(Transform parent, string name) where T : MonoBehaviour
        {
            GameObject row = Placeholders.Child(parent, name).gameObject;
            Toggle t = (Toggle)Placeholders.Add(row, typeof(Toggle));
            SceneBuilder.Child<Text>(t, "Label").text = name;
            T flag = row.AddComponent<T>();
            t.onValueChanged.AddPersistentListener(flag, "OnSet");
            return t;
        }

        static InputField[] Fields(Component parent, string format, int count)
        {
            var a = new InputField[count];
            for (int i = 0; i < count; i++)
                a[i] = SceneBuilder.Child<InputField>(parent, string.Format(format, i));
            return a;
        }

        // ---- extras ----

        // the extras pages: the scenes that ExtraMainControl's page toggles load
        static readonly string[] ExtraPages = { "ExtraScene", "ExtraBgmScene", "ExtraReplayScene" };

        /// <summary>
        /// "ExtraScene" (the graph's extra node): the gallery page, with the image viewer
        /// ("ViewCanvas") that opens an unlocked picture.
        /// </summary>
        public static void ExtraCg(SceneBuilder s)
        {
            ExtraMain(s, 0);
            ExtraCgControl cg = s.Root<ExtraCgControl>("ExtraCg", c => s.Script<ExtraCgDataHandler>(c.gameObject, d =>
            {
                d.Images = new[] { "cg_m01" };
                d.ImageList = new List<string> { "cg_m01_a" };
            }));
            foreach (ExtraCgButtonHandler cell in SceneBuilder.Get<ExtraCgButtonHandler[]>(cg, "_Cell"))
                SceneTable.Click(cell.GetComponent<Button>(), cg, "OnViewShow");

            ImageViewerControl viewer = s.Root<ImageViewerControl>("ViewCanvas");
            SceneTable.Click(SceneBuilder.Child<Button>(viewer, "Panel/Button"), viewer, "OnPointerClick");
            s.Modal();
        }

        /// <summary>
        /// "ExtraBgmScene": the music room; a track heard in a scenario can be played.
        /// </summary>
        public static void ExtraBgm(SceneBuilder s)
        {
            ExtraMain(s, 1);
            ExtraBgmControl bgm = s.Root<ExtraBgmControl>("ExtraBgm", c => s.Script<ExtraBgmDataHandler>(c.gameObject, d =>
                d.trakData = new List<ExtraBgmDataHandler.TrackDatas> { new ExtraBgmDataHandler.TrackDatas("bgm01", "出撃の朝") }));
            foreach (GameObject track in SceneBuilder.Get<GameObject[]>(bgm, "_Tracks"))
            {
                Placeholders.Add(track, typeof(Toggle));
                var e = (coreToggleExpander)Placeholders.Add(track, typeof(coreToggleExpander));
                Placeholders.Add(track, typeof(valueControl));
                SceneBuilder.Get<coreButtonEvent>(e, "m_OnClick").AddPersistentListener(bgm, "BgmPlayStop");
            }
            s.Modal();
        }

        /// <summary>
        /// "ExtraReplayScene": scene replay; a seen scene's cell goes to the graph's album node.
        /// </summary>
        public static void ExtraReplay(SceneBuilder s)
        {
            ExtraMain(s, 2);
            ExtraSceneControl replay = s.Root<ExtraSceneControl>("ExtraReplay", c =>
            {
                s.Script<ExtraSceneDataHandler>(c.gameObject, d =>
                {
                    d.scneData = new List<string> { "m01" };
                    d.scneTitle = new List<string> { "出撃の朝" };
                });
                SceneBuilder.Set(c, "_GotoNode", 62);
            });
            foreach (ExtraCgButtonHandler cell in SceneBuilder.Get<ExtraCgButtonHandler[]>(replay, "_Cell"))
            {
                SceneTable.Click(cell.GetComponent<Button>(), replay, "OnViewShow");
                SceneBuilder.Get<coreButtonEvent>(cell.GetComponent<coreButtonExpander>(), "m_OnSelect").AddPersistentListener(replay, "OnViewTitle");
            }
            s.Modal();
        }

        // ExtraMainPrefab: the page toggles (the page shown is on); a click on one loads its page,
        // toggle 4 returns to the title, toggle 3 is a section this build does not have
        static void ExtraMain(SceneBuilder s, int page)
        {
            string[] labels = { "ギャラリー", "サウンド", "シーン", "", "タイトルへ" };
            ExtraMainControl main = s.Root<ExtraMainControl>("ExtraMainPrefab", m => SceneBuilder.Set(m, "_switch", new[] { true, true, true, false, true }));
            GameObject[] toggles = SceneBuilder.Get<GameObject[]>(main, "_toggle");
            for (int i = 0; i < toggles.Length; i++)
            {
                Toggle t = (Toggle)Placeholders.Add(toggles[i], typeof(Toggle));
                t.isOn = (i == page);
                if (i == 3)
                {
                    toggles[i].SetActive(false);
                    continue;
                }
                SceneBuilder.Label(t, labels[i]);
                coreButtonEvent click = SceneBuilder.Get<coreButtonEvent>(Placeholders.Add(toggles[i], typeof(coreToggleExpander)), "m_OnClick");
                if (i < ExtraPages.Length)
                    click.AddPersistentListener(main, "SetPages", ExtraPages[i]);
                else
                    click.AddPersistentListener(main, "OnReturnTitle");
            }
        }

        // ---- options (added to a scene by its CoreModalControl) ----

        /// <summary>
        /// "OptionScene": the adventure options (the "OptionScene" modal the menu opens) and the
        /// battle options ("OptionBattle", opened from it); each returns with its return button or
        /// a right click.
        /// </summary>
        public static void Options(SceneBuilder s)
        {
            OptionAdvControl adv = s.Root<OptionAdvControl>("OptionScene");
            string[] advRows = { "Panel/TextSpeed", "Panel/TextAuto", "Panel/WindowAlpha", "Panel/TextSkip", "Panel/TextColor",
                "Panel/TextSkipSelect", "Panel/TextSkipScene", "Panel/SceneSkip", "Panel/SceneHSkip", "Panel/SceneHSkipEx",
                "Panel/BackVoice", "Panel/viceCut", "Panel/moveAction" };
            OptionPanel(adv, advRows);
            // text speed and window opacity take 0..1; the auto-mode wait is in seconds
            SliderRange(adv, "Panel/TextAuto", 0f, 5f);
            Button battle = SceneBuilder.Child<Button>(adv, "Panel/ButtonPanels/BattleButton");
            SceneBuilder.Label(battle, "バトル設定");
            // the option scripts have no method that opens the battle panel, and the modal control
            // is in the scene this one is added to, out of a scene file's reach: a run-time call
            battle.onClick.AddListener(() => CoreModalControl.Instance.activeModal("OptionBattle"));
            SceneBuilder.Child<Button>(adv, "Panel/ButtonPanels/ResetButton").onClick.AddPersistentListener(adv, "ResetOptionValue");
            SceneBuilder.Label(SceneBuilder.Child<Button>(adv, "Panel/ButtonPanels/ResetButton"), "初期値");

            OptionBattle2Control bat = s.Root<OptionBattle2Control>("OptionBattle", c =>
            {
                Toggle t = SceneBuilder.Child<Toggle>(c, "Panel/Confirmation/Confirmation_0");
                SceneBuilder.Label(t, "クリック待ち");
                SceneBuilder.Set(SceneBuilder.Child<ToggleSelector>(c, "Panel/Confirmation"), "_toggles", new[] { t });
            });
            string[] batRows = { "Panel/Confirmation/Confirmation_0", "Panel/BattleSpeed", "Panel/BattleMoved", "Panel/BattleCry",
                "Panel/Cutin", "Panel/Particle", "Panel/Script" };
            OptionPanel(bat, batRows);
            // the display wait and the move time are in seconds (the move time takes 0..1)
            SliderRange(bat, "Panel/BattleSpeed", 0f, 2f);
            SceneBuilder.Child<Button>(bat, "Panel/ButtonPanels/ResetButton").onClick.AddPersistentListener(bat, "ResetOptionValue");
        }

        // the range of a row's slider, as the scene sets it
        static void SliderRange(ControlBase panel, string row, float min, float max)
        {
            Slider slider = panel.transform.Find(row).GetComponentInChildren<Slider>(true);
            SceneBuilder.Set(slider, "m_MinValue", min);
            SceneBuilder.Set(slider, "m_MaxValue", max);
        }

        // a panel's rows: side selectors show off / on, sliders get their Slider; the rows are
        // chained up / down, the first is selected on open; the return button closes the panel
        static void OptionPanel(ControlBase panel, string[] rows)
        {
            var list = new List<Selectable>();
            foreach (string path in rows)
            {
                Transform row = panel.transform.Find(path);
                SideSelector side = row.GetComponent<SideSelector>();
                SliderSelector slider = row.GetComponent<SliderSelector>();
                if (side != null)
                {
                    side.SetTextSelect(new[] { "オフ", "オン" });
                    list.Add(side);
                }
                else if (slider != null)
                {
                    list.Add(row.GetComponentInChildren<Slider>(true));
                }
                else
                {
                    list.Add(row.GetComponent<Selectable>());
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                Navigation nav = new Navigation();
                nav.selectOnUp = list[(i + list.Count - 1) % list.Count];
                nav.selectOnDown = list[(i + 1) % list.Count];
                list[i].navigation = nav;
            }
            panel.firstSelected = list[0].gameObject;
            Button ret = SceneBuilder.Child<Button>(panel, "Panel/ButtonPanels/ReturnButton");
            SceneBuilder.Label(ret, "戻る");
            // no method of the panel closes it (its right click clicks this button), and the modal
            // control is in another scene: a run-time call
            ret.onClick.AddListener(() => CoreModalControl.Instance.restorModal(panel.gameObject));
        }

        // ---- notices and the activity log (added to a scene by its CoreModalControl) ----

        /// <summary>
        /// "InformationScene": the notice banners (cut1..cut3 on the stage, picked by the queued
        /// item's class name; each shown notice goes into the activity log) and the log viewer
        /// ("ViewLog", opened by StatusHandler.OnViewLog).
        /// </summary>
        public static void Information(SceneBuilder s)
        {
            InformationCutinControl info = s.Root<InformationCutinControl>("InformationCutin");
            RectTransform stage = SceneBuilder.Get<RectTransform>(info, "_Stage");
            var cutins = new List<ViewBase>
            {
                s.Script<InfoCut1View>(stage.gameObject),
                s.Script<InfoCut2View>(stage.gameObject),
                s.Script<InfoCut3View>(stage.gameObject),
            };
            SceneBuilder.Set(info, "_cutins", cutins);

            ActiveLogViewControl log = s.Root<ActiveLogViewControl>("ViewLog");
            Button close = SceneTable.Button(log, "Panel/CloseButton", log, "OnCloseDone", -1, "閉じる");
            log.firstSelected = close.gameObject;
        }

        // ---- help (the prefab CoreModalControl instantiates as "HelpScene") ----

        /// <summary>
        /// DefaultHelpPrefab: the page picture with "page / pages", next, previous and close
        /// (HelpCancelButton, which the help key clicks); unlabelled, as a copy sits in every scene
        /// that has a CoreModalControl.
        /// </summary>
        public static GameObject HelpPrefab()
        {
            HelpControl help = SceneTable.Prefab<HelpControl>("DefaultHelpPrefab");
            Button next = SceneTable.Button(help, "Stage/panel/NextButton", help, "OnNextDone");
            SceneTable.Button(help, "Stage/panel/RevButton", help, "OnRevDone");
            SceneTable.Button(help, "Stage/panel/HelpCancelButton", help, "OnCloseDone");
            help.firstSelected = next.gameObject;
            return help.gameObject;
        }
    }
}
