// The strategy layer's scenes and modals, as their scene files would hold them (rows of SceneTable):
// mission select and mission clear, the strategy map and the event-battle map with the map selector,
// equipment, barracks with the medallion screens, research with investment and the medallion forge,
// formation with the division tactics modal, treatment, and the menu bar (with the game info it
// opens) and status bar they share. Root scripts and names are
// taken from the code (what the scripts find and open by name, the paths of their SetComponent
// fields); everything else a script refers to is a blank placeholder (Placeholders.Fill).
using System;
using System.Collections.Generic;
using System.Reflection;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class StrategyScenes
    {
        // ---- scenes ----

        /// <summary>
        /// "MissionScene" (the graph's mission select): the missions whose conditions are met (a row
        /// click shows its details in "info"), "info/ExecButton" starts the chosen one.
        /// </summary>
        public static void MissionScene(SceneBuilder s)
        {
            MenuHandler menu = MenuBar(s, help: "help/mission01");
            // the screen is left only by 出撃: the items that leave it (map, treatment, formation,
            // equipment, barrack, research, win skip, end) are not interactable, and the menu starts
            // at Info
            Selectable[] items = SceneBuilder.Get<Selectable[]>(menu, "_menus");
            foreach (int i in new[] { 0, 1, 2, 3, 4, 5, 7, 8 }) items[i].interactable = false;
            SceneBuilder.Set(menu, "_startTarget", items[6].gameObject);
            StatusBar(s);
            MissionControl c = Screen<MissionControl, MissionView>(s, "Mission", null, "list", "info");
            coreListExpander list = SceneBuilder.Get<coreListExpander>(c, "_coreListExpander");
            // the keys move the selection (focusActive, as on every screen that answers Task): the
            // list, selected first, hands it to its row
            c.firstSelected = list.gameObject;
            c.focusActive = true;
            SceneBuilder.Get<coreButtonEvent>(list, "_OnSelect").AddPersistentListener(c, "OnMissionSelect");
            Transform content = Content(list);
            for (int i = 0; i < 6; i++)
            {
                GameObject g = Row<Button, coreButtonExpander>(content, "Row" + i);
                SceneBuilder.Add<valueControl>(g);
                OnClick(g).AddPersistentListener(c, "OnMissionSelect");
            }
            GameObject exec = SceneBuilder.Get<GameObject>(c, "_ExecButton");
            Button b = SceneBuilder.Add<Button>(exec);
            SceneTable.Click(b, c, "OnMissionDone");
            SceneBuilder.Label(b, "出撃");
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "MissionClearScene": the record, the rewards (four resources, items) and the goals; a
        /// click closes it and the graph goes on.
        /// </summary>
        public static void MissionClearScene(SceneBuilder s)
        {
            Screen<MissionClearControl, MissionClearView>(s, "MissionClear", m =>
            {
                // the panel of results that slides in on open and out on close
                SceneBuilder.Set(m.ViewBase, "_mainPanel", Placeholders.Child(m.transform, "Result").gameObject);
                SceneBuilder.Set(m, "_name", Result(m, "Name"));
                m.transform.Find("Result/Name").gameObject.AddComponent<Text>();
                SceneBuilder.Set(m, "_difficulty", Result(m, "Difficulty", "value1", "value2"));
                foreach (string f in new[] { "_clearTurn", "_clash", "_occupation", "_wins", "_lose", "_score", "_rate", "_evaluation" })
                    SceneBuilder.Set(m, f, Result(m, f.Substring(1), "value"));
                var reward = new List<GameObject>();
                for (int i = 0; i < 4; i++) reward.Add(Result(m, "Reward" + i, "value"));
                SceneBuilder.Set(m, "_reward", reward);
                // the goals start met; the screen clears the ones that were not
                var goals = new List<GameObject>();
                for (int i = 0; i < 3; i++)
                {
                    GameObject g = Result(m, "Goal" + i, "Label");
                    g.AddComponent<Toggle>().isOn = true;
                    goals.Add(g);
                }
                SceneBuilder.Set(m, "_goals", goals);
                SceneBuilder.Set(m, "_getItem", Placeholders.Child(m.transform, "Result/GetItem").gameObject);
                // the row each item won is shown with (a hidden template)
                GameObject prefab = Result(m, "GetItemPrefab", "Name", "valueText");
                prefab.AddComponent<Image>();
                prefab.SetActive(false);
                SceneBuilder.Set(m, "_getItemPrefab", prefab);
                SceneBuilder.Set(m, "MR", m.gameObject.AddComponent<MissionReward>());
                Placeholders.Child(m.transform, "Back").gameObject.AddComponent<Image>();
            });
            s.Modal();
        }

        /// <summary>
        /// "MapScene" (the graph's strategy map): the map ("Map": one button per base of m01's map,
        /// "Base0..2", whose index is the base id; a click shows the base in "BaseInfo" and opens
        /// the map selector on it), the selector over the map's camera, the menu and status bars;
        /// the save list, options and notices are added.
        /// </summary>
        public static void MapScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/map01");
            StatusBar(s);
            InfoUnit(s);
            MapCamera(s);
            MapSelector(s);
            MapControl c = s.Root<MapControl>("Map");
            string[] bases = { "王都", "東の砦", "南の村" };
            for (int i = 0; i < bases.Length; i++)
                SceneTable.Button(c, "Base" + i, c, "OnSetSelect", i, bases[i]);
            c.firstSelected = c.transform.Find("Base0").gameObject;
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "EventBattleScene": the base of the event battle ("BaseInfo"), the map selector (battle or
        /// surrender) that opens over it, "Select" (open the selector again), "EasyWin" (the win
        /// node) and "Next" (end the turn).
        /// </summary>
        public static void EventBattleScene(SceneBuilder s)
        {
            MenuHandler menu = MenuBar(s, help: "help/eventbattle01");
            StatusBar(s);
            InfoUnit(s);
            MapCamera(s);
            MapSelector(s);
            EventBattleControl c = Screen<EventBattleControl, EventBattleView>(s, "EventBattle", e => Replace(e.ViewBase, "m_menuPanel", menu));
            SceneTable.Button(c, "Select", c, "OnSetSelect", -1, "部隊選択");
            SceneTable.Button(c, "EasyWin", c, "OnEasyWinDone", -1, "簡易勝利");
            SceneTable.Button(c, "Next", c, "OnNextDone", -1, "ターン終了");
            SceneTable.Button(c, "Info", c, "OnViewInfo", -1, "情報");
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "EquipmentScene": divisions and their six unit slots (page 0, "Stage/Page0") or the unit
        /// list (page 1) beside the item list in four modes ("pages/type0..3": equip, buy, sell,
        /// use; in equip mode a row is selected and "Equip0" / "Equip1" / "EquipA" put it on the
        /// selected unit, in the other modes a row click buys, sells or uses it), the item type
        /// filters and the batch size.
        /// </summary>
        public static void EquipmentScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/equipment01");
            StatusBar(s);
            UnitInfoHandler unitInfo = InfoUnit(s);
            EquipmentControl c = Screen<EquipmentControl, EquipmentView>(s, "Equipment", null,
                "Stage/Divisionlist", "Stage/DivisionInfo", "Stage/Unitlist", "Stage/EquipmentList", "Stage/EquipmentList/info");
            c.focusActive = true;
            // divisions: ten groups (row i is division i); the selected division's six unit slots
            DivisionlistHandler divs = SceneBuilder.Get<DivisionlistHandler>(c, "_DivisionlistHandler");
            DivisionInfoHandler info = Divisions(c, divs);
            GameObject[] slots = SceneBuilder.Get<GameObject[]>(info, "_Unit");
            // the slot's two equipment icons take that item off the slot's unit
            for (int i = 0; i < slots.Length; i++)
                for (int k = 0; k < 2; k++)
                    SceneTable.Button(slots[i].transform, "Panel/equ" + k, c, "OnSetEquip" + k + "Reject", i);
            SceneTable.Button(c, "Stage/DivisionInfo/Equip0", c, "OnSetEquip0", -1, "装備1");
            SceneTable.Button(c, "Stage/DivisionInfo/Equip1", c, "OnSetEquip1", -1, "装備2");
            // units: fourteen tiles
            UnitlistHandler units = SceneBuilder.Get<UnitlistHandler>(c, "_UnitlistHandler");
            UnitTiles(units, 14);
            // a tile's equipment icon k takes item k off the tile's unit (its reject event)
            foreach (SingleUnitBlockHandler t in units.transform.Find("ListPanel/Content").GetComponentsInChildren<SingleUnitBlockHandler>(true))
            {
                for (int k = 0; k < 2; k++)
                    SceneTable.Button(t, "Panel/equ" + k, t, "OnRejectEquip", k);
                SceneBuilder.Get<coreButtonEvent>(t, "_equpRejectEvent").AddPersistentListener(c, "OnSetEquipA2Reject");
            }
            SceneTable.Button(c, "Stage/Unitlist/EquipA", c, "OnSetEquipA", -1, "装備");
            // items: eight rows
            EquiplistHandler items = SceneBuilder.Get<EquiplistHandler>(c, "_EquiplistHandler");
            Transform content = Content(SceneBuilder.Get<coreListExpander>(items, "_coreListExpander"));
            for (int i = 0; i < 8; i++)
            {
                GameObject g = Row<Toggle, coreToggleExpander>(content, "Item" + i);
                foreach (Type t in new[] { typeof(EquipBlockHandler), typeof(coreKeyExpander), typeof(coreDrugExpander) })
                    if (g.GetComponent(t) == null) Placeholders.Add(g, t);
                OnSelect(g).AddPersistentListener(items, "OnSelect");
            }
            SceneBuilder.Set(items, "_DropTarget", new[] { info.gameObject, units.gameObject });
            SceneBuilder.Set(items, "_StartTarget", new[] { divs.gameObject, units.gameObject });
            SceneBuilder.Set(items, "_LeftTarget", new[] { divs.gameObject, units.gameObject });
            SceneBuilder.Get<coreButtonEvent>(items, "_OnBaySubmit").AddPersistentListener(c, "OnBayEquip");
            SceneBuilder.Get<coreButtonEvent>(items, "_OnSaleSubmit").AddPersistentListener(c, "OnSaleEquip");
            SceneBuilder.Get<coreButtonEvent>(items, "_OnUseSubmit").AddPersistentListener(c, "OnUsedItem");
            GameObject[] modes = SceneBuilder.Get<GameObject[]>(items, "_ModeTypes");
            for (int i = 0; i < modes.Length; i++)
            {
                Row<Toggle, coreToggleExpander>(modes[i]).GetComponent<coreToggleExpander>().buttonIndex = i;
                OnClick(modes[i]).AddPersistentListener(items, "SetModeType");
            }
            // the twelve type filters: weapons and armour 0..10, then consumables (EquipType.ID.消耗品)
            Toggle[] filters = SceneBuilder.Get<Toggle[]>(items, "_Button");
            for (int i = 0; i < filters.Length; i++)
            {
                Row<Toggle, coreToggleExpander>(filters[i].gameObject).GetComponent<coreToggleExpander>().buttonIndex =
                    i < 11 ? i : (int)DataSet.EquipType.ID.消耗品;
                OnClick(filters[i].gameObject).AddPersistentListener(items, "SetFilter");
            }
            Changed(SceneBuilder.Get<SideSelectorButton>(c, "_TParButton")).AddPersistentListener(c, "OnSetCountPer");
            for (int i = 0; i < 2; i++)
                SceneTable.Button(c, "Stage/Page" + i, c, "OnPage", i, i == 0 ? "師団" : "ユニット");
            Share(c, unitInfo.gameObject);
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "BarrackScene": the front-line units (barrack 0, "Unitlist") and the barracks (barrack 1,
        /// "UnitBacklist"). A front-line tile's click opens the medallion screen for that unit (the
        /// screen's memo line), HomeMode on it sends it to the barracks; a barracks tile's click
        /// sends it back. "Stage/MedallionBuyButton" opens the medallion forge.
        /// </summary>
        public static void BarrackScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/barrack01");
            StatusBar(s);
            UnitInfoHandler unitInfo = InfoUnit(s);
            MedallionBuyControl buy = MedallionBuy(s);
            MedallionControl set = MedallionSet(s, buy);
            Share(set, unitInfo.gameObject);
            BarrackControl c = Screen<BarrackControl, BarrackView>(s, "Barrack", b => SceneBuilder.Set(b, "_MedallionControl", set),
                "Unitlist", "UnitBacklist", "Stage");
            UnitlistHandler front = SceneBuilder.Get<UnitlistHandler>(c, "_Unitlist");
            // the front-line list is selected first (it hands the selection to its tile)
            c.firstSelected = SceneBuilder.Get<coreListExpander>(front, "_coreListExpander").gameObject;
            c.focusActive = true;
            UnitlistHandler back = SceneBuilder.Get<UnitlistHandler>(c, "_UnitBacklist");
            SceneBuilder.Set(back, "_isBarracks", 1);
            SceneBuilder.Set(back, "_RevCount", true);
            UnitTiles(front, 14);
            UnitTiles(back, 14);
            SceneBuilder.Get<coreButtonEvent>(front, "_OnClick").AddPersistentListener(c, "OnMedallionSetShow");
            foreach (coreButtonExpander t in front.transform.Find("ListPanel/Content").GetComponentsInChildren<coreButtonExpander>(true))
            {
                coreKeyExpander k = SceneBuilder.Add<coreKeyExpander>(t.gameObject);
                SceneBuilder.Get<coreButtonEvent>(k, "m_OnHome").AddPersistentListener(c, "OnSetBarrackClick");
            }
            SceneBuilder.Get<coreButtonEvent>(back, "_OnClick").AddPersistentListener(c, "OnSetBarrackClick");
            SceneTable.Button(c, "Stage/MedallionBuyButton", c, "OnMedallionBuyShow", -1, "メダリオン生成");
            Share(c, unitInfo.gameObject);
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "ResearchScene": the 5x5 matrix of the page ("matrix/Res0..24": a click develops the
        /// node, through the "ResearchConform" box when the option asks for it), nine page tabs,
        /// the barrack hired units go to, "Stage/InvestmentButton" and "Stage/MedallionBuyButton".
        /// </summary>
        public static void ResearchScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/research01");
            StatusBar(s);
            MedallionBuyControl buy = MedallionBuy(s);
            Investment(s);
            ResearchControl c = Screen<ResearchControl, ResearchView>(s, "Research", r => SceneBuilder.Set(r, "_MedallionBuyControl", buy));
            c.focusActive = true;
            ResearchConform(s, c);
            ResearchListHandler list = SceneBuilder.Get<ResearchListHandler>(c, "_researchListHandler");
            foreach (ResUnitHandler r in SceneBuilder.Get<ResUnitHandler[]>(list, "_Res"))
            {
                coreButtonExpander b = SceneBuilder.Get<coreButtonExpander>(r, "_coreButtonExpander");
                SceneBuilder.Get<coreButtonEvent>(b, "m_OnClick").AddPersistentListener(c, "OnLevelUp");
                SceneBuilder.Get<coreButtonEvent>(b, "m_OnSelect").AddPersistentListener(c, "OnSelectMatrix");
            }
            Toggle[] pages = SceneBuilder.Get<Toggle[]>(list, "_Toggle");
            for (int i = 0; i < pages.Length; i++)
            {
                Row<Toggle, coreToggleExpander>(pages[i].gameObject).GetComponent<coreToggleExpander>().buttonIndex = i;
                OnClick(pages[i].gameObject).AddPersistentListener(c, "OnSetPage");
            }
            Changed(SceneBuilder.Get<SideSelectorButton>(c, "_sideSelectorButton")).AddPersistentListener(c, "SeetToBarrack");
            SceneTable.Button(c, "Stage/InvestmentButton", c, "OnInvestmentShow", -1, "投資");
            SceneTable.Button(c, "Stage/MedallionBuyButton", c, "OnMedallionShow", -1, "メダリオン生成");
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "FormationScene": the divisions ("Stage/Divisionlist/List/Group0..9": a click picks one),
        /// the picked division's six units (a click shows the unit in the unit info) and
        /// "Stage/DivisionInfo/OperationButton", which opens the division tactics ("Operation") for it.
        /// </summary>
        public static void FormationScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/formation01");
            StatusBar(s);
            UnitInfoHandler unitInfo = InfoUnit(s);
            OperationControl op = Operation(s);
            FormationControl c = Screen<FormationControl, FormationView>(s, "Formation", f => SceneBuilder.Set(f, "_OperationControl", op),
                "Stage/Divisionlist", "Stage/DivisionInfo");
            c.focusActive = true;
            DivisionInfoHandler info = Divisions(c, SceneBuilder.Get<DivisionlistHandler>(c, "_DivisionlistHandler"));
            foreach (GameObject g in SceneBuilder.Get<GameObject[]>(info, "_Unit"))
                OnClick(g).AddPersistentListener(info, "OnUnitInfoView");
            SceneTable.Button(c, "Stage/DivisionInfo/OperationButton", c, "OnOperation", -1, "戦術");
            Share(c, unitInfo.gameObject);
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        /// <summary>
        /// "TreatmentScene": the divisions with their treatment costs ("Stage/Divisionlist": a click
        /// picks one), the picked division's six units (a click treats that unit) and
        /// "Stage/HealAll", which treats every division not on standby.
        /// </summary>
        public static void TreatmentScene(SceneBuilder s)
        {
            MenuBar(s, help: "help/treatment01");
            StatusBar(s);
            TreatmentControl c = Screen<TreatmentControl, FormationView>(s, "Treatment", null, "Stage/Divisionlist", "Stage/DivisionInfo");
            c.focusActive = true;
            DivisionInfoHandler info = Divisions(c, SceneBuilder.Get<DivisionlistHandler>(c, "_DivisionlistHandler"));
            foreach (GameObject g in SceneBuilder.Get<GameObject[]>(info, "_Unit"))
                OnClick(g).AddPersistentListener(c, "OnHealUnit");
            SceneTable.Button(c, "Stage/HealAll", c, "OnHealAll", -1, "全員治療");
            s.Modal("SaveLoadScene", "OptionScene", "InformationScene");
        }

        // ---- modals ----

        // "MapSelector": player and enemy divisions (ten rows each: a click picks the division; a
        // player row's toggle sets that division's state), the buttons that set every player
        // division's state ("Panel/Player/AllState1..3", the index is the state: 1 puts them on),
        // the three command buttons (battle or occupy / - / cancel, or surrender in an event
        // battle, as the right click asks; MapSelectorControl sets their index and label), the unit
        // info, and the menu bar it finds as "SelectorMenuPanelPrefab".
        public static MapSelectorControl MapSelector(SceneBuilder s)
        {
            MapSelectorControl c = Screen<MapSelectorControl, MapSelectorView>(s, "MapSelector");
            c.focusActive = true;
            foreach (string f in new[] { "m_Player", "m_Enemy", "m_Command", "m_Info" })
            {
                RectTransform r = SceneBuilder.Get<RectTransform>(c.ViewBase, f);
                if (r.GetComponent<CanvasGroup>() == null) r.gameObject.AddComponent<CanvasGroup>();
            }
            GameObject info = SceneBuilder.Get<GameObject>(c, "m_InfoUnitMini");
            SceneBuilder.Add<UnitInfoHandler>(info);
            foreach (string side in new[] { "_PlayerList", "_EnemyList" })
            {
                MapListPlayerHandler list = SceneBuilder.Get<MapListPlayerHandler>(c, side);
                foreach (GameObject g in SceneBuilder.Get<GameObject[]>(list, "_List"))
                {
                    UnitGroupHandler h = UnitGroup(g);
                    OnClick(g).AddPersistentListener(c, side == "_PlayerList" ? "OnSelectDivisionPlayer" : "OnSelectEnemy");
                    SceneBuilder.Set(h, "_showInfo", info);
                    // the row's toggle: UnitGroupHandler sets its index to the division's
                    if (side == "_PlayerList")
                        OnClick(Row<Toggle, coreToggleExpander>(SceneBuilder.Get<Toggle>(h, "_ToggleSkill").gameObject)).AddPersistentListener(c, "OnSetDivisionState");
                }
                if (side == "_PlayerList")
                    for (int state = 1; state <= 3; state++)
                        SceneTable.Button(list, "AllState" + state, c, "OnSetDivisionAllState", state, new[] { "全部隊配置", "全部隊ON", "全部隊OFF" }[state - 1]);
            }
            GameObject[] buttons = SceneBuilder.Get<GameObject[]>(c, "m_Button");
            for (int i = 0; i < buttons.Length; i++)
            {
                Button b = SceneBuilder.Add<Button>(buttons[i]);
                SceneBuilder.Add<valueControl>(buttons[i]);
                SceneTable.Click(b, c, i == 2 ? "OnRightClick" : "onDone", i == 0 ? 0 : -1);
            }
            MenuBar(s, "SelectorMenuPanelPrefab", "help/map01").transform.SetParent(c.transform, false);
            return c;
        }

        // "InfoSub" (the game info that the menu's Info opens): the mission's moves, law, chaos, ruin
        // and the unit rows of the flags (its stage shows while open); Cancel closes it.
        public static void InfoSub(SceneBuilder s)
        {
            Screen<InfoSubControl, InvestmentView>(s, "InfoSub").transform.Find("Stage").gameObject.SetActive(false);
        }

        // "MedallionBuy" (the medallion forge): 40 kinds (tile i forges kind i + 1), the batch size
        // and auto-buy selectors, close.
        static MedallionBuyControl MedallionBuy(SceneBuilder s)
        {
            MedallionBuyControl c = Screen<MedallionBuyControl, MedallionBuyView>(s, "MedallionBuy");
            TitleRows(SceneBuilder.Get<TitleListHandler>(c, "_titleListHandler"));
            MedallionListHandler list = SceneBuilder.Get<MedallionListHandler>(c, "_MedallionListHandler");
            MedallionBlockHandler[] medals = SceneBuilder.Get<MedallionBlockHandler[]>(list, "_medals");
            // tile i's button has index i (kind i + 1, as OnCreateMedal and OnSetMedalA read it),
            // beside its toggle (whose index DrawData sets to the kind)
            for (int i = 0; i < medals.Length; i++)
                SceneTable.Click(SceneBuilder.Add<Button>(medals[i].gameObject), c, "OnCreateMedal", i);
            Changed(SceneBuilder.Get<SideSelectorButton>(c, "_count")).AddPersistentListener(c, "OnSetCountPer");
            Changed(SceneBuilder.Get<SideSelectorButton>(c, "_sideSelectorButton")).AddPersistentListener(c, "SetToAutoMedalBuy");
            SceneTable.Button(c, "Stage/CloseButton", c, "OnCloseClick", -1, "閉じる");
            return c;
        }

        // "MedallionSet" (a unit's titles): 40 kinds (tile i picks kind i + 1 into the next free
        // title slot), "Stage/SetButton" gives the titles, the name field (the end of an edit sets the
        // name) with "SetName", the rank-up button, close.
        static MedallionControl MedallionSet(SceneBuilder s, MedallionBuyControl buy)
        {
            MedallionControl c = Screen<MedallionControl, MedallionView>(s, "MedallionSet", m => SceneBuilder.Set(m, "_MedallionBuyControl", buy));
            TitleRows(SceneBuilder.Get<TitleListHandler>(c, "_titleListHandler"));
            MedallionListHandler list = SceneBuilder.Get<MedallionListHandler>(c, "_MedallionListHandler");
            MedallionBlockHandler[] medals = SceneBuilder.Get<MedallionBlockHandler[]>(list, "_medals");
            for (int i = 0; i < medals.Length; i++)
                SceneTable.Click(SceneBuilder.Add<Button>(medals[i].gameObject), c, "OnSetMedalA", i);
            SceneTable.Button(c, "Stage/SetButton", c, "OnSetTiles", -1, "称号を付ける");
            SceneTable.Button(c, "Stage/MedallionList/namechenge/SetName", c, "OnSetUnique", -1, "名前");
            SceneBuilder.Get<InputField>(c, "_InputFieldName").onEndEdit.AddPersistentListener(c, "OnSetUnique");
            GameObject rank = SceneBuilder.Get<valueControl>(c, "_RankupButton").gameObject;
            SceneTable.Click(SceneBuilder.Add<Button>(rank), c, "OnRankUp");
            SceneTable.Button(c, "Stage/CloseButton", c, "OnCloseClick", -1, "閉じる");
            return c;
        }

        // "Investment": six city ranks ("item0..5/Button": category i, paid in funds, the last two
        // also in ingots) and three resource limits ("item6/limit0..2/Button"), close.
        static InvestmentControl Investment(SceneBuilder s)
        {
            InvestmentControl c = Screen<InvestmentControl, InvestmentView>(s, "Investment");
            InvestmentListHandler list = SceneBuilder.Get<InvestmentListHandler>(c, "_investmentListHandler");
            InvestmentBlockHandler[] items = SceneBuilder.Get<InvestmentBlockHandler[]>(list, "_item");
            for (int i = 0; i < items.Length; i++)
            {
                SceneBuilder.Set(items[i], "_cat", i);
                SceneBuilder.Set(items[i], "_pays", new int[] { 2, 3 });
                SceneTable.Button(items[i], "Button", c, "OnRankUp", i, "投資");
            }
            InvestmentResourceBlockHandler[] limits = SceneBuilder.Get<InvestmentResourceBlockHandler[]>(list, "_mitem");
            for (int i = 0; i < limits.Length; i++)
                SceneTable.Button(limits[i], "Button", c, "OnLimitUp", i, "上限");
            SceneTable.Button(c, "Stage/CloseButton", c, "OnCloseClick", -1, "閉じる");
            return c;
        }

        // "ResearchConform": "Stage/info/okButton" runs the level-up it was opened for (its
        // exeButton, on close), cancel.
        static ResearchConformtControl ResearchConform(SceneBuilder s, ResearchControl research)
        {
            ResearchConformtControl c = Screen<ResearchConformtControl, ResearchConformView>(s, "ResearchConform");
            coreButtonExpander ok = SceneBuilder.Get<coreButtonExpander>(c, "_okButton");
            SceneBuilder.Get<coreButtonEvent>(ok, "m_OnClick").AddPersistentListener(c, "OnExec");
            SceneBuilder.Label(ok, "OK");
            SceneBuilder.Get<coreButtonEvent>(c, "_exeButton").AddPersistentListener(research, "OnLevelUpS");
            SceneTable.Button(c, "Stage/info/cancelButton", c, "OnCloseClick", -1, "キャンセル");
            return c;
        }

        // "Operation" (division tactics): the division's six units ("unitList/icon0..5"), the five
        // tactics of the unit in view ("skillList/Toggle0..4": a checked one is set on the
        // division), the target / cycle / timing selectors, close.
        static OperationControl Operation(SceneBuilder s)
        {
            OperationControl c = Screen<OperationControl, OperationView>(s, "Operation");
            OperationHander h = SceneBuilder.Get<OperationHander>(c, "_OperationHander");
            GameObject[] icons = SceneBuilder.Get<GameObject[]>(h, "_icon");
            for (int i = 0; i < icons.Length; i++)
            {
                Button b = SceneBuilder.Add<Button>(icons[i]);
                SceneBuilder.Add<valueControl>(icons[i]);
                SceneTable.Click(b, h, "SetUnitList", i);
            }
            foreach (GameObject g in SceneBuilder.Get<GameObject[]>(h, "_Item"))
            {
                Row<Toggle, coreToggleExpander>(g);
                SceneBuilder.Add<valueControl>(g);
                OnClick(g).AddPersistentListener(h, "SetSkillList");
                OnSelect(g).AddPersistentListener(h, "OnViewInfo");
            }
            SceneTable.Button(c, "Panel/Panel/CloseButton", c, "OnCloseClick", -1, "閉じる");
            return c;
        }

        // ---- shared parts ----

        // The menu bar of the strategy screens (MenuHandler's fifteen items) with the screen's help
        // pages, found by name ("MenuPanelPrefab": the screens' Task key and help;
        // "SelectorMenuPanelPrefab" in the map selector). Its save, load, option and info items
        // open the modals the scene adds (SaveLoadScene, OptionScene, InformationScene); its Info item
        // opens the game info (InfoSub) held beside it.
        static MenuHandler MenuBar(SceneBuilder s, string name = "MenuPanelPrefab", string help = null)
        {
            if (name == "MenuPanelPrefab") InfoSub(s);
            MenuHandler menu = s.Root<MenuHandler>(name);
            SceneTable.MenuItems(menu);
            if (help != null) SceneBuilder.Set(menu, "_helpImage", help);
            return menu;
        }

        // The status bar: turn, phase, resources, base counts and the memo line.
        static StatusHandler StatusBar(SceneBuilder s)
        {
            return LogButton(s.Root<StatusHandler>("StatusBar"));
        }

        // The status bar's log button: it opens the activity log ("ViewLog").
        public static StatusHandler LogButton(StatusHandler bar)
        {
            SceneTable.Button(bar, "uiInfo/LogButton", bar, "OnViewLog", -1, "ログ");
            return bar;
        }

        // The unit info panel the screens find as "./InfoUnitPrefab".
        static UnitInfoHandler InfoUnit(SceneBuilder s)
        {
            return s.Root<UnitInfoHandler>("InfoUnitPrefab");
        }

        // The map's camera (with the vignette the selector darkens) and the point it looks at.
        public static void MapCamera(SceneBuilder s)
        {
            GameObject cam = s.Root("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
            s.Root("lookObject");
        }

        // A standard screen: control T and its view V on one root. objects: the panels the view
        // moves (its _Objects and the data the editor records for them).
        static T Screen<T, V>(SceneBuilder s, string name, Action<T> setup = null, params string[] objects) where T : ControlBase where V : ViewBase
        {
            return s.Root<T>(name, c =>
            {
                V v = s.Script<V>(c.gameObject);
                SceneBuilder.Set(c, "m_ViewBase", v);
                if (objects.Length > 0)
                {
                    var panels = new GameObject[objects.Length];
                    for (int i = 0; i < objects.Length; i++) panels[i] = Placeholders.Child(c.transform, objects[i]).gameObject;
                    SceneBuilder.Set(v, "_Objects", panels);
                    v.ResetControlComponents();
                }
                if (setup != null) setup(c);
            });
        }

        // A result line of the clear screen: an object under "Result" with Text children.
        static GameObject Result(Component m, string name, params string[] texts)
        {
            GameObject g = Placeholders.Child(m.transform, "Result/" + name).gameObject;
            foreach (string t in texts) Placeholders.Child(g.transform, t).gameObject.AddComponent<Text>();
            return g;
        }

        // A list row (or a control that is one): a Selectable of kind S and the expander E that
        // reports its button index.
        static GameObject Row<S, E>(Component parent, string name) where S : Selectable where E : coreExpanderEventBase
        {
            return Row<S, E>(SceneBuilder.Child<S>(parent, name).gameObject);
        }

        static GameObject Row<S, E>(GameObject g) where S : Selectable where E : coreExpanderEventBase
        {
            SceneBuilder.Add<S>(g);
            SceneBuilder.Add<E>(g);
            return g;
        }

        // The rows of a list live under its "Content" (the list's own children hold its blank
        // prefab); nothing is selected before the first draw.
        static Transform Content(coreListExpander list)
        {
            Transform content = Placeholders.Child(list.transform, "Content");
            SceneBuilder.Set(list, "_content", content);
            list.SelectSelectable = null;
            return content;
        }

        static coreButtonEvent OnClick(GameObject g)
        {
            return SceneBuilder.Get<coreButtonEvent>(g.GetComponent<coreExpanderEventBase>(), "m_OnClick");
        }

        static coreButtonEvent OnSelect(GameObject g)
        {
            return SceneBuilder.Get<coreButtonEvent>(g.GetComponent<coreExpanderEventBase>(), "m_OnSelect");
        }

        static SideSelectorButton.SideSelectorEvent Changed(SideSelectorButton b)
        {
            return SceneBuilder.Get<SideSelectorButton.SideSelectorEvent>(b, "_OnChange");
        }

        // A division row: its toggle and the six unit icons (Images).
        static UnitGroupHandler UnitGroup(GameObject g)
        {
            Row<Toggle, coreToggleExpander>(g);
            UnitGroupHandler h = SceneBuilder.Add<UnitGroupHandler>(g);
            foreach (GameObject icon in SceneBuilder.Get<GameObject[]>(h, "_Icons"))
                if (icon.GetComponent<Image>() == null) icon.AddComponent<Image>();
            return h;
        }

        // The division list (ten groups, group i picks division i) and the picked division's six
        // unit slots (slot i is unit i), under a screen.
        static DivisionInfoHandler Divisions(Component screen, DivisionlistHandler divs)
        {
            GameObject[] groups = SceneBuilder.Get<GameObject[]>(divs, "_Group");
            for (int i = 0; i < groups.Length; i++)
            {
                UnitGroup(groups[i]).GetComponent<coreToggleExpander>().buttonIndex = i;
                OnSelect(groups[i]).AddPersistentListener(divs, "OnSelect");
            }
            DivisionInfoHandler info = SceneBuilder.Child<DivisionInfoHandler>(screen, "Stage/DivisionInfo");
            Replace(info, "_divisionlistHandler", divs);
            GameObject[] slots = SceneBuilder.Get<GameObject[]>(info, "_Unit");
            for (int i = 0; i < slots.Length; i++)
            {
                Row<Toggle, coreButtonExpander>(slots[i]);
                SceneBuilder.Add<UnitBlockHandler>(slots[i]);
                slots[i].GetComponent<coreButtonExpander>().buttonIndex = i;
                OnSelect(slots[i]).AddPersistentListener(info, "OnSelect");
            }
            return info;
        }

        // count unit tiles (SingleUnitBlockHandler) under a unit list's ListPanel; a selected tile
        // is the list's selectUnit, a click runs the list's _OnClick. The filter and sort
        // selectors report to OnSetFilters by their names.
        static void UnitTiles(UnitlistHandler list, int count)
        {
            SideSelectorButton[] filters = SceneBuilder.Get<SideSelectorButton[]>(list, "_Button");
            SceneBuilder.Set(filters[0], "_texts", new[] { "全て", "未編成", "編成済" });
            foreach (SideSelectorButton b in filters)
                Changed(b).AddPersistentListener(list, "OnSetFilters");
            Changed(SceneBuilder.Get<SideSelectorButton>(list, "_FindButton")).AddPersistentListener(list, "OnSetFilters");
            Transform content = Content(SceneBuilder.Get<coreListExpander>(list, "_coreListExpander"));
            for (int i = 0; i < count; i++)
            {
                GameObject g = Row<Button, coreButtonExpander>(content, "Unit" + i);
                SceneBuilder.Add<SingleUnitBlockHandler>(g);
                OnSelect(g).AddPersistentListener(list, "OnSelect");
            }
        }

        // A title list (two blocks of ten title rows, each a toggle).
        static void TitleRows(TitleListHandler titles)
        {
            foreach (TitleListBlockHandler b in SceneBuilder.Get<TitleListBlockHandler[]>(titles, "_titleLists"))
                foreach (SingleTitleBlockHandler r in SceneBuilder.Get<SingleTitleBlockHandler[]>(b, "_titles"))
                    Row<Toggle, coreToggleExpander>(r.gameObject);
        }

        // Sets a reference field to an object of the scene, removing the blank stand-in it held.
        static void Replace(object target, string field, Component value)
        {
            Component old = SceneBuilder.Get<Component>(target, field);
            if (old != null && old != value) UnityEngine.Object.DestroyImmediate(old.gameObject);
            SceneBuilder.Set(target, field, value);
        }

        // The "./Name" references (SetComponent) of the scripts under root go to the object of that
        // name another root of the scene holds; the blank stand-ins made for them are removed.
        static void Share(Component root, GameObject shared)
        {
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            string path = "./" + shared.name;
            var blanks = new List<GameObject>();
            foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!Placeholders.IsGameScript(m.GetType())) continue;
                for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(fields))
                    {
                        SetComponentAttribute a = (SetComponentAttribute)Attribute.GetCustomAttribute(f, typeof(SetComponentAttribute));
                        if (a == null || a.path != path) continue;
                        UnityEngine.Object old = f.GetValue(m) as UnityEngine.Object;
                        GameObject oldGo = old is GameObject ? (GameObject)old : old is Component ? ((Component)old).gameObject : null;
                        if (oldGo != null && oldGo != shared && !blanks.Contains(oldGo)) blanks.Add(oldGo);
                        f.SetValue(m, f.FieldType == typeof(GameObject) ? (object)shared : shared.GetComponent(f.FieldType));
                    }
                }
            }
            foreach (GameObject b in blanks) UnityEngine.Object.DestroyImmediate(b);
        }
    }
}
