using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BattleSystem;
using DataSet;
using Player;
using RootManagers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle's jobs, driven as the player drives them: the graph's battle node (or the debug
    // selecter) loads BattleScene through the scene loader, BattleControl's main loop runs on the
    // frame loop, and the input device clicks the fight command and the "next" button. One battle
    // takes about a second, so the mission battle is run once (MissionBattle) and recorded step by
    // step; the tests read that record.
    public class BattleTests : IClassFixture<BattleTests.MissionBattle>
    {
        readonly MissionBattle run;

        public BattleTests(MissionBattle run)
        {
            this.run = run;
        }

        // ---- the shared run ----

        // What the screen and the two battling divisions hold when the main loop moves to a new
        // phase or sub-step (and when a click is sent). Round is the round count, raised in the
        // round-start phase; AttackSide/AttackUnit is the unit that acted last; Funds is resource 3.
        public class Step
        {
            public BattleControl.BattleProc Proc;
            public int Sub, Round, AttackSide, AttackUnit, Funds;
            public bool Click;
            public int[][] Hp = { new int[6], new int[6] }, Spd = { new int[6], new int[6] }, Initiative = { new int[6], new int[6] };
            public int[] Barrier = new int[2], Force = new int[2];
            public string EnemyTactic;
            public List<string> Texts;

            public bool Shows(string path, string text)
            {
                return Texts.Contains(path + ": " + text);
            }

            public string Shown(string path)
            {
                return Texts.First(a => a.StartsWith(path + ": ")).Substring(path.Length + 2);
            }

            public int HpSum(int side)
            {
                return Hp[side].Where(a => a > 0).Sum();
            }
        }

        // Runs frames until done() (or maxSeconds of simulated time): "click Battle" when the loop
        // waits for a command, "click WaitButton" when the wait button has been up for 1.5 s (timed
        // waits release themselves sooner; a pause such as the result panel waits for the click).
        public static List<Step> Drive(Func<bool> done, float maxSeconds)
        {
            var steps = new List<Step>();
            BattleControl ctl = null;
            BattleUiHandler ui = null;
            GameObject next = null;
            int nextUp = 0, lastInput = -100;
            for (int f = 0; f < maxSeconds / EngineHost.FrameTime && !done(); f++)
            {
                EngineHost.Frame();
                if (ctl == null)
                {
                    ctl = UnityEngine.Object.FindObjectOfType<BattleControl>();
                    if (ctl == null) continue;
                    ui = UnityEngine.Object.FindObjectOfType<BattleUiHandler>();
                    next = EngineHost.RootObjects.First(a => a.name == "CanvasWaitButton").transform.Find("Panel/WaitButton").gameObject;
                }
                nextUp = next.activeInHierarchy ? nextUp + 1 : 0;
                string input = f - lastInput < 5 ? null
                    : nextUp > 45 ? "click WaitButton"
                    : ctl.battleProc == BattleControl.BattleProc.コマンド入力 && ctl.procWaitSwitch == 1 && ui.commandMode == -1 ? "click Battle"
                    : null;
                Step last = steps.LastOrDefault();
                if (last == null || last.Proc != ctl.battleProc || last.Sub != ctl.procWaitSwitch || input != null)
                    steps.Add(Record(ctl, input != null));
                if (input != null)
                {
                    EngineHost.SendInput(input);
                    lastInput = f;
                    nextUp = 0;
                }
            }
            return steps;
        }

        static Step Record(BattleControl ctl, bool click)
        {
            var s = new Step { Proc = ctl.battleProc, Sub = ctl.procWaitSwitch, Click = click, Texts = Host.Texts() };
            s.Round = GameDatas.Instance.userData.gameData.roundCount;
            s.Funds = GameDatas.Instance.userData.forceData.resource[3].now;
            s.AttackSide = ctl.bc.preAttackSide;
            s.AttackUnit = ctl.bc.preAttackIndex;
            List<DivisionData> divs = ctl.bc.battleDivision;
            if (divs == null || divs.Count < 2 || divs[1] == null) return s;
            for (int d = 0; d < 2; d++)
            {
                s.Barrier[d] = divs[d].barrier;
                s.Force[d] = divs[d].force;
                for (int i = 0; i < 6; i++)
                {
                    bool has = divs[d].CheckUnit(i);
                    s.Hp[d][i] = has ? divs[d].unit[i].HP : -1;
                    s.Spd[d][i] = has ? divs[d].unit[i].SPD : -1;
                    s.Initiative[d][i] = has ? divs[d].unit[i].battle.initiative : -1;
                }
            }
            s.EnemyTactic = divs[1].tactics.id;
            return s;
        }

        // A new game's mission m01 battle from the title: on the strategy map the enemy's fort
        // (base 1), division 1 (six units, given a barrier of 100) picked against the mission's
        // enemy division and 開戦 (node 17), fought to its end and back to the graph.
        public class MissionBattle : IDisposable
        {
            readonly string dir = Path.Combine(Path.GetTempPath(), "battletests-" + Guid.NewGuid().ToString("N"));

            public readonly List<Step> Steps;
            public readonly string PlayerName, EnemyName, Scene;
            public readonly int[] PlayerHp, EnemyHp, ExpBefore, ExpAfter, EnemyHpAfter;
            public readonly int Node, Result, KillsBefore, KillsAfter, WinsBefore, WinsAfter, EnemyHpMax, T002Cost;
            public readonly List<int> Rewards;

            // From the main menu to the map selector of the enemy's fort (base 1).
            public static readonly string[] ToTheFort = { "click MissionDone", "Cancel", "click mission0", "click ExecButton", "Submit", "Submit",
                "Submit", "Submit", "Submit", "click Base1", "Cancel", "wait 30" };

            public MissionBattle()
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
                Host.Boot();
                PlayerSession.NewGame();
                foreach (string l in ToTheFort.Concat(new[] { "click Panel/Player/List/Group1" }))
                    Host.Input(l);
                userDataSet user = GameDatas.Instance.userData;
                DivisionData player = user.Divisions.player[1], enemy = user.Divisions.enemy[0];
                player.barrier = 100;

                PlayerName = player.unique;
                EnemyName = enemy.unique;
                PlayerHp = player.unit.Select(u => u != null ? u.HP : -1).ToArray();
                EnemyHp = enemy.unit.Select(u => u != null ? u.HP : -1).ToArray();
                EnemyHpMax = enemy.HPMAXALL;
                ExpBefore = player.GetUnits().Select(u => u.exp).ToArray();
                KillsBefore = user.forceData.killing;
                WinsBefore = user.forceData.resultNow[0];
                T002Cost = user.tacticsDatas.Find(a => a.id == "T002").cost;

                EngineHost.SendInput("click Panel/Command/Button0");
                bool fought = false;
                Steps = Drive(() => (fought |= EngineHost.ActiveSceneName == "BattleScene") && EngineHost.ActiveSceneName == "MapScene", 300);
                EngineHost.RunSeconds(1);

                Scene = EngineHost.ActiveSceneName;
                Node = GameDatas.Instance.rootManagerSave.currentNode.id;
                Result = user.gameData.battleSettingData[0].result[0];
                ExpAfter = player.GetUnits().Select(u => u.exp).ToArray();
                EnemyHpAfter = enemy.GetUnits().Select(u => u.HP).ToArray();
                KillsAfter = user.forceData.killing;
                WinsAfter = user.forceData.resultNow[0];
                Rewards = new List<int>(user.gameData.finalRewardList);
            }

            public void Dispose()
            {
                EngineHost.Reset();
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        Step First(BattleControl.BattleProc proc, int round = -1)
        {
            return run.Steps.First(a => a.Proc == proc && (round < 0 || a.Round == round));
        }

        Step Last(BattleControl.BattleProc proc, int round)
        {
            return run.Steps.Last(a => a.Proc == proc && a.Round == round);
        }

        // The steps at which round 1's unit battles finished: one attacker each.
        List<Step> Round1Attacks()
        {
            return run.Steps.Where(a => a.Proc == BattleControl.BattleProc.ユニット戦闘 && a.Round == 1 && a.Sub == 2).ToList();
        }

        // ---- start, opening, tactics, rounds, result ----

        // The settings pick player division 1 and enemy division 0: once set up (before the
        // opening), the screen shows both divisions' names and every unit of each side in its
        // slot at full HP.
        // The enemy division's script (1 in the mission's table) plays its talk: the start line in
        // the pre-battle talk, the win line in the after-battle talk.
        [Fact]
        public void DivisionScriptTalksBeforeAndAfterTheBattle()
        {
            Assert.Contains(run.Steps, st => st.Proc == BattleControl.BattleProc.戦闘前会話 && st.Shows("CanvasBattleScript/Panel/Lines", "ここは通さん！"));
            Assert.Contains(run.Steps, st => st.Proc == BattleControl.BattleProc.戦闘後会話 && st.Shows("CanvasBattleScript/Panel/Lines", "砦は落ちた。"));
        }

        [Fact]
        public void BattleFromSettingsSetsUpBothSides()
        {
            Step s = First(BattleControl.BattleProc.工作演出);
            Assert.True(s.Shows("CanvasUi/UiPanel/DivisionText/pdiviNameText", run.PlayerName), string.Join("\n", s.Texts));
            Assert.True(s.Shows("CanvasUi/UiPanel/DivisionText/ediviNameText", run.EnemyName));
            Assert.Equal(run.PlayerHp, s.Hp[0]);
            Assert.Equal(run.EnemyHp, s.Hp[1]);
            for (int i = 0; i < 12; i++)
            {
                int hp = i < 6 ? run.PlayerHp[i] : run.EnemyHp[i - 6];
                if (hp >= 0) Assert.True(s.Shows(string.Format("CanvasUi/Status/status{0:00}/textHP", i), hp.ToString()), "slot " + i);
            }
            Assert.Equal(6, run.PlayerHp.Count(a => a > 0));
            Assert.Equal(3, run.EnemyHp.Count(a => a > 0));
        }

        // The player's leader u006 holds A001 (火炎砲弾, 開幕): before any round, each enemy unit
        // loses the damage shown over it, and the status panels show the new HP.
        [Fact]
        public void OpeningSkillTakesHpBeforeTheFirstRound()
        {
            Step s = run.Steps.First(a => a.Proc == BattleControl.BattleProc.戦闘前会話);
            Assert.Equal(0, s.Round);
            for (int i = 0; i < 3; i++)
            {
                int damage = run.EnemyHp[i] - s.Hp[1][i];
                Assert.True(damage > 0, "enemy " + i);
                Assert.True(s.Shows(string.Format("CanvasUi/HUD/{0}.Damagedamage [{1}]", 6 + i, damage), damage.ToString()), string.Join("\n", s.Texts));
                Assert.True(s.Shows(string.Format("CanvasUi/Status/status{0:00}/textHP", 6 + i), s.Hp[1][i].ToString()));
            }
        }

        // The enemy's u004 holds tactic T002 (術式増幅, ラウンド終了時のみ): the enemy picks it at the
        // command input (shown on the division panel); it does not fire in the round's start and
        // in-round tactic phases, and at the round-end tactic phase it fires, pays its cost out of
        // the enemy's force and, being one-shot, leaves the division.
        [Fact]
        public void EnemyTacticFiresAtItsTimingAndPaysItsCost()
        {
            Step input = run.Steps.Last(a => a.Proc == BattleControl.BattleProc.コマンド入力 && a.Round == 0);
            Assert.Equal("T002", input.EnemyTactic);
            Assert.True(input.Shows("CanvasUi/UiPanel/DivisionText/TacticsEnemys/Text", "Lv.0 術式増幅"), string.Join("\n", input.Texts));

            foreach (BattleControl.BattleProc p in new[] { BattleControl.BattleProc.開始戦術スキル, BattleControl.BattleProc.ラウンド戦術スキル })
            {
                foreach (Step s in run.Steps.Where(a => a.Proc == p && a.Round == 1 && a.Sub == 0))
                {
                    Step after = run.Steps[run.Steps.IndexOf(s) + 1];
                    Assert.Equal(s.Force[1], after.Force[1]);
                    Assert.Equal("T002", after.EnemyTactic);
                }
            }

            Step before = First(BattleControl.BattleProc.終了戦術スキル, 1);
            Step fired = Last(BattleControl.BattleProc.終了戦術スキル, 1);
            Assert.Equal("T002", before.EnemyTactic);
            Assert.Equal(before.Force[1] - run.T002Cost, fired.Force[1]);
            Assert.Equal(string.Empty, fired.EnemyTactic);
        }

        // Round 1 rolls each living unit's initiative (SPD plus two rolls of 0..SPD+4), the units
        // attack in that order, one per unit battle, and every attack takes HP (or barrier) off the
        // other side.
        [Fact]
        public void RoundRollsInitiativeAndEachAttackDealsDamage()
        {
            Step start = First(BattleControl.BattleProc.ラウンド開始スキル効果, 1);
            for (int d = 0; d < 2; d++)
                for (int i = 0; i < 6; i++)
                    if (start.Hp[d][i] > 0)
                    {
                        Assert.InRange(start.Initiative[d][i], start.Spd[d][i], 3 * start.Spd[d][i] + 8);
                    }

            List<Step> attacks = Round1Attacks();
            Assert.True(attacks.Count >= 4, attacks.Count + " attacks");
            Step prev = start;
            int lastInitiative = int.MaxValue;
            var acted = new HashSet<int>();
            foreach (Step s in attacks)
            {
                int ini = start.Initiative[s.AttackSide][s.AttackUnit];
                Assert.True(ini <= lastInitiative, "attack order follows initiative");
                Assert.True(acted.Add(s.AttackSide * 10 + s.AttackUnit), "one attack per unit");
                lastInitiative = ini;
                int other = 1 - s.AttackSide;
                Assert.True(s.HpSum(other) + s.Barrier[other] < prev.HpSum(other) + prev.Barrier[other], "attack by " + s.AttackSide + "." + s.AttackUnit);
                prev = s;
            }
        }

        // Counter-attack: the unit attacked strikes back, so an enemy attacker that survives its own
        // attack loses HP in it, and the counter damage shown over it is what it lost.
        [Fact]
        public void AttackedUnitCountersTheAttacker()
        {
            List<Step> attacks = Round1Attacks();
            Step s = attacks.First(a => a.AttackSide == 1 && a.Hp[1][a.AttackUnit] > 0);
            Step before = run.Steps[run.Steps.IndexOf(s) - 1];
            Step shown = run.Steps.Skip(run.Steps.IndexOf(s)).First(a => a.Sub == 4);
            int lost = before.Hp[1][s.AttackUnit] - s.Hp[1][s.AttackUnit];
            Assert.True(lost > 0);
            Assert.True(shown.Shows(string.Format("CanvasUi/HUD/{0}.Damagecounter [{1}]", 6 + s.AttackUnit, lost), lost.ToString()), string.Join("\n", shown.Texts));
        }

        // Barrier: the player's division barrier (100) takes the damage first. The enemy's opening
        // skill leaves every player unit at full HP and lowers the barrier shown on the field; no
        // player unit loses HP until the barrier is used up.
        [Fact]
        public void BarrierTakesTheDamageFirst()
        {
            Step set = First(BattleControl.BattleProc.工作演出);
            Step opened = run.Steps.First(a => a.Proc == BattleControl.BattleProc.戦闘前会話);
            Assert.True(set.Shows("CanvasUi/Field/Barrier0", "100"), string.Join("\n", set.Texts));
            Assert.Equal(run.PlayerHp, opened.Hp[0]);
            Assert.InRange(opened.Barrier[0], 1, 99);
            Assert.True(opened.Shows("CanvasUi/Field/Barrier0", opened.Barrier[0].ToString()));

            Step hurt = run.Steps.First(a => a.Hp[0].Zip(run.PlayerHp, (now, full) => now < full).Any(b => b));
            Assert.Equal(0, hurt.Barrier[0]);
        }

        // A won battle: its result is a win, the felled enemy units stay down (no unit has the
        // J018 revival skill), every player unit gains the same experience (shown in total on the
        // result panel), the win and the felled division are counted, the enemy's HP lost is
        // added to the turn's final result, and the loop hands back to the graph: node 17's exit
        // goes on to the map (node 15), where the fallen fort clears the mission (node 22).
        [Fact]
        public void WonBattleGrantsRewardsAndReturnsToTheGraph()
        {
            Assert.True(run.Result < 0, "result " + run.Result);
            Assert.All(run.EnemyHpAfter, hp => Assert.Equal(0, hp));

            int[] gain = run.ExpAfter.Zip(run.ExpBefore, (a, b) => a - b).ToArray();
            Assert.True(gain[0] > 0);
            Assert.All(gain, g => Assert.Equal(gain[0], g));
            Step result = run.Steps.Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示 && a.Click);
            Assert.True(result.Shows("CanvasUi/ResultPanel/Panel/expText", gain.Sum().ToString()), string.Join("\n", result.Texts));

            Assert.Equal(run.KillsBefore + 1, run.KillsAfter);
            Assert.Equal(run.WinsBefore + 1, run.WinsAfter);
            Assert.Equal(run.EnemyHpMax, run.Rewards[4]);

            Assert.Equal("MissionClearScene", run.Scene);
            Assert.Equal(22, run.Node);
        }

        // The money the result panel shows (the felled enemies' money and the sale money) is
        // paid into resource 3 with the panel, less the upkeep paid from it (the reward line's
        // fourth value).
        [Fact]
        public void WonBattlePaysTheMoneyItShows()
        {
            Step result = run.Steps.Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示 && a.Click);
            int gold = int.Parse(result.Shown("CanvasUi/ResultPanel/Panel/goldText"));
            int upkeep = int.Parse(result.Shown("CanvasUi/ResultPanel/Panel/rewardText").Split('/')[3]);
            Assert.True(gold > 0);
            Assert.Equal(First(BattleControl.BattleProc.戦闘結果表示).Funds + gold - upkeep, result.Funds);
        }

        // 撤退 answered yes after a round: the result check scores the retreat (3), no win is
        // counted and the result panel shows no money.
        [Fact]
        public void RetreatAfterARoundIsScoredAsARetreat()
        {
            StartAt(RootManager.titleSceneName, new[] { "click NewGame", "click Select1", "Submit", "Submit" }.Concat(MissionBattle.ToTheFort).ToArray());
            userDataSet user = GameDatas.Instance.userData;
            int wins = user.forceData.resultNow[0];
            Host.Input("click Panel/Command/Button0");
            Drive(() =>
            {
                BattleControl ctl = UnityEngine.Object.FindObjectOfType<BattleControl>();
                return ctl != null && user.gameData.roundCount == 1 && ctl.battleProc == BattleControl.BattleProc.コマンド入力;
            }, 120);
            foreach (string l in new[] { "wait 1", "click Retreat", "click yesButton" }) Host.Input(l);
            List<Step> steps = Drive(() => EngineHost.ActiveSceneName != "BattleScene", 300);

            Assert.Equal(3, user.gameData.battleSettingData[0].result[0]);
            Assert.Equal(wins, user.forceData.resultNow[0]);
            Assert.True(steps.Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示 && a.Click).Shows("CanvasUi/ResultPanel/Panel/goldText", "0"));
        }

        // The event-battle mission (e001, the mission list's second row): 開戦 fights its battle
        // through the talk to the result panel, and the graph goes on from the battle (node 54)
        // through the turn end (node 53): back to the event battle's screen (node 52) while the
        // enemy lives, on to the clear screen (node 22) once it has fallen.
        [Fact]
        public void EventBattleMissionsBattleGoesBackToTheGraph()
        {
            StartAt(RootManager.titleSceneName, "click NewGame", "click Select1", "Submit", "Submit", "click MissionDone", "Cancel",
                "click mission1", "click ExecButton", "Cancel", "wait 30", "click Panel/Command/Button0");
            List<Step> steps = Drive(() => EngineHost.ActiveSceneName != "BattleScene", 300);
            EngineHost.RunSeconds(1);

            Assert.Contains(steps, st => st.Shows("CanvasBattleScript/Panel/Lines", "ここは通さん！"));
            Step result = steps.Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示 && a.Click);
            Assert.Contains(result.Texts, t => t.StartsWith("CanvasUi/ResultPanel/Panel/battlesText: "));
            bool felled = result.Hp[1].All(hp => hp <= 0);
            Assert.Equal(felled ? "MissionClearScene" : "EventBattleScene", EngineHost.ActiveSceneName);
            Assert.Equal(felled ? 22 : 52, GameDatas.Instance.rootManagerSave.currentNode.id);
        }

        // On EASY the event battle's first fight (division 0) leaves the enemy division standing;
        // division 5 fights it again. The second result counts only the enemies down in it and
        // not before (cost × level as 資金, paid into resource 3 less the upkeep; level × 10 as
        // exp for each unit left standing, 50 more for a win).
        [Fact]
        public void SecondBattleCountsOnlyTheEnemiesItFelled()
        {
            StartAt(RootManager.titleSceneName, "click NewGame", "Submit", "Submit", "Submit", "click MissionDone", "Cancel",
                "click mission1", "click ExecButton", "Cancel", "wait 30", "click Panel/Command/Button0");
            int[] before = Drive(() => EngineHost.ActiveSceneName != "BattleScene", 300).Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示).Hp[1];
            Assert.Contains(before, hp => hp == 0);
            foreach (string l in new[] { "click Select", "click Panel/Player/List/Group5", "click Panel/Command/Button0" }) Host.Input(l);
            List<Step> steps = Drive(() => EngineHost.ActiveSceneName != "BattleScene", 300);

            userDataSet user = GameDatas.Instance.userData;
            DivisionData enemy = user.Divisions.enemy[user.gameData.battling[1]];
            Step result = steps.Last(a => a.Proc == BattleControl.BattleProc.戦闘結果表示 && a.Click);
            List<UnitData> felled = enemy.unit.Where((u, i) => u != null && before[i] > 0 && result.Hp[1][i] == 0).ToList();
            int gold = int.Parse(result.Shown("CanvasUi/ResultPanel/Panel/goldText"));
            int upkeep = int.Parse(result.Shown("CanvasUi/ResultPanel/Panel/rewardText").Split('/')[3]);
            int gain = (user.gameData.result[0] < 0 ? 50 : 0) + felled.Sum(u => u.level * 10);
            Assert.Equal(felled.Sum(u => u.cost * u.level), gold);
            Assert.Equal(gain * result.Hp[0].Count(hp => hp > 0), int.Parse(result.Shown("CanvasUi/ResultPanel/Panel/expText")));
            Assert.Equal(steps.First(a => a.Proc == BattleControl.BattleProc.戦闘結果表示).Funds + gold - upkeep, result.Funds);
        }

        // ---- the debug selecter, started as the editor plays it (UNITY_START_SCENE) ----

        static void StartAt(string scene, params string[] lines)
        {
            Environment.SetEnvironmentVariable("UNITY_START_SCENE", scene);
            Host.Boot();
            Environment.SetEnvironmentVariable("UNITY_START_SCENE", null);
            foreach (string l in lines) Host.Input(l);
        }

        static void StartAtSelecter(params string[] lines)
        {
            StartAt("BattleSelecter", lines);
        }

        // A game scene opened directly (MainScene holds DebugRootManagerStart) goes on from the
        // quick save: the root manager starts, loads it and enters its node (8, the intermission).
        [Fact]
        public void GameSceneStartedDirectlyLoadsTheQuickSave()
        {
            StartAt(RootManager.titleSceneName, "click NewGame", "click Select1", "Submit", "Submit", "click uiInfo_bt_saveQ", "click yesButton");
            StartAt("MainScene");
            Assert.Equal(8, GameDatas.Instance.rootManagerSave.currentNode.id);
            Assert.Equal("MainScene", EngineHost.ActiveSceneName);
        }

        // The enemy dropdown lists DivisionDataSet_<difficulty> from entry 10; picking its second
        // option and the start button build the player's division from entry 0 and the enemy's
        // from entry 11, and the preloaded BattleScene shows both.
        [Fact]
        public void SelecterBuildsBothDivisionsFromTheDataSet()
        {
            StartAtSelecter("click Enemy", "option 1");
            List<DivisionDataSet> table = BinaryLoad.ReadDataSet<DivisionDataSet>("DivisionDataSet_2");
            DivisionDataSet p = table[0], e = table[11];
            Assert.StartsWith("BattleSelecter/Enemy/diviText: [011] " + e.unique, Host.Texts().First(a => a.StartsWith("BattleSelecter/Enemy/diviText")));

            Host.Input("click StartButton");
            Assert.Equal("BattleScene", EngineHost.ActiveSceneName);
            userDataSet user = GameDatas.Instance.userData;
            DivisionData player = user.Divisions.player[0], enemy = user.Divisions.enemy[0];
            Assert.Equal(p.divs.Select(a => a.id), player.unit.Select(u => u != null ? u.id : string.Empty));
            Assert.Equal(e.divs.Select(a => a.id), enemy.unit.Select(u => u != null ? u.id : string.Empty));
            Assert.Contains("CanvasUi/UiPanel/DivisionText/pdiviNameText: " + p.unique, Host.Texts());
            Assert.Contains("CanvasUi/UiPanel/DivisionText/ediviNameText: " + e.unique, Host.Texts());
        }

        // The enemy unit picked on its status panel (slot 2) takes the player's first attack.
        [Fact]
        public void PickedTargetTakesThePlayersFirstAttack()
        {
            StartAtSelecter("click StartButton", "wait 4", "click CanvasUi/Status/status08/button");
            List<Step> steps = Drive(() => GameDatas.Instance.userData.gameData.roundCount > 1, 60);
            Step s = steps.First(a => a.Proc == BattleControl.BattleProc.ユニット戦闘 && a.Sub == 2 && a.AttackSide == 0);
            Step before = steps[steps.IndexOf(s) - 1];
            Assert.True(s.Hp[1][2] < before.Hp[1][2]);
            Assert.Equal(before.Hp[1].Where((hp, i) => i != 2), s.Hp[1].Where((hp, i) => i != 2));
        }

        // The enemy's tactic plate (TacticsEnemys, shown once it picks a tactic) opens the tactics
        // panel: it lists the enemy units' tactics (u004's T002 in slot 2), the pointer on one
        // explains it, and Return hands back to the command input.
        [Fact]
        public void EnemyTacticPlateOpensTheTacticsPanel()
        {
            StartAtSelecter("click StartButton", "wait 4", "click TacticsEnemys", "click Tactics20");
            Assert.Contains(Host.Texts(), t => t.StartsWith("CanvasTactics/Panel/Tactics20/Text: <color=") && t.EndsWith("Lv.0 術式増幅</color>"));
            Assert.Contains("CanvasTactics/Panel/Comment/Text: Lv.0 術式増幅 / 術の威力を上げる。", Host.Texts());
            Host.Input("click Return");
            Assert.Equal("CanvasUi/UiPanel/Menu/Battle", Host.Path(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform));
        }

        // 部隊情報 on a field with terrain effects (森, the field dropdown's second option) shows
        // each effect on the division info panel.
        [Fact]
        public void DivisionInfoShowsTheFieldsEffects()
        {
            StartAtSelecter("click Field", "option 1", "click StartButton", "wait 4", "click DivInfo");
            Assert.Contains("CanvasDivisionInfo/Plate/Geog0: <color=cyan>男</color> / <color=cyan>10</color>", Host.Texts());
            Assert.Contains("CanvasDivisionInfo/Plate/Geog1: <color=#ffc0cb>竜</color> / <color=#ffc0cb>-10</color>", Host.Texts());
        }
    }
}
