using System.Collections.Generic;
using System.Linq;
using DataSet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StateTests
    {
        // A fresh new-game state, built the way the program does it for a scene opened on its own
        // (TestMapLOader: a new userDataSet through OnExternalLoad, OnInitialization, OnRestor),
        // so every test starts from the same state whatever ran before. UnitTests starts from it too.
        internal static userDataSet NewGame()
        {
            var go = new GameObject("TestMapLOader");
            go.AddComponent<TestMapLOader>().SetData();
            Object.DestroyImmediate(go);
            return GameDatas.Instance.userData;
        }

        // The player's army comes from UnitDataSet: every row is a unit, and the first six
        // divisions each hold six of them in table order; resources and medals start at the
        // new-game values.
        [Fact]
        public void NewGameBuildsTheArmyResourcesAndMedalsFromTheTables()
        {
            userDataSet user = NewGame();

            Assert.Equal(40, user.UnitDataSet.Count);
            Assert.Equal(user.UnitDataSet.Select(a => a.id), user.UnitData.player.Select(a => a.id));

            Assert.Equal(10, user.Divisions.player.Count);
            for (int i = 0; i < 6; i++) {
                DivisionData div = user.Divisions.player[i];
                Assert.Equal(Enumerable.Range(i * 6, 6), div.divs);
                Assert.True(div.CheckDivision());
                Assert.False(div.CheckAllDeath());
                for (int j = 0; j < 6; j++) {
                    UnitData u = user.UnitData.player[i * 6 + j];
                    Assert.Same(u, div.unit[j]);
                    Assert.Equal(i, u.division);
                    Assert.Equal(j, u.location);
                    Assert.Equal(0, u.standby);
                }
            }
            for (int i = 6; i < 10; i++) Assert.Equal(0, user.Divisions.player[i].CheckUnit());

            Assert.Equal(new[] { 500, 500, 1000, 0, 0, 0 }, user.forceData.resource.Select(a => a.now));
            Assert.Equal(new[] { 1000, 1000, 1000, 10000, 1000, 1000 }, user.forceData.resource.Select(a => a.limit));
            Assert.Equal(new[] { false, false, true, false, false, false }, user.forceData.resource.Select(a => a.isLimit));

            Assert.Equal(user.medalData.Count, user.forceData.medals.Count);
            Assert.Equal(0, user.forceData.medals[0]);
            Assert.All(user.forceData.medals.Skip(1), m => Assert.Equal(-1, m));
            Assert.True(user.forceData.IsMedals(0));
            Assert.False(user.forceData.IsMedals(1));
        }

        // Turn start (TrunStart: IncMissionsWeek) moves day to night and Saturday night to
        // Sunday's day; TrunInit's Dec steps back across the same rollover.
        [Fact]
        public void TurnsAdvanceTheClockAndRollTheWeekOver()
        {
            GameData game = NewGame().gameData;
            game.SetTime(5, 0);

            game.IncMissionsWeek();
            Assert.Equal(new double[] { 5, 1 }, game.GetTime);
            Assert.False(game.Day);

            game.IncMissionsWeek();
            Assert.Equal(new double[] { 0, 0 }, game.GetTime);
            Assert.True(game.Day);
            Assert.Equal(3, game.missions);

            game.weekTime.Dec();
            Assert.Equal(new double[] { 5, 1 }, game.GetTime);
        }

        // A unit whose element (divine) is the weekday's number gets +50 power, as the battle
        // reads it through UnitData.GetWeekCorrection; the bonus follows the day.
        [Fact]
        public void WeekCorrectionFavoursTheUnitsOfTheDaysElement()
        {
            userDataSet user = NewGame();
            UnitData fire = user.UnitData.player[0];   // divine 0
            UnitData water = user.UnitData.player[1];  // divine 1

            Assert.Equal(0, user.gameData.weekTime.week);
            Assert.Equal(50, fire.GetWeekCorrection());
            Assert.Equal(0, water.GetWeekCorrection());

            user.gameData.IncTime();
            user.gameData.IncTime();
            Assert.Equal(0, fire.GetWeekCorrection());
            Assert.Equal(50, water.GetWeekCorrection());
        }

        // Turn end adds each city's income (difficulty 2: 100 base, plus the player's bases'
        // material for their type); a resource already at its limit stays there until the
        // investment screen raises the limit.
        [Fact]
        public void TurnEndIncomeStopsAtTheResourceLimit()
        {
            userDataSet user = NewGame();
            ForceData force = user.forceData;
            force.domestic.UpdateDatas(user.fieldMap);

            force.TurnEnd();
            Assert.Equal(new[] { 600, 630, 1000, 10, 10, 10 }, force.resource.Select(a => a.now));
            Assert.True(force.resource[2].isLimit);

            force.resource[2].SetLimitUp();
            force.TurnEnd();
            Assert.Equal(2000, force.resource[2].limit);
            Assert.Equal(1100, force.resource[2].now);
            Assert.False(force.resource[2].isLimit);
        }

        // A mission start (SetMapBase with m01) hands base 1 to the enemy division that its corps
        // names; taking the neutral base moves the counts the status bar and the clear check read
        // (0: player, 1: enemy, 2: neutral, 3: all) and the per-type counts the cities use.
        [Fact]
        public void MapBaseCountsFollowTheDominions()
        {
            userDataSet user = NewGame();
            FieldMapSaveSet map = user.fieldMap;
            var enemy = new List<DivisionData>();

            map.SetMapBase("m01", 2, true, enemy);
            Assert.Equal(1, Assert.Single(enemy).position);
            Assert.Equal(new[] { 1, 1, 1, 3 }, map.GetMapBaseOverrideCount());

            map.GetMapBase(2).dominion = (int)DomestyData.domestyID.enemy;
            user.forceData.domestic.UpdateDatas(map);

            Assert.Equal(new[] { 2, 1, 0, 3 }, user.forceData.domestic.mapOverrideCount);
            Assert.Equal(new[] { 1, 1, 0, 0 }, user.forceData.domestic.mapCount);
            Assert.Equal(5, user.forceData.domestic.city[0].baseCountValue);
            Assert.Equal(30, user.forceData.domestic.city[1].baseCountValue);
        }
    }
}
