/*
 * Runs one battle scene as a phase machine inside a coroutine. MainLoop picks a BattleProc phase,
 * asks BattleCalc (bc) for the tag strings that phase produces, hands them to BattleView as a cue
 * queue, and waits for the view's callback before NextProc picks the next phase. The sub-step
 * counter procWaitSwitch carries each phase through five sub-steps: build (0), player command
 * input (1), cue playback (2), waiting for waitEndFlag from OnCallback or OnFirstCallback (3), and
 * advancing (4). OnAddModal backs up the pending battle settings and starts the loop once. After
 * the result phase, the loop writes the outcome back and drops the finished setting, then either
 * reloads the scene for the next queued battle or leaves the scene. Results build up in GameData
 * lists so that a final summary can be shown, and the On...TagTest methods push fixed tag lists
 * through the same TagExec path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DataSet;
using SkillConfig;
using CoreSystem;
using System;
using UnityEngine.UI;

namespace BattleSystem
{
    /// <summary>
    /// 戦闘を制御する
    /// </summary>
    public class BattleControl : ControlBase
    {
        /// <summary>
        /// Current phase of MainLoop; it stays at 初期設定 (value 0) unless MainLoop switches straight
        /// to 最終結果表示 at start-up.
        /// </summary>
        public BattleProc battleProc;
        /// <summary>
        /// The gaps in the numeric values are not used by the code shown; the order of phases comes
        /// only from the equality chain in NextProc.
        /// </summary>
        public enum BattleProc
        {
            初期設定 = 0,
            工作演出 = 50,
            開幕スキル効果発動 = 100,
            戦闘前会話 = 200,
            コマンド入力 = 300,
            ラウンド開始スキル効果 = 400,
            開始戦術スキル = 500,
            ユニット戦闘 = 600,
            ラウンド戦術スキル = 610,
            ラウンド終了スキル効果 = 700,
            終了戦術スキル = 710,
            継続スキル効果 = 800,
            ラウンド継続判定 = 899,
            報酬スキル効果 = 900,
            勝敗報酬判定 = 1000,
            戦闘後会話 = 1100,
            戦闘結果表示 = 1200,
            最終結果表示 = 2000,
            最終結果終了待ち = 2100,
        }

        /// <summary>
        /// Puts the serialization attribute on the auto-property's backing field so Unity can show
        /// it while the setter stays private.
        /// </summary>
        [field: SerializeField]
        public bool clickWait { get; private set; }

        /// <summary>
        /// View that owns the cue queue; TagExec and OnOpen fill it, and its waitType, waitTime,
        /// scriptEvent, voice and openEnd values steer the tags and branches below.
        /// </summary>
        [SerializeField]
        private BattleView m_ViewBase;

        /// <summary>
        /// UI bridge to the loop: its commandMode is read in sub-step 1, where -1 (and the -3 set
        /// by a skip) means no pending command; target and ButtonInteractive are also driven from
        /// here.
        /// </summary>
        [SerializeField]
        private BattleUiHandler m_battleUiHandler;

        /// <summary>
        /// Unit image code put into the cutin= parameter by the two tactics cut-in tests.
        /// </summary>
        [HideInInspector, SerializeField]
        public string cutinUnitID = "bf0000";
        /// <summary>
        /// Line of text appended after cutinUnitID and an empty field in the same cut-in parameter.
        /// </summary>
        public string cutinUnitScript = "「マッキワリ！　マッキワリ！」";

        /// <summary>
        /// Tag list for the current phase: filled in sub-step 0, handed to TagExec in sub-step 2
        /// and then cleared; OnOpen also plays it when the view first opens.
        /// </summary>
        [SerializeField]
        private List<string> tagCode;

        /// <summary>
        /// Battle calculator shared by every phase; battleDivision[0] is the side whose tactics the
        /// UI sets, battleDivision[1] the side that picks its own through SetSelectTactics, and
        /// unLockFlag and battleStartFlg gate input and the loop.
        /// </summary>
        public BattleCalc bc;

        /// <summary>スキル発表待ち</summary>
        public bool waitEndFlag;

        /// <summary>
        /// Read by the 終了戦術 command: when false, that command moves straight to sub-step 4; when
        /// true, it stays in command input.
        /// </summary>
        public bool endTacticsShow;

        /// <summary>
        /// Reads the current game data through the singleton on every access, so it always reflects
        /// the latest userData.
        /// </summary>
        private DataSet.GameData gamedata { get { return GameDatas.Instance.userData.gameData; } }

        /// <summary>
        /// 戦闘制御メインループ
        /// </summary>
        private Coroutine mainLoop;

        /// <summary>
        /// Debug window and canvas are both hidden in Start.
        /// </summary>
        public GameObject debugWindow;
        public GameObject debugCanvas;

        /// <summary>
        /// Set to true when the command-input phase turns the buttons on.
        /// </summary>
        public bool inputMode;

        public Button WaitButton;

        /// <summary>
        /// Holds whether the enemy side picked a tactic in the latest SetSelectTactics call; it is
        /// reset once that tactic's cut-in tag is encoded.
        /// </summary>
        bool enemyTacticsSet;

        /// <summary>
        /// Copy of the pending battle settings taken in OnAddModal, so that BattleSettingRelease
        /// can put the list back after MainLoop has removed the finished entry.
        /// </summary>
        List<DataSet.GameData.BattleSettingData> battleSettingBackup;

        /// <summary>
        /// Sub-step of the current phase: 0 build tags, 1 wait for a command, 2 play tags, 3 wait
        /// for waitEndFlag, 4 decide the next phase.
        /// </summary>
        public int procWaitSwitch;
        /// <summary>
        /// True once a pre-battle script was queued; the post-battle phase reads it to decide
        /// whether its tags are played.
        /// </summary>
        public bool procScript;
        /// <summary>
        /// Set in the round-continuation phase; NextProc uses it to choose between another コマンド入力
        /// and 報酬スキル効果.
        /// </summary>
        public bool procNextRound;
        /// <summary>
        /// Win/loss flag from CheckResult, passed on to PostScriptEvent.
        /// </summary>
        public bool procResult;

        public override void ResetControlComponents()
        {
            // Delegates to SetControlComponents, which has an empty body here.
            SetControlComponents();
        }

        public override void SetControlComponents()
        {
        }

        public void ReturnSelect(CoreSystem.coreButtonEventData b)
        {
            // Loads the selection scene by name; the argument is ignored, which is why MainLoop
            // can pass null.
            SceneManager.LoadScene("BattleSelecter");
        }

        private void Start()
        {
            // With neither a pending final summary nor a queued battle there is nothing to show,
            // so control returns to the root node; the method does not return, and the lines below
            // still run.
            if (gamedata.finalViewList.Count == 0 && gamedata.battleSettingData.Count == 0)
            {
                RootManagers.RootManager.GoRootNode();
            }
            m_ViewBase.SetInitialize();
            debugWindow.SetActive(false);
            debugCanvas.SetActive(false);
            // Alpha 0 makes the button's image fully transparent; its GameObject stays as it was.
            WaitButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            // A fresh empty list, so that OnOpen and MainLoop can read tagCode.Count before any
            // phase has filled it.
            tagCode = new List<string>();
        }

        private string GetDivine(int d)
        {
            // Maps 0–5 to an element character; any other value, negative or above 5, falls to the
            // default, so GetDivine(9) returns "闇".
            switch (d)
            {
                case 0: return "火";
                case 1: return "水";
                case 2: return "風";
                case 3: return "土";
                case 4: return "光";
                default: return "闇";
            }
        }
        /// <summary>
        /// 台詞タグのテスト
        /// </summary>
        public void OnScriptTagTest(CoreSystem.coreButtonEventData b)
        {
            // Four script blocks, each closed by a waitunlock and a scriptEnd tag, all played as
            // one cue run.
            List<string> tags = new List<string>();
            tags.Add("script side=0 name=ゴブリン image=bf0000 lines=「カッタカッタ！　カッタゾーーーッッ！！！;マッキワリ！　マッキワリ！　ダイナミック！！」");
            // The wait tag depends on the view: "pause" when waitType is true, otherwise the
            // view's waitTime value is appended as the argument.
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("scriptEnd");
            tags.Add("script side=1 name=ゴブリンスミス image=bf0002 lines=「ウチ怒らせたら、ハンマースイングぶっぱヤで～！」");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("scriptEnd");
            tags.Add("script side=0 name=ゴブリン image=bf0000 lines=「ゴブリンノマッキワリハ、セカイイチチィィィ！！」");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("scriptEnd");
            tags.Add("script side=1 name=ゴブリンスミス image=bf0002 lines=「トンテンカン、トンテンカン～♪;職人ナメとったらアカンで～！」 end");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("scriptEnd");

            TagExec(tags);
        }

        /// <summary>
        /// カットインタグのテスト
        /// </summary>
        public void OnTrickTagTest(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            // Two cut-in tags with a wait tag after each; the slash-separated lists hold four text
            // and four file entries.
            tags.Add("trickCutin powered=0 text=①②③④Ａ/①②③④Ｂ/①②③④Ｃ/①②③④Ｄ file=bf0000/bf0001/bf0002/bf0003");
            //--↓ディレイ用
            tags.Add("wait");
            tags.Add("trickCutin powered=1 text=⑨⑧⑦⑥Ａ/⑨⑧⑦⑥Ｂ/⑨⑧⑦⑥Ｃ/⑨⑧⑦⑥Ｄ file=bf0010/bf0011/bf0012/bf0013");
            //--↓ディレイ用
            tags.Add("wait");
            TagExec(tags);
        }

        /// <summary>
        /// 戦術カットインテスト1
        /// </summary>
        public void OnTacticsTagTest1(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            tags.Add("attack unit=00 status=1000/1000/11/22/33/44 ailment=000000000000 cutin=unit/" + cutinUnitID + "//" + cutinUnitScript);
            tags.Add("defend unit=10 status=1000/1000/11/22/33/44 ailment=000000000000 damage=780 soundD=SE0080_damagehit.spear03 effectD=9 cutin");
            tags.Add("difference value=32.74/95.00 cutin");
            tags.Add("barrier powered=0 value=0/1892 cutin");
            tags.Add("walls powered=1 value=768/256 cutin");
            tags.Add("force powered=0 value=0/250 cutin");
            tags.Add("force powered=1 value=150/250 cutin");
            tags.Add("field powered=1 pow=25 def=-5 sp=A111AAA2AAAAAAAAA cutin");
            // The modal, waitunlock and delete tags follow the stat tags, so the cut-in is held
            // and then removed in one run.
            tags.Add("modal");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("delete");
            TagExec(tags);
        }
        /// <summary>
        /// 戦術カットインテスト2
        /// </summary>
        public void OnTacticsTagTest2(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            // Same sequence as OnTacticsTagTest1 with the unit codes of the attack and defend tags
            // swapped and different values.
            tags.Add("attack unit=10 status=1000/1000/11/22/33/44 ailment=000000000000 cutin=unit/" + cutinUnitID + "//" + cutinUnitScript);
            tags.Add("defend unit=00 status=1000/1000/11/22/33/44 ailment=000000000000 damage=780 soundD=SE0080_damagehit.spear03 effectD=9 cutin");
            tags.Add("difference value=84.44/32.12 cutin");
            tags.Add("barrier powered=0 value=520/1892 cutin");
            tags.Add("walls powered=1 value=768/256 cutin");
            tags.Add("force powered=0 value=220/250 cutin");
            tags.Add("force powered=1 value=0/250 cutin");
            tags.Add("field powered=0 pow=25 def=-5 sp=A111AAA2AAAAAAAAA cutin");
            tags.Add("modal");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("delete");
            TagExec(tags);
        }

        /// <summary>
        /// 攻撃実験
        /// </summary>
        public void OnAttackTagTest(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            // Attack/defend pair without the cutin marker, followed by the same modal, wait and
            // delete tail as the tactics tests.
            tags.Add("attack unit=05 status=1080/1080/69/81/19/91 ailment=000000000000 target=10 effectA=161 panelAtt=I006 script=マキシマムオーガ/調子こかせてもらうぜッ！");
            tags.Add("defend unit=10 status=1000/1000/96/28/26/52 ailment=000000000000 damage=0 effectD=9 panelDef=J009");
            tags.Add("difference value=32.74/95.00");
            tags.Add("barrier powered=0 value=0/1892");
            tags.Add("walls powered=1 value=768/256");
            tags.Add("force powered=0 value=0/250");
            tags.Add("force powered=1 value=150/250");
            tags.Add("modal");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("delete");
            TagExec(tags);
        }

        /// <summary>
        /// 反撃実験
        /// </summary>
        public void OnCounterTagTest(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            // Mirrors OnAttackTagTest with the sides swapped, and adds several panel codes
            // separated by slashes.
            tags.Add("attack unit=10 status=1000/1000/69/81/19/91 ailment=000000000000 target=00 effectA=161 panelAtt=I004/I001 panelEnv=V007 script=マキシマムオーガ/調子こかせてもらうぜッ！");
            tags.Add("defend unit=00 status=1000/1000/90/36/59/30 ailment=000000000000 damage=665 effectD=9 panelDef=J011/J022/J023/J021");
            tags.Add("difference value=32.74/95.00");
            tags.Add("barrier powered=0 value=0/1892");
            tags.Add("walls powered=1 value=768/256");
            tags.Add("force powered=0 value=0/250");
            tags.Add("force powered=1 value=150/250");
            tags.Add("modal");
            if (m_ViewBase.waitType)
                tags.Add("waitunlock pause");
            else
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            tags.Add("delete");
            TagExec(tags);
        }

        /// <summary>
        /// リザルトテスト
        /// </summary>
        public void OnResultTagTest(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            // Builds the result screen test: item list, unit view, result tag, and a pause wait
            // that does not depend on waitType.
            tags.Add("makeGetItem gets=00短剣/01スピアーオブタケ/11銅鉱石;4/11鉄鉱石;2/11無;2/11力;4/11盾");
            tags.Add("makeViewUnit file=bf0000 name=ゴブリン/毛の生えた心臓の script=「ゴブリンノマッキワリハ、セカイイチチィィィ！！」");
            tags.Add("result battles=正規軍第一〇師団/反乱軍第九師団/ビョルビョル砦 view=-1 damages=45678/1234 exp=123 gold=456 score=789/123456 reward=245/1220/0/0");
            tags.Add("waitunlock pause");
            tags.Add("resultEnd");
            tags.Add("wait");
            TagExec(tags);
        }

        /// <summary>
        /// 最終戦果テスト
        /// </summary>
        public void OnFinalTagTest(CoreSystem.coreButtonEventData b)
        {
            List<string> tags = new List<string>();
            tags.Add("makeGetItem gets=00短剣/01スピアーオブタケ/11銅鉱石;4/11鉄鉱石;2/11無;2/11力;4/11盾");
            // Division result tags whose icon lists may hold empty slots between slashes, as in
            // the number=3 entry, followed by the final result and its end tags.
            tags.Add("makeDivisionResult number=1 enemysIcon=ic0000*/ic0001*/ic0002*/ic0003*/ic0004*/ic0005* playerIcon=ic0006/ic0007/ic0008/ic0009/ic0010/ic0011 hp=98765/99999 veteran=45678 damage=1234 resultText=完勝 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=2 enemysIcon=ic0000/ic0001/ic0002/ic0003/ic0004/ic0005 playerIcon=ic0006*/ic0007*/ic0008*/ic0009*/ic0010*/ic0011* hp=0/22100 veteran=50 damage=22100 resultText=全滅 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=7 enemysIcon=ic0000*/ic0001*/ic0002*/ic0003/ic0004/ic0005 playerIcon=ic0006*/ic0007*/ic0008/ic0009*/ic0010*/ic0011 hp=123/443 veteran=150 damage=320 resultText=敗北 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=3 enemysIcon=ic0000*//ic0002*//ic0004 playerIcon=/ic0007*//ic0009*/ic0010*/ic0011 hp=123/443 veteran=150 damage=320 resultText=敗北 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("finalResult reward=245/1220/0/0 totals=45678/1234");
            tags.Add("wait");
            tags.Add("modal");
            tags.Add("waitunlock pause");
            tags.Add("finalResultEnd");
            tags.Add("wait");
            TagExec(tags);
        }

        public void TagExec(List<string> tags)
        {
            // Logs the tag count, then times everything from the queue reset to the return of
            // ExecCue.
            Debug.Log("<color=red><b>　->TagExec() tags.Count=" + tags.Count + "</b></color>");
            float start = Time.realtimeSinceStartup;
            // Clears any earlier queue so that only this list's tags are played.
            m_ViewBase.ResetCue();
            foreach (string s in tags)
                m_ViewBase.AddCue(s);
            Debug.Log("---タグ実行開始---");
            // The lambda reads bc.unLockFlag when the view invokes it, not when TagExec runs, so
            // setting unLockFlag after this call still reaches OnCallback.
            m_ViewBase.ExecCue(() => OnCallback(bc.unLockFlag));
            start = Time.realtimeSinceStartup - start;
            Debug.Log("<b>タグ実行処理時間 : " + start.ToString("0.00000") + "</b>");
        }

        public override void OnOpen()
        {
            Debug.Log("<color=red><b>　->OnOpen(isShow:"+isShow+") tagCode.Count=" + tagCode.Count + "</b></color>");
            // Already shown: nothing is replayed, and OnFirstCallback runs at once with the
            // current unLockFlag.
            if(isShow){
                OnFirstCallback(bc.unLockFlag);
            }
            else{
                // First open since OnClose: marks the view as shown and plays whatever tagCode
                // holds, with OnFirstCallback as the end callback.
                isShow = true;
                m_ViewBase.ResetCue();
                foreach (string s in tagCode)
                    m_ViewBase.AddCue(s);
                m_ViewBase.ExecCue(() => OnFirstCallback(bc.unLockFlag));
            }
        }

        /// <summary>
        /// 入力をロックする
        /// </summary>
        public void InputLock()
        {
            // Forwards to the base class's input lock.
            OnlockInput();
        }

        /// <summary>
        /// タグ実行時のコールバック
        /// </summary>
        public void OnCallback(bool b)
        {
            Debug.Log("<color=magenta><b>タグ実行コールバック("+b+")</b></color>");

            // Input is unlocked only when the flag passed in is true; the model event ends and
            // waitEndFlag is raised in every case.
            if (b)
            {
                OnUnlockInput();
            }
            EndModelEvent();
            // This flag releases sub-step 3 of MainLoop.
            waitEndFlag = true;
        }

        /// <summary>
        /// 初回の非表示化時のコールバック
        /// </summary>
        public void OnFirstCallback(bool b)
        {
            Debug.Log("<color=magenta><b>初回タグ実行コールバック(m_ViewBase.openEnd：" + m_ViewBase.openEnd + "/" + b + ") </b></color>");

            if (b)
            {
                OnUnlockInputFirst();
            }
            EndModelEvent();
            // waitEndFlag is raised only on the first call after openEnd was false, so later opens
            // do not release sub-step 3 a second time.
            if(!m_ViewBase.openEnd)
            {
                m_ViewBase.openEnd = true;
                waitEndFlag = true;
            }
        }

        private void CheckProcDelEquip(int equipIndex)
        {
            // Always looks up the item with index 0, whatever equipIndex is; if no such item
            // exists, Find returns null and the next line throws.
            ItemDataSet outdata = GameDatas.Instance.userData.itemDatas.Find(a => a.index == 0);
            Debug.Log("DelEquip    " + outdata.index + "    " + outdata.name);
            Debug.Log("POW = " + outdata.status[0].power + "    DEF = " + outdata.status[1].power + "    SPD = " + outdata.status[2].power + "    WIS = " + outdata.status[3].power);
            // The removal acts on the first unit of division 0 at slot equipIndex.
            bc.battleDivision[0].unit[0].RemoveEquip(equipIndex);
        }
        private void CheckProcSetEquip(int equipIndex,int itemIndex)
        {
            // Equips first and logs afterwards; the logged stats come from the item list, not from
            // the unit.
            bc.battleDivision[0].unit[0].SetEquip(equipIndex, itemIndex);
            ItemDataSet outdata = GameDatas.Instance.userData.itemDatas.Find(a => a.index == itemIndex);
            Debug.Log("SetEquip    " + outdata.index + "    " + outdata.name);
            Debug.Log("POW = " + outdata.status[0].power + "    DEF = " + outdata.status[1].power + "    SPD = " + outdata.status[2].power + "    WIS = " + outdata.status[3].power);
            foreach (SkillData s in outdata.attach)
            {
                // Attached skills whose id equals HDDataSetDef.NULL are skipped.
                if (s.id != HDDataSetDef.NULL)
                {
                    Debug.Log(s.id + "    " + s.name + "    power = " + s.power);
                }
            }
        }

        private void checkProc2()
        {
            List<DivisionData> divs = bc.battleDivision;
            // Walks 2 divisions by 6 slots; empty slots log なし, and filled slots log alive or dead
            // plus EXPLEVE×100 cast to int, so 0.456 logs 45%.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (divs[i].CheckUnit(j))
                    {
                        Debug.Log(i + "-" + j + (divs[i].CheckDeath(j) ? "死亡" : "生存") + "    exp% = " + (int)(divs[i].unit[j].EXPLEVE * 100) + "%");
                    }
                    else
                    {
                        Debug.Log(i + "-" + j + "なし");
                    }
                }
            }
            SkillListControl skill = GameDatas.Instance.userData.skillList;
            Debug.Log(skill);

        }

        private void checkProc()
        {
            // Needs at least six entries in the returned list; the first status uses
            // GetStatusRefresh with the division's dominions, and later ones use GetStatus after
            // each equip change.
            List<int> data = bc.battleDivision[0].unit[0].GetStatusRefresh(bc.battleDivision[0].dominions);
            Debug.Log("POW = " + data[0] + "    DEF = " + data[1] + "    SPD = " + data[2] + "    WIS = " + data[3] + "    MAXHP = " + data[4] + "    HP = " + data[5]);
            CheckProcSetEquip(0,0);
            data = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = " + data[0] + "    DEF = " + data[1] + "    SPD = " + data[2] + "    WIS = " + data[3] + "    MAXHP = " + data[4] + "    HP = " + data[5]);
            CheckProcSetEquip(1, 1);
            data = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = " + data[0] + "    DEF = " + data[1] + "    SPD = " + data[2] + "    WIS = " + data[3] + "    MAXHP = " + data[4] + "    HP = " + data[5]);
            CheckProcDelEquip(0);
            data = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = " + data[0] + "    DEF = " + data[1] + "    SPD = " + data[2] + "    WIS = " + data[3] + "    MAXHP = " + data[4] + "    HP = " + data[5]);
            Debug.Log(string.Empty);
        }

        private void checkProc3()
        {

        }

        private void OnResultTag()
        {
            // Collects this battle's results, pays funds, updates counters and appends the
            // result-screen tags to tagCode; result[0] picks the branches below.
            ItemDrop drop = new ItemDrop();
            System.Collections.Generic.List<string> gets = new List<string>();
            // Starts this battle's sale money at zero; only the -1 branch calls AutoSale, so in
            // the other cases saleIngot stays 0 in the funds sum below.
            bc.saleIngot = 0;
            //----戦利品など
            if (gamedata.result[0] == -1)
            {
                //---アイテム取得
                gets.Add(drop.GetDrop(bc.battleDivision[0], bc.battleDivision[1]));
                // Medallion and crush-money gains are added to the same list as the drop.
                gets.AddRange(bc.CheckMedallion());
                gets.AddRange(bc.CheckCrushMoney());
                //---自動売却の処理
                bc.AutoSale(gets);
                // Only result -1 also raises the killing counter; -1 and -3 both call
                // SetRelocationCounter and put the enemy division on standby state 2.
                bc.battleDivision[1].SetRelocationCounter();
                bc.battleDivision[1].SetStandby(2);
                GameDatas.Instance.userData.forceData.killing++;
                Debug.Log("敵師団撃破数:" + GameDatas.Instance.userData.forceData.killing);
            }
            //--離反イベント
            if (gamedata.result[0] == -3)
            {
                bc.battleDivision[1].SetRelocationCounter();
                bc.battleDivision[1].SetStandby(2);
            }
            //---撤退イベント
            if (gamedata.result[0] == -2)
            {
                // The standby state after this result depends on the enemy position's dominion
                // value on the field map: greater than 1 gives 0, otherwise 1.
                if (GameDatas.Instance.userData.fieldMap.mapBase[bc.battleDivision[1].position].dominion > 1)
                {
                    bc.battleDivision[1].SetStandby(0);
                }
                else
                {
                    bc.battleDivision[1].SetStandby(1);
                }
            }
            //---連戦
            if (gamedata.result[0] > 0)
            {
                bc.battleDivision[1].SetStandby(0);
            }
            //--リザルト集計値のカウントUP
            if (gamedata.result[0] < 0)
            {
                // Any negative result counts in resultNow[0] and raises the winner ranking; zero
                // or positive results count in resultNow[1]; the battle ranking is raised every
                // time.
                GameDatas.Instance.userData.forceData.resultNow[0]++;
                bc.battleDivision[0].IncRankingWinner();
            }
            else
            {
                GameDatas.Instance.userData.forceData.resultNow[1]++;
            }
            bc.battleDivision[0].IncRankingBattles();
            //----報酬集計
            List<int> tpay = bc.TotalPayment();
            // Caps the fifth payment entry at 1: 0 and 1 pass through, 5 becomes 1, and negative
            // values are unchanged.
            tpay[4] = (tpay[4] > 1) ? 1 : tpay[4];
            // Status summary against the enemy's maximum cost; it is passed to TagResult below.
            List<int> result = bc.battleDivision[0].GetResultStatus(bc.battleDivision[1].GetMaxCost());
            //----ドキドキ
            for (int i = 0; i < bc.battleDivision[0].battle.trick.assist.Count; i++)
            {
                // Each assist entry gets the same call with true as the last argument; the return
                // values are not kept.
                bc.battleDivision[0].battle.trick.assist[i].GetResultStatus(bc.battleDivision[1].GetMaxCost(), true);
            }
            //---経験値
            int spoint = 0;
            // Filled by reference in GetEXP along with spoint.
            List<int> lp = new List<int>();
            // Auto-sale money from AutoSale is counted in the funds shown. Defection, or a result
            // of 3, sets the shown funds to 0. The felled enemies' money is paid here, as AutoSale
            // pays the sale money.
            int winings = bc.battleDivision[1].GetWinings() + bc.saleIngot;
            int salewin = bc.saleIngot;
            // Result -3 or 3 sets the shown funds to 0.
            if (gamedata.result[0] == -3 || gamedata.result[0] == 3) { winings = 0; }
            // Only the part not already paid by AutoSale is added: with GetWinings 300 and
            // saleIngot 50, winings is 350, salewin is 50, and the resource rises by 300.
            GameDatas.Instance.userData.forceData.resource[3].now += winings - salewin;
            // GetEXP also takes the result code, and it writes the score points into spoint.
            int exp = bc.battleDivision[0].GetEXP(bc.battleDivision[1], gamedata.result[0], ref spoint, ref lp);
            Debug.Log("結　果：" + gamedata.result[0]);
            Debug.Log("戦　果：" + (bc.battleDivision[1].HPMAXALL - bc.battleDivision[1].HPALL));
            Debug.Log("損　害：" + (bc.battleDivision[0].HPMAXALL - bc.battleDivision[0].HPALL));
            Debug.Log("経　験：" + exp);
            Debug.Log("資　金：" + winings + "(" + salewin + ")");
            Debug.Log("スコア：" + spoint);
            //---計算結果の加算
            bc.score = (int)((float)spoint * (1f + (float)GameDatas.Instance.userData.Flags[128] / 100));
            for (int i = 0; i < gets.Count; i++)
            {
                Debug.Log( i+" "+gets[i]+"取得.");
            }
            // The score is added to the current chapter's entry, and the experience to
            // resultNow[4].
            GameDatas.Instance.userData.forceData.result[gamedata.chapter].score += bc.score;
            GameDatas.Instance.userData.forceData.resultNow[4] += exp;
            //----リザルト報酬加算
            //---アイテム取得リスト
            gamedata.finalItemList.AddRange(gets);
            //---報酬ゴールド
            gamedata.finalRewardList[0] += tpay[0];
            //---補給資金
            gamedata.finalRewardList[1] += tpay[1];
            //---戦稼ぎゴールド
            gamedata.finalRewardList[2] += tpay[2];
            //---ドキドキボーナスゴールド
            gamedata.finalRewardList[3] += tpay[3];
            //---戦果
            gamedata.finalRewardList[4] += bc.battleDivision[1].HPMAXALL - bc.battleDivision[1].HPALL;
            //---損害
            gamedata.finalRewardList[5] += bc.battleDivision[0].HPMAXALL - bc.battleDivision[0].HPALL;


            //-------------------------------------------
            //----戦闘結果のタグ作成
            tagCode.Add(bc.TagGetItem(gets));
            tagCode.Add(bc.TagViewUnit());
            tagCode.Add(bc.TagResult(exp, winings, salewin, tpay, result));
            tagCode.Add("waitunlock pause");
            tagCode.Add("resultEnd");
            tagCode.Add("blackout");
            tagCode.Add("wait");
        }

        /// <summary>
        /// 最終戦果表示タグ
        /// </summary>
        private List<string> FinalViews()
        {
            // Changes finalViewList in place and returns the same list: the item tag goes in front
            // of the per-battle division results, then blackin, the final result and a wait are
            // appended, so each call adds these again.
            gamedata.finalViewList.Insert(0, bc.TagGetItem(gamedata.finalItemList));
            gamedata.finalViewList.Add("blackin");
            gamedata.finalViewList.Add(bc.SetFinalResult(gamedata.finalRewardList));
            gamedata.finalViewList.Add("wait");
            return gamedata.finalViewList;
        }
        /// <summary>
        /// 最終戦果表示終了待ち
        /// </summary>
        private List<string> FinalViewsEnd()
        {
            // Fresh list each call: modal, pause, end of the final result, blackout and wait.
            List<string> s = new List<string>();
            s.Add("modal");
            s.Add("waitunlock pause");
            s.Add("finalResultEnd");
            s.Add("blackout");
            s.Add("wait");
            return s;
        }

        /// <summary>
        /// 戦術表示
        /// </summary>
        public List<string> TagTactics(TacticsDataSet tds)
        {
            List<string> tags = new List<string>();
            TacticsCode tc = new TacticsCode();
            tc.powered = 0;
            // Integer division of cost: a cost of 250 gives level 2, and a cost under 100 gives 0;
            // powered 0 here, while the enemy's tag uses 1.
            tc.level = tds.cost / 100;
            tc.skill = tds.name;
            tags.Add(tc.Encode());
            return tags;
        }

        private IEnumerator MainLoop()
        {
            Debug.Log("<color=green><b>+++メインループ開始+++</b></color>");
            Debug.Log("曜日＝" + GameDatas.Instance.userData.gameData.weekTime.week);
            Debug.Log("ラウンド＝" + GameDatas.Instance.userData.gameData.battleRound);
            Debug.Log("battleSettingData.Count＝" + gamedata.battleSettingData.Count);
            // A summary already pending, or no queued battle, sends the loop straight to the final
            // result phase and marks finalView.
            if (gamedata.finalView || gamedata.battleSettingData.Count == 0)
            {
                battleProc = BattleProc.最終結果表示;
                gamedata.finalView = true;
            }
            bool loopEndFlg = false;
            // Reset each time the loop starts; the round-continuation phases read battleRound, and
            // the round-start phase counts roundCount up.
            GameDatas.Instance.userData.gameData.battleRound = 5;	//フレーム数
            GameDatas.Instance.userData.gameData.roundCount = 0;	//現在フレーム
            // The first loop plays tags and waits for player commands; the second, used otherwise,
            // runs the same phases without command input, and most of its phases move straight to
            // sub-step 4.
            if (gamedata.finalView || gamedata.result[1] == 0)
            {
                while (true)
                {
                    // Nothing advances until bc reports the battle started; each pass ends with a
                    // one-frame yield.
                    if (bc.battleStartFlg)
                    {
                        if (procWaitSwitch == 0)
                        {
                            switch (battleProc)
                            {
                                case BattleProc.最終結果表示:
                                    Debug.Log("最終戦果表示");
                                    tagCode = FinalViews();
                                    // Goes straight to sub-step 3 without TagExec: the list stays
                                    // in tagCode for OnOpen, whose OnFirstCallback raises
                                    // waitEndFlag.
                                    procWaitSwitch = 3;
                                    break;
                                case BattleProc.最終結果終了待ち:
                                    Debug.Log("最終戦果終了待ち");
                                    tagCode = FinalViewsEnd();
                                    // loopEndFlg makes sub-step 4 leave the loop once these tags
                                    // have played and the wait has ended.
                                    procWaitSwitch = 2;
                                    loopEndFlg = true;
                                    break;
                                case BattleProc.初期設定:
                                    Debug.Log("初期設定");
                                    bc.InitBattleCalc(false);
                                    tagCode = bc.tags;
                                    // Like the final view, the initial tags are left for OnOpen to
                                    // play, and sub-step 3 waits for them.
                                    procWaitSwitch = 3;
                                    break;
                                case BattleProc.工作演出:
                                    Debug.Log("工作演出");
                                    tagCode = bc.SetTrickTag();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    // Non-empty tag lists go to sub-step 2 for playback; an empty
                                    // list skips to sub-step 4.
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.開幕スキル効果発動:
                                    Debug.Log("開幕スキル効果発動");
                                    tagCode = bc.SkillBattleStart();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.戦闘前会話:
                                    Debug.Log("戦闘前会話");
                                    // The pre-battle script runs only when the view's scriptEvent
                                    // is 0, the enemy division has a script index above -1, and
                                    // that index is not yet marked in scriptEvents; procScript is
                                    // not reset here, so an earlier true value also keeps sub-step
                                    // 2.
                                    if (m_ViewBase.scriptEvent == 0 &&
                                        GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script > -1 &&
                                        !gamedata.scriptEvents[GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script])
                                    {
                                        tagCode = bc.PreScriptEvent(GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script);
                                        procScript = true;
                                    }
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (procScript)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.コマンド入力:
                                    bc.DBtext.SetActive(false);
                                    Debug.Log("コマンド入力");
                                    bc.SetTarget();

                                    m_battleUiHandler.ViewTarget(bc.Player2EnemyTarget, bc.Enemy2PlayerTarget);


                                    m_battleUiHandler.commandMode = -1;

                                    //ーーここから敵戦術
                                    if (!bc.battleDivision[1].CheckAlive(bc.battleDivision[1].tactics.user))
                                    {
                                        bc.battleDivision[1].ClearTacticsData();
                                    }
                                    if (bc.battleDivision[1].tactics.id == HDDataSetDef.NULL)
                                    {
                                        // The assignment inside the condition stores whether the
                                        // enemy picked a tactic and branches on that result.
                                        if (enemyTacticsSet = bc.battleDivision[1].SetSelectTactics(bc.battleDivision[0]))
                                        {
                                            // Pre-loading commandMode makes sub-step 1 handle the
                                            // enemy tactic cut-in on the next frame, before any
                                            // player command.
                                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMRESULT0.敵戦術;
                                        }
                                    }
                                    //ーーーまでが敵戦術。


                                    bc.InitTactics();


                                    // Sub-step 1 waits for a command; the ambient sound stops, and
                                    // the buttons are enabled.
                                    procWaitSwitch = 1;
                                    CoreSystem.SoundManager5.Instance.StopAtoms();
                                    Debug.Log("コマンド入力待ち");
                                    m_battleUiHandler.ButtonInteractive(true);
                                    inputMode = true;
                                    break;
                                case BattleProc.ラウンド開始スキル効果:
                                    Debug.Log("ラウンド開始スキル効果");
                                    m_battleUiHandler.ButtonInteractive(false);
                                    // Counts this round, then locks the buttons and takes the
                                    // chosen target from the UI.
                                    GameDatas.Instance.userData.gameData.roundCount++;
                                    m_ViewBase.HideNextRound();
                                    if (m_ViewBase.voice)
                                    {
                                        Debug.Log("+喊声再生+");
                                        CoreSystem.SoundManager5.Instance.PlayAtoms("se/SE0223_battlefield");
                                    }
                                    m_battleUiHandler.commandMode = -1;

                                    bc.battleDivision[0].battle.selectTarget = m_battleUiHandler.target;
                                    //　戦術フラグをクリア
                                    bc.battleDivision[0].battle.ClearTacticsFlg();
                                    bc.battleDivision[1].battle.ClearTacticsFlg();
                                    //　先手フラグをクリア
                                    bc.battleDivision[0].ClearH104All();
                                    bc.battleDivision[1].ClearH104All();

                                    bc.battleDivision[0].battle.InitGJ();
                                    bc.battleDivision[1].battle.InitGJ();
                                    bc.BackUpHpNow();
                                    bc.GetInitiative();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.開始戦術スキル:
                                    //---戦術が作動するかの検査。自身の保持スキルも考慮する。
                                    Debug.Log("ラウンド開始戦術スキル");

                                    //--発動条件を精査して、条件が整ったら発動させる準備をする
                                    bc.battleDivision[0].BattleDamagesInit();
                                    bc.battleDivision[1].BattleDamagesInit();
                                    // The start-of-round tactics come from SkillBattleTactics3;
                                    // SkillBattleTactics2 is tried only when that produced no
                                    // tags.
                                    tagCode = bc.SkillBattleTactics3();
                                    if(tagCode.Count == 0)
                                    {
                                        tagCode = bc.SkillBattleTactics2();
                                    }
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    Debug.Log("procWaitSwitch=" + procWaitSwitch);
                                    break;
                                case BattleProc.ユニット戦闘:
                                    //--------開戦処理系-------//
                                    Debug.Log("ユニット戦闘");
                                    // Every fighting phase resets both divisions' damage before
                                    // asking bc for its tags.
                                    bc.battleDivision[0].BattleDamagesInit();
                                    bc.battleDivision[1].BattleDamagesInit();
                                    tagCode = bc.SkillBattleUnit();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                // Entered from ユニット戦闘 until unitBattleEndFlg is set, so unit
                                // combat and round tactics alternate within one round.
                                case BattleProc.ラウンド戦術スキル:
                                    Debug.Log("ラウンド戦術スキル");
                                    bc.battleDivision[0].BattleDamagesInit();
                                    bc.battleDivision[1].BattleDamagesInit();
                                    tagCode = bc.SkillBattleTactics2();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.ラウンド終了スキル効果:
                                    Debug.Log("ラウンド終了スキル効果");
                                    // No work in this phase; it passes straight to 終了戦術スキル.
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.終了戦術スキル:
                                    Debug.Log("ラウンド終了戦術スキル");
                                    bc.battleDivision[0].BattleDamagesInit();
                                    bc.battleDivision[1].BattleDamagesInit();
                                    tagCode = bc.SkillBattleTactics4();
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.継続スキル効果:
                                    Debug.Log("継続スキル効果");
                                    bc.battleDivision[0].BattleDamagesInit();
                                    bc.battleDivision[1].BattleDamagesInit();
                                    tagCode = bc.SkillBattleContinuation();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.ラウンド継続判定:
                                    Debug.Log("ラウンド継続判定 R:" + gamedata.battleRound);
                                    CoreSystem.SoundManager5.Instance.StopAtoms();
                                    // Another round follows while battleRound is above 1; only
                                    // then are the round-up, RoundEnd, update, field and nextRound
                                    // tags built.
                                    if (gamedata.battleRound > 1)
                                    {
                                        Debug.Log("ラウンド継続");
                                        tagCode = bc.SetRoundUp();
                                        bc.battleDivision[0].RoundEnd();
                                        bc.battleDivision[1].RoundEnd();
                                        tagCode.AddRange(bc.SetUpDate());
                                        // スキル強化を戻す処理
                                        tagCode.AddRange(bc.SetField());
                                        tagCode.Add("nextRound");
                                        procNextRound = true;
                                    }
                                    else
                                    {
                                        Debug.Log("ラウンド終了");
                                        procNextRound = false;
                                    }
                                    // Sub-step 2 runs even when the battle ends, so an empty list
                                    // is passed through TagExec, and unLockFlag makes its callback
                                    // unlock input.
                                    procWaitSwitch = 2;
                                    bc.unLockFlag = true;
                                    break;
                                case BattleProc.報酬スキル効果:
                                    bc.DBtext.SetActive(false);
                                    Debug.Log("報酬スキル効果");
                                    CoreSystem.SoundManager5.Instance.StopAtoms();
                                    bc.SkillBattlePay();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.勝敗報酬判定:
                                    Debug.Log("勝敗報酬判定");
                                    // commandMode is cast to the result type: after a retreat it
                                    // holds 撤退, and after a skip it holds -3.
                                    procResult = bc.CheckResult((HDDataSetDef.ENUMRESULT0)m_battleUiHandler.commandMode);
                                    procWaitSwitch = 4;
                                    break;

                                case BattleProc.戦闘後会話:
                                    Debug.Log("戦闘後会話："+procScript);
                                    //--リザルト前会話チェック
                                    if (m_ViewBase.scriptEvent == 0)
                                    {
                                        tagCode = bc.PostScriptEvent(GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script, procResult);
                                        if (tagCode.Count > 0)
                                            procScript = true;
                                        else
                                            procScript = false;
                                    }
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (procScript)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;

                                case BattleProc.戦闘結果表示:
                                    Debug.Log("戦闘結果表示");

                                    //----リザルト集計
                                    OnResultTag();
                                    //----最終戦果集計
                                    gamedata.finalViewList.Add(bc.TagDivisionResult());
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    loopEndFlg = true;
                                    procWaitSwitch = 2;
                                    break;
                            }
                        }
                        else if (procWaitSwitch == 1)
                        {
                            // Values -1 and -3 mean no pending command, so sub-step 1 idles until
                            // the UI sets a value of 0 or more.
                            if (m_battleUiHandler.commandMode > -1)
                            {
                                switch (m_battleUiHandler.commandMode)
                                {
                                    case (int)HDDataSetDef.ENUMRESULT0.スキップ:
                                        Debug.Log("勝利スキップ：" + m_battleUiHandler.commandMode);
                                        // Sub-step 0 runs next, with the phase already set to
                                        // rewards; -3 is not on the list in sub-step 4, so the
                                        // phases go on from there.
                                        procWaitSwitch -= 1;
                                        battleProc = BattleProc.報酬スキル効果;
                                        m_battleUiHandler.commandMode = -3;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.逃走:
                                        // Drops back to sub-step 0 while the phase is still
                                        // コマンド入力, so the input phase is rebuilt next frame and its
                                        // -1 overwrites the 終了戦術 value; a yes answer is handled in
                                        // OnEscapeCallback.
                                        procWaitSwitch -= 1;
                                        m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMRESULT0.終了戦術;
                                        dialogcontrol.QueueDialog("撤退しますか?", OnEscapeCallback, DialogControl.Mode.YesNo);

                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.ユニット情報:
                                        // Sub-step 2 plays the info tags, and sub-step 4 then
                                        // finds ユニット情報 on its list and returns to command input
                                        // with commandMode -1, so the phase does not advance.
                                        tagCode.AddRange(bc.TagDivisionInfo());
                                        procWaitSwitch++;
                                        bc.unLockFlag = true;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.最終結果:
                                        // Remapped and handled as 戦術情報 on the next frame, still in
                                        // sub-step 1.
                                        m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMRESULT0.戦術情報;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.必殺:
                                        Debug.Log("戦闘開始:" + m_battleUiHandler.commandMode);
                                        // Jumps to sub-step 4 with commandMode スキップ, which is not
                                        // on the list there, so NextProc moves from コマンド入力 to
                                        // ラウンド開始スキル効果.
                                        procWaitSwitch = 4;
                                        m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMRESULT0.スキップ;
                                        CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0850_systemse.06", 0);
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.戦術中止:
                                        // Plays the delete tags for the player's tactic and clears
                                        // its data; like unit info, it returns to command input
                                        // afterwards.
                                        tagCode.AddRange(bc.TagTacticsDelete());
                                        bc.battleDivision[0].ClearTacticsData();
                                        procWaitSwitch++;
                                        bc.unLockFlag = true;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.敵戦術:
                                        // When atheist is set, no tag is added and an empty list
                                        // goes through sub-step 2; if no table entry matches the
                                        // enemy tactic id, tds is null and reading cost throws.
                                        if (!gamedata.atheist)
                                        {
                                            List<DataSet.TacticsDataSet> tacticsData = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
                                            TacticsDataSet tds = tacticsData.Find(a => a.id == bc.battleDivision[1].tactics.id);
                                            TacticsCode tc = new TacticsCode();
                                            tc.powered = 1;
                                            tc.level = tds.cost / 100;
                                            tc.skill = tds.name;
                                            tagCode.Add(tc.Encode());
                                            enemyTacticsSet = false;
                                        }
                                        procWaitSwitch++;
                                        bc.unLockFlag = true;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.終了戦術:
                                        // With endTacticsShow true, the sub-step stays 1 and
                                        // commandMode keeps this value, so this case runs again
                                        // each frame until the UI changes it.
                                        if (!endTacticsShow)
                                        {
                                            procWaitSwitch = 4;
                                        }
                                        Debug.Log("敵戦術確認:" + m_battleUiHandler.commandMode);

                                        bc.unLockFlag = true;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.反撃:
                                        // commandMode is not reset here, so this case repeats each
                                        // frame until the UI sets another value.
                                        bc.InitTactics();
                                        bc.unLockFlag = true;
                                        break;
                                    case (int)HDDataSetDef.ENUMRESULT0.戦術情報:
                                        // Acts only while this object is the active modal;
                                        // otherwise it stays in sub-step 1 with the same
                                        // commandMode and tries again next frame.
                                        if (CoreModalControl.Instance.avtiveGameObject == this.gameObject)
                                        {
                                            TacticalData td = bc.battleDivision[0].tactics;
                                            if (!string.IsNullOrEmpty(td.id) && !gamedata.atheist)
                                            {
                                                // Looks up the index of the player's tactic in the
                                                // user's tactics list; a missing id gives -1, and
                                                // the indexer on the next line throws.
                                                td.index = GameDatas.Instance.userData.tacticsDatas.FindIndex(a => a.id == td.id);
                                                TacticsDataSet ts = GameDatas.Instance.userData.tacticsDatas[td.index];
                                                // Registers the tactic again from the stored user,
                                                // index, timing and permanency against the enemy
                                                // division before InitTactics and the cut-in tag.
                                                bc.battleDivision[0].SetTacticsData(
                                                    td.user,
                                                    td.index,
                                                    (HDDataSetDef.ENUMTACTICSDATASETTIMING)td.timing,
                                                    td.permanency,
                                                    bc.battleDivision[1]);
                                                bc.InitTactics();
                                                tagCode = TagTactics(ts);
                                                procWaitSwitch = 2;
                                            }
                                            else
                                            {
                                                tagCode.AddRange(bc.TagTacticsDelete());
                                                bc.battleDivision[0].ClearTacticsData();
                                                procWaitSwitch = 2;
                                            }
                                        }
                                        bc.unLockFlag = true;
                                        break;
                                    default:
                                        // Any other command disables the buttons and leaves the
                                        // loop in sub-step 1.
                                        m_battleUiHandler.ButtonInteractive(false);
                                        bc.unLockFlag = true;
                                        break;
                                }
                            }
                        }
                        else if (procWaitSwitch == 2)
                        {
                            Debug.Log("タグ実行:" + battleProc);
                            // TagExec has already passed each string to AddCue before Clear runs,
                            // so clearing the list does not remove the queued cues.
                            TagExec(tagCode);
                            procWaitSwitch = 3;
                            tagCode.Clear();
                        }
                        else if (procWaitSwitch == 3)
                        {
                            if (waitEndFlag)
                            {
                                procWaitSwitch = 4;
                                // Cleared so that the next phase's sub-step 3 waits for its own
                                // callback and not for this one.
                                waitEndFlag = false;
                                Debug.Log("タグ実行待機終了:" + battleProc);
                            }
                        }
                        else if (procWaitSwitch == 4)
                        {
                            if (loopEndFlg)
                            {
                                // Leaves the while loop; the end-of-battle handling after the loop
                                // follows.
                                break;
                            }
                            Debug.Log("処理進行:" + battleProc);
                            Debug.Log("m_battleUiHandler.commandMode:" + m_battleUiHandler.commandMode);
                            if (battleProc == BattleProc.最終結果表示)
                            {
                                NextProc();
                                procWaitSwitch = 0;
                                // continue skips the frame yield and the BTL_Init calls, so
                                // 最終結果終了待ち builds its tags in this same frame.
                                continue;
                            }
                            // After these commands the phase does not advance: the loop goes back
                            // to sub-step 1 with the buttons on, so the player can keep giving
                            // commands before the round starts.
                            if (m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.逃走 &&
                                m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.ユニット情報 &&
                                m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.戦術中止 &&
                                m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.敵戦術 &&
                                m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.終了戦術 &&
                                m_battleUiHandler.commandMode !=
                                (int)HDDataSetDef.ENUMRESULT0.戦術情報)
                            {
                                Debug.Log("次の行動");
                                NextProc();
                                procWaitSwitch = 0;
                            }
                            else
                            {
                                Debug.Log("コマンドモード");
                                procWaitSwitch = 1;
                                m_battleUiHandler.commandMode = -1;
                                m_battleUiHandler.ButtonInteractive(true);
                            }
                            // Both calculation resets run after every ordinary advance or return
                            // to command input.
                            bc.BTL_InitCalcL1M1N1();
                            bc.BTL_InitCalcCE();
                        }
                    }
                    yield return 0;
                }
                Debug.Log("<color=magenta><b>---メインループ終了---</b></color>");
                yield return 0;
            }
            else
            {
                while (true)
                {
                    if (bc.battleStartFlg)
                    {
                        if (procWaitSwitch == 0)
                        {
                            // Empties the previous phase's list before the switch builds a new
                            // one.
                            tagCode.Clear();
                            switch (battleProc)
                            {
                                case BattleProc.最終結果表示:
                                    Debug.Log("最終戦果表示");
                                    tagCode = FinalViews();
                                    procWaitSwitch = 3;
                                    break;
                                case BattleProc.最終結果終了待ち:
                                    Debug.Log("最終戦果終了待ち");
                                    tagCode = FinalViewsEnd();
                                    procWaitSwitch = 2;
                                    loopEndFlg = true;
                                    break;
                                case BattleProc.初期設定:
                                    Debug.Log("初期設定");
                                    // Same as the first loop's set-up, except that InitBattleCalc
                                    // gets true.
                                    bc.InitBattleCalc(true);
                                    tagCode = bc.tags;
                                    procWaitSwitch = 3;
                                    break;
                                case BattleProc.工作演出:
                                    Debug.Log("工作演出");
                                    tagCode = bc.SetTrickTag();
                                    Debug.Log("　タグ数" + tagCode.Count);
                                    if (tagCode.Count > 0)
                                    {
                                        procWaitSwitch = 2;
                                    }
                                    else
                                    {
                                        procWaitSwitch = 4;
                                    }
                                    break;
                                case BattleProc.開幕スキル効果発動:
                                    Debug.Log("開幕スキル効果発動");
                                    // Called for its effects on the battle state; its tags are
                                    // dropped, as in most phases of this loop.
                                    bc.SkillBattleStart();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.戦闘前会話:
                                    Debug.Log("戦闘前会話");
                                    // Checks only the script index here; the tags are built, but
                                    // sub-step 4 follows and the next sub-step 0 clears them, so
                                    // they are not played.
                                    if (GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script > -1)
                                    {
                                        tagCode = bc.PreScriptEvent(GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script);
                                        procScript = true;
                                    }
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.コマンド入力:
                                    bc.DBtext.SetActive(false);
                                    Debug.Log("コマンド入力");
                                    bc.SetTarget();
                                    m_battleUiHandler.ViewTarget(bc.Player2EnemyTarget, bc.Enemy2PlayerTarget);
                                    m_battleUiHandler.commandMode = -1;
                                    //ーーここから敵戦術
                                    procWaitSwitch = 4;

                                    if (bc.battleDivision[1].tactics.id == HDDataSetDef.NULL)
                                    {
                                        if (enemyTacticsSet = bc.battleDivision[1].SetSelectTactics(bc.battleDivision[0]))
                                        {
                                            List<DataSet.TacticsDataSet> tacticsData = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
                                            TacticsDataSet tds = tacticsData.Find(a => a.id == bc.battleDivision[1].tactics.id);
                                            TacticsCode tc = new TacticsCode();
                                            tc.powered = 1;
                                            tc.level = tds.cost / 100;
                                            tc.skill = tds.name;
                                            tagCode.Add(tc.Encode());
                                            enemyTacticsSet = false;
                                            procWaitSwitch = 2;
                                        }
                                    }
                                    bc.InitTactics();
                                    break;
                                case BattleProc.ラウンド開始スキル効果:
                                    Debug.Log("ラウンド開始スキル効果");
                                    if (m_ViewBase.voice)
                                    {
                                        CoreSystem.SoundManager5.Instance.PlayAtoms("se/SE0223_battlefield");
                                    }
                                    m_battleUiHandler.commandMode = -1;
                                    m_battleUiHandler.ButtonInteractive(false);
                                    bc.battleDivision[0].battle.selectTarget = m_battleUiHandler.target;
                                    //---↓戦術フラグをクリア
                                    bc.battleDivision[0].battle.ClearTacticsFlg();
                                    bc.battleDivision[1].battle.ClearTacticsFlg();
                                    //---↓先手フラグをクリア
                                    bc.battleDivision[0].ClearH104All();
                                    bc.battleDivision[1].ClearH104All();

                                    bc.battleDivision[0].battle.InitGJ();
                                    bc.battleDivision[1].battle.InitGJ();
                                    bc.BackUpHpNow();
                                    bc.GetInitiative();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.開始戦術スキル:
                                    //---戦術が作動するかの検査。自身の保持スキルも考慮する。
                                    Debug.Log("ラウンド開始戦術スキル");
                                    bc.SkillBattleTactics3();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.ユニット戦闘:
                                    //--------開戦処理系-------//
                                    Debug.Log("ユニット戦闘");
                                    bc.SkillBattleUnit();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.ラウンド戦術スキル:
                                    Debug.Log("ラウンド戦術スキル");
                                    bc.SkillBattleTactics2();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.ラウンド終了スキル効果:
                                    Debug.Log("ラウンド終了スキル効果");
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.終了戦術スキル:
                                    Debug.Log("ラウンド終了戦術スキル");
                                    bc.SkillBattleTactics4();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.継続スキル効果:
                                    Debug.Log("継続スキル効果");
                                    bc.SkillBattleContinuation();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.ラウンド継続判定:
                                    Debug.Log("<color=red><b>ラウンド継続判定</b><color>");
                                    CoreSystem.SoundManager5.Instance.StopAtoms();
                                    Debug.Log("ラウンド数：" + gamedata.battleRound);
                                    // Same continuation test as in the first loop, but the round
                                    // tags are not collected or played.
                                    if (gamedata.battleRound > 1)
                                    {
                                        bc.SetRoundUp();
                                        bc.battleDivision[0].RoundEnd();
                                        bc.battleDivision[1].RoundEnd();
                                        procNextRound = true;
                                    }
                                    else
                                    {
                                        procNextRound = false;
                                    }
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.報酬スキル効果:
                                    bc.DBtext.SetActive(false);
                                    Debug.Log("報酬スキル効果");
                                    CoreSystem.SoundManager5.Instance.StopAtoms();
                                    bc.SkillBattlePay();
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.勝敗報酬判定:
                                    Debug.Log("勝敗報酬判定");
                                    bc.CheckResult((HDDataSetDef.ENUMRESULT0)m_battleUiHandler.commandMode);
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.戦闘後会話:
                                    Debug.Log("戦闘後会話");
                                    //--リザルト前会話チェック
                                    if (procScript)
                                    {
                                        tagCode = bc.PostScriptEvent(GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]].enemyDivision.script, procResult);
                                    }
                                    procWaitSwitch = 4;
                                    break;
                                case BattleProc.戦闘結果表示:
                                    tagCode.Clear();
                                    Debug.Log("戦闘結果集計(予定)");
                                    // The encounter result tags come first; OnResultTag then
                                    // appends the result-screen tags after them, and one division
                                    // summary is stored for the final view.
                                    tagCode = bc.TagEncountResult();
                                    gamedata.finalViewList.Add(bc.TagDivisionResult());
                                    OnResultTag();
                                    loopEndFlg = true;
                                    procWaitSwitch = 2;
                                    break;
                            }
                        }
                        else if (procWaitSwitch == 2)
                        {
                            Debug.Log("タグ実行");
                            TagExec(tagCode);
                            // Moves from 2 to 3, so the loop waits for the callback of these tags.
                            procWaitSwitch++;
                            tagCode.Clear();
                        }
                        else if (procWaitSwitch == 3)
                        {
                            if (waitEndFlag)
                            {
                                procWaitSwitch = 4;
                                waitEndFlag = false;
                            }
                        }
                        else if (procWaitSwitch == 4)
                        {
                            if (loopEndFlg)
                            {
                                break;
                            }
                            Debug.Log("<color=blue><b>処理進行:" + battleProc + "</b></color>");
                            // The final view advances to its end phase in the same frame, as in
                            // the first loop.
                            if (battleProc == BattleProc.最終結果表示)
                            {
                                NextProc();
                                procWaitSwitch = 0;
                                continue;
                            }
                            // Without command input, every phase advances unconditionally.
                            NextProc();
                            procWaitSwitch = 0;
                            bc.BTL_InitCalcL1M1N1();
                            bc.BTL_InitCalcCE();
                        }
                    }
                    yield return 0;
                }
                Debug.Log("<color=magenta><b>---メインループ終了---</b></color>");
                yield return 0;
            }
            Debug.Log("戦闘終了処理  gamedata.finalView=" + gamedata.finalView);
            // A summary-only run skips this; otherwise both divisions are restored and placed on
            // the map.
            if (!gamedata.finalView)
            {
                //-----戦闘結果反映
                bc.battleDivision[0].RestoreDivs();
                bc.battleDivision[0].SetUnitLocation();
                bc.battleDivision[1].RestoreDivs();
                bc.battleDivision[1].SetUnitLocation();

                //---連戦判定
                gamedata.battleSettingData.RemoveAt(0);
                Debug.Log("戦闘セットデータ数："+ gamedata.battleSettingData.Count);
                // More queued battles reload BattleScene, whose new controller starts its own
                // loop, and this coroutine stops here.
                if (gamedata.battleSettingData.Count > 0)
                {
                    Debug.Log("次の戦闘へ");
                    //---連戦再生
                    SceneManager.LoadScene("BattleScene");
                    yield break;
                }
            }
            Debug.Log("戦闘終了処理  Data.Count=" + gamedata.battleSettingData.Count);
            if (gamedata.battleSettingData.Count == 0)
            {
                // No battle left: the summary flag is cleared, then debug battles go back to the
                // selection scene and others go to the root node once the modal event is restored.
                gamedata.finalView = false;
                Debug.Log("BattleScene End." + gamedata.debugBattle);
                if (gamedata.debugBattle)
                {
                    ReturnSelect(null);
                }
                else
                {
                    CoreModalControl.Instance.restorModalEvent (() =>
                    {
                        // The backed-up settings are put back before going to the root node.
                        BattleSettingRelease();
                        Debug.Log("<color=red>ルートノードに戻る</color>");
                        RootManagers.RootManager.GoRootNode();
                    });
                }
            }
            yield break;
        }
        /// <summary>
        /// 戦闘中断確認モーダルからのコールバック
        /// </summary>
        private void OnEscapeCallback(bool b)
        {
            //---アイテム取得済み！----
            //---勝敗報酬処理から行う必要あり。
            //【バグ注意】撤退コマンドを入力したときにステップを一つ戻して次に繋げているので、
            //　　　　　　ここでもステップを進めなければならない。
            if (b)
            {
                Debug.Log("撤退<color=red>開始</color>");
                // Jumps to the reward phase. The retreat cue already set sub-step 0, and sub-step
                // 4 will advance past rewards unless commandMode blocks it. 撤退 is not on the
                // no-advance list, so the phase moves on to the result check, which scores it as
                // the retreat.
                battleProc = BattleProc.報酬スキル効果;
                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMRESULT0.撤退;
                // Setting 4 directly skips sub-steps 0–3 of the reward phase, so SkillBattlePay is
                // not called when the player retreats; a no answer changes nothing, and the
                // rebuilt command input stays active.
                procWaitSwitch = 4;
                Debug.Log("procWaitSwitch=" + procWaitSwitch);
            }
        }

        /// <summary>
        /// 次の処理へ
        /// </summary>
        private void NextProc()
        {
            Debug.Log("現在の処理から次の処理へ移行する：" + battleProc);
            // If all units on a side are dead after any fighting phase, the rest of the round is
            // skipped and the battle goes to rewards.
            if ((battleProc == BattleProc.ユニット戦闘 || battleProc == BattleProc.継続スキル効果 || battleProc == BattleProc.開始戦術スキル || battleProc == BattleProc.ラウンド戦術スキル || battleProc == BattleProc.終了戦術スキル)
                && bc.CheckAllDeath())
            {
                battleProc = BattleProc.報酬スキル効果;
            }
            else if(battleProc == BattleProc.最終結果表示)
            {
                battleProc = BattleProc.最終結果終了待ち;
            }
            else
            {
                // Round cycle: コマンド入力 → ラウンド開始 → 開始戦術 → ユニット戦闘 ⇄ ラウンド戦術 until unitBattleEndFlg →
                // ラウンド終了 → 終了戦術 → 継続 → 継続判定, then コマンド入力 again or 報酬 → 勝敗 → 戦闘後会話 → 戦闘結果表示; any
                // phase not listed, such as 戦闘結果表示, falls back to 戦闘結果表示.
                battleProc =
                    (battleProc == BattleProc.初期設定) ? BattleProc.工作演出 :
                    (battleProc == BattleProc.工作演出) ? BattleProc.開幕スキル効果発動 :
                    (battleProc == BattleProc.開幕スキル効果発動) ? BattleProc.戦闘前会話 :
                    (battleProc == BattleProc.戦闘前会話) ? BattleProc.コマンド入力 :
                    (battleProc == BattleProc.コマンド入力) ? BattleProc.ラウンド開始スキル効果 :
                    (battleProc == BattleProc.ラウンド開始スキル効果) ? BattleProc.開始戦術スキル :
                    (battleProc == BattleProc.開始戦術スキル) ? BattleProc.ユニット戦闘 :
                    (battleProc == BattleProc.ユニット戦闘) ? (!bc.unitBattleEndFlg ? BattleProc.ラウンド戦術スキル : BattleProc.ラウンド終了スキル効果) :
                    (battleProc == BattleProc.ラウンド戦術スキル) ? BattleProc.ユニット戦闘 :
                    (battleProc == BattleProc.ラウンド終了スキル効果) ? BattleProc.終了戦術スキル :
                    (battleProc == BattleProc.終了戦術スキル) ? BattleProc.継続スキル効果 :
                    (battleProc == BattleProc.継続スキル効果) ? BattleProc.ラウンド継続判定 :
                    (battleProc == BattleProc.ラウンド継続判定) ? (procNextRound ? BattleProc.コマンド入力 : BattleProc.報酬スキル効果) :
                    (battleProc == BattleProc.報酬スキル効果) ? BattleProc.勝敗報酬判定 :
                    (battleProc == BattleProc.勝敗報酬判定) ? BattleProc.戦闘後会話 :
                    (battleProc == BattleProc.戦闘後会話) ? BattleProc.戦闘結果表示 :
                    BattleProc.戦闘結果表示;
            }
            Debug.Log("　　次の処理：" + battleProc);
        }

        /// <summary>
        /// ユーザーから遠隔で戦術のターゲットを決める
        /// </summary>
        public void SetInputTarget(int n)
        {
            // Writes the player side's target into bc directly, outside the command-input phase.
            bc.Player2EnemyTarget = n;
        }


        private void Update()
        {
        }

        public override void OnClose()
        {
            // Clearing isShow makes the next OnOpen replay tagCode with OnFirstCallback.
            isShow = false;
            EndModelEvent();
        }

        //ーーーーーーーーー継承処理系ーーーーーーーー

        public override void OnKeyUpdate()
        {
        }

        public override void OnRightClick()
        {
        }

        public override void OnClick()
        {
        }

        /// <summary>
        /// 戦闘データを復元
        /// </summary>
        private void BattleSettingRelease()
        {
            // Replaces the settings list with the copy taken in OnAddModal, undoing the
            // RemoveAt(0) done after the battle.
            gamedata.battleSettingData = battleSettingBackup;
        }


        public override void OnAddModal()
        {
            Debug.Log("<color=red><b>OnAddModal(" + mainLoop + ") メインループ起動</b></color>");
            // The copy is retaken on every call, before MainLoop can remove any entry in this
            // scene.
            battleSettingBackup = new List<GameData.BattleSettingData>(gamedata.battleSettingData);
            // Only one main loop is started, even if the modal is added again, and none when there
            // is no battle and no summary (Start has handed back to the graph).
            if (mainLoop == null && (gamedata.finalViewList.Count > 0 || gamedata.battleSettingData.Count > 0))
            {
                mainLoop = StartCoroutine(MainLoop());
            }
            // The modal is activated after the loop starts; the 戦術情報 command checks this object
            // against the active modal.
            CoreModalControl.Instance.activeModal(this.gameObject);
        }

        public void OnNext()
        {
            // Hands the continue action to the view's WaitReleaser.
            m_ViewBase.WaitReleaser();
        }
    }
}
