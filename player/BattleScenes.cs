// Scene table entries for the battle (SceneTable.Scenes): BattleScene, BattleSelecter.
// Taken from the code: what the battle scripts find by name ("CanvasUi", "UiPanel", "DivisionText",
// "CanvasWaitButton", "FinalResult", "Main Camera"), what CoreModalControl registers (every ControlBase),
// the objects BattleView's fields must carry (GetComponent on them), the prefabs the code instantiates
// (held as inactive templates), and the button wirings a scene file would hold.
using System.Collections.Generic;
using BattleSystem;
using CoreSystem;
using DataSet;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the battle scenes in code for SceneTable. Each method creates the root objects a
    /// scene file would hold, sets the fields the battle scripts read, and adds persistent button
    /// listeners so clicks reach the same handlers a saved scene would call.
    /// </summary>
    public static class BattleScenes
    {
        // ---- small helpers ----

        static GameObject Obj(Component parent, string path)
        {
            // Placeholders.Child reuses a child with the same name and creates only the missing
            // levels. Calling Obj(c, "Panel") and then Child(c, "Panel/Name") therefore puts Name
            // under that same Panel object.
            return Placeholders.Child(parent.transform, path).gameObject;
        }

        // script T on a new child at path, its scene values set before its placeholders are filled
        static T Make<T>(SceneBuilder s, Component parent, string path, System.Action<T> setup) where T : Component
        {
            // The setup runs on the script before its remaining null serialized fields get blank
            // objects. Fields assigned here are kept, and only the ones left null are filled.
            return s.Script<T>(Obj(parent, path), setup);
        }

        /// <summary>
        /// This is for fields typed GameObject that must still carry a component. The child gets T,
        /// but only its GameObject is returned.
        /// </summary>
        static GameObject With<T>(Component parent, string path) where T : Component
        {
            return SceneBuilder.Child<T>(parent, path).gameObject;
        }

        /// <summary>
        /// Each index is formatted into the path. For example, "Barrier{0}" with count 2 gives
        /// children Barrier0 and Barrier1, in list order by index.
        /// </summary>
        static List<T> Many<T>(Component parent, string format, int count) where T : Component
        {
            var list = new List<T>();
            // Each child is created, or reused if it already exists, and gets component T from
            // SceneBuilder.Child.
            for (int i = 0; i < count; i++) list.Add(SceneBuilder.Child<T>(parent, string.Format(format, i)));
            return list;
        }

        static List<GameObject> ManyObj(Component parent, string format, int count)
        {
            var list = new List<GameObject>();
            // This is the same as Many, but the children carry no component, so callers add their
            // own (Image, for instance).
            for (int i = 0; i < count; i++) list.Add(Obj(parent, string.Format(format, i)));
            return list;
        }

        /// <summary>
        /// Creates a labelled button whose click calls BattleUiHandler.OnCommand with the command's
        /// enum value cast to int. This way every menu command goes through one handler.
        /// </summary>
        static Button Command(Component parent, string path, BattleUiHandler ui, HDDataSetDef.ENUMRESULT0 command, string label)
        {
            Button b = SceneBuilder.Child<Button>(parent, path);
            SceneBuilder.Label(b, label);
            // The listener is persistent, so it is stored on the button like a scene-file wiring,
            // not added at run time.
            b.onClick.AddPersistentListener(ui, "OnCommand", (int)command);
            return b;
        }

        // ---- prefab templates (inactive holder; Instantiate gives active clones) ----

        class Templates
        {
            /// <summary>
            /// These are the template objects the battle scripts clone: damage text, skill plate,
            /// field icon, final-result row, and the trick cut-in image and caption.
            /// </summary>
            public GameObject damage, plate, icon, divi, trickImage, trickScript;
            /// <summary>
            /// Index 0 is the player-side status panel and index 1 the enemy side, in the order the
            /// loop below adds them.
            /// </summary>
            public List<GameObject> status = new List<GameObject>();
            /// <summary>
            /// The list index is the effect id: entry i is the child named Effect{i}.
            /// </summary>
            public List<GameObject> effects = new List<GameObject>();
        }

        static Templates MakeTemplates(SceneBuilder s)
        {
            // The holder stays inactive, so the templates under it never show or run in the scene
            // themselves.
            var holder = new GameObject("BattlePrefabs");
            holder.SetActive(false);
            Transform h = holder.transform;
            var t = new Templates();

            // damage number: a Text with DamageView (fonts: counter, recovery, restore, damage72 ...)
            t.damage = Placeholders.Child(h, "DamageView").gameObject;
            SceneBuilder.Add<Text>(t.damage);
            // DamageView's font list is given five empty slots so that indexing into it does not
            // go out of range.
            DamageView dv = SceneBuilder.Add<DamageView>(t.damage);
            dv.fonts = new List<Font> { null, null, null, null, null };
            t.damage.AddComponent<TypefaceAnimator>();
            t.damage.AddComponent<TypefaceAnimator>();

            // skill plate: an Image with PlateView and its caption
            t.plate = Placeholders.Child(h, "PlateView").gameObject;
            SceneBuilder.Add<Image>(t.plate);
            SceneBuilder.Add<PlateView>(t.plate);

            // field skill icon
            t.icon = Placeholders.Child(h, "FieldIcon").gameObject;
            SceneBuilder.Add<Image>(t.icon);
            // FieldIconControl gets a child named Particle as its particle object.
            s.Script<FieldIconControl>(t.icon, f => f.particle = Obj(f, "Particle"));

            // final result division row
            t.divi = Placeholders.Child(h, "Divi").gameObject;
            s.Script<UnitListControl>(t.divi, u =>
            {
                // Six enemy and six player icon slots are created, each with an Image. For
                // example, Enemy0 to Enemy5.
                u.enemysUnitIcon = ManyObj(u, "Enemy{0}", 6);
                u.playerUnitIcon = ManyObj(u, "Player{0}", 6);
                foreach (GameObject g in u.enemysUnitIcon) SceneBuilder.Add<Image>(g);
                foreach (GameObject g in u.playerUnitIcon) SceneBuilder.Add<Image>(g);
                // The gauge object holds an HP caption and the gaug_hp image, both created under
                // it.
                u.gauges = Obj(u, "Gauges");
                SceneBuilder.Child<Text>(u.gauges.transform, "HP");
                SceneBuilder.Child<Image>(u.gauges.transform, "gaug_hp");
                u.number = With<Text>(u, "Number");
                u.veteran = With<Text>(u, "Veteran");
                u.damage = With<Text>(u, "Damage");
                u.results = With<Text>(u, "Results");
            });

            // trick cut-in portrait and caption
            t.trickImage = Placeholders.Child(h, "TrickImage").gameObject;
            SceneBuilder.Add<Image>(t.trickImage);
            t.trickScript = Placeholders.Child(h, "TrickScript").gameObject;
            SceneBuilder.Add<Text>(t.trickScript);

            // unit status panels: [0] player side, [1] enemy side
            for (int side = 0; side < 2; side++)
            {
                // Side 0 builds StatusPlayer and side 1 builds StatusEnemy.
                GameObject go = Placeholders.Child(h, side == 0 ? "StatusPlayer" : "StatusEnemy").gameObject;
                StatusControl sc = s.Script<StatusControl>(go, c =>
                {
                    c.backs = With<Image>(c, "backs");
                    c.image = With<Image>(c, "image");
                    c.button = With<Button>(c, "button");
                    c.job = With<Image>(c, "job");
                    c.leader = With<Image>(c, "leader");
                    c.target = Obj(c, "target");
                    c.BattleCursor = With<Image>(c, "BattleCursor");
                    // There are two divine markers, each an Image child.
                    c.divine = new List<GameObject> { With<Image>(c, "divine0"), With<Image>(c, "divine1") };
                    c.gaugeHP = With<Image>(c, "gaugeHP");
                    c.textHP = With<Text>(c, "textHP");
                    c.status = new List<GameObject>();
                    // Four status lines are created, status0 to status3, each a Text.
                    for (int i = 0; i < 4; i++) c.status.Add(With<Text>(c, "status" + i));
                    c.deathPanel = Obj(c, "deathPanel");
                    c.cancel = With<Button>(c, "cancel");
                });
                // This must run after Script, so that sc.button already holds the Button created
                // in the setup. Player panels call OnClickPlayer and enemy panels call
                // OnClickEnemys on their own StatusControl.
                SceneTable.Click(sc.button.GetComponent<Button>(), sc, side == 0 ? "OnClickPlayer" : "OnClickEnemys");
                t.status.Add(go);
            }

            // effects: blank particle templates, by effect id
            GameObject fx = Placeholders.Child(h, "Effects").gameObject;
            // This creates 300 blank particle templates, Effect0 to Effect299, in id order.
            for (int i = 0; i < 300; i++)
            {
                GameObject e = Placeholders.Child(fx.transform, "Effect" + i).gameObject;
                e.AddComponent<ParticleSystem>();
                t.effects.Add(e);
            }
            return t;
        }

        // ---- BattleScene ----

        // The battle field. CanvasUi holds BattleControl (the main loop, a modal panel that opens
        // itself in OnAddModal), BattleView (the cue player) and BattleCalc; UiPanel holds the command
        // buttons (BattleUiHandler) and DivisionText; the wait button, the talk window and the
        // division info panel are modal panels of their own.
        public static void Battle(SceneBuilder s)
        {
            // The templates come first because View hands them to the unit, field, round, cut-in
            // and result scripts.
            Templates t = MakeTemplates(s);
            // The camera is created before CanvasUi because View stores it as MainCamera and gives
            // it to FieldValueControl.
            Camera cam = s.Root<Camera>("Main Camera");

            BattleControl ctl = s.Root<BattleControl>("CanvasUi", c =>
            {
                // BattleCalc sits on the CanvasUi object itself, next to BattleControl, with a
                // DBtext child.
                BattleCalc bc = s.Script<BattleCalc>(c.gameObject, b => b.DBtext = Obj(b, "DBtext"));
                c.debugWindow = Obj(c, "DebugWindow");
                c.debugCanvas = Obj(c, "DebugCanvas");
                // View builds the whole battle UI inside BattleView's setup. Everything it sets on
                // the view exists before the lines below read it.
                BattleView v = s.Script<BattleView>(c.gameObject, view => View(s, view, bc, cam, t));
                SceneBuilder.Set(c, "m_ViewBase", v);
                // This reads back the handler View stored on the view, so BattleControl and
                // BattleView share one BattleUiHandler.
                SceneBuilder.Set(c, "m_battleUiHandler", SceneBuilder.Get<BattleUiHandler>(v, "m_battleUiHandler"));
                // The same BattleCalc is later handed to TacticsControl through ctl.bc.
                c.bc = bc;
                // input opens after the opening's cues (OnFirstCallback(bc.unLockFlag)), on the fight command
                bc.unLockFlag = true;
                // menuButton is the list View sets in the order fight, retreat, division info, so
                // index 0 is the fight command.
                c.firstSelected = SceneBuilder.Get<List<Button>>(v, "menuButton")[0].gameObject;
                // NextButton is a child of CanvasUi, and its click calls OnNext on BattleControl.
                c.WaitButton = SceneBuilder.Child<Button>(c, "NextButton");
                c.WaitButton.onClick.AddPersistentListener(c, "OnNext");
            });
            BattleView bv = ctl.GetComponent<BattleView>();

            // the click that releases a "waitunlock pause"
            s.Root<WaitButtonControl>("CanvasWaitButton", w =>
            {
                // Each modal panel below gets the same BattleView as its m_ViewBase.
                SceneBuilder.Set(w, "m_ViewBase", bv);
                Button b = SceneBuilder.Child<Button>(w, "Panel/WaitButton");
                SceneBuilder.Label(b, "次へ");
                b.onClick.AddPersistentListener(w, "OnNext");
                // The wait button is the panel's first selection, so keyboard input lands on it
                // when the panel opens.
                w.firstSelected = b.gameObject;
            });

            // talk window (pre- and after-battle lines)
            ScriptControl script = s.Root<ScriptControl>("CanvasBattleScript", c =>
            {
                // Obj creates Panel first. The Name, Lines and image children below reuse that
                // same Panel object.
                c.panel = Obj(c, "Panel");
                c.nameText = SceneBuilder.Child<Text>(c, "Panel/Name");
                c.linesText = SceneBuilder.Child<Text>(c, "Panel/Lines");
                c.image0 = SceneBuilder.Child<Image>(c, "Panel/Image0");
                c.image1 = SceneBuilder.Child<Image>(c, "Panel/Image1");
            });
            // BattleView reaches the talk window through this field, which holds the window's root
            // object.
            SceneBuilder.Set(bv, "battleScript", script.gameObject);

            // division info (the "ユニット情報" command)
            SkillCheckControl info = s.Root<SkillCheckControl>("CanvasDivisionInfo", c =>
            {
                SceneBuilder.Set(c, "m_ViewBase", bv);
                // Each division gets six icon slots, Icon0 to Icon5, stored as GameObjects.
                c._div0 = Many<Image>(c, "Plate/Div0/Icon{0}", 6).ConvertAll(a => a.gameObject);
                c._div1 = Many<Image>(c, "Plate/Div1/Icon{0}", 6).ConvertAll(a => a.gameObject);
                c._txt0 = Many<Text>(c, "Plate/Div0/Text{0}", 2);
                c._txt1 = Many<Text>(c, "Plate/Div1/Text{0}", 2);
                c._geog = Many<Text>(c, "Plate/Geog{0}", 6);
                c.plate = Obj(c, "Plate");
            });
            // BattleView reaches the division info panel through this field.
            SceneBuilder.Set(bv, "divisionInfo", info.gameObject);

            // the enemy division's tactics: six units by five tactics, the pointer (or the
            // selection) on one explains it; its panel shows on open, Return closes it
            TacticsControl tactics = s.Root<TacticsControl>("CanvasTactics", c =>
            {
                SceneBuilder.Set(c, "m_ViewBase", bv);
                // The calc is read from ctl.bc, which the CanvasUi setup already assigned.
                SceneBuilder.Set(c, "bc", ctl.bc);
                SceneBuilder.Set(c, "m_battleControl", ctl);
                GameObject panel = Obj(c, "Panel");
                // The panel starts hidden. All thirty tactic buttons are its children, so they are
                // hidden with it.
                panel.SetActive(false);
                SceneBuilder.Set(c, "panel", panel);
                SceneBuilder.Child<Text>(panel.transform, "Comment/Text");
                // Obj reuses the Comment object just created under Panel, so comment holds the
                // parent of the Comment/Text label.
                SceneBuilder.Set(c, "comment", Obj(c, "Panel/Comment"));
                SceneBuilder.Set(c, "icon", With<Image>(c, "Panel/Icon"));
                var buttons = new List<GameObject>();
                for (int i = 0; i < 30; i++)
                {
                    // The name encodes unit and tactic as i / 5 and i % 5. For example, i = 17
                    // gives Tactics32.
                    Button b = SceneBuilder.Child<Button>(panel.transform, string.Format("Tactics{0}{1}", i / 5, i % 5));
                    SceneBuilder.Child<Text>(b, "Text");
                    coreButtonExpander e = SceneBuilder.Add<coreButtonExpander>(b.gameObject);
                    // Pointer entry and keyboard selection both call OnEnter with unit * 10 +
                    // tactic. For i = 17 that is 3 * 10 + 2 = 32, and for i = 4 it is 4. Leaving
                    // the button calls OnExit.
                    foreach (string ev in new[] { "m_OnEnter", "m_OnSelect" })
                        SceneBuilder.Get<coreButtonEvent>(e, ev).AddPersistentListener(c, "OnEnter", i / 5 * 10 + i % 5);
                    SceneBuilder.Get<coreButtonEvent>(e, "m_OnExit").AddPersistentListener(c, "OnExit");
                    buttons.Add(b.gameObject);
                }
                SceneBuilder.Set(c, "button", buttons);
                // The first tactic button, Tactics00, is selected when the panel opens.
                c.firstSelected = buttons[0];
            });

            CoreModalControl modal = s.Modal();
            // GetComponentInChildren with true also finds DivisionText if it is inactive. The
            // enemy tactics button passes the string "CanvasTactics" to callOpen, so it must match
            // the root name used above.
            ctl.GetComponentInChildren<DivisionText>(true).tacticsEnemys.GetComponent<Button>().onClick.AddPersistentListener(modal, "callOpen", "CanvasTactics");
            Button close = SceneBuilder.Child<Button>(tactics, "Panel/Return");
            SceneBuilder.Label(close, "戻る");
            // Return closes the same modal by name. Both strings must stay equal to the tactics
            // root's name.
            close.onClick.AddPersistentListener(modal, "callClose", "CanvasTactics");
        }

        static void View(SceneBuilder s, BattleView v, BattleCalc bc, Camera cam, Templates t)
        {
            // command panel
            BattleUiHandler ui = Make<BattleUiHandler>(s, v, "UiPanel", null);
            SceneBuilder.Set(v, "m_battleUiHandler", ui);
            // The menu's three commands map to the enum values 必殺, 逃走 and ユニット情報, and each calls
            // OnCommand with that value as an int.
            Button fight = Command(ui, "Menu/Battle", ui, HDDataSetDef.ENUMRESULT0.必殺, "戦闘開始");
            Button retreat = Command(ui, "Menu/Retreat", ui, HDDataSetDef.ENUMRESULT0.逃走, "撤退");
            Button divInfo = Command(ui, "Menu/DivInfo", ui, HDDataSetDef.ENUMRESULT0.ユニット情報, "部隊情報");
            DivisionText dt = Make<DivisionText>(s, ui, "DivisionText", d =>
            {
                d.bc = bc;
                d.winSkip = Command(d, "WinSkip", ui, HDDataSetDef.ENUMRESULT0.スキップ, "勝利スキップ");
                d.enemySkill = Command(d, "EnemySkill", ui, HDDataSetDef.ENUMRESULT0.敵戦術, "敵戦術");
                // divData is the division info command button itself, not a separate object.
                d.divData = divInfo;
                d.tacticsPlayer = Command(d, "TacticsPlayer", ui, HDDataSetDef.ENUMRESULT0.戦術中止, "戦術中止").gameObject;
                // The enemy tactics button gets no OnCommand listener here. Battle wires it to
                // open the tactics modal instead.
                d.tacticsEnemys = SceneBuilder.Child<Button>(d, "TacticsEnemys").gameObject;
                d.config = SceneBuilder.Child<Button>(d, "Config").gameObject;
                // each side's tactic plate is its tactics button, labelled with the tactic
                d.plate = new List<GameObject> { d.tacticsPlayer, d.tacticsEnemys };
                d.pdiviTacticsText = SceneBuilder.Child<Text>(d.tacticsPlayer.transform, "Text");
                d.ediviTacticsText = SceneBuilder.Child<Text>(d.tacticsEnemys.transform, "Text");
            });
            // These are the six buttons wired to OnCommand. The enemy tactics and Config buttons
            // are not in the list.
            ui.commandButtons = new List<Button> { fight, retreat, divInfo, dt.winSkip, dt.enemySkill, dt.tacticsPlayer.GetComponent<Button>() };
            // The order here fixes what BattleControl takes as its first selection: index 0 is
            // fight.
            SceneBuilder.Set(v, "menuButton", new List<Button> { fight, retreat, divInfo });

            GameObject hud = Obj(v, "HUD");
            // The HUD is sized to 1280 by 720, and the same object is stored as both HUD and HUD2.
            hud.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            SceneBuilder.Set(v, "HUD", hud);
            SceneBuilder.Set(v, "HUD2", hud);
            SceneBuilder.Set(v, "MainCamera", cam.gameObject);
            SceneBuilder.Set(v, "fadePanel", SceneBuilder.Child<Image>(v, "FadePanel").gameObject);
            GameObject stage = Obj(v, "Stage");
            SceneBuilder.Add<SpriteRenderer>(stage);
            // The stage carries a SpriteRenderer plus StageData, with StageData's fields filled by
            // placeholders.
            s.Script<StageData>(stage);
            SceneBuilder.Set(v, "stage", stage);
            SceneBuilder.Set(v, "engage", SceneBuilder.Child<Image>(v, "Engage").gameObject);
            SceneBuilder.Set(v, "status", Obj(v, "Status"));
            SceneBuilder.Set(v, "basePanel", Obj(v, "BasePanel"));
            SceneBuilder.Set(v, "encountExplosion", SceneBuilder.Child<ParticleSystem>(v, "EncountExplosion").gameObject);
            SceneBuilder.Set(v, "surprisePanel", ManyObj(v, "Surprise{0}", 2));
            // The view gets the template list, player template first, then enemy, not clones.
            SceneBuilder.Set(v, "unitStatus", t.status);
            // One guide beacon is shared by RoundControl and FieldValueControl.
            GameObject beacon = Obj(v, "GuideBeacon");

            // round display
            RoundControl round = Make<RoundControl>(s, v, "Round", r => { r.platePrefab = t.plate; r.guideBeacon = beacon; });
            SceneBuilder.Set(v, "round", round.gameObject);

            // barrier / walls / force readouts
            FieldValueControl field = Make<FieldValueControl>(s, v, "Field", f =>
            {
                f.BV = v;
                // Each readout is a pair of children with indices 0 and 1, for example Barrier0
                // and Barrier1.
                f.barrier = Many<Text>(f, "Barrier{0}", 2);
                f.wall = Many<Text>(f, "Wall{0}", 2);
                f.force = Many<Text>(f, "Force{0}", 2);
                f.forceValue = Many<Text>(f, "ForceValue{0}", 2);
                f.forceSkill = Many<Text>(f, "ForceSkill{0}", 2);
                f.gauge = Many<Image>(f, "Gauge{0}", 2);
                f.fontPrefab = t.damage;
                f.platePrefab = t.plate;
                f.guideBeacon = beacon;
                f.MainCamera = cam.gameObject;
                f.basePanel = Obj(f, "BasePanel");
            });
            SceneBuilder.Set(v, "field", field.gameObject);

            // DifferenceControl gets two Text children, Text0 and Text1.
            DifferenceControl diff = Make<DifferenceControl>(s, v, "Difference", d => d.text = Many<Text>(d, "Text{0}", 2));
            SceneBuilder.Set(v, "difference", diff.gameObject);

            // cut-in
            CutinControl cut = Make<CutinControl>(s, v, "Cutin", c =>
            {
                c.BV = v;
                c.cutinBG = Obj(c, "CutinBG");
                c.line = Obj(c, "Line");
                // The cut-in background is a RawImage with UVScroll, on the CutinBG child.
                SceneBuilder.Add<RawImage>(c.cutinBG);
                SceneBuilder.Add<UVScroll>(c.cutinBG);
                c.image = SceneBuilder.Child<Image>(c, "Image").gameObject;
                c.graphic = SceneBuilder.Child<Image>(c, "Graphic").gameObject;
                c.text = SceneBuilder.Child<Text>(c, "Text").gameObject;
                c.title = SceneBuilder.Child<Text>(c, "Title").gameObject;
                c.trickTitle = SceneBuilder.Child<Text>(c, "TrickTitle").gameObject;
                foreach (GameObject title in new[] { c.title, c.trickTitle })
                {
                    title.AddComponent<TypefaceAnimator>();
                    title.AddComponent<TypefaceAnimator>();
                }
                // The trick image and caption templates come from the inactive holder.
                c.trickImagePrefab = t.trickImage;
                c.trickScriptPrefab = t.trickScript;
            });
            SceneBuilder.Set(v, "cutin", cut.gameObject);

            SkillField sf = Make<SkillField>(s, v, "SkillField", f =>
            {
                f.iconPrefab = t.icon;
                // Player and enemy field icons have separate parent objects.
                f.playerField = Obj(f, "PlayerField");
                f.enemyField = Obj(f, "EnemyField");
            });
            SceneBuilder.Set(v, "skillField", sf.gameObject);

            // the twelve unit slots (player 0-5 on the right, enemy 6-11 on the left) and the
            // positions effects play at
            EffectData effects = Make<EffectData>(s, v, "EffectData", e => { e.unit = new List<Transform>(); e.effects = t.effects; });
            var sprites = new List<GameObject>();
            for (int i = 0; i < 12; i++)
            {
                UnitControl u = Make<UnitControl>(s, v, string.Format("Units/Unit{0:00}", i), c =>
                {
                    // divi 0 is the player side and 1 the enemy side, and unit is the slot 0 to 5
                    // within that side.
                    c.divi = i / 6;
                    c.unit = i % 6;
                    int col = c.unit / 3, row = c.unit % 3;
                    // Slots form a 2-by-3 grid, mirrored by side. For example, i = 5 gives divi 0,
                    // col 1, row 2, at (5, -2). i = 7 gives divi 1, col 0, row 1, at (-3, -0.5).
                    c.transform.position = new Vector3((c.divi == 0 ? 1 : -1) * (3f + col * 2f), 1f - row * 1.5f, 0f);
                    c.image = Obj(c, "Image");
                    SceneBuilder.Add<SpriteRenderer>(c.image);
                    // Each unit's motion script gets twelve empty ailment slots.
                    s.Script<UnitMotionControl>(c.image, m => m.ailmentPrefab = new List<GameObject>(new GameObject[12]));
                    c.effectData = effects;
                    c.fontPrefab = t.damage;
                    c.platePrefab = t.plate;
                    c.scriptText = SceneBuilder.Child<Text>(c, "Script");
                });
                effects.unit.Add(u.transform);
                sprites.Add(u.gameObject);
            }
            // m_sprite lists all twelve unit objects in index order. The encount panel below gets
            // this same list.
            SceneBuilder.Set(v, "m_sprite", sprites);

            // encount card
            EncountControl enc = Make<EncountControl>(s, v, "EncountPanel", e =>
            {
                e.flags = ManyObj(e, "Flag{0}", 2);
                foreach (GameObject g in e.flags) SceneBuilder.Add<Image>(g);
                e.views = ManyObj(e, "View{0}", 2);
                e.window = Obj(e, "Window");
                e.textImage = With<Image>(e, "TextImage");
                // This is the same list object as m_sprite, already holding all twelve units.
                e.units = sprites;
                e.fontPrefab = t.damage;
                e.result = SceneBuilder.Child<Image>(e, "Result").gameObject;
                // Four player and four enemy slots are created, each given an Image.
                e.player = ManyObj(e, "Player{0}", 4);
                e.enemy = ManyObj(e, "Enemy{0}", 4);
                foreach (GameObject g in e.player) SceneBuilder.Add<Image>(g);
                foreach (GameObject g in e.enemy) SceneBuilder.Add<Image>(g);
            });
            SceneBuilder.Set(v, "encountPanel", enc.gameObject);

            // result of one battle
            ResultControl res = Make<ResultControl>(s, v, "ResultPanel", r =>
            {
                r.panel = Obj(r, "Panel");
                foreach (string f in new[] { "battlesText", "damagesText", "expText", "goldText", "saleText", "valorText",
                    "loyaltyText", "scoreText", "rewardText", "itemText", "unitNameText", "unitScriptText" })
                {
                    // The field is set by its name, so each string must match a ResultControl
                    // field. Its Text child uses the same name under Panel.
                    SceneBuilder.Set(r, f, SceneBuilder.Child<Text>(r, "Panel/" + f));
                }
                r.unitImage = SceneBuilder.Child<Image>(r, "Panel/unitImage");
            });
            SceneBuilder.Set(v, "ResultPanel", res.gameObject);

            // final result of the turn's battles (UnitListControl finds it as "FinalResult")
            FinalResultControl fin = Make<FinalResultControl>(s, v, "FinalResult", f =>
            {
                f.reward = Many<Text>(f, "Params/Reward{0}", 4);
                f.totals = Many<Text>(f, "Params/Total{0}", 2);
                f.paramsPanel = Obj(f, "Params");
                f.logPanel = Obj(f, "Log");
                f.diviListParent = Obj(f, "Log/List");
                // Each division row in the log is cloned from the Divi template under Log/List.
                f.diviPrefab = t.divi;
                f.getItemText = SceneBuilder.Child<Text>(f, "Params/GetItem").gameObject;
                f.getItemText.AddComponent<TypefaceAnimator>();
                f.resultLog = SceneBuilder.Child<Text>(f, "Log/ResultLog").gameObject;
                f.resultLog.AddComponent<TypefaceAnimator>();
            });
            SceneBuilder.Set(v, "FinalResultPanel", fin.gameObject);
        }

        // ---- BattleSelecter ----

        // The debug battle selecter: player divisions from DivisionDataSet_<difficulty> (0-9), the
        // enemy division from the dropdown (entries from 10), the field, day or night, main battle or
        // encount; start sets the battle up and lets the preloaded BattleScene in.
        public static void Selecter(SceneBuilder s)
        {
            BattleSelecter sel = s.Root<BattleSelecter>("BattleSelecter", b =>
            {
                // Ten zeroed state entries and a 50/50 force split are the starting values.
                b.state = new List<int>(new int[10]);
                b.force = new[] { 50, 50 };
                // There are six empty unit names. Each equipment and affix list is a separate
                // copy, so editing one does not change the others.
                b.unit = new List<string>(new string[] { "", "", "", "", "", "" });
                b.Equip0 = new List<string>(b.unit);
                b.Equip1 = new List<string>(b.unit);
                b.Suffix = new List<string>(b.unit);
                b.Prefix = new List<string>(b.unit);
                // DivisionSelecter gets a Dropdown on its own object, and selectEnemy below reads
                // that same Dropdown.
                b.divisionSelecter = Make<DivisionSelecter>(s, b, "Enemy", d => { d.BS = b; SceneBuilder.Add<Dropdown>(d.gameObject); });
                b.selectEnemy = b.divisionSelecter.GetComponent<Dropdown>();
                b.fieldSelecter = Make<FieldSelecter>(s, b, "Field", f => { f.BS = b; SceneBuilder.Add<Dropdown>(f.gameObject); });
            });
            // each dropdown's caption shows its chosen option
            foreach (Dropdown d in new[] { sel.selectEnemy, sel.fieldSelecter.GetComponent<Dropdown>() })
                d.captionText = SceneBuilder.Child<Text>(d, "Label");
            sel.selectEnemy.onValueChanged.AddPersistentListener(sel.divisionSelecter, "OnValueChanged");
            sel.fieldSelecter.GetComponent<Dropdown>().onValueChanged.AddPersistentListener(sel.fieldSelecter, "OnValueChanged");
            // day, night, main and encount are not set in the setup. They are read here as already
            // present on the selecter.
            sel.day.onValueChanged.AddPersistentListener(sel, "SetDay");
            sel.night.onValueChanged.AddPersistentListener(sel, "SetNight");
            sel.main.onValueChanged.AddPersistentListener(sel, "SetMain");
            sel.encount.onValueChanged.AddPersistentListener(sel, "SetEncount");
            SceneBuilder.Label(sel.StartButton, "戦闘開始");
            // The start button calls BattleStart on the selecter.
            sel.StartButton.onClick.AddPersistentListener(sel, "BattleStart");
        }
    }
}
