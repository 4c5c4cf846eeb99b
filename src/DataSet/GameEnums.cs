/*
 * Enums whose numeric values are used directly as difficulty values, medallion indexes and
 * event-flag indexes.
 */
namespace DataSet
{
    /// <summary>
    /// 難易度（GameData.difficulty の値）
    /// </summary>
    public enum hdGameDifficulty
    {
        /// <summary>
        /// Both values lie inside MINDIFFICULTY to MAXDIFFICULTY (0 to 5). In STRDIFFICULTY they
        /// select "VERY HARD" and "NIGHTMARE".
        /// </summary>
        natutal = 4,
        unnatutal = 5,
    }

    /// <summary>
    /// メダリオンの番号（ForceData.medals のインデックス。0は無地のメダリオン）
    /// </summary>
    public enum MEDALENUM
    {
        /// <summary>
        /// Later members count up by one, so missionCliaer1 is 14 and missionCliaer28 is 41. That
        /// is the last index of the 42 slots sized by ForceData.MEDALS.
        /// </summary>
        faith_tenchi = 1,
        faith_gakuen,
        mosquitonet,
        ExVideo,
        Gallery,
        tenchiost,
        gakuenost,
        ryourioml,
        tanjunapi,
        ryourijk,
        stillkids,
        nkmjk,
        nontenchiurawaza,
        missionCliaer1,
        missionCliaer2,
        missionCliaer3,
        missionCliaer4,
        missionCliaer5,
        missionCliaer6,
        missionCliaer7,
        missionCliaer8,
        missionCliaer9,
        missionCliaer10,
        missionCliaer11,
        missionCliaer12,
        missionCliaer13,
        missionCliaer14,
        missionCliaer15,
        missionCliaer16,
        missionCliaer17,
        missionCliaer18,
        missionCliaer19,
        missionCliaer20,
        missionCliaer21,
        missionCliaer22,
        missionCliaer23,
        missionCliaer24,
        missionCliaer25,
        missionCliaer26,
        missionCliaer27,
        missionCliaer28,
    }

    /// <summary>
    /// userDataSet.Flags のインデックス
    /// </summary>
    public enum EnumEventFlags
    {
        武将全開放 = 190,
    }
}
