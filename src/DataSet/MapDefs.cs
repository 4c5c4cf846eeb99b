namespace DataSet
{
    /// <summary>
    /// 拠点の支配者（MapBaseDataSet.dominion の値）
    /// </summary>
    public class AreaData
    {
        /// <summary>0は中立、1はプレイヤー、2以上は敵勢力</summary>
        public enum Dominion { Player = 1 }
    }

    /// <summary>
    /// 国内（拠点）の扱い
    /// </summary>
    public class DomestyData
    {
        /// <summary>敵から取った拠点は、プレイヤーの支配（AreaData.Dominion.Player と同じ値）になる</summary>
        public enum domestyID { enemy = (int)AreaData.Dominion.Player }
    }

    /// <summary>
    /// 拠点に駐留する師団の枠
    /// </summary>
    public static class CorpsUtility
    {
        /// <summary>空き枠</summary>
        public const int CO_EMPTY = -1;
        /// <summary>駐留できる師団の数</summary>
        public const int CO_MAX_SITUATION_CORPS = 10;
    }
}
