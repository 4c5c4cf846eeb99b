/*
 * Runs the modal screen that picks a player division and an enemy division at the selected map
 * base. OnOpen fills the enemy list from the base's corps and the player list from occupied
 * division slots, sets the three command buttons for the current mode, and after the open cue
 * preselects the first division on each side. Selection handlers keep selectPlayer and selectEnemy
 * for the battle, and unitIndex, unitLineIndex and isUnitIndexEnemy for the unit mini panel, which
 * steps cyclically through a division's six unit slots. onDone and onDoneEnc write a
 * BattleSettingData and leave the modal for a root node. The static fields battleMode and
 * mapBaseData are read here but never assigned by this class.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using System.Collections.Generic;
using RootManagers;
using DataSet;

/// <summary>
/// 部隊選択管理
/// </summary>
/// <remarks>
/// 部隊選択管理.
/// </remarks>
public class MapSelectorControl : ControlBaseT<MapSelectorView>
{

    // 戦術コマンドで使用
    /// <summary>
    /// ボタン配置.
    /// </summary>
    [SerializeField, SetComponent("Panel/Command/Button{0}", 3)]
    GameObject[] m_Button;

    /// <summary>
    /// Mini panel that OnInfoView fills with the unit in slot unitLineIndex of the current
    /// division.
    /// </summary>
    [SerializeField, SetComponent("Panel/InfoUnitMini")]
    GameObject m_InfoUnitMini;

    /// <summary>
    /// Division index chosen for the battle, or -1 for none; onDone and onDoneEnc refuse to proceed
    /// while it is -1.
    /// </summary>
    public int selectPlayer = -1;

    /// <summary>
    /// listIndex of the chosen enemy division, or -1 for none.
    /// </summary>
    public int selectEnemy = -1;

    List<DataSet.DivisionData> m_playerList = new List<DataSet.DivisionData>();
    List<DataSet.DivisionData> m_enemyList;

    /// <summary>
    /// index of the division shown in the mini panel; isUnitIndexEnemy says which list it belongs
    /// to.
    /// </summary>
    public int unitIndex;
    /// <summary>
    /// Unit slot 0 to 5 within that division.
    /// </summary>
    public int unitLineIndex;
    public bool isUnitIndexEnemy = false;
    public static bool battleMode = false;
    /// <summary>
    /// Must be assigned before onDone or onDoneEnc runs, since both read its name, geograph and id.
    /// </summary>
    public static DataSet.MapBaseDataSet mapBaseData;
    public GameData temp;

    [SerializeField, SetComponent("Panel/Player")]
    MapListPlayerHandler _PlayerList;

    List<GameObject> SelEnemys;

    List<GameObject> SelPlayers;

    [SerializeField, SetComponent("Panel/Enemy")]
    MapListPlayerHandler _EnemyList;

    [SetComponent("Panel/MenuPanelPrefab")]
    [SerializeField]
    coreSelectedEventExpander _MenuPanelPrefab;

    [SetComponent("Panel/Enemy/List/Group0")]
    [SerializeField]
    UnitGroupHandler _OnecSelect;

    [SerializeField]
    AudioClip _soundSetCheck;

    [SerializeField]
    AudioClip _soundSetClick;

    [SerializeField]
    AudioClip _soundSetDrop;

    [SerializeField]
    AudioClip _soundCancel;

    [SerializeField]
    AudioClip _soundSetAttack;

    /// <summary>
    /// Holds the last enemy chosen for a battle in a static field, so the value outlives this
    /// screen.
    /// </summary>
    public static int selectEnemyBackup = -1;

    /// <summary>
    /// 初期化.
    /// </summary>
    void Start()
    {
        // Initializes the view and registers this object with the modal controller.
        this.m_ViewBase.SetInitialize();

        CoreModalControl.Instance.addModal(this.gameObject);


        return;
    }

    public void onCancelDone(coreButtonEventData b)
    {
        
        CoreModalControl.Instance.restorModal(this.gameObject);
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        return;
    }


    /// <summary>
    /// 開く.
    /// </summary>
    public override void OnOpen()
    {
        // Full setup only runs on the first open; a repeated open only unlocks input.
        if (this.isShow == false)
        {
            this.isShow = true;

            // Clears both selections so a previous visit cannot start a battle with stale choices.
            this.selectPlayer = -1;
            this.selectEnemy = -1;

            //  敵リストを取得する.
            MapBaseDataSet mbase = this._userData.fieldMap.GetMapBase(this._userData.fieldMap.selectID);
            this.m_enemyList = this._userData.Divisions.GetEnemys(mbase.corps);
            this._EnemyList.SetList(this.m_enemyList);

            // 味方リストを取得する.
            this.m_playerList.Clear();
            // Only the first ten player slots are scanned, and a leader of -1 marks an empty slot
            // that is skipped.
            for (int i = 0; i < 10; i++)
            {
                if (this._userData.Divisions.player[i].leader != -1)
                {
                    this.m_playerList.Add(this._userData.Divisions.player[i]);
                }
            }

            this._PlayerList.SetList(this.m_playerList);


            // DrawList hides rows beyond the data, and the lists it returns feed
            // OnSelectDivisionOne.
            this.SelEnemys = this._EnemyList.DrawList();
            this.SelPlayers = this._PlayerList.DrawList();
            
            // In an event battle, starting the fight and surrendering are always enabled.
            if (MapSelectorControl.battleMode)
            {
                this.ButtonSetter(this.m_Button[0], 0, true, "開戦");
                this.ButtonSetter(this.m_Button[1], -1, true, string.Empty);
                this.ButtonSetter(this.m_Button[2], -1, true, "降伏");
            }
            else
            {
                // Outside event battles, both attack buttons are enabled only if the player can
                // attack this base.
                bool bAtk = this._userData.fieldMap.IsPlayerAttack(mbase);

                if (this.m_enemyList.Count > 0)
                {
                    // Button index 0 leads to the battle branch of onDone.
                    this.ButtonSetter(this.m_Button[0], 0, bAtk, "開戦");
                    this.ButtonSetter(this.m_Button[1], -1, bAtk, string.Empty);
                    this.ButtonSetter(this.m_Button[2], -1, true, "中止");
                }
                else
                {
                    // With no enemies, button 0 gets index 1 ("占領", occupy), which sends onDone
                    // down its occupy branch.
                    this.ButtonSetter(this.m_Button[0], 1, bAtk, "占領");
                    this.ButtonSetter(this.m_Button[1], -1, false, string.Empty);
                    this.ButtonSetter(this.m_Button[2], -1, true, "中止");
                }
            }


            this._PlayerList.Reset();
            this._EnemyList.Reset();

            this.m_ViewBase.ResetCue();
            this.m_ViewBase.AddCue("open");
            this.m_ViewBase.AddCue("wait");
            // Runs after the open and wait cues finish: it preselects divisions, unlocks input,
            // and on the first visit to this screen records a flag and opens help.
            this.m_ViewBase.ExecCue(() =>
            {
                this.OnSelectDivisionOne();
                this.OnUnlockInputFirst();
                this.EndModelEvent();
                // The flag is keyed by the object's name, so the help opens only once per name.
                if (this._systemData.defaultScreenSet.IsScreenFlag(this.gameObject.name) == false)
                {
                    this._systemData.defaultScreenSet.AddScreenFlag(this.gameObject.name);
                    CoreModalControl.ExecuteEventClick("SelectorMenuPanelPrefab/uiInfo_bt_que");
                }
                else
                {
                    InformationCutinControl.isDialog = true;
                }
            });
        }
        else
        {
            // A repeated open only restores input and the dialog flag; lists and selections stay
            // unchanged.
            this.OnUnlockInput();
            this.EndModelEvent();
            InformationCutinControl.isDialog = true;

        }
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    public override void OnClose()
    {
        this.isShow = false;

        // Input is locked before the close cue and is not unlocked here.
        this.OnlockInput();

        this.m_ViewBase.ResetCue();
        this.m_ViewBase.AddCue("close");
        this.m_ViewBase.AddCue("wait");
        this.m_ViewBase.ExecCue(() =>
        {
            this.EndModelEvent();
        });
    }

    /// <summary>
    /// An ix of -1 keeps the button's existing index, and an empty text keeps its label; a disabled
    /// button is tinted gray.
    /// </summary>
    void ButtonSetter(GameObject g, int ix, bool b, string tx)
    {
        coreButtonExpander sc = g.GetComponent<coreButtonExpander>();
        if (ix != -1)
        {
            sc.buttonIndex = ix;
        }
        sc.enableClick = b;
        sc.SetBaseColor((b) ? Color.white : Color.gray);

        if (!string.IsNullOrEmpty(tx))
        {
            g.GetComponent<valueControl>().text = tx;
        }


    }

    /// <summary>
    /// 部隊吹き出し.
    /// </summary>
    public void OnSelectDivisionOne()
    {
        // Walks backwards so the lowest row with data is handled last; since enemy toggles share a
        // group, that row ends up checked and its listIndex is left in selectEnemy.
        if (this.SelEnemys.Count > 0)
        {
            for (int i = this.SelEnemys.Count - 1; i >= 0; i--)
            {
                UnitGroupHandler el = this.SelEnemys[i].GetComponent<UnitGroupHandler>();
                if (el.data != null)
                {
                    this.SelEnemys[i].GetComponent<Toggle>().isOn = true;
                    el.SetSildRight(true);

                    this.selectEnemy = el.data.listIndex;
                }
            }

        }

        if (this.SelPlayers.Count > 0)
        {
            for (int i = this.SelPlayers.Count - 1; i >= 0; i--)
            {
                UnitGroupHandler el = this.SelPlayers[i].GetComponent<UnitGroupHandler>();
                if (el.data != null)
                {
                    // Standby player divisions are skipped, so selectPlayer stays -1 when every
                    // division is on standby.
                    if (el.data.IsStandby() == false)
                    {
                        this.SelPlayers[i].GetComponent<Toggle>().isOn = true;
                        el.SetSildLeft(true);

                        this.selectPlayer = el.data.index;

                    }
                }

            }

        }
    }

    /// <summary>
    /// 味方部隊一覧選択時.
    /// </summary>
    /// <param name="e"></param>
    public void OnSelectDivisionPlayer(coreButtonEventData e)
    {
        // buttonIndex holds the division index, which DrawList copies into each row's expander.
        this.selectPlayer = e.buttonIndex;

        this.OnInfoView();

        SoundManager5.Instance.PlaySystem(this._soundSetDrop);

    }

    /// <summary>
    /// 敵部隊一覧選択時.
    /// </summary>
    /// <param name="e"></param>
    public void OnSelectDivisionEnemy(coreButtonEventData e)
    {

        // Looks up the division by unitIndex, not by the event, so OnSelectEnemy must already have
        // set unitIndex to this division.
        DataSet.DivisionData dv = this.m_enemyList.Find(a =>
        {
            return (a.index == this.unitIndex);
        });
        this.selectEnemy = dv.listIndex;

        this.OnInfoView();

        SoundManager5.Instance.PlaySystem(this._soundSetDrop);

    }

    /// <summary>
    /// 味方の部隊選択時.
    /// </summary>
    /// <param name="e"></param>
    public void OnSelectPlayer(coreButtonEventData e)
    {
        Debug.Log("OnSelectPlayer= " + e.buttonIndex);
        // Switching to a new division resets the panel to its first occupied unit slot; selecting
        // the same index again keeps the current slot.
        if (this.unitIndex != e.buttonIndex)
        {
            this.isUnitIndexEnemy = false;
            this.unitIndex = e.buttonIndex;
            this.unitLineIndex = this.testIndex2(this.m_playerList.Find(a =>
            {
                return (a.index == this.unitIndex);
            }), 0, 0);
        }

        this.OnInfoView();
    }

    /// <summary>
    /// 敵の部隊選択時.
    /// </summary>
    /// <param name="e"></param>
    public void OnSelectEnemy(coreButtonEventData e)
    {
        Debug.Log("OnSelectEnemy= " + e.buttonIndex);
        if (this.unitIndex != e.buttonIndex)
        {
            this.isUnitIndexEnemy = true;
            this.unitIndex = e.buttonIndex;
            this.unitLineIndex = this.testIndex2(this.m_enemyList.Find(a =>
            {
                return (a.index == this.unitIndex);
            }), 0, 0);
        }
        this.OnInfoView();
    }

    /// <summary>
    /// Shows slot n (0 to 5) of the current player division, but only if that slot holds a unit.
    /// </summary>
    public void OnViewPlayer(int n)
    {
        Debug.Log("OnViewPlayer= " + this.unitIndex + "= " + n);
        DataSet.DivisionData dd = this.m_playerList.Find( a =>
        {
            return (a.index == this.unitIndex);
        });

        if (dd != null)
        {
            DataSet.UnitData uu = dd.unit[n];
            if (uu != null)
            {
                this.isUnitIndexEnemy = false;
                this.unitLineIndex = n;
                this.OnInfoView();
            }
        }
    }

    /// <summary>
    /// Enemy version of OnViewPlayer; the side flag changes only when the slot is occupied.
    /// </summary>
    public void OnViewEnemy(int n)
    {
        Debug.Log("OnViewPlayer= " + this.unitIndex + "= " + n);
        DataSet.DivisionData dd = this.m_enemyList.Find(a =>
        {
            return (a.index == this.unitIndex);
        });

        if (dd != null)
        {
            DataSet.UnitData uu = dd.unit[n];
            if (uu != null)
            {
                this.isUnitIndexEnemy = true;
                this.unitLineIndex = n;
                this.OnInfoView();
            }
        }
    }

    /// <summary>
    /// Steps the slot on the current side: a positive n scans right, a negative n scans left, and 0
    /// jumps to the first occupied slot.
    /// </summary>
    public void OnViewPlayerAdd(int n)
    {
        
        this.unitLineIndex = (this.isUnitIndexEnemy ? this.testIndex2(this.m_enemyList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }), this.unitLineIndex, n) : this.testIndex2(this.m_playerList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }),this.unitLineIndex,  n));
        this.OnInfoView();
    }

    /// <summary>
    /// Scans n+1 to n+6 modulo 6, so it wraps and ends back on n. For example, with n=4, slot 5
    /// empty and slot 0 occupied, it returns 0. It also returns 0 when all six slots are empty.
    /// </summary>
    public int OnRightScanDivisionUnit(DataSet.UnitData[] d, int n)
    {
        int rt = 0;
        for (int i = n + 1; i <= (n + 6); i++)
        {
            if (d[i % 6] != null)
            {
                rt = (i % 6);
                break;
            }
        }

        return rt;
    }
    
    /// <summary>
    /// Scans n+5 down to n modulo 6, and n+5 is n-1 around the ring. For example, with n=0 it
    /// checks 5, 4 and so on to 0. It returns 0 when every slot is empty.
    /// </summary>
    public int OnLeftScanDivisionUnit(DataSet.UnitData[] d, int n)
    {
        int rt = 0;
        for (int i = n+5; i >= (n + 0); i--)
        {
            if (d[i % 6] != null)
            {
                rt = (i % 6);
                break;
            }
        }

        return rt;

    }

    /// <summary>
    /// Picks the unit slot for division dv: v gives the direction from slot n, and v of 0 gives the
    /// lowest occupied slot. A null division returns 0.
    /// </summary>
    public int testIndex2(DataSet.DivisionData dv, int n, int v)
    {
        if (dv != null)
        {
            DataSet.UnitData[] uu = dv.unit;
            int rt = 0;
            if (v > 0)
            {
                rt = this.OnRightScanDivisionUnit(uu, n);
            }
            else if (v < 0)
            {
                rt = this.OnLeftScanDivisionUnit(uu, n);
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    if (uu[i] != null)
                    {
                        rt = (i % 6);
                        break;
                    }
                }
            }

            return (rt);
        }

        return 0;
    }

    public void OnInfoView()
    {
        Debug.Log("OnInfoView.isUnitIndexEnemy= "+this.isUnitIndexEnemy);
        Debug.Log("OnInfoView.unitIndex= " + this.unitIndex);
        Debug.Log("OnInfoView.unitLineIndex= " + this.unitLineIndex);
        {
            DataSet.DivisionData dv = (
                (this.isUnitIndexEnemy) ? this.m_enemyList.Find(a =>
                {
                    return (a.index == this.unitIndex);
                }) : this.m_playerList.Find(a =>
                {
                    return (a.index == this.unitIndex);
                }));

            // The panel is shown whenever the division is found, but it is redrawn only when the
            // slot holds a unit.
            if (dv != null)
            {
                DataSet.UnitData uu = dv.unit[this.unitLineIndex];
                if (uu != null)
                {
                    this.m_InfoUnitMini.GetComponent<IShowInfo>().InfomationDrawData(uu);
                }

                this.m_InfoUnitMini.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 右部隊.
    /// </summary>
    /// <param name="e"></param>
    public void OnRightDivisionUnit(coreButtonEventData e)
    {
        this.unitLineIndex = (this.isUnitIndexEnemy ? this.testIndex2(this.m_enemyList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }), this.unitLineIndex, 1) : this.testIndex2(this.m_playerList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }),this.unitLineIndex, 1));
        SoundManager5.Instance.PlaySystem(this._soundSetCheck);
        OnInfoView();
    }

    /// <summary>
    /// 左部隊.
    /// </summary>
    /// <param name="e"></param>
    public void OnLeftDivisionUnit(coreButtonEventData e)
    {

        this.unitLineIndex = (this.isUnitIndexEnemy ? this.testIndex2(this.m_enemyList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }), this.unitLineIndex, -1) : this.testIndex2(this.m_playerList.Find(a =>
        {
            return (a.index == this.unitIndex);
        }),this.unitLineIndex, -1));
        SoundManager5.Instance.PlaySystem(this._soundSetCheck);

        OnInfoView();
    }

    /// <summary>
    /// True when the event system's selected object matches any non-null entry of sel.
    /// </summary>
    bool GetCheckButton(GameObject[] sel)
    {
        GameObject g = CoreModalControl.Instance.EventSystemTarget.currentSelectedGameObject;
        bool b = false;

        for (int i = 0; i < sel.Length; i++)
        {
            if (sel[i] == null)
            {
                continue;
            }

            b = (g == sel[i]) ? true : b;
        }


        return b;
    }

    /// <summary>
    /// Maps input buttons to clicks on named UI objects; the else-if chain fires at most one action
    /// per frame, in this order.
    /// </summary>
    public override void OnKeyUpdate()
    {
        if (Input.GetButtonDown("HelpMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_que");
        }
        else if (Input.GetButtonDown("SaveMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_save");
        }
        else if (Input.GetButtonDown("LoadMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_load");
        }
        else if (Input.GetButtonDown("QuickSaveMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_saveQ");
        }
        else if (Input.GetButtonDown("QuickLoadMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_loadQ");
        }
        else if (Input.GetButtonDown("ConfigMode"))
        {
            CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_opt");
        }
        else if (Input.GetButtonDown("LeftButton"))
        {
            CoreModalControl.ExecuteEventClick("Panel/InfoUnitMini/<<");
        }
        else if (Input.GetButtonDown("RightButton"))
        {
            CoreModalControl.ExecuteEventClick("Panel/InfoUnitMini/>>");
        }
        else if (Input.GetButtonDown("Task"))
        {

            GameObject g = GameObject.Find("SelectorMenuPanelPrefab");
            if (g != null)
            {
                g.GetComponent<MenuHandler>().CallMainMenu();
            }
        }
    }

    /// <summary>
    /// In an event battle, right-click asks whether to surrender and, on yes, closes the modal and
    /// goes to the "lose" node; otherwise it cancels and closes the screen.
    /// </summary>
    public override void OnRightClick()
    {
        if (MapSelectorControl.battleMode == true)
        {
            GameObject go = CoreModalControl.Instance.GetModal("Dialog");
            DialogControl dialog = null;

            if (go)
            {
                dialog = go.GetComponent<DialogControl>();
            }

            if (dialog != null)
            {
                dialog.QueueDialogSwitch("降伏しますか？", b =>
                {
                    if (b)
                    {
                        MapControl.GoAttack = true;
                        CoreModalControl.Instance.restorModalEvent(() =>
                        {
                            RootManager.GoRootNode("lose");
                        });
                    }
                }, DialogControl.Mode.YesNo, true);
            }
        }
        else
        {
            SoundManager5.Instance.PlaySystem(this._soundCancel);
            CoreModalControl.Instance.restorModal(this.gameObject);

        }
    }

    public void OnRightKey()
    {
        CoreModalControl.ExecuteEventClick("Panel/InfoUnitMini/>>");
    }

    public void OnLeftKey()
    {
        CoreModalControl.ExecuteEventClick("Panel/InfoUnitMini/<<");
    }

    public void onDone( coreButtonEventData ev)
    {
        // Index 1 is the occupy button set in OnOpen: it needs only a player division and returns
        // to the "base" node with menumode 1.
        if (ev.buttonIndex == 1)
        {
            if (this.selectPlayer != -1)
            {
                MapControl.menumode = 1;
                this._userData.gameData.battleSettingData.Clear();
                SoundManager5.Instance.PlaySystem(this._soundCancel);
                MapControl.GoAttack = true;
                CoreModalControl.Instance.restorModalEvent(() =>
                {
                    RootManager.GoRootNode("base");
                });
            }
        }
        else
        {

            // A battle needs both sides chosen; slot 0 of battling is the player and slot 1 is the
            // enemy.
            if (this.selectPlayer != -1 && this.selectEnemy != -1)
            {
                MapSelectorControl.selectEnemyBackup = this.selectEnemy;
                MapControl.menumode = 2;
                this._userData.gameData.battleSettingData.Clear();
                this._userData.gameData.eventBattle = MapSelectorControl.battleMode;

                GameData.BattleSettingData bs = new GameData.BattleSettingData();

                bs.battling[0] = this.selectPlayer;
                bs.battling[1] = this.selectEnemy;

                bs.baseName = mapBaseData.name;
                bs.battleField = mapBaseData.geograph;
                bs.result[1] = 0;
                bs.mapBase = mapBaseData.id;

                // The wall goes to side 0 when the base's dominion is 1, otherwise to side 1.
                if (mapBaseData.dominion == 1)
                {
                    bs.wall[0] = mapBaseData.wall;
                }
                else
                {
                    bs.wall[1] = mapBaseData.wall;
                }
                this._userData.gameData.battleSettingData.Add(bs);

                SoundManager5.Instance.PlaySystem(this._soundSetAttack);

                MapControl.GoAttack = true;
                CoreModalControl.Instance.restorModalEvent(() =>
                {
                    RootManager.GoRootNode("battle");
                });
            }
        }
    }

    /// <summary>
    /// Same battle setup as onDone, except result[1] is set to 1 and no wall value is written.
    /// </summary>
    public void onDoneEnc(coreButtonEventData b)
    {
        if (this.selectPlayer != -1 && this.selectEnemy != -1)
        {
            MapControl.menumode = 2;
            this._userData.gameData.battleSettingData.Clear();
            this._userData.gameData.eventBattle = MapSelectorControl.battleMode;

            GameData.BattleSettingData bs = new GameData.BattleSettingData();

            bs.battling[0] = this.selectPlayer;
            bs.battling[1] = this.selectEnemy;

            bs.baseName = mapBaseData.name;
            bs.battleField = mapBaseData.geograph;
            bs.result[1] = 1;
            bs.mapBase = mapBaseData.id;
            this._userData.gameData.battleSettingData.Add(bs);

            SoundManager5.Instance.PlaySystem(this._soundSetAttack);

            MapControl.GoAttack = true;
            CoreModalControl.Instance.restorModalEvent(() =>
            {
                RootManager.GoRootNode("battle");
            });

        }
    }

    public void OnSetDivisionState(coreButtonEventData e)
    {
        // Toggle on sets state 2 and off sets state 3; buttonIndex indexes Divisions.player
        // directly.
        bool s = e.selectTarget.GetComponent<Toggle>().isOn;

        this._userData.Divisions.player[e.buttonIndex].state = (s == true) ? (byte)2 : (byte)3;

        SoundManager5.Instance.PlaySystem(this._soundSetCheck);


        this._PlayerList.OnCallUpdareDraw();

    }

    public void OnSetDivisionAllState(coreButtonEventData e)
    {
        // Every occupied player division gets the state carried in buttonIndex; empty slots with a
        // leader of -1 are skipped.
        foreach (DataSet.DivisionData d in this._userData.Divisions.player)
        {
            if (d.leader != -1)
            {
                d.state = e.buttonIndex;
            }
        }


        SoundManager5.Instance.PlaySystem(this._soundSetCheck);

        this._PlayerList.OnCallUpdareDraw();


    }
    
}
