/*
 * Turns battle cues into on-screen animation and sound. OnExecCue takes a string array whose first
 * entry names the cue, decodes the array into a matching code object and starts one coroutine or
 * call for it; most handlers finish by calling EndSynchronized, and data-only cues call it at
 * once. Cues that build state must come first: make cues fill _make and regist fills _regist
 * before open reads them, and the make* and clear* cues store the result, division and geographic
 * data that later result and info cues display. Twelve unit sprites in m_sprite and their status
 * panels, named statusNN under status, are addressed by powered*6+unit throughout. Timing scales
 * with the battle option speeds through SetWait and SetMove, and the isPlateSliding flag and
 * per-unit isMove polling keep later steps from starting before earlier animations end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using CoreSystem;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace BattleSystem
{
    /// <summary>
    /// Damage, status and life values arrive already computed inside the decoded cue codes; the
    /// methods below display them, move sprites and cameras, and play sounds and effects through
    /// the Inspector references that follow.
    /// </summary>
    public class BattleView : ViewBase
    {

        [SerializeField] private BattleUiHandler m_battleUiHandler;
        [SerializeField] private GameObject fadePanel;
        [CheckComponent("Main Camera")]
        [SerializeField] private GameObject MainCamera;
        [SerializeField] private GameObject HUD;
        [SerializeField] private GameObject HUD2;
        [SerializeField] private GameObject stage;
        [SerializeField] private GameObject engage;
        [SerializeField] private GameObject status;
        [SerializeField] private GameObject round;
        [SerializeField] private GameObject field;
        [SerializeField] private GameObject difference;
        [SerializeField] private GameObject cutin;
        [SerializeField] private GameObject skillField;
        [SerializeField] private GameObject encountPanel;
        [SerializeField] private GameObject basePanel;
        [SerializeField] private GameObject ResultPanel;
        [SerializeField] private GameObject FinalResultPanel;
        [SerializeField] private GameObject encountExplosion;
        [SerializeField] private GameObject battleScript;
        [SerializeField] private GameObject divisionInfo;
        /// <summary>
        /// Side banners for a surprise opening: index 1 slides in when _reg.surprise is 0 or 2 and
        /// index 0 when it is 1 or 2, so a value of 2 moves both.
        /// </summary>
        [SerializeField] private List<GameObject> surprisePanel;
        /// <summary>
        /// Start fills this with twelve false flags, one per slot; HitEffectClear writes indices 0
        /// to 11 directly, so it needs Start to have run first.
        /// </summary>
        public List<bool> hitEffect = new List<bool>();
        /// <summary>
        /// Status panel prefabs: Makes instantiates element 0 for powered 0 and element 1 for any
        /// other powered value.
        /// </summary>
        [SerializeField] private List<GameObject> unitStatus;
        /// <summary>
        /// Buttons whose up and down links SetStatusNavigation points into the status button grid;
        /// menuButton[2] is also the up target given to grid cells that have nothing above them.
        /// </summary>
        [SerializeField] private List<Button> menuButton;
        /// <summary>
        /// Twelve unit objects, each carrying a UnitControl. Slot = powered*6 + unit, so slots 0–5
        /// are powered 0 (summed into the pl totals in BattleInit) and 6–11 are powered 1 (the en
        /// totals); the same number names the status panel statusNN.
        /// </summary>
        [SerializeField] private List<GameObject> m_sprite;
        private int _target;
        private Camera viewCamera;
        private bool register;
        /// <summary>
        /// One entry per powered side, written by Makes from each unit's surprise value; the last
        /// unit made on a side overwrites earlier ones.
        /// </summary>
        private List<int> surpriseSlider;
        private RegistCode _regist;
        /// <summary>
        /// Filled in cue order by make cues; BattleInit reads entries 0 to 11 against m_sprite[0]
        /// to m_sprite[11], so the twelve make cues have to arrive in slot order and before regist.
        /// </summary>
        private List<MakeCode> _make;
        /// <summary>
        /// Twelve status panel anchor positions built by SetStatusPosion, indexed by slot.
        /// </summary>
        private List<Vector3> statusPosion;
        private ResultCode _result;
        private GetItemCode _getItem;
        private ViewUnitOfBattleEnd _viewUnit;
        private List<ResultDivisionListCode> _diviList;
        /// <summary>
        /// Cleared by clearDiviInfo, appended to by makeDiviInfo and read when viewDiviInfo first
        /// opens the info panel.
        /// </summary>
        private List<DiviSionInfoCode> _diviSionInfo;
        private FinalResultCode _finalResult;
        private GeographicCode _geographic;
        /// <summary>
        /// Start position of the engage plate, captured in Start so NextRound can put the plate
        /// back after earlier sequences leave it at x -128 and faded out.
        /// </summary>
        private Vector3 engagePos;

        /// <summary>
        /// Set once BattleInit has applied sprites, stage, music and the opening plate or encounter
        /// panel.
        /// </summary>
        public bool makeEnd;
        public bool openEnd;
        /// <summary>
        /// True while the CanvasWaitButton modal raised by the modal cue is active; it stops a
        /// second modal cue from activating it again, and the restore and delete cues clear it.
        /// </summary>
        public bool isWaitModal = false;
        /// <summary>
        /// Cleared at the start of each Attack; while it is true, TrickCutin skips its cut-in and
        /// goes straight to EndSynchronized.
        /// </summary>
        public bool skipFlag = false;
        //=============================================
        [HideInInspector] public bool waitType {
            // Each option property below reads the current battle option on every access, so a
            // speed or display change made during a battle takes effect on the next call that uses
            // it.
            get { return GameDatas.Instance.optoinData.battleOption.clickWait; }
        }
        [HideInInspector] public float waitTime {
            get { return GameDatas.Instance.optoinData.battleOption.batttleSpeed; }
        }
        /// <summary>
        /// Fixed 0.1 second pad that SetWait and SetMove add when their second argument is true; it
        /// is also the threshold against which moveTime is compared to decide whether camera and
        /// unit motions run at all.
        /// </summary>
        [HideInInspector] public float miniWait = 0.1f;
        [HideInInspector] public float moveTime {
            get { return GameDatas.Instance.optoinData.battleOption.batttleMoved; }
        }
        //=============================================
        [HideInInspector] public bool voice {
            get{ return GameDatas.Instance.optoinData.battleOption.voice; }
        }
        [HideInInspector] public bool particle {
            get{ return GameDatas.Instance.optoinData.battleOption.particle; }
        }
        [HideInInspector] public bool viewCutin {
            get{ return GameDatas.Instance.optoinData.battleOption.cutIn; }
        }
        [HideInInspector] public int scriptEvent {
            get{ return GameDatas.Instance.optoinData.battleOption.script; }
        }
        public static List<bool> soundFlag;
        //=============================================
        private bool isPlateSliding = false;
        [HideInInspector] public bool isClick = false;
        /// <summary>
        /// Scales a base wait by the speed option, with waitTime 1.5 leaving w unchanged: time =
        /// w*waitTime/1.5, plus miniWait when sw is true. With waitTime 1.5, SetWait(0.5f, true)
        /// gives 0.5 + 0.1 = 0.6 s; with waitTime 3 it gives 1.0 + 0.1 = 1.1 s; with waitTime 0
        /// only the 0.1 pad remains, or zero when sw is false.
        /// </summary>
        public float SetWait(float w,bool sw = false)
        {//スピードに対して設定
            float time = (w * waitTime / 1.5f )+ (sw ? miniWait : 0);  //時間調整
            return time;
        }
        /// <summary>
        /// Same scaling as SetWait but from the movement-speed option, used for tween durations and
        /// some pauses; e.g. moveTime 0.75 turns SetMove(1, true) into 1*0.75/1.5 + 0.1 = 0.6 s.
        /// </summary>
        public float SetMove(float w,bool sw = false)
        {//移動スピードに対して設定
            float time = w * moveTime / 1.5f + (sw ? miniWait : 0);
            return time;
        }
        /// <summary>
        /// Waits for the scaled time w*waitTime/1.5 but never less than m: with waitTime 0.3, w 1
        /// and m 0.5 the scaled 0.2 s is raised to 0.5 s.
        /// </summary>
        public IEnumerator WaitCoroutine(float w,float m)
        {
            yield return new WaitForSeconds(((w * waitTime / 1.5f) < m) ? m : w * waitTime / 1.5f );
        }
//=============================================
        void Update()
        {
            // Recomputed every frame: the view counts as stand-by only while no dialog is open and
            // the game is not quitting.
            isStandBy = !(DialogControl.isDialog || DialogControl.Quiting);
        }

        //=============================================
        // 変更
        //=============================================
        public override void ResetControlComponents()
        {
            SetControlComponents();
        }

        //=============================================
        // 名称設定
        //=============================================
        public override void SetControlComponents()
        {

        }

        // Use this for initialization
        void Start()
        {
            // All per-battle containers and code objects are created here, so cues handled before
            // Start has run would find _make, _regist and the other codes still null.
            viewCamera = MainCamera.GetComponent<Camera>();
            _make = new List<MakeCode>();
            _regist = new RegistCode();
            surpriseSlider = new List<int>(){0,0};
            engagePos = engage.GetComponent<RectTransform>().localPosition;
            _result = new ResultCode();
            _getItem = new GetItemCode();
            _viewUnit = new ViewUnitOfBattleEnd();
            _diviList = new List<ResultDivisionListCode>();
            _finalResult = new FinalResultCode();
            _diviSionInfo = new List<DiviSionInfoCode>();
            _geographic = new GeographicCode();
            for (int i = 0; i < 12; i++)
            {
                hitEffect.Add((false));
            }
            SetStatusPosion();
        }

        public void HitEffectClear()
        {
            for (int i = 0; i < 12; i++)
            {
                hitEffect[i] = false;
            }
        }
        /// <summary>
        /// Lays out two blocks of three rows by two columns, rows 55 units apart: slots 0–2 at x
        /// 304 and 3–5 at x 524, slots 6–8 at x -304 and 9–11 at x -524, each block's rows at y 27,
        /// -28 and -83.
        /// </summary>
        private void SetStatusPosion()
        {
            statusPosion = new List<Vector3>();
            int x = 304;
            int y = 27;
            for (int i = 0; i < 6; i++)
            {
                // Example: slot 4 lands in the second column (x 304 + 220 = 524) and second row (y
                // 27 - (4-3)*55 = -28).
                statusPosion.Add(new Vector3(i < 3 ? x : x + 220, i < 3 ? y - i *55 : y - (i-3) *55, 0 ));
            }
            x = -304;
            y = 27;
            for (int i = 0; i < 6; i++)
            {
                // Mirror of the first block: the same rows, with x negated and the second column
                // moved a further 220 to the left.
                statusPosion.Add(new Vector3(i < 3 ? x : x - 220, i < 3 ? y - i *55 : y - (i-3) *55, 0 ));
            }
        }
        /// <summary>
        /// ユニット作成
        /// </summary>
        /// <param name="_m"></param>
        private IEnumerator Makes(MakeCode _m)
        {
            // Builds one unit's status panel: slot uo = powered*6 + unit, e.g. powered 1 and unit
            // 2 give slot 8. The panel is instantiated under status, registered with the UI
            // handler, made non-interactive and hidden, then initialised at statusPosion[uo];
            // BattleInit shows it later unless the battle starts as an encounter.
            int uo = _m.powered * 6 + _m.unit;
            GameObject unitPanel = _m.powered == 0 ? unitStatus[0] : unitStatus[1];
            m_sprite[uo].GetComponent<UnitControl>().status = Instantiate(unitPanel);
            m_sprite[uo].GetComponent<UnitControl>().status.transform.parent = status.transform;
            // The statusNN name (status08 for slot 8) is the key that the later FindChild lookups
            // in this class use, so it has to stay two-digit and one per slot.
            m_sprite[uo].GetComponent<UnitControl>().status.name = string.Format("status{0:00}",uo);
            m_battleUiHandler.status.Add(m_sprite[uo].GetComponent<UnitControl>().status);
            m_sprite[uo].GetComponent<UnitControl>().status.GetComponent<StatusControl>().ButtonInteractive(false);
            m_sprite[uo].GetComponent<UnitControl>().status.GetComponent<StatusControl>().Hide();
            m_sprite[uo].GetComponent<UnitControl>().status.GetComponent<StatusControl>().Init(_m,statusPosion[uo]);
            surpriseSlider[_m.powered] = _m.surprise;
            
            Debug.Log("ユニット作成[pow="+_m.powered+"]：" + uo);

            // EndSynchronized comes only after a scaled 0.5 s plus the 0.1 pad, giving each made
            // unit its own pause.
            yield return new WaitForSeconds(SetWait(0.5f,true));
            EndSynchronized();
        }
        /// <summary>
        /// Wires UI navigation between the visible status buttons and the menu buttons. Slots are
        /// remapped into twelve cells read as rows of four (cell = row*4 + column), the menu
        /// buttons are pointed at the first reachable cells, SelectbleEventSetter is applied to the
        /// cells, and then each filled cell gets missing left, right and down links that skip empty
        /// cells and wrap around its row or column, plus an up link to menuButton[2] when nothing
        /// lies above it.
        /// </summary>
        private void SetStatusNavigation()
        {
            List<GameObject> btn = new List<GameObject>();
            for (int i = 0; i < 12; i++)
            {
                btn.Add(null);
            }

            // Slot-to-cell map. Column 0 holds slots 9, 10, 11, column 1 slots 6, 7, 8, column 2
            // slots 0, 1, 2 and column 3 slots 3, 4, 5, each going down rows 0 to 2; e.g. slot 7
            // goes to cell 5 (row 1, column 1).
            int no = 0;
            for (int i = 0; i < 12; i++)
            {
                switch (i)
                {
                    case 9: no = 0; break;
                    case 6: no = 1; break;
                    case 0: no = 2; break;
                    case 3: no = 3; break;
                    case 10: no = 4; break;
                    case 7: no = 5; break;
                    case 1: no = 6; break;
                    case 4: no = 7; break;
                    case 11: no = 8; break;
                    case 8: no = 9; break;
                    case 2: no = 10; break;
                    case 5: no = 11; break;
                }
                // Only slots whose button object is active enter the grid; other cells stay null
                // and are treated as empty below.
                if (m_sprite[i].GetComponent<UnitControl>().status.GetComponent<StatusControl>().button.activeSelf)
                {
                    btn[no] = m_sprite[i].GetComponent<UnitControl>().status.GetComponent<StatusControl>().button;
                }
            }
            // Up from each menu button goes to the first filled cell in columns 2 or 3, and down
            // to the first filled cell in columns 0 or 1, scanning cells 0 to 11 in order.
            for (int i = 0; i < menuButton.Count; i++)
            {
                Navigation change = menuButton[i].navigation;
                change.selectOnUp = btn[CheckNavigation(true,btn)].GetComponent<Selectable>();
                change.selectOnDown = btn[CheckNavigation(false,btn)].GetComponent<Selectable>();
                menuButton[i].navigation = change;
            }
            // Called before the per-cell pass below, which only fills links that are still null
            // when it reaches them.
            SelectbleEventSetter(btn.ToArray(), 4);
            
            // column[c] becomes true for each empty cell as the loop reaches it, so when cell i is
            // processed the flags for the cells above it in the same column (i-4 and i-8) are
            // already known.
            List<bool> column = new List<bool> {false, false, false, false, false, false, false, false, false, false, false, false};
            for (int i = 0; i < 12; i++)
            {
                if (btn[i] == null)
                {
                    column[i] = true;
                    continue;

                }
                // Cells in row 0, cells in row 1 whose row-0 cell is empty, and cells in row 2
                // whose two cells above are both empty get menuButton[2] as their up link. The
                // order of the tests keeps indices non-negative: i < 4 stops before column[i-4] is
                // read, and for i from 4 to 7 column[i-8] is never reached because either the
                // first clause is true or column[i-4] is false.
                if (i < 4 || ((i < 8 && column[i-4]) || (column[i-4] && column[i-8])))
                {
                    Navigation change = btn[i].GetComponent<Button>().navigation;
                    change.selectOnUp = menuButton[2];
                    btn[i].GetComponent<Button>().navigation = change;
                }
                // Left search per column: column 0 tries i+3, i+2, i+1 (the far end of the same
                // row first, wrapping round), column 1 tries i+2 then i+1, column 2 only i+1, and
                // the first filled cell wins; column 3 gets no left link here. Example: cell 4
                // with cell 7 empty and cell 6 filled links left to 6.
                if (btn[i].GetComponent<Button>().navigation.selectOnLeft == null)
                {
                    switch (i)
                    {
                        case 0:
                        case 4:
                        case 8:
                            int[] left = {i + 3, i + 2, i + 1};
                            for (int j = 0; j < left.Length; j++)
                            {
                                if (btn[left[j]] != null)
                                {
                                    Navigation change = btn[i].GetComponent<Button>().navigation;
                                    change.selectOnLeft = btn[left[j]].GetComponent<Selectable>();
                                    btn[i].GetComponent<Button>().navigation = change;
                                    break;
                                }
                            }
                            break;
                        case 1:
                        case 5:
                        case 9:
                            int[] left2 = {i + 2, i + 1};
                            for (int j = 0; j < left2.Length; j++)
                            {
                                if (btn[left2[j]] != null)
                                {
                                    Navigation change = btn[i].GetComponent<Button>().navigation;
                                    change.selectOnLeft = btn[left2[j]].GetComponent<Selectable>();
                                    btn[i].GetComponent<Button>().navigation = change;
                                    break;
                                }
                            }
                            break;
                        case 2:
                        case 6:
                        case 10:
                            if (btn[i + 1] != null)
                            {
                                Navigation change = btn[i].GetComponent<Button>().navigation;
                                change.selectOnLeft = btn[i + 1].GetComponent<Selectable>();
                                btn[i].GetComponent<Button>().navigation = change;
                            }
                            break;
                    }
                }

                // Right is the mirror image: column 3 tries i-3, i-2, i-1, column 2 tries i-2 then
                // i-1, column 1 only i-1, and column 0 gets no right link here.
                if (btn[i].GetComponent<Button>().navigation.selectOnRight == null)
                {
                    switch (i)
                    {
                        case 3:
                        case 7:
                        case 11:
                            int[] right = {i - 3, i - 2, i - 1};
                            for (int j = 0; j < right.Length; j++)
                            {
                                if (btn[right[j]] != null)
                                {
                                    Navigation change = btn[i].GetComponent<Button>().navigation;
                                    change.selectOnRight = btn[right[j]].GetComponent<Selectable>();
                                    btn[i].GetComponent<Button>().navigation = change;
                                    break;
                                }
                            }
                            break;
                        case 2:
                        case 6:
                        case 10:
                            int[] right2 = {i - 2, i - 1};
                            for (int j = 0; j < right2.Length; j++)
                            {
                                if (btn[right2[j]] != null)
                                {
                                    Navigation change = btn[i].GetComponent<Button>().navigation;
                                    change.selectOnRight = btn[right2[j]].GetComponent<Selectable>();
                                    btn[i].GetComponent<Button>().navigation = change;
                                    break;
                                }
                            }
                            break;
                        case 1:
                        case 5:
                        case 9:
                            if (btn[i - 1] != null)
                            {
                                Navigation change = btn[i].GetComponent<Button>().navigation;
                                change.selectOnRight = btn[i - 1].GetComponent<Selectable>();
                                btn[i].GetComponent<Button>().navigation = change;
                            }
                            break;
                    }
                }
                // Down from row 2 tries row 0 (i-8) before row 1 (i-4), down from row 1 tries only
                // row 0, and row 0 gets no down link here; e.g. cell 9 with cell 1 empty and cell
                // 5 filled links down to 5.
                if (btn[i].GetComponent<Button>().navigation.selectOnDown == null)
                {
                    switch (i)
                    {
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            int[] down = {i - 8, i - 4};
                            for (int k = 0; k < down.Length; k++)
                            {
                                if (btn[down[k]] != null)
                                {
                                    Navigation change = btn[i].GetComponent<Button>().navigation;
                                    change.selectOnDown = btn[down[k]].GetComponent<Selectable>();
                                    btn[i].GetComponent<Button>().navigation = change;                                    
                                    break;
                                }
                            }
                            break;
                        case 4:
                        case 5: 
                        case 6:
                        case 7:
                            if (btn[i - 4] != null)
                            {
                                Navigation change = btn[i].GetComponent<Button>().navigation;
                                change.selectOnDown = btn[i - 4].GetComponent<Selectable>();
                                btn[i].GetComponent<Button>().navigation = change; 
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the lowest filled cell in columns 2 and 3 when side is true, or in columns 0 and 1
        /// when false; e.g. with cells 0, 2 and 3 empty, true gives 6 and false gives 1. Returns -1
        /// when none of those cells is filled.
        /// </summary>
        private int CheckNavigation(bool side,List<GameObject> btn)
        {
            if (side)
            {
                for (int i = 0; i < 12; i++)
                {
                    if (btn[i] == null)continue;
                    if (i == 2 || i == 3 || i == 6 || i == 7 || i == 10 || i == 11)
                    {
                        return i;
                    }
                }
                
            }
            else
            {
                for (int i = 0; i < 12; i++)
                {
                    if (btn[i] == null)continue;
                    if (i == 0 || i == 1 || i == 4 || i == 5 || i == 8 || i == 9)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        
        /// <summary>
        /// 登録初期化
        /// </summary>
        /// <param name="_make"></param>
        /// <param name="_reg"></param>
        private IEnumerator BattleInit(List<MakeCode> _make,RegistCode _reg)
        {
            // Prepares the battlefield from the twelve make entries and the regist data. Each slot
            // is deactivated, given its sprite or none, flagged active when status[0] is above
            // zero, and its status[1..4] are summed into the side totals for the encounter panel.
            // Then the screen fades in, the division name, stage and music are set, and either the
            // engage plate slides through for a normal start or the script, UI and encounter panel
            // are shown for an encount start.
            isShow = true;
            // Running totals for status indices 1 to 4: pl sums slots 0–5 and en slots 6–11; e.g.
            // two player units with status[1] of 30 and 45 give pl[0] = 75.
            List<int> pl = new List<int>() { 0, 0, 0, 0 };
            List<int> en = new List<int>() { 0, 0, 0, 0 };
            encountPanel.GetComponent<EncountControl>().HideEncount();
            
            Debug.Log("_make.Count=" + _make.Count);
            for(int i=0;i< 12;i++)
            {
                m_sprite[i].GetComponent<UnitControl>().SetUnitActive(false);

                // A file of "none" marks an empty slot: it gets no sprite, stays inactive and adds
                // nothing to the totals.
                if (_make[i].file != "none")
                {
                    m_sprite[i].GetComponent<UnitControl>().image.GetComponent<SpriteRenderer>().sprite = BinaryLoad.LoadSprite("unit/" + _make[i].file, 0.5f, 0f, BinaryLoad.LoadType.Auto);
                    // Only units with status[0] above zero are marked active; ShowMotion calls
                    // SetUnitActive just for those.
                    if (_make[i].status[0] > 0)
                    {
                        m_sprite[i].GetComponent<UnitControl>().active = true;
                    }
                    for (int j = 1; j < 5; j++)
                    {
                        if (i < 6)
                        {
                            pl[j - 1] += _make[i].status[j];
                        }
                        else
                        {
                            en[j - 1] += _make[i].status[j];
                        }
                    }
                }
                else
                {
                    m_sprite[i].GetComponent<UnitControl>().image.GetComponent<SpriteRenderer>().sprite = null;
                }
                // Surprise offsets and visible status panels apply only when the battle does not
                // start as an encounter; in the encount path the panels stay hidden as Makes left
                // them.
                if (_make[i].surprise > 0 && !_reg.encount)
                {
                    m_sprite[i].GetComponent<UnitControl>().SetSurprisePositon(i, _make[i].surprise);
                }
                if (!_reg.encount)
                {
                    m_sprite[i].GetComponent<UnitControl>().status.GetComponent<StatusControl>().Show();
                }
            }

            // The fade lasts a fixed 0.5 s whatever the speed options, and the panel is
            // deactivated only when the tween completes.
            yield return fadePanel.GetComponent<Image>().DOFade(0,0.5f).OnComplete(()=>
            {
                fadePanel.SetActive(false);
            });    
            //部隊名
            transform.FindChild("UiPanel/DivisionText").GetComponent<DivisionText>().SetDivisionName(_reg);
            Debug.Log("_reg.scenery:"+_reg.scenery);
            //　ステージ設定
            stage.GetComponent<StageData>().CreateStage(_reg.scenery);
            stage.GetComponent<StageData>().MusicPlay(_reg.music);

            // The plate holds for 1 s, slides in from x 1408 while fading in (both From tweens),
            // plays the stage-start sound at the 1 s mark, holds for a scaled second, then slides
            // out to x -128 while fading to 0. isPlateSliding stays true until the final callback,
            // and ShowMotion waits on it before wiring navigation.
            if (!_reg.encount)
            {
                isPlateSliding = true;
                Sequence _eng = DOTween.Sequence();
                _eng.AppendInterval(1)
                    .Append(engage.GetComponent<RectTransform>().DOMoveX(1408, SetMove(1, true)).From().SetEase(Ease.OutQuint))
                    .Join(engage.GetComponent<Image>().DOFade(0, SetMove(1, true)).From().SetEase(Ease.OutQuint))
                    .InsertCallback(1,() =>
                    {
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0856_stagestart", 0f);
                    })
                    .AppendInterval(SetWait(1, true))
                    .Append(engage.GetComponent<RectTransform>().DOMoveX(-128, SetMove(1, true)).SetEase(Ease.InQuint))
                    .Join(engage.GetComponent<Image>().DOFade(0, SetMove(1,true)).SetEase(Ease.InQuint))
                    .AppendCallback(() =>
                    {
                        isPlateSliding = false;
                    });
            }
            else
            {
                // regist carries at least four script lines here: entries 0–1 go to plScript and
                // entries 2–3 to enScript; GetRange throws if fewer than four are present.
                List<string> plScript = _reg.script.ToList().GetRange(0, 2);
                List<string> enScript = _reg.script.ToList().GetRange(2, 2);
                // num[0] of -1 means no unit speaks; otherwise it is the slot whose sprite shows
                // the plScript lines on HUD2.
                if (_reg.num[0] > -1)
                {
                    m_sprite[_reg.num[0]].GetComponent<UnitControl>().ViewScript(plScript, viewCamera, HUD2);
                }

                engage.SetActive(false);
                m_battleUiHandler.Encount();
                encountPanel.GetComponent<EncountControl>().ShowEncount(_reg.flag);
                encountPanel.GetComponent<EncountControl>().ViewStatus(pl, en);
            }

            // makeEnd is set and EndSynchronized called without waiting for the engage sequence;
            // isPlateSliding carries that wait over to ShowMotion.
            makeEnd = true;
            EndSynchronized();
        }

        /// <summary>
        /// Hides the engage plate that NextRound and Encount reuse.
        /// </summary>
        public void HideNextRound()
        {
            engage.SetActive(false);
        }
        /// <summary>
        /// Reuses the engage plate for a round announcement: its sprite, full opacity and start
        /// position are reset first because earlier sequences leave it faded out at x -128. The
        /// sequence follows BattleInit's with a scaled first hold and a shorter middle hold, but
        /// EndSynchronized is called as soon as the sequence is built, so the next cue runs while
        /// the plate is still moving.
        /// </summary>
        private IEnumerator NextRound()
        {
            Debug.Log("ネクストラウンド");
            isPlateSliding = true;
            engage.SetActive(true);
            engage.GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/enc_nextround");
            engage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            engage.GetComponent<RectTransform>().localPosition = engagePos;
            
            Sequence _eng = DOTween.Sequence();
            _eng.AppendInterval(SetWait(1,true))
                .Append(engage.GetComponent<RectTransform>().DOMoveX(1408, SetMove(1, true)).From().SetEase(Ease.OutQuint))
                .Join(engage.GetComponent<Image>().DOFade(0, SetMove(1, true)).From().SetEase(Ease.OutQuint))
                .InsertCallback(1,() =>
                {
                    CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0856_stagestart", 0f);
                })
                .AppendInterval(SetWait(0.5f, true))
                .Append(engage.GetComponent<RectTransform>().DOMoveX(-128, SetMove(1, true)).SetEase(Ease.InQuint))
                .Join(engage.GetComponent<Image>().DOFade(0, SetMove(1, true)).SetEase(Ease.InQuint))
                .AppendCallback(() =>
                {
                    isPlateSliding = false;
                });
            EndSynchronized();
            yield break;
        }

        /// <summary>
        /// With delete set, the tactics name for the given side is removed; otherwise the name from
        /// the code is set.
        /// </summary>
        private IEnumerator EntryTactics(TacticsCode _code)
        {
            if (_code.delete)
            {
                transform.FindChild("UiPanel/DivisionText").GetComponent<DivisionText>().DelDivisionTacticsName(_code.powered);
            }
            else
            {
                transform.FindChild("UiPanel/DivisionText").GetComponent<DivisionText>().SetDivisionTacticsName(_code);                
            }
            EndSynchronized();
            yield break;
        }

        /// <summary>
        /// Runs on the open cue: after a scaled wait (0.25 s base for encount, 1 s otherwise) and
        /// the regist sound, it starts each slot's entry motion, waits until no sprite isMove,
        /// plays the surprise slide if any, idles the units, waits for the engage plate, clears
        /// field damage and, outside encounters, builds status navigation.
        /// </summary>
        private IEnumerator ShowMotion(RegistCode _reg)
        {
            Debug.Log("戦闘表示");
            isShow = true;
            yield return new WaitForSeconds(SetWait(_reg.encount ?.25f : 1f, true));
            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, _reg.sound, 0f);

            for (int i = 0; i < m_sprite.Count; i++)
            {
                // Only units marked active in BattleInit are switched on, but each of the twelve
                // slots still runs an entry motion.
                if (m_sprite[i].GetComponent<UnitControl>().active)
                {
                    m_sprite[i].GetComponent<UnitControl>().SetUnitActive();
                }
                if (_reg.encount)
                {
                    m_sprite[i].GetComponent<UnitControl>().UnitEntryNormal(i);
                }
                else
                {
                    m_sprite[i].GetComponent<UnitControl>().UnitEntryEncount(i);
                }
            }

            yield return new WaitForSeconds(SetWait(_reg.encount ? .5f : 1f));
            while (true)
            {
                // Polls once per frame until no UnitControl reports isMove; each pass turns the
                // flags into strings and looks for "True", which amounts to asking whether any
                // unit is still moving.
                var comp = m_sprite.ConvertAll(a => a.GetComponent<UnitControl>().isMove.ToString());
                if (comp.Contains("True"))
                {
                    yield return 0;
                }
                else
                {
                    break;
                }
            }
            //サプライズ
            if (_reg.surprise > -1 && !_reg.encount)
            {
                // surprise 0 moves panel 1, 1 moves panel 0 and 2 moves both; -1 or an encount
                // battle skips the whole block.
                if (_reg.surprise == 0 || _reg.surprise == 2)
                {
                    surprisePanel[1].GetComponent<RectTransform>().DOAnchorPosX(128f, SetMove(0.8f, true)).SetEase(Ease.OutExpo);
                }

                if (_reg.surprise == 1 || _reg.surprise == 2)
                {
                    surprisePanel[0].GetComponent<RectTransform>().DOAnchorPosX(1152, SetMove(0.8f, true)).SetEase(Ease.OutExpo);
                }
                yield return new WaitForSeconds(SetWait(1f, true));

                //自軍前座標移動
                for (int i = 0; i < m_sprite.Count; i++)
                    {
                        // UnitSlider moves each slot, and the loop below waits for all of them to
                        // stop before the banners slide back out.
                        m_sprite[i].GetComponent<UnitControl>().UnitSlider(i); 
                    }
                    while (true)
                    {
                        var comp = m_sprite.ConvertAll(a => a.GetComponent<UnitControl>().isMove.ToString());
                        if (comp.Contains("True"))
                        {
                            yield return 0;
                        }
                        else
                        {
                            break;
                        }
                    }

                // Banners leave over a 1.5 s base instead of 0.8 s, to x -128 and 1408, and
                // nothing waits for them before the next steps.
                if (_reg.surprise == 0 || _reg.surprise == 2)
                    {
                        surprisePanel[1].GetComponent<RectTransform>().DOAnchorPosX(-128, SetMove(1.5f, true)).SetEase(Ease.InExpo);
                    }

                    if (_reg.surprise == 1 || _reg.surprise == 2)
                    {
                        surprisePanel[0].GetComponent<RectTransform>().DOAnchorPosX(1408, SetMove(1.5f, true)).SetEase(Ease.InExpo);                        
                    }
            }
            //移動終了
            if (!_reg.encount)
            {
                // Idle is applied only outside encounters.
                for (int i = 0; i < m_sprite.Count; i++)
                {
                    m_sprite[i].GetComponent<UnitControl>().Idle();
                }
            }
            // Waits for the engage plate callback from BattleInit, so navigation is built only
            // after the plate has crossed.
            while (isPlateSliding)
            {
                yield return 0;
            }
            field.GetComponent<FieldValueControl>().DelDamage();
            if (!_reg.encount)
            {
                // Status buttons became visible in BattleInit only for non-encount battles, so
                // navigation is built only then.
                SetStatusNavigation();
            }
            Debug.Log("ステータスナビゲーション設定");
            EndSynchronized();
        }

        /// <summary>
        /// Moves the camera to x and z over a scaled 0.5 s and rotates it to r over a scaled 0.75
        /// s. When moveTime is below miniWait the call does nothing and the camera keeps its last
        /// pose.
        /// </summary>
        private void CameraMotion(float x,float z,Vector3 r)
        {
            if(moveTime < miniWait)return;
            MainCamera.transform.DOMoveX(x, SetMove(.5f, true)).SetEase(Ease.OutCubic);
            MainCamera.transform.DOMoveZ(z, SetMove(.5f,true)).SetEase(Ease.OutCubic);
            MainCamera.transform.DOLocalRotate(r, SetMove(.75f,true)).SetEase(Ease.OutCubic);
        }

        /// <summary>
        /// Only marks the view as hidden; nothing is animated.
        /// </summary>
        private IEnumerator CloseMotion()
        {
            isShow = false;
            EndSynchronized();
            yield break;
        }

        /// <summary>
        /// Jumps every running DOTween tween to its end state before signalling.
        /// </summary>
        private IEnumerator AllComplete()
        {
            DOTween.CompleteAll();
            EndSynchronized();
            yield break;
        }
        /// <summary>
        /// Plays the clash at an encounter start: sound and explosion, killed units removed from
        /// the encounter panel, the two side damages shown half a scaled second later, then the
        /// result, then the engage plate slides through at a fixed position and size, and only
        /// after it has left are the unit scripts hidden.
        /// </summary>
        private IEnumerator Encount(EncountCode _enc)
        {
            isPlateSliding = true;
            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0332_thunder.magic10", 0f);
            encountExplosion.GetComponent<ParticleSystem>().Play();
            encountPanel.GetComponent<EncountControl>().DelUnits(_enc.killed);
            yield return new WaitForSeconds(SetWait(0.5f));
            encountPanel.GetComponent<EncountControl>().ViewDamage(_enc.damages[0], "damage72", viewCamera, HUD, 0);
            encountPanel.GetComponent<EncountControl>().ViewDamage(_enc.damages[1], "damage72", viewCamera, HUD, 1);
            yield return new WaitForSeconds(SetWait(0.5f));
            encountPanel.GetComponent<EncountControl>().ViewResult(_enc.result);
            // Fixed placement and size for the plate here; NextRound resets position, sprite and
            // color but not sizeDelta, so this size carries over to later rounds.
            engage.GetComponent<RectTransform>().localPosition = new Vector3(0,100,0);
            engage.GetComponent<RectTransform>().sizeDelta = new Vector2(330,260);
            engage.SetActive(true);
            Sequence _eng = DOTween.Sequence();
            _eng.Append(engage.GetComponent<RectTransform>().DOMoveX(1408, SetMove(.5f, true)).From().SetEase(Ease.OutQuint))
                .Join(engage.GetComponent<Image>().DOFade(0, SetMove(.5f, true)).From().SetEase(Ease.OutQuint))
                .AppendInterval(0.5f)
                .Append(engage.GetComponent<RectTransform>().DOMoveX(-128, SetMove(0.5f, true)).SetEase(Ease.InQuint))
                .Join(engage.GetComponent<Image>().DOFade(0, SetMove(0.5f, true)).SetEase(Ease.InQuint))
                .AppendCallback(() =>
                {
                    isPlateSliding = false;
                });

            // isPlateSliding is cleared by the sequence callback, so the scripts shown in
            // BattleInit are hidden only after the plate has left.
            while (isPlateSliding)
            {
                yield return 0;
            }
            for (int i = 0; i < 12; i++)
            {
                m_sprite[i].GetComponent<UnitControl>().HideScript();
            }

            yield return new WaitForSeconds(SetWait(0.5f, true));
            EndSynchronized();
        }

        //------------------------------------------------
        // 画面フェードイン
        //------------------------------------------------
        public IEnumerator BlackIn()
        {
            // Fades the cover panel out over a fixed 0.5 s, then waits a scaled 0.5 s plus the pad
            // before signalling; the panel itself is deactivated by the tween's completion
            // callback.
            Debug.Log("フェードイン");
            yield return fadePanel.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(()=>
            {
                fadePanel.SetActive(false);
            });
            yield return new WaitForSeconds(SetWait(0.5f, true));
            EndSynchronized();
        }
        //------------------------------------------------
        // 画面フェードアウト
        //------------------------------------------------
        public IEnumerator BlackOut()
        {
            Debug.Log("フェードアウト");
            // The panel is activated before fading so it can be seen; isFade is cleared by
            // OnComplete and polled each frame, so EndSynchronized comes only once the screen is
            // fully covered.
            fadePanel.SetActive(true);
            bool isFade = true;
            yield return fadePanel.GetComponent<Image>().DOFade(1, 0.5f).OnComplete(() =>
            {
                isFade = false;
            });
            while (isFade)
            {
                yield return 0;
            }
            EndSynchronized();
        }

        /// <summary>
        /// Tears down the battle presentation: the camera returns to origin, each slot's damage,
        /// plates and script are removed and its movement completed, field damage is cleared, and
        /// only when no sprite isMove is the modal restored and isWaitModal cleared.
        /// </summary>
        private IEnumerator Delete()
        {
            Debug.Log("終了消去処理 Delete()");
            CameraMotion(0, 0, Vector3.zero);

            for (int i = 0; i < 12; i++)
            {
                m_sprite[i].GetComponent<UnitControl>().DelDamage();
                m_sprite[i].GetComponent<UnitControl>().DelPlate();
                m_sprite[i].GetComponent<UnitControl>().HideScript();
                m_sprite[i].GetComponent<UnitControl>().MoveComplete();
            }
            field.GetComponent<FieldValueControl>().DelDamage();
            while (true)
            {
                var comp = m_sprite.ConvertAll(a => a.GetComponent<UnitControl>().isMove.ToString());
                if (comp.Contains("True"))
                {
                    yield return 0;
                }
                else
                {
                    break;
                }
            }
            Debug.Log("移動終了+++");
            CoreModalControl.Instance.restorModal();
            isWaitModal = false;
            EndSynchronized();
        }
        /// <summary>
        /// Activates the CanvasWaitButton modal only if this view has not already done so;
        /// EndSynchronized is called either way.
        /// </summary>
        private void OnActiveWaitModal()
        {
            if (!isWaitModal)
            {
                CoreModalControl.Instance.activeModal("CanvasWaitButton");
                isWaitModal = true;
            }
            EndSynchronized();
        }

        /// <summary>
        /// Restores the modal unconditionally and clears the flag set by OnActiveWaitModal.
        /// </summary>
        private void OnPassiveWaitModal()
        {
            CoreModalControl.Instance.restorModal();
            isWaitModal = false;
            EndSynchronized();
        }
        
        /// <summary>
        /// Shows a trick cut-in when cut-ins are enabled and skipFlag is false: init, play, wait
        /// for the cut-in's wait step, then close. Otherwise it signals at once.
        /// </summary>
        private IEnumerator TrickCutin(TrickCode trick)
        {
            if (viewCutin && !skipFlag)
            {
                cutin.GetComponent<CutinControl>().InitTrick(trick.powered, trick.text, trick.file);
                yield return StartCoroutine(cutin.GetComponent<CutinControl>().PlayTrick(trick.powered));
                yield return StartCoroutine(cutin.GetComponent<CutinControl>().CutInWait());
                cutin.GetComponent<CutinControl>().Close();
            }
            EndSynchronized();
        }
        /// <summary>
        /// Applies a unit's life change after an attack or defence: "death" and "resuscitation"
        /// update the sprite and its statusNN panel, "recovery" runs the sprite's Recovery
        /// coroutine with the panel and values and then shows the recovered amount and plate J018;
        /// "none" or any other string does nothing. It does not call EndSynchronized itself; Attack
        /// and Defend do so after awaiting it.
        /// </summary>
        private IEnumerator DeadOrAlive(string life,int num,int recovery,int damageCount,List<int> parameter,string scream)
        {
            Debug.Log("死亡蘇生再生処理:" + life);
            if (life != "none")
            {
                if (life == "death")
                {
                    m_sprite[num].GetComponent<UnitControl>().Death(scream);
                    status.transform.FindChild(string.Format("status{0:00}", num)).GetComponent<StatusControl>().Death();
                }
                if (life == "resuscitation")
                {
                    m_sprite[num].GetComponent<UnitControl>().Revive();
                    status.transform.FindChild(string.Format("status{0:00}", num)).GetComponent<StatusControl>().Revive();
                }
                if (life == "recovery")
                {
                    yield return StartCoroutine(
                        m_sprite[num].GetComponent<UnitControl>().Recovery(
                            status.transform.FindChild(string.Format("status{0:00}", num)).GetComponent<StatusControl>(),
                            parameter,
                        recovery,
                            scream
                        )
                    );
                    m_sprite[num].GetComponent<UnitControl>().DelDamage();
                    // A short scaled pause between clearing the old damage numbers and showing the
                    // recovered amount.
                    yield return new WaitForSeconds(SetWait(.2f, true));
                    m_sprite[num].GetComponent<UnitControl>().ViewDamage(recovery, "recovery", viewCamera, HUD, false, damageCount);
                    m_sprite[num].GetComponent<UnitControl>().ViewPlate(new List<string>(){"J018"}, viewCamera, HUD, 2);
                }
            }
        }
        /// <summary>
        /// Presents the acting unit's side of an exchange. A non-empty cutin list plays only the
        /// cut-in and, with displayAll, the area effects; otherwise the unit attacks, the other
        /// slots react, the camera swings toward the actor's side, and once movement stops it plays
        /// effects, script, plates and per-hit numbers on slot _att.num, then ailments and any life
        /// change.
        /// </summary>
        private IEnumerator Attack(AttackCode _att)
        {
            Debug.Log("-攻撃側処理-");
            skipFlag = false;
            // Cut-in path: no attack motion, damage numbers or life change happen here; with
            // cut-ins disabled only the displayAll effects remain.
            if (_att.cutin.Count > 0)
            {
                Debug.Log(" -カットイン-");
                if (viewCutin)
                {
                    // A cutin[0] of "unit" selects a unit cut-in and anything else a graphic
                    // cut-in; both receive _att.unit[0] and the full cutin list.
                    if (_att.cutin[0] == "unit")
                    {
                        cutin.GetComponent<CutinControl>().InitUnit(_att.unit[0], _att.cutin);
                        yield return StartCoroutine(cutin.GetComponent<CutinControl>().PlayUnit(_att.unit[0]));
                    }
                    else
                    {
                        cutin.GetComponent<CutinControl>().InitGraphic(_att.unit[0], _att.cutin);
                        yield return StartCoroutine(cutin.GetComponent<CutinControl>().playGraphic(_att.unit[0]));
                    }
                    yield return StartCoroutine(cutin.GetComponent<CutinControl>().CutInWait());
                    cutin.GetComponent<CutinControl>().Close();
                }
                if (_att.displayAll)
                {
                    Debug.Log("***全体効果***");
                    if (_att.effectA > -1 && particle)
                    {
                        m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(10, _att.effectA, _att.soundA,new[] { _att.num });
                    }
                    if (_att.effectD > -1 && particle)
                    {
                        m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(11, _att.effectD, _att.soundD, new[] { _att.num });
                    }
                }
            }
            else
            {
                Debug.Log(" -攻撃行動-");
                // The attack and defend motions need moveTime above miniWait, while CameraMotion
                // only needs it not below; at exactly 0.1 the camera still swings but the units
                // stay put.
                if (moveTime > miniWait)
                {
                    m_sprite[_att.num].GetComponent<UnitControl>().Attack();
                }
                // ano is the first slot of the actor's side and dno of the opposite side: actor
                // slot 8 gives ano 6 and dno 0, actor slot 2 gives ano 0 and dno 6.
                int ano = _att.num > 5 ? 6 : 0;
                int dno = _att.num > 5 ? 0 : 6;

                // In a friendly action each other unit on the actor's side plays FriendlyAttack
                // and the opposite side holds with AttackSaved; otherwise the actor's side holds
                // and the opposite side steps with DefendMove. Battle cursors on both sides are
                // cleared to -1 first.
                if (_att.friendly)
                {
                    for (int i = ano; i < ano+6; i++)
                    {
                        status.transform.FindChild(string.Format("status{0:00}", i)).GetComponent<StatusControl>().SetBattleCursor(-1);
                        if(i != _att.num)m_sprite[i].GetComponent<UnitControl>().FriendlyAttack();
                    }
                    for (int i = dno; i < dno+6; i++)
                    {
                        status.transform.FindChild(string.Format("status{0:00}", i)).GetComponent<StatusControl>().SetBattleCursor(-1);
                        if(i != _att.num)m_sprite[i].GetComponent<UnitControl>().AttackSaved(i);
                        //突き進むだけ
                    }
                }
                else
                {
                    for (int i = ano; i < ano+6; i++)
                    {
                        status.transform.FindChild(string.Format("status{0:00}", i)).GetComponent<StatusControl>().SetBattleCursor(-1);
                        if(i != _att.num)m_sprite[i].GetComponent<UnitControl>().AttackSaved(i);
                    }
                    if (moveTime > miniWait)
                    {
                        for (int i = dno; i < dno + 6; i++)
                        {
                            status.transform.FindChild(string.Format("status{0:00}", i)).GetComponent<StatusControl>().SetBattleCursor(-1);
                            // Offsets by slot: 0–2 get .5, 3–5 get 2, 6–8 get -.5 and 9–11 get -2;
                            // units turn -45 degrees around y when the actor is in slots 0–5 and
                            // 45 when in 6–11.
                            m_sprite[i].GetComponent<UnitControl>().DefendMove(i < 3 ? .5f : i < 6 ? 2 : i < 9 ? -.5f : -2, new Vector3(0, _att.num < 6 ? -45 : 45, 0));
                        }
                    }
                }
                // The camera shifts to x -1 with a -4.5 degree turn for an actor in slots 0–5, and
                // to x 1 with 4.5 for slots 6–11.
                CameraMotion(_att.num < 6 ? -1 : 1, 0, new Vector3(0, _att.num < 6 ? -4.5f : 4.5f, 0));

                while (true)
                {
                    var comp = m_sprite.ConvertAll(a => a.GetComponent<UnitControl>().isMove.ToString());
                    if (comp.Contains("True"))
                    {
                        yield return 0;
                    }
                    else
                    {
                        break;
                    }
                }

                // displayAll plays one area effect (type 10); otherwise effect type 0 is played
                // dmgCount times against all targets, with a random 0.005–0.15 s base pause
                // (scaled, plus the pad) between plays when there is more than one.
                if (_att.displayAll)
                {
                    Debug.Log("***攻撃：全体効果***");
                    if (_att.effectA > -1 && particle)
                    {
                        m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(10, _att.effectA, _att.soundA, new[] { _att.num });
                    }
                }
                else
                {
                    Debug.Log("***攻撃：個別効果***");
                    if (_att.effectA > -1 && particle)
                    {
                        for (int i = 0; i < _att.dmgCount; i++)
                        {
                            m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(0, _att.effectA, _att.soundA, _att.target.ToArray());
                            if (_att.dmgCount > 1)
                            {
                                yield return new WaitForSeconds(SetWait(Random.Range(.005f,.15f),true));
                            }
                        }
                    }
                }
                // These pauses scale with the movement option without the pad, e.g. a 0.3 s base
                // becomes 0.2 s at moveTime 1.
                yield return new WaitForSeconds(SetMove(.3f));
                // A script is shown only when it has more than one entry.
                if(_att.script.Count > 1) m_sprite[_att.num].GetComponent<UnitControl>().ViewScript(_att.script, viewCamera, HUD);
                if (_att.panelAtt.Count > 0)
                {
                    m_sprite[_att.num].GetComponent<UnitControl>().ViewPlate(_att.panelAtt, viewCamera, HUD, 1);
                }
                yield return new WaitForSeconds(SetMove(.25f));
                // Cursor 0 marks the actor's panel; Defend uses 1 for its unit.
                status.transform.FindChild(string.Format("status{0:00}", _att.num)).GetComponent<StatusControl>().SetBattleCursor(0);
                
                //ダメージ表示
                if (_att.viewDamage)
                {                    
                    // One WaitForSeconds instance is reused for each hit, so all hits use the
                    // speed in force when the loop starts.
                    WaitForSeconds wait = new WaitForSeconds(SetWait(.3f));
                    for (int i = 0; i < _att.damage.Count; i++)
                    {
                        bool down = false;
                        if (particle)
                        {
                            // Hit reaction precedence: a panelDef containing V008 or J017 plays
                            // effect 2 with a parry, or a heal on negative damage; else J016 with
                            // exactly 0 damage plays effect 47 with an avoid; else negative damage
                            // plays heal effect 40; else the code's own effectD, if any, plus a
                            // shake. All of it needs the particle option; the numbers below are
                            // shown either way.
                            if (_att.panelDef.FindIndex(a => a == "V008")>-1 || _att.panelDef.FindIndex(a => a == "J017")>-1)
                            {
                                // The effect target is the decimal joining of unit[0] and unit[1]:
                                // unit [1,3] gives "13" and so 13, [0,4] gives "04" and so 4.
                                m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(1, 2, "SE0046_armshoot_sword03", new[]{int.Parse(string.Format("{0}{1}", _att.unit[0], _att.unit[1]))});
                                if (_att.damage[i] < 0)
                                {
                                    m_sprite[_att.num].GetComponent<UnitControl>().HeelMotion();
                                }
                                else
                                {
                                    m_sprite[_att.num].GetComponent<UnitControl>().ParryingMotion();
                                }
                            }else if (_att.panelDef.Find(a => a == "J016")!=null && _att.damage[i] == 0)
                            {
                                m_sprite[_att.num].GetComponent<UnitControl>().PlayEffect(1, 47, "SE0102_knuckle_air06", new[]{int.Parse(string.Format("{0}{1}", _att.unit[0], _att.unit[1]))});
                                if (_att.damage[i] < 0)
                                {
                                    m_sprite[_att.num].GetComponent<UnitControl>().HeelMotion();
                                }
                                else
                                {
                                    m_sprite[_att.num].GetComponent<UnitControl>().AvoidMotion();
                                }
                            }
                            else if (_att.damage[i] < 0)
                            {
                                m_sprite[_att.num].GetComponent<UnitControl>()
                                    .PlayEffect(1, 40, "SE0378_healingmagic.01", 
                                        new[]{int.Parse(string.Format("{0}{1}", _att.unit[0], _att.unit[1]))});
                                m_sprite[_att.num].GetComponent<UnitControl>().HeelMotion();
                            }
                            else
                            {
                                if (_att.effectD > -1)
                                {
                                    m_sprite[_att.num].GetComponent<UnitControl>()
                                        .PlayEffect(1, _att.effectD, _att.soundD,
                                            new[]{int.Parse(string.Format("{0}{1}", _att.unit[0],_att.unit[1]))});
                                }
                                // Shake strength is .75 above 999 damage and .5 otherwise; the
                                // second value is .75 for positive damage and .5 for zero.
                                m_sprite[_att.num].GetComponent<UnitControl>()
                                    .ShakeMotion(_att.damage[i] > 999 ? .75f : .5f,
                                        _att.damage[i] > 0 ? .75f : .5f,0);
                            }
                        }

                        // down marks hits that have another after them: with three hits, hits 0
                        // and 1 get true and hit 2 false.
                        if (i < _att.damage.Count - 1)
                        {
                            down = true;
                        }
                        // Non-negative values use the counter style and negative values the
                        // recovery style; Defend uses damage in place of counter.
                        m_sprite[_att.num].GetComponent<UnitControl>()
                            .ViewDamage(_att.damage[i],
                                _att.damage[i] > -1 ? "counter" : "recovery", viewCamera, HUD, down, i);
                        // The panel animation gets the full damage list on each hit here, whereas
                        // Defend calls Anims once after its loop.
                        status.transform.FindChild(string.Format("status{0:00}", _att.num)).GetComponent<StatusControl>().Anims(_att.status, _att.damage,_att.barrier);
                        yield return wait;
                    }
                }
                if (_att.panelDef.Count > 0)
                {
                    m_sprite[_att.num].GetComponent<UnitControl>().ViewPlate(_att.panelDef, viewCamera, HUD, 0);
                }

                if (_att.panelEnv.Count > 0)
                {
                    m_sprite[_att.num].GetComponent<UnitControl>().ViewPlate(_att.panelEnv, viewCamera, HUD, 2);
                }

                // Plate I013 among the attack plates adds an explosion and bomb sound when
                // particles are on.
                if (_att.panelAtt.FindIndex(a => a == "I013")!=-1 && particle)
                {
                    CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0172_bomb05", 0f);
                    encountExplosion.GetComponent<ParticleSystem>().Play();
                }

                // Ailments are applied and checked before DeadOrAlive runs the life change, and
                // DeadOrAlive is awaited so EndSynchronized comes after it.
                m_sprite[_att.num].GetComponent<UnitControl>().Ailment(_att.ailment);
                m_sprite[_att.num].GetComponent<UnitControl>().AilmentCheck();
                yield return StartCoroutine(DeadOrAlive(_att.life,_att.num,_att.recovery,_att.damage.Count,_att.status,_att.scream));
            }
            EndSynchronized();
        }

        /// <summary>
        /// Presents the opposing unit's side after Attack: waits until no sprite is moving, plays
        /// counter effects, shows plates and the protection effect, waits for any running cut-in,
        /// marks the panel with cursor 1, shows per-hit numbers, runs the panel animation once,
        /// then ailments and any life change.
        /// </summary>
        private IEnumerator Defend(DefendCode _def)
        {
            Debug.Log("-防御側行動(.wait" + _def.wait + ")");
            while (true)
            {
                var comp = m_sprite.ConvertAll(a => a.GetComponent<UnitControl>().isMove.ToString());
                if (comp.Contains("True"))
                {
                    yield return 0;
                }
                else
                {
                    break;
                }
            }

            // One type-0 effect per damage entry, all started in the same frame since there is no
            // pause between them, aimed at _def.target.
            if (_def.viewDamage && particle && _def.effectA > -1)
            {
                Debug.Log("***反撃：個別効果***");
                for (int i = 0; i < _def.damage.Count; i++)
                {
                    m_sprite[_def.num].GetComponent<UnitControl>()
                        .PlayEffect(0, _def.effectA, _def.soundA, new[] { _def.target });
                }
            }
            yield return new WaitForSeconds(SetMove(.5f));

            if (_def.panelAtt.Count > 0)
            {
                m_sprite[_def.num].GetComponent<UnitControl>().ViewPlate(_def.panelAtt, viewCamera, HUD, 1);
            }

            //反撃側プロテクト表示
            if (_def.protection > -1)
            {
                // protection is a unit index within a side: side 0 uses it as the slot and side 1
                // adds 6; e.g. unit[0] = 1 with protection 2 plays on slot 8, targeted as 12.
                int no = _def.unit[0] == 0 ? _def.protection : _def.protection + 6;
                if (particle)
                {
                    m_sprite[no].GetComponent<UnitControl>()
                        .PlayEffect(1, 1, string.Empty,
                            new[] { int.Parse(string.Format("{0}{1}", _def.unit[0], _def.protection)) });
                }

            }

            //カットイン待ち
            if (_def.cutin && viewCutin)
            {
                // Polls each frame until CutinControl stops playing, so the damage numbers below
                // start only after the cut-in ends.
                Debug.Log("-カットイン待機-");
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }

            status.transform.FindChild(string.Format("status{0:00}", _def.num)).GetComponent<StatusControl>().SetBattleCursor(1);


            if (_def.viewDamage)
            {
                WaitForSeconds wait = new WaitForSeconds(SetWait(.3f));
                for (int i = 0; i < _def.damage.Count; i++)
                {

                    if (particle)
                    {
                        // Same precedence as in Attack but with J009 or J017 for a parry, and J010
                        // always, or J016 with exactly 0 damage, for an avoid; the heal sound also
                        // differs.
                        if (_def.panelDef.FindIndex(a => a == "J009")>-1 || _def.panelDef.FindIndex(a => a == "J017")>-1)
                        {
                            m_sprite[_def.num].GetComponent<UnitControl>().PlayEffect(1, 2, "SE0046_armshoot_sword03", new[]{int.Parse(string.Format("{0}{1}", _def.unit[0], _def.unit[1]))});
                            if (_def.damage[i] < 0)
                            {
                                m_sprite[_def.num].GetComponent<UnitControl>().HeelMotion();
                            }
                            else
                            {
                                m_sprite[_def.num].GetComponent<UnitControl>().ParryingMotion();
                            }
                        }
                        else if (_def.panelDef.Find(a => a == "J010")!= null || (_def.panelDef.Find(a => a == "J016") != null &&  _def.damage[i] == 0))
                        {
                            m_sprite[_def.num].GetComponent<UnitControl>().PlayEffect(1, 47, "SE0102_knuckle_air06", new[]{int.Parse(string.Format("{0}{1}", _def.unit[0], _def.unit[1]))});
                            if (_def.damage[i] < 0)
                            {
                                m_sprite[_def.num].GetComponent<UnitControl>().HeelMotion();
                            }
                            else
                            {
                                m_sprite[_def.num].GetComponent<UnitControl>().AvoidMotion();
                            }
                        }
                        else if (_def.damage[i] < 0)
                        {
                            m_sprite[_def.num].GetComponent<UnitControl>().PlayEffect(1, 40, "SE0335_light.magic01", 
                                new[]{int.Parse(string.Format("{0}{1}", _def.unit[0], _def.unit[1]))});
                            m_sprite[_def.num].GetComponent<UnitControl>().HeelMotion();
                        }
                        else
                        {
                            if (_def.effectD > -1)
                            {
                                m_sprite[_def.num].GetComponent<UnitControl>()
                                    .PlayEffect(1, _def.effectD, _def.soundD,
                                        new[]{int.Parse(string.Format("{0}{1}", _def.unit[0],_def.unit[1]))});
                            }
                            m_sprite[_def.num].GetComponent<UnitControl>()
                                .ShakeMotion(_def.damage[i] > 999 ? .75f : .5f, 
                                    _def.damage[i] > 0 ? .75f : .5f,0);
                        }

                    }

                    bool down = false;

                    if (i < _def.damage.Count-1)
                    {
                        down = true;
                    }

                    // Non-negative values use the damage style and negative values the recovery
                    // style.
                    m_sprite[_def.num].GetComponent<UnitControl>().ViewDamage(_def.damage[i], _def.damage[i] > -1 ? "damage" : "recovery", viewCamera, HUD, down, i);

                    yield return wait;
                }
                // The panel animation runs once, after all hits have been shown.
                status.transform.FindChild(string.Format("status{0:00}", _def.num)).GetComponent<StatusControl>()
                    .Anims(_def.status, _def.damage,_def.barrier);
            }

            if (_def.panelDef.Count > 0)
            {
                m_sprite[_def.num].GetComponent<UnitControl>().ViewPlate(_def.panelDef, viewCamera, HUD, 0);
            }

            if (_def.panelEnv.Count > 0)
            {
                m_sprite[_def.num].GetComponent<UnitControl>().ViewPlate(_def.panelEnv, viewCamera, HUD, 2);
            }

            // Plate I013 triggers the explosion and bomb sound here without checking the particle
            // option.
            if (_def.panelAtt.FindIndex(a => a == "I013")!=-1)
            {
                CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0172_bomb05", 0f);
                encountExplosion.GetComponent<ParticleSystem>().Play();
            }

            yield return new WaitForSeconds(SetWait(0.5f));

            m_sprite[_def.num].GetComponent<UnitControl>().Ailment(_def.ailment);
            m_sprite[_def.num].GetComponent<UnitControl>().AilmentCheck();

            yield return StartCoroutine(DeadOrAlive(_def.life,_def.num,_def.recovery,_def.damage.Count,_def.status,_def.scream));
            EndSynchronized();
        }

        /// <summary>
        /// Waits out a running cut-in when flagged, sets up the round display from the code and,
        /// when the code carries a plate id, plays the tick-tock sound and shows that plate.
        /// </summary>
        private IEnumerator EntryRound(RoundCode _code)
        {
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }
            round.GetComponent<RoundControl>().RoundInit(_code);

            if (!string.IsNullOrEmpty(_code.plate))
            {
                if (_code.plate == "P001")
                {
                    CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0007_tick-tock.vintage", 0f);
                }
                else
                {
                    CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0007_tick-tock.vintage", 0f);
                }
                round.GetComponent<RoundControl>().ViewPlate(_code.plate, viewCamera, HUD, 5, 0);
            }
            EndSynchronized();
        }

        /// <summary>
        /// Updates a side's skill icons for each field modifier. Per stat: 0 removes the stat's
        /// icon when GetIcons finds one, 100 leaves icons alone with no pause, and any other value
        /// creates an icon labelled with the value, plays a sound only when CreateIcon returns
        /// true, then pauses a scaled 0.25 s.
        /// </summary>
        private IEnumerator EntryField(FieldCode _code)
        {
            Debug.Log("戦術スキル効果表示処理[" + _code.powered + "]");
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }

            SkillField sk = skillField.GetComponent<SkillField>();
            int id,res;
            //移動
            if (_code.pow == 0)
            {
                // A result of -1 skips removal; any other result is taken as the icon id to
                // delete.
                id = res = sk.GetIcons(_code.powered, "ste22");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.pow != 100)
                {
                    // Label format "+##;-##": 20 shows "+20" and -15 shows "-15". Positive values
                    // get the drain sound and negative values the eraser sound.
                    if (sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste22"), 
                        _code.pow.ToString("+##;-##")))
                    {
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/" + (_code.pow  > 0 ? "SE0360_drain.magic02" : "SE0424_erasermasic.04"), 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //防御
            if (_code.def == 0)
            {
                id = res = sk.GetIcons(_code.powered, "ste23");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.def != 100)
                {
                    if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste23"), 
                        _code.def.ToString("+##;-##"))){
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/" + (_code.def  > 0 ? "SE0360_drain.magic02" : "SE0424_erasermasic.04"), 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //機動
            if (_code.spd == 0)
            {
                id = res = sk.GetIcons(_code.powered, "ste24");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.spd != 100)
                {
                    if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste24"), 
                        _code.spd.ToString("+##;-##"))){
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/" + (_code.spd  > 0 ? "SE0360_drain.magic02" : "SE0424_erasermasic.04"), 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //知力
            if (_code.wis == 0)
            {
                id = res = sk.GetIcons(_code.powered, "ste25");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.wis != 100)
                {
                    if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste25"), 
                        _code.wis.ToString("+##;-##"))){
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/" + (_code.wis  > 0 ? "SE0360_drain.magic02" : "SE0424_erasermasic.04"), 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //愚者
            if (_code.fool == 0)
            {
                id = res = sk.GetIcons(_code.powered, "ste21");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.fool != 100)
                {
                    // Label format "x#": 3 shows "x3"; this stat has one sound for any value.
                    if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste21"), 
                        _code.fool.ToString("x#"))){
                            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0427_defensedownmagic.01", 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //治癒
            if (_code.cure == 0)
            {
                id = res = sk.GetIcons(_code.powered, "ste26");
                if (res != -1)
                {
                    sk.DelIcons(_code.powered,id);
                }
            }
            else
            {
                if (_code.cure != 100)
                {
                    if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>("battles/ste26"), 
                        _code.cure.ToString("x#"))){
                            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0392_treatmentmagic.04", 0f);
                    }
                    yield return new WaitForSeconds(SetWait(0.25f));
                }
            }

            //異常耐性
            for (int i = 0; i < _code.sp.Count; i++)
            {
                // Each sp entry maps by position to sprite battles/steNN, so index 0 uses ste00
                // and index 7 ste07, under the same 0, 100 and other-value rule.
                if (_code.sp[i] == 0)
                {
                    id = res = sk.GetIcons(_code.powered, string.Format("ste{0:00}", i));
                    if (res != -1)
                    {
                        sk.DelIcons(_code.powered,id);
                    }
                }
                else
                {
                    if (_code.sp[i] != 100)
                    {
                        if(sk.CreateIcon(_code.powered, Resources.Load<Sprite>(string.Format("battles/ste{0:00}", i)), _code.sp[i].ToString("x#"))){
                            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0372_gravity.magic04", 0f);
                        }
                        yield return new WaitForSeconds(SetWait(0.25f));
                    }
                }
            }

            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }

        /// <summary>
        /// Waits for a running cut-in when flagged, hands the code to DifferenceControl and pauses
        /// a scaled 0.5 s.
        /// </summary>
        private IEnumerator EntryDifference(DifferenceCode _code)
        {
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }

            difference.GetComponent<DifferenceControl>().Set(_code);

            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }

        /// <summary>
        /// Waits for a running cut-in when flagged, hands the force values to the field and pauses
        /// a scaled 0.5 s.
        /// </summary>
        private IEnumerator EntryForce(ForceValueCode _code)
        {
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }
            Debug.Log("フォース値：" + _code.value[0] + "～" + _code.value[1]);
            Debug.Log("補助妨害値：" + _code.skill);
            field.GetComponent<FieldValueControl>().Set(_code);
            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }

        /// <summary>
        /// Passes the wall values to the field, then, only while gameData.result[1] is 0, picks a
        /// plate: value[0] of 0 with value[1] above 0 gives D002, value[0] above 0 with value[1] of
        /// 0 gives D001, and a non-empty _code.panel overrides both. D001 adds an explosion sound.
        /// </summary>
        private IEnumerator EntryWalls(WallsValueCode _code)
        {
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }

            field.GetComponent<FieldValueControl>().Set(_code);

            //防御壁表示
            if (GameDatas.Instance.userData.gameData.result[1] == 0)
            {
                string panel = string.Empty;
                if (_code.value[0] == 0 && _code.value[1] > 0)
                {
                    panel = "D002";
                }

                if (_code.value[0] > 0 && _code.value[1] == 0)
                {
                    panel = "D001";
                }

                if (!string.IsNullOrEmpty(_code.panel))
                {
                    panel = _code.panel;
                }

                if (!string.IsNullOrEmpty(panel))
                {
                    if (panel == "D001")
                    {
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0187_bomb20", 0f);
                    }
                    field.GetComponent<FieldValueControl>()
                        .ViewPlate(panel, viewCamera, HUD, 4, _code.powered);
                }
            }
            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }
        
        /// <summary>
        /// Barrier version: the same rule picks D003 or V009, an explicit panel overrides, D003
        /// plays one sound and any other plate another. dm = value[0] - value[1] is then shown on
        /// the side: 50 and 20 give 30 as damage, 0 and 30 give -30 as recovery, and equal values
        /// show nothing.
        /// </summary>
        private IEnumerator EntryBarrier(BarrierValueCode _code)
        {
            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }

            field.GetComponent<FieldValueControl>().Set(_code);

            //防御壁表示
            if (GameDatas.Instance.userData.gameData.result[1] == 0)
            {
                string panel = string.Empty;
                if (_code.value[0] == 0 && _code.value[1] > 0)
                {
                    panel = "D003";
                }

                if (_code.value[0] > 0 && _code.value[1] == 0)
                {
                    panel = "V009";
                }

                if (!string.IsNullOrEmpty(_code.panel))
                {
                    panel = _code.panel;
                }

                if (!string.IsNullOrEmpty(panel))
                {
                    if (panel == "D003")
                    {
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0438_generalmagic_se.02", 0f);
                    }
                    else
                    {
                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0445_generalmagic_se.09", 0f);
                    }
                    field.GetComponent<FieldValueControl>()
                        .ViewPlate(panel,viewCamera,HUD,3,_code.powered);
                }

                int dm = _code.value[0] - _code.value[1];
                if (dm != 0)
                {
                    field.GetComponent<FieldValueControl>()
                        .ViewDamage(dm, dm > -1 ? "damage" : "recovery", _code.powered);
                }
            }

            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }
        
        /// <summary>
        /// Waits for a cut-in when flagged and for the code's own wait when positive, then animates
        /// statusNN and applies ailments for slot powered*6 + unit; the elapsed real time, waits
        /// included, is logged afterwards.
        /// </summary>
        private IEnumerator EntryUpdate(UpdateCode _code)
        {
            Debug.Log("-ステータス更新処理(_code.wait" + _code.wait + ")-");
            float check_time = Time.realtimeSinceStartup;

            if (_code.cutin && viewCutin)
            {
                while (cutin.GetComponent<CutinControl>().isPlay)
                {
                    yield return null;
                }
            }
            // A wait of 0 or less skips the delay entirely, including the 0.1 pad.
            if(_code.wait > 0)yield return new WaitForSeconds(SetWait(_code.wait,true));
            
            status.transform.FindChild(string.Format("status{0:00}", _code.powered * 6 + _code.unit))
                .GetComponent<StatusControl>().Anims(_code.status);
            m_sprite[_code.powered * 6 + _code.unit].GetComponent<UnitControl>().Ailment(_code.ailment);
            m_sprite[_code.powered * 6 + _code.unit].GetComponent<UnitControl>().AilmentCheck();
            
            EndSynchronized();
            
            check_time = Time.realtimeSinceStartup - check_time;
            Debug.Log("<b>ステータス更新処理時間["+(_code.powered * 6 + _code.unit)+"] : " + check_time.ToString("0.00000") + "</b>");
        }

        //戦闘結果
        IEnumerator ViewResult()
        {
            // Shows the end-of-battle result: initialises the result panel with the stored result,
            // item and unit data, clears skill icons, bounces sprites off screen, hides division
            // text and status panels, lowers the base panel, runs the result animation and then
            // raises the wait modal.
            Debug.Log("戦闘結果表示");
            engage.SetActive(false);
            ResultPanel.GetComponent<ResultControl>().Init(_result,_getItem,_viewUnit);
            skillField.GetComponent<SkillField>().AllClear();

            for (int i = 0; i < m_sprite.Count; i++)
            {
                // Slots 6–11 move to x -16.5 and slots 0–5 to 16.5, each starting 0.05 s after the
                // slot before it.
                m_sprite[i].transform.DOMoveX(i > 5 ? -16.5f : 16.5f,1f).SetEase(Ease.OutBounce).SetDelay(i * 0.05f);
            }
            m_battleUiHandler.Encount();
            GameObject.Find("DivisionText").GetComponent<DivisionText>().Hide();
            for (int i = 0; i < 12; i++)
            {
                m_sprite[i].GetComponent<UnitControl>().status.GetComponent<StatusControl>().Hide();
            }
            yield return basePanel.GetComponent<RectTransform>().DOAnchorPosY(-250, 1);

            yield return StartCoroutine(ResultPanel.GetComponent<ResultControl>()
                .ShowResult(_result,_getItem,_viewUnit));

            // The modal stays until HideResult restores it on resultEnd.
            CoreModalControl.Instance.activeModal("CanvasWaitButton");
            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }
        /// <summary>
        /// Stops the BGM, runs the panel's hide coroutine, restores the modal raised by ViewResult,
        /// then pauses a scaled 0.5 s.
        /// </summary>
        IEnumerator HideResult()
        {
            Debug.Log("戦闘結果消去");
            SoundManager5.Instance.bgm.Stop();
            yield return StartCoroutine(ResultPanel.GetComponent<ResultControl>().HideResult());
            CoreModalControl.Instance.restorModal();
            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }

        /// <summary>
        /// 戦闘トータル表示
        /// </summary>
        public IEnumerator ViewFinalResult()
        {
            engage.SetActive(false);
            // Background bg_007 when weekTime.time is 0, otherwise bg_007_a.
            stage.GetComponent<StageData>().CreateStage(GameDatas.Instance.userData.gameData.weekTime.time == 0 ? "bg_007" : "bg_007_a");
            FinalResultPanel.GetComponent<FinalResultControl>().Init();
            skillField.GetComponent<SkillField>().AllClear();
            

            for (int i = 0; i < m_sprite.Count; i++)
            {
                // Same off-screen positions as ViewResult, but with zero duration.
                m_sprite[i].transform.DOMoveX(i > 5 ? -16.5f : 16.5f,0);
            }
            m_battleUiHandler.Encount();
            GameObject.Find("DivisionText").GetComponent<DivisionText>().Hide();

            yield return basePanel.GetComponent<RectTransform>().DOAnchorPosY(-250, 0);
            Debug.Log("_diviList="+_diviList.Count);
            FinalResultPanel.GetComponent<FinalResultControl>().ViewDiviList(_diviList);

            // Waits until each entry of isEnd is true before showing rewards, items and the log.
            while (FinalResultPanel.GetComponent<FinalResultControl>().isEnd.Contains(false))
            {
                yield return null;
            }

            FinalResultPanel.GetComponent<FinalResultControl>().ViewReward(_finalResult);
            
            // -----------------------
            // 入手ポイント表示
            // -----------------------
            FinalResultPanel.GetComponent<FinalResultControl>().GetItemView(_getItem);

            FinalResultPanel.GetComponent<FinalResultControl>().ResultLog(_diviList);

            yield return new WaitForSeconds(SetWait(.5f));
            EndSynchronized();
        }

        /// <summary>
        /// Restores the modal, hides the panel and clears the final view data kept in game data.
        /// </summary>
        private IEnumerator HideFinalResult()
        {
            CoreModalControl.Instance.restorModal();
            FinalResultPanel.GetComponent<FinalResultControl>().HideResult();
            GameDatas.Instance.userData.gameData.ClearFinalViewData();
            yield return new WaitForSeconds(SetWait(0.5f));
            EndSynchronized();
        }

        /// <summary>
        /// 戦場スクリプト表示
        /// </summary>
        /// <param name="_sc"></param>
        public IEnumerator BattleScript(ScriptCode _sc)
        {
            // The script panel is made modal only when it is not already shown, so consecutive
            // script cues keep one modal; after the text has run the wait-button modal is
            // activated, and scriptEnd restores it.
            if (!battleScript.GetComponent<ScriptControl>().isShow)
            {
                CoreModalControl.Instance.activeModal(battleScript);
            }
            yield return StartCoroutine(battleScript.GetComponent<ScriptControl>().ViewScript(_sc));
            CoreModalControl.Instance.activeModal("CanvasWaitButton");
            EndSynchronized();
        }

        public IEnumerator BattleScriptEnd()
        {
            CoreModalControl.Instance.restorModal();
            battleScript.GetComponent<ScriptControl>().HideScript();
            EndSynchronized();
            yield break;
        }
        /// <summary>
        /// 戦場情報表示
        /// </summary>
        public IEnumerator ViewDiviInfo()
        {
            // Init runs only when the panel is not shown, so the clearDiviInfo, makeDiviInfo and
            // makeGeographic cues have to arrive before the first viewDiviInfo.
            if (!divisionInfo.GetComponent<SkillCheckControl>().isShow)
            {
                CoreModalControl.Instance.activeModal(divisionInfo);
                divisionInfo.GetComponent<SkillCheckControl>().Init(_diviSionInfo,_geographic);
            }
            yield return StartCoroutine(divisionInfo.GetComponent<SkillCheckControl>().ShowMotion());
            CoreModalControl.Instance.activeModal("CanvasWaitButton");
            yield return new WaitForSeconds(SetWait(.5f));
            EndSynchronized();
            Debug.Log("--終了同期(ViewDiviInfo)--");
        }

        /// <summary>
        /// Restores the modal first, then plays the panel's hide motion and a scaled 0.5 s pause.
        /// </summary>
        public IEnumerator HideDiviInfo()
        {
            CoreModalControl.Instance.restorModal();
            yield return StartCoroutine(divisionInfo.GetComponent<SkillCheckControl>().HideMotion());
            
            yield return new WaitForSeconds(SetWait(.5f));
            EndSynchronized();
            Debug.Log("--終了同期(HideDiviInfo)--");
        }
        
        /// <summary>
        /// Dispatches one cue. tag[0] selects the handler and the whole array goes to the code's
        /// Decode. Handlers run as coroutines, so this returns before their animation ends; an
        /// unknown tag does nothing and calls no EndSynchronized.
        /// </summary>
        public override void OnExecCue(string[] tag)
        {
            switch (tag[0])
            {
                case "open":
                    // Uses the _regist filled by the regist cue.
                    StartCoroutine(ShowMotion(_regist));
                    break;
                case "close":
                    StartCoroutine(CloseMotion());
                    break;
                // Each make adds to _make, and BattleInit later reads _make by index.
                case "make":
                    MakeCode m = new MakeCode();
                    m.Decode(tag);
                    _make.Add(m);
                    StartCoroutine(Makes(m));
                    Debug.Log("<b>[make]ユニット作成</b>");
                    break;
                // _regist is one object decoded in place, so a second regist overwrites the first.
                case "regist":
                    _regist.Decode(tag);
                    StartCoroutine(BattleInit(_make,_regist));
                    Debug.Log("<b>[regist]戦場作成</b>");
                    break;
                case "tactics":
                    TacticsCode t = new TacticsCode();
                    t.Decode(tag);
                    StartCoroutine(EntryTactics(t));
                    break;
                case "round":
                    RoundCode r = new RoundCode();
                    r.Decode(tag);
                    StartCoroutine(EntryRound(r));
                    break;
                case "field":
                    FieldCode f = new FieldCode();
                    f.Decode(tag);
                    StartCoroutine(EntryField(f));
                    break;
                case "difference":
                    DifferenceCode d = new DifferenceCode();
                    d.Decode(tag);
                    StartCoroutine(EntryDifference(d));
                    break;
                case "force":
                    ForceValueCode fv = new ForceValueCode();
                    fv.Decode(tag);
                    StartCoroutine(EntryForce(fv));
                    break;
                case "walls":
                    WallsValueCode wal = new WallsValueCode();
                    wal.Decode(tag);
                    StartCoroutine(EntryWalls(wal));
                    break;
                case "barrier":
                    BarrierValueCode bar = new BarrierValueCode();
                    bar.Decode(tag);
                    StartCoroutine(EntryBarrier(bar));
                    break;
                case "update":
                    UpdateCode u = new UpdateCode();
                    u.Decode(tag);
                    StartCoroutine(EntryUpdate(u));
                    break;
                case "nextRound":
                    StartCoroutine(NextRound());
                    break;
                case "delete":
                    StartCoroutine(Delete());
                    break;
                // modal and restore are plain calls rather than coroutines and signal within the
                // same frame.
                case "modal":
                    OnActiveWaitModal();
                    break;
                case "restore":
                    OnPassiveWaitModal();
                    break;
                case "attack":
                    AttackCode a = new AttackCode();
                    a.Decode(tag);
                    StartCoroutine(Attack(a));
                    break;
                case "defend":
                    DefendCode def = new DefendCode();
                    def.Decode(tag);
                    StartCoroutine(Defend(def));
                    break;
                case "encount":
                    EncountCode e = new EncountCode();
                    e.Decode(tag);
                    StartCoroutine(Encount(e));
                    break;
                case "result":
                    _result.Decode(tag);
                    StartCoroutine(ViewResult());
                    break;
                case "resultEnd":
                    StartCoroutine(HideResult());
                    break;
                // Data-only cues: they store what result, finalResult and viewDiviInfo show later
                // and signal at once.
                case "makeGetItem":
                    _getItem.Decode(tag);
                    EndSynchronized();
                    break;
                case "makeViewUnit":
                    _viewUnit.Decode(tag);
                    EndSynchronized();
                    break;
                case "makeDivisionResult":
                    ResultDivisionListCode list = new ResultDivisionListCode();
                    list.Decode(tag);
                    _diviList.Add(list);
                    EndSynchronized();
                    break;
                case "finalResult":
                    _finalResult.Decode(tag);
                    StartCoroutine(ViewFinalResult());
                    break;
                case "finalResultEnd":
                    StartCoroutine(HideFinalResult());
                    break;
                case "script":
                    ScriptCode s = new ScriptCode();
                    s.Decode(tag);
                    StartCoroutine(BattleScript(s));
                    break;
                case "scriptEnd":
                    StartCoroutine(BattleScriptEnd());
                    break;
                // makeGeographic replaces _geographic with a fresh object before decoding instead
                // of reusing the old one.
                case "makeGeographic":
                    _geographic = new GeographicCode();
                    _geographic.Decode(tag);
                    EndSynchronized();
                    break;
                case "clearDiviInfo":
                    _diviSionInfo.Clear();
                    EndSynchronized();
                    break;
                case "makeDiviInfo":
                    DiviSionInfoCode info = new DiviSionInfoCode();
                    info.Decode(tag);
                    _diviSionInfo.Add(info);
                    EndSynchronized();
                    break;
                case "viewDiviInfo":
                    StartCoroutine(ViewDiviInfo());
                    break;
                case "diviInfoEnd":
                    StartCoroutine(HideDiviInfo());
                    break;
                case "trickCutin":
                    TrickCode trick = new TrickCode();
                    trick.Decode(tag);
                    StartCoroutine(TrickCutin(trick));
                    break;
                case "blackin":
                    StartCoroutine(BlackIn());
                    break;
                case "blackout":
                    StartCoroutine(BlackOut());
                    break;
            }
        }

        //----------------------------------
        // 初期値
        //----------------------------------
        public override void SetInitialize(object obj)
        {

        }

        //----------------------------------
        // 更新
        //----------------------------------
        public override void DrawUpdate()
        {

        }
    }
}
