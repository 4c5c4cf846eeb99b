using DataSet;

namespace Conditions
{
    /// <summary>
    /// Mission rules: which missions the select screen lists, when the running mission is
    /// cleared, whether its map overrides the field's bases, and the select screen's music.
    /// </summary>
    public class MissionConditions
    {
        GameDatas _gameDatas;

        public MissionConditions() : this(GameDatas.Instance)
        {
        }

        public MissionConditions(GameDatas gameDatas)
        {
            _gameDatas = gameDatas;
        }

        /// <summary>
        /// 1 when the named mission is the running one and no base is left to the enemy on the
        /// field map, else 0.
        /// </summary>
        public int GetClear(string mission)
        {
            GameData gameData = _gameDatas.userData.gameData;
            if (gameData.missionData == null || mission != gameData.mission) {
                return 0;
            }
            int[] count = _gameDatas.userData.fieldMap.GetMapBaseOverrideCount();
            return (count[3] > 0 && count[1] == 0) ? 1 : 0;
        }

        /// <summary>
        /// A mission's extra start condition is the number of missions cleared before it opens;
        /// 0 is always open.
        /// </summary>
        public bool GetConditions(int conditions)
        {
            return conditions <= _gameDatas.userData.gameData.missionClear;
        }

        /// <summary>
        /// The named running mission overrides the field's bases with its own map when it names
        /// map data.
        /// </summary>
        public bool OnOverrideMission(string mission)
        {
            MissionDataSet data = _gameDatas.userData.gameData.missionData;
            if (data == null || data.ident != mission) {
                return false;
            }
            return !string.IsNullOrEmpty(data.mapdata) && data.mapdata != HDDataSetDef.NULL;
        }

        /// <summary>
        /// Plays MissionControl.startBgm (a track under bgm/) when one is set; otherwise the music
        /// goes on.
        /// </summary>
        public void OnStartSelectorBgm()
        {
            if (!string.IsNullOrEmpty(MissionControl.startBgm)) {
                CoreSystem.SoundManager5.Instance.NewPlayBgm("bgm/" + MissionControl.startBgm);
            }
        }
    }
}
