/*
 * Lookup tables of resource paths and display labels, plus GetBackImage, which builds a mission
 * background path. Each table is a static readonly List read by position with the game number
 * named in its summary. An index outside a list's count throws ArgumentOutOfRangeException.
 * readonly fixes only the list reference, so the entries could still be changed at runtime. The
 * global ExValue at the end adds nothing. Screens without a using for DefaultData reach these
 * statics through it, for example ExValue.rankValue[rank].
 */
using System.Collections.Generic;

namespace DefaultData
{
    /// <summary>
    /// 画面で使う画像名と表示名の表
    /// </summary>
    /// <remarks>
    /// Static members only. Not static so that the global ExValue (below) can derive from it.
    /// </remarks>
    public class ExValue
    {
        /// <summary>資源アイコン（資源の番号で引く）</summary>
        public static readonly List<string> resourceImage = new List<string> {
            "ui/icon_resource0", "ui/icon_resource1", "ui/icon_resource2", "ui/icon_resource3", "ui/icon_resource4", "ui/icon_resource5" };
        /// <summary>職業アイコン（HDDataSetDef.ENUMJOB で引く）</summary>
        public static readonly List<string> jobImage = new List<string> {
            "ui/icon_job0", "ui/icon_job1", "ui/icon_job2", "ui/icon_job3", "ui/icon_job4", "ui/icon_job5" };
        /// <summary>属性アイコン（divine 0～5で引く）</summary>
        public static readonly List<string> divineImage = new List<string> {
            "ui/icon_divine0", "ui/icon_divine1", "ui/icon_divine2", "ui/icon_divine3", "ui/icon_divine4", "ui/icon_divine5" };
        /// <summary>装備種別アイコン（EquipType の id 0～13で引く）</summary>
        public static readonly List<string> itemImage = new List<string> {
            "ui/icon_item00", "ui/icon_item01", "ui/icon_item02", "ui/icon_item03", "ui/icon_item04", "ui/icon_item05", "ui/icon_item06",
            "ui/icon_item07", "ui/icon_item08", "ui/icon_item09", "ui/icon_item10", "ui/icon_item11", "ui/icon_item12", "ui/icon_item13" };
        /// <summary>ユニットの背景（ランク % 3で引く）</summary>
        public static readonly List<string> rankBackImage = new List<string> { "ui/unit_back0", "ui/unit_back1", "ui/unit_back2" };
        /// <summary>ランクの表示（ランク 0～14で引く）</summary>
        public static readonly List<string> rankValue = new List<string> {
            "E", "D", "C", "B", "A", "S", "SS", "SSS", "EX1", "EX2", "EX3", "EX4", "EX5", "EX6", "EX7" };
        /// <summary>ミッションの種類アイコン（ミッションの category 0～9で引く）</summary>
        public static readonly List<string> missionIcon = new List<string> {
            "ui/icon_mission0", "ui/icon_mission1", "ui/icon_mission2", "ui/icon_mission3", "ui/icon_mission4",
            "ui/icon_mission5", "ui/icon_mission6", "ui/icon_mission7", "ui/icon_mission8", "ui/icon_mission9" };
        /// <summary>勢力名（拠点の dominion で引く：0中立 1プレイヤー 2敵）</summary>
        public static readonly List<string> partyValue = new List<string> { "中立", "自軍", "敵軍" };
        /// <summary>旗（スプライトシート ui_icon_flags の中の名前、dominion で引く）</summary>
        public static readonly List<string> flagImage = new List<string> { "flag0", "flag1", "flag2" };
        /// <summary>師団の初期名（師団の index 0～9で引く）</summary>
        public static readonly List<string> initDivName = new List<string> {
            "第一師団", "第二師団", "第三師団", "第四師団", "第五師団", "第六師団", "第七師団", "第八師団", "第九師団", "第十師団" };

        /// <summary>ミッションidの背景画像（Resources 内のパス）</summary>
        public static string GetBackImage(int missionId)
        {
            // A negative id is treated as 0. The "000" format pads to at least three digits. For
            // example, 7 gives "bg/mission_back007", -3 gives "bg/mission_back000", and 1234 gives
            // "bg/mission_back1234".
            return "bg/mission_back" + (missionId < 0 ? 0 : missionId).ToString("000");
        }
    }
}

/// <summary>
/// DefaultData.ExValue を、using のない画面（グローバル名前空間）からそのまま使えるようにする
/// </summary>
public class ExValue : DefaultData.ExValue
{
}
