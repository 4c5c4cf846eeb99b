using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BattleSystem;
using DataSet;
using Player;
using RootManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class BattleTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "battletests-" + Guid.NewGuid().ToString("N"));
        readonly ITestOutputHelper o;

        public BattleTests(ITestOutputHelper o)
        {
            this.o = o;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            Host.Boot();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        class Snap
        {
            public BattleControl.BattleProc Proc;
            public int Sw, Round, AttSide, AttIdx;
            public int[][] Hp = { new int[6], new int[6] };
            public int[][] Ini = { new int[6], new int[6] };
            public int[] Barrier = new int[2], Force = new int[2];
            public string Tactic;
            public List<string> Texts;
            public override string ToString()
            {
                return Proc + "/" + Sw + " r" + Round + " att=" + AttSide + "." + AttIdx + " hp=" + string.Join(",", Hp[0]) + " | " + string.Join(",", Hp[1])
                    + " ini=" + string.Join(",", Ini[0]) + " | " + string.Join(",", Ini[1])
                    + " bar=" + Barrier[0] + "/" + Barrier[1] + " force=" + Force[0] + "/" + Force[1] + " tac=" + Tactic;
            }
        }

        static List<Snap> Drive(float seconds)
        {
            var snaps = new List<Snap>();
            BattleControl ctl = null;
            GameObject wait = null;
            int lastClick = -100, frames = (int)(seconds / EngineHost.FrameTime);
            for (int f = 0; f < frames; f++)
            {
                EngineHost.Frame();
                if (ctl == null) { ctl = UnityEngine.Object.FindObjectOfType<BattleControl>(); wait = null; }
                if (ctl == null) continue;
                if (wait == null) wait = EngineHost.RootObjects.First(r => r.name == "CanvasWaitButton").transform.Find("Panel/WaitButton").gameObject;
                Snap last = snaps.LastOrDefault();
                if (last == null || last.Proc != ctl.battleProc || last.Sw != ctl.procWaitSwitch)
                {
                    var s = new Snap { Proc = ctl.battleProc, Sw = ctl.procWaitSwitch, Round = GameDatas.Instance.userData.gameData.roundCount, Texts = Host.Texts() };
                    BattleCalc bc = ctl.bc;
                    if (bc.battleDivision != null && bc.battleDivision.Count > 1 && bc.battleDivision[0] != null)
                    {
                        s.AttSide = bc.preAttackSide; s.AttIdx = bc.preAttackIndex;
                        for (int d = 0; d < 2; d++)
                        {
                            DivisionData div = bc.battleDivision[d];
                            s.Barrier[d] = div.barrier; s.Force[d] = div.force;
                            for (int i = 0; i < 6; i++) { s.Hp[d][i] = div.CheckUnit(i) ? div.unit[i].HP : -1; s.Ini[d][i] = div.CheckUnit(i) ? div.unit[i].battle.initiative : -1; }
                        }
                        s.Tactic = bc.battleDivision[1].tactics.id;
                    }
                    snaps.Add(s);
                }
                if (f - lastClick > 20)
                {
                    if (ctl.procWaitSwitch == 1 && ctl.battleProc == BattleControl.BattleProc.コマンド入力) { EngineHost.SendInput("click Battle"); lastClick = f; }
                    else if (wait.activeInHierarchy) { EngineHost.SendInput("click WaitButton"); lastClick = f; }
                }
            }
            return snaps;
        }

        [Fact]
        public void Explore()
        {
            Host.Input("click NewGame");
            userDataSet user = GameDatas.Instance.userData;
            user.fieldMap.SetMapBase("m01", user.gameData.difficulty, false, user.Divisions.enemy);
            user.Divisions.CreateEnemyUnits(user.Divisions.enemy, user.UnitData.enemy);
            var bs = new GameData.BattleSettingData();
            bs.battling[0] = 1; bs.battling[1] = 0; bs.battleField = 0; bs.result[1] = 0;
            user.gameData.battleSettingData.Add(bs);
            user.Divisions.player[1].barrier = 100;
            RootManager.GoToRootNode(17, null);
            var t0 = DateTime.Now;
            List<Snap> snaps = Drive(150);
            o.WriteLine("real " + (DateTime.Now - t0).TotalSeconds + " frames snaps " + snaps.Count);
            foreach (var s in snaps) o.WriteLine(s.ToString());
            o.WriteLine(Host.Screen());
            o.WriteLine("node " + GameDatas.Instance.rootManagerSave.currentNode.id + " scene " + EngineHost.ActiveSceneName);
            foreach (var s in snaps.Where(a => a.Proc == BattleControl.BattleProc.終了戦術スキル || a.Proc == BattleControl.BattleProc.コマンド入力).Take(6)) { o.WriteLine("---- " + s); foreach (var t in s.Texts) o.WriteLine("  " + t); }
        }
    }
}
