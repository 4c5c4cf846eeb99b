/*
 * Summary data shown for a save slot: name, play time, save timestamp, and an array of 20 loosely
 * typed values taken from the game state. setData fills entries 0–15 from GameDatas, and the rest
 * stay null.
 */
using UnityEngine;
using System;

[Serializable]
public class userSavedataAttach {
	public string name;
	public long playTime; //プレイ時間
	public string saveTime;
	public object[] values;

	public userSavedataAttach() {
		name = "title";
		playTime = 0;
		saveTime = "2015/01/01 01:01:01";
		values = new object[20];
    }
    public void setData(GameDatas gd,bool pt) {
		DateTime	dt = DateTime.Now;
        saveTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
        if(pt) {
            playTime = 0;
        } else {
            // Play time is the ticks elapsed since startPlayTimes (100 ns each) added to
            // gamePlayTimes. Passing pt as true resets it to 0.
            playTime = (dt.Ticks - gd.startPlayTimes.Ticks) + gd.gamePlayTimes;
        }
        name = gd.rootManagerSave.SaveName + " " + gd.rootManagerSave.SaveSubName;
		values[0] = gd.userData.gameData.missionClear;
        // Turn and missions are summed into a single value.
        values[1] = gd.userData.gameData.turn + gd.userData.gameData.missions;
        values[2] = gd.userData.gameData.Day;
        values[3] = gd.userData.gameData.clear;
        // The difficulty is stored as the display string looked up by its index, not as the
        // number.
        values[4] = HDDataSetDef.STRDIFFICULTY[gd.userData.gameData.difficulty];
        values[5] = gd.userData.gameData.difficulty2;
		values[6] = gd.userData.forceData.resource[0].now;
        values[7] = gd.userData.forceData.resource[1].now;
        values[8] = gd.userData.forceData.resource[2].now;
        values[9] = gd.userData.forceData.resource[3].now;
        values[10] = gd.userData.gameData.law;
        values[11] = gd.userData.gameData.chaos;
        values[12] = gd.userData.gameData.ruin;
		// Without a current mission, entries 13 and 14 hold empty strings.
		if (gd.userData.gameData.missionData != null) {
            values[13] = gd.userData.gameData.missionData.name;
            values[14] = gd.userData.gameData.missionData.comment;
        } else {
            values[13] = string.Empty;
            values[14] = string.Empty;
        }
        values[15] = gd.userData.gameData.weekTime.week;
    }
}
