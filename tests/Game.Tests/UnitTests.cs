using System.Linq;
using DataSet;
using Xunit;
using static Game.Tests.StateTests;

namespace Game.Tests
{
    // The unit and division model the strategy screens and the battle share: divisions built from
    // the data tables, damage, skills run by their timing, and the roster.
    public class UnitTests
    {
        // Mission start (MissionControl): the enemy divisions come from the table
        // "mapdataset_difficulty" (m01_2), then their units from UnitDataSet.
        static DivisionData StartMission(userDataSet user)
        {
            user.fieldMap.SetMapBase("m01", user.gameData.difficulty, false, user.Divisions.enemy);
            user.Divisions.CreateEnemyUnits(user.Divisions.enemy, user.UnitData.enemy);
            return user.Divisions.enemy[0];
        }

        // m01_2's division row names u000, u001 and u004 in slots 0-2 and leaves 3-5 empty: the
        // division holds those units at full HP (120+110+150 at level 1), as the enemy side, with
        // its leader's trick.
        [Fact]
        public void EnemyDivisionIsBuiltFromItsDataRow()
        {
            userDataSet user = NewGame();
            DivisionData div = StartMission(user);

            Assert.Single(user.Divisions.enemy);
            Assert.Equal("反乱部隊第一師団", div.unique);
            Assert.Equal(1, div.dominions);
            Assert.Equal(new[] { "u000", "u001", "u004" }, div.GetUnits().Select(a => a.id));
            for (int i = 0; i < 3; i++) {
                Assert.Same(user.UnitData.enemy[i], div.unit[i]);
                Assert.Equal(div.index, div.unit[i].division);
                Assert.Equal(i, div.unit[i].location);
            }
            Assert.Equal(new[] { false, false, false }, Enumerable.Range(3, 3).Select(div.CheckUnit));
            Assert.Equal(380, div.HPMAXALL);
            Assert.Equal(380, div.HPALL);
            Assert.Equal("B008", div.GetTrick().id);
        }

        // The barrier takes damage first and SubHP returns what it absorbed; the rest comes off
        // the unit (floored at 0, which fells it). Sub1HP never takes a unit below 1.
        [Fact]
        public void DamageHitsTheBarrierFirst()
        {
            DivisionData div = NewGame().Divisions.player[0];
            Assert.Equal(680, div.HPMAXALL);
            Assert.Equal(680, div.HPALL);

            div.barrier = 30;
            Assert.Equal(30, div.SubHP(0, 50));
            Assert.Equal(0, div.barrier);
            Assert.Equal(100, div.unit[0].HP);
            Assert.Equal(660, div.HPALL);
            Assert.Equal(680, div.HPMAXALL);

            Assert.Equal(0, div.SubHP(0, 500));
            Assert.Equal(0, div.unit[0].HP);
            Assert.False(div.CheckAlive(0));

            div.barrier = 10;
            Assert.Equal(10, div.Sub1HP(1, 500));
            Assert.Equal(0, div.barrier);
            Assert.Equal(1, div.unit[1].HP);
            Assert.True(div.CheckAlive(1));
        }

        // 初期化 (battle set-up, each living unit as BattleCalc runs it): u003's D001 (城壁崩し,
        // power 10) lowers the enemy's wall by its power when the walls are settled (ExecSkillD).
        [Fact]
        public void InitSkillLowersTheEnemyWall()
        {
            userDataSet user = NewGame();
            DivisionData player = user.Divisions.player[0];
            DivisionData enemy = StartMission(user);
            enemy.wall = 20;

            foreach (UnitData u in player.GetAliveUnits()) {
                u.skills.skills.BattleInitSkillExecCalc(player, enemy);
            }
            enemy.ExecSkillD();

            Assert.Equal(10, enemy.wall);
        }

        // 開幕 and 継続 run in phases: u002's C001 (術式増幅, Passive1, 開幕継続, power 10) raises
        // the unit's amplification in phase 1 of the opening and again in phase 1 of the
        // continuing timing, and not in the other phases; nor at オール, whose flags it lacks.
        [Fact]
        public void OpeningAndContinuingSkillRunsInItsPhase()
        {
            userDataSet user = NewGame();
            DivisionData player = user.Divisions.player[0];
            DivisionData enemy = StartMission(user);
            UnitData u = player.unit[2];

            u.skills.skills.BattleStartSkillExecCalc0(player, enemy);
            u.skills.skills.BattleStartSkillExecCalc2(player, enemy);
            Assert.Equal(0, u.battle.CalcC001);

            u.skills.skills.BattleStartSkillExecCalc1(player, enemy);
            Assert.Equal(10, u.battle.CalcC001);

            u.skills.skills.BattleRoundContinueSkillExecCalc0(player, enemy);
            u.skills.skills.BattleRoundContinueSkillExecCalc1(player, enemy);
            Assert.Equal(20, u.battle.CalcC001);

            u.skills.skills.AllTimingSkillExecCalc(player, enemy, u);
            Assert.Equal(20, u.battle.CalcC001);
        }

        // A tactic from TacticsDataSet (T002: C001 on its user, power 50) runs only at the timing
        // it was set for (round end), and ClearTacticsData takes it off the user again.
        [Fact]
        public void TacticRunsAtItsTimingUntilCleared()
        {
            userDataSet user = NewGame();
            DivisionData player = user.Divisions.player[0];
            DivisionData enemy = StartMission(user);
            int t002 = user.tacticsDatas.FindIndex(a => a.id == "T002");
            UnitData u = player.unit[0];

            player.SetTacticsData(0, t002, HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド終了時のみ, false, enemy);
            Assert.Equal(t002, player.tactics.index);

            u.skills.skills.BattleRoundChargedSkillExecCalc(player, enemy);
            u.skills.skills.BattleRoundStartSkillExecCalc(player, enemy);
            Assert.Equal(0, u.battle.CalcC001);
            u.skills.skills.BattleRoundEndSkillExecCalc(player, enemy);
            Assert.Equal(50, u.battle.CalcC001);

            player.ClearTacticsData();
            Assert.Equal(-1, player.tactics.index);
            u.skills.skills.BattleRoundEndSkillExecCalc(player, enemy);
            Assert.Equal(50, u.battle.CalcC001);
        }

        // RemoveUnit frees the slot and the unit, hands leadership (and the trick) to the first
        // remaining unit and drops the tactic its user held; SetUnit puts a unit of the side back
        // by its index.
        [Fact]
        public void RemovingTheLeaderHandsLeadershipOnAndSetUnitPutsItBack()
        {
            userDataSet user = NewGame();
            DivisionData div = user.Divisions.player[0];
            UnitData u = user.UnitData.player[0];
            div.SetTacticsData(0, user.tacticsDatas.FindIndex(a => a.id == "T002"), HDDataSetDef.ENUMTACTICSDATASETTIMING.ラウンド終了時のみ, false, div);
            Assert.Equal("B008", div.GetTrick().id);

            div.RemoveUnit(0);

            Assert.Equal(-1, div.divs[0]);
            Assert.Null(div.unit[0]);
            Assert.Equal(5, div.CheckUnit());
            Assert.Equal(-1, u.division);
            Assert.Equal(-1, u.location);
            Assert.Equal(1, div.leader);
            Assert.Null(div.GetTrick());
            Assert.Equal(-1, div.tactics.index);
            Assert.Empty(u.skills.skills.GetSkillId("C001"));

            div.SetUnit(0, 0);

            Assert.Same(u, div.unit[0]);
            Assert.Equal(0, u.division);
            Assert.Equal(0, u.location);
            Assert.Equal(6, div.CheckUnit());
            Assert.Equal(1, div.leader);
        }

        // Damage is a Double kept to three decimals: it equals the same number given as a float,
        // never a quaternion; a step makes a new number and leaves a copy held elsewhere as it
        // was; null compares as null. Float, its single-precision twin, steps and compares alike.
        [Fact]
        public void DamageNumbersCompareAndStepByValue()
        {
            Double dmg = 0.123;
            Assert.True(dmg.Equals(0.123f));
            Assert.Equal(0, dmg.CompareTo(0.123f));
            Assert.False(dmg.Equals(new QuaternionS(0, 0, 0, 1)));

            Double shown = dmg;
            Double before = dmg++;
            Double stepped = dmg;
            dmg--;
            Assert.Equal(new[] { 0.123, 0.123, 1.123, 0.123 }, new[] { (double)shown, (double)before, (double)stepped, (double)dmg });
            Float rate = 0.5f, held = rate;
            rate++;
            Float raised = rate;
            rate--;
            Assert.Equal(new[] { 0.5f, 1.5f, 0.5f }, new[] { (float)held, (float)raised, (float)rate });

            Double none = null;
            Float noneF = null;
            Assert.True(none == null && !(none != null) && dmg != null);
            Assert.True(noneF == null && !(noneF != null) && rate != null);
        }

        // A division that never fought clones with the rest (DivisionDataControl.Clone): the
        // copy's tactic status lists hold their defaults and are its own.
        [Fact]
        public void DivisionThatNeverFoughtClones()
        {
            DivisionDataControl divisions = NewGame().Divisions;
            DivisionDataBattle copy = ((DivisionDataControl)divisions.Clone()).player[0].battle;

            Assert.Equal(new[] { 100, 100, 100, 100 }, copy.tacticsStatus);
            copy.tacticsStatus[0] = 50;
            Assert.Equal(100, divisions.player[0].battle.tacticsStatus[0]);
        }
    }
}
