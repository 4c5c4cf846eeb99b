/*
 * Shared constants and tables for the data sets: min/max ranges per field, sentinel values such as
 * -1 for "none", fixed array sizes, per-difficulty tables, and name lists indexed by enum or field
 * value. It also has small helpers that build lists and arrays of a given size. The
 * global-namespace subclass at the end adds nothing, so both names reach the same static members.
 */
using System.Collections.Generic;

namespace DataSet
{
    /// <summary>
    /// データセット共通の定義（値の範囲、初期値、配列の大きさ、名前の表）
    /// </summary>
    /// <remarks>
    /// Everything is static. The class is not static so that a class deriving from it (the node
    /// event classes, through coreEventClassBase) can use the names without qualifying them.
    /// </remarks>
    public class HDDataSetDef
    {
        //--------------------------------
        // 共通
        //--------------------------------
        public static readonly string NULL = string.Empty;
        /// <summary>
        /// NONE, NONINT and NONFLOAT are zero defaults. NONINDEX and NONID use -1, so they cannot
        /// collide with a valid index or id from 0 to 9999.
        /// </summary>
        public const int NONE = 0;
        public const int NONINT = 0;
        public const float NONFLOAT = 0f;
        public const int NONINDEX = -1;
        public const int MAXINDEX = 9999;
        public const int NONID = -1;
        public const int MAXID = 9999;

        /// <summary>n個のnew T()を持つリスト</summary>
        public static List<T> SetInitialize<T>(int n) where T : new()
        {
            // Calls new T() once per slot, so for reference types each element is a distinct
            // object. n of 0 or less gives an empty list.
            List<T> list = new List<T>();
            for (int i = 0; i < n; i++) list.Add(new T());
            return list;
        }
        /// <summary>n個のvを持つリスト（nが0以下なら空）</summary>
        public static List<T> SetInitialize<T>(int n, T v)
        {
            // Adds the same v n times. For a reference type, every slot holds that one object, so
            // changing one changes all. Calls such as SetInitialize(4, 0) pick this overload with
            // T inferred as int.
            List<T> list = new List<T>();
            for (int i = 0; i < n; i++) list.Add(v);
            return list;
        }
        /// <summary>n個のvを持つ配列</summary>
        public static T[] SetInitializeArray<T>(int n, T v)
        {
            // Unlike the list versions, a negative n throws OverflowException when the array is
            // allocated.
            T[] array = new T[n];
            for (int i = 0; i < n; i++) array[i] = v;
            return array;
        }

        //--------------------------------
        // GameData
        //--------------------------------
        public const int MINDIFFICULTY = 0;
        /// <summary>
        /// Six difficulty values, 0 to 5. This is why STRDIFFICULTY has six names and the
        /// per-difficulty tables below have six rows.
        /// </summary>
        public const int MAXDIFFICULTY = 5;
        public const int MINDIFFICULTY2 = 0;
        public const int MAXDIFFICULTY2 = 5;
        public const int MINGAMEMODE = 0;
        public const int MAXGAMEMODE = 1;
        public const int MINTRANSFERS = 0;
        public const int MAXTRANSFERS = 99;
        public const int GAMEDATA_BONUS = 10;
        public const int MINTURN = 0;
        /// <summary>
        /// MINTURN2 allows -1, one below MINTURN.
        /// </summary>
        public const int MINTURN2 = -1;
        public const int MAXTURN = 999;
        public const int MINMISSIONS = 1;
        public const int MAXMISSIONS = 99;
        public const int MINWEEK = 0;
        public const int MAXWEEK = 5;
        public const int MINTIME = 0;
        public const int MAXTIME = 1;
        public const int MINCHAPTER = 0;
        /// <summary>
        /// ForceData sizes its per-chapter results as MAXCHAPTER + 1.
        /// </summary>
        public const int MAXCHAPTER = 10;
        public const int MINADVANCE = 0;
        public const int MAXADVANCE = 999;
        public const int MINSCREENMODE = 0;
        public const int MAXSCREENMODE = 9;
        public const int MINMISSIONCLEAR = 0;
        public const int MAXMISSIONCLEAR = 999;
        public const int MININVASION = 0;
        public const int MAXINVASION = 100;
        public const int MINLAW = 0;
        public const int MAXLAW = 100;
        public const int MINCHAOS = 0;
        public const int MAXCHAOS = 100;
        public const int MINRUIN = 0;
        public const int MAXRUIN = 100;
        public const int MINMOVED = 0;
        public const int MAXMOVED = 12;
        public const int MINROUTE = 0;
        public const int MAXROUTE = 9;
        public const int MINCLEAR = 0;
        public const int MAXCLEAR = 9;
        public const int GAMEDATA_SCRIPTEVENTS = 200;
        /// <summary>
        /// The starting round count 5 lies inside MINBATTLEROUND to MAXBATTLEROUND (1 to 10), while
        /// ENDBATTLEROUND 0 sits below that range.
        /// </summary>
        public const int STARTBATTLEROUND = 5;
        public const int ENDBATTLEROUND = 0;
        public const int MINBATTLEROUND = 1;
        public const int MAXBATTLEROUND = 10;
        public const int GAMEDATA_BGM = 10;
        public const int GAMEDATA_MESSAGE = 10;

        /// <summary>難易度名（difficultyで引く）</summary>
        public static readonly List<string> STRDIFFICULTY = new List<string> { "VERY EASY", "EASY", "NORMAL", "HARD", "VERY HARD", "NIGHTMARE" };

        //--------------------------------
        // ResourceData / BaseInfo （難易度ごとに6資源分）
        //--------------------------------
        public const int MINBASEINFONEXT = 0;
        public const int MAXBASEINFONEXT = 10000;
        public const int INITLIMIT = 1000;
        public const int ADDLIMIT = 1000;
        /// <summary>
        /// 36 entries laid out as one row of six resources per difficulty, so difficulty d and
        /// resource r sit at d * 6 + r. Example: difficulty 2, resource 3 gives index 15, value 10.
        /// </summary>
        public static readonly List<int> BASEADD = new List<int> {
            120, 120, 120, 12, 12, 12,
            110, 110, 110, 11, 11, 11,
            100, 100, 100, 10, 10, 10,
             90,  90,  90,  9,  9,  9,
             80,  80,  80,  8,  8,  8,
             70,  70,  70,  7,  7,  7 };
        /// <summary>
        /// Same d * 6 + r layout. Example: difficulty 5, resource 0 gives index 30, value 10.
        /// </summary>
        public static readonly List<int> RANKBOUNUSCOEFF = new List<int> {
            20, 20, 20, 2, 2, 2,
            20, 20, 20, 2, 2, 2,
            20, 20, 20, 2, 2, 2,
            15, 15, 15, 1, 1, 1,
            15, 15, 15, 1, 1, 1,
            10, 10, 10, 1, 1, 1 };
        /// <summary>
        /// Same layout. Every value in a row is the same, so only the difficulty matters. Example:
        /// difficulty 1 gives 1.25 for all six resources.
        /// </summary>
        public static readonly List<double> DIFFICULTYCOEFF = new List<double> {
            1.5,  1.5,  1.5,  1.5,  1.5,  1.5,
            1.25, 1.25, 1.25, 1.25, 1.25, 1.25,
            1.0,  1.0,  1.0,  1.0,  1.0,  1.0,
            0.9,  0.9,  0.9,  0.9,  0.9,  0.9,
            0.8,  0.8,  0.8,  0.8,  0.8,  0.8,
            0.7,  0.7,  0.7,  0.7,  0.7,  0.7 };
        /// <summary>資源上限を上げる費用（今の上限の半分）</summary>
        public static int GetResouceLimitCost(int limit)
        {
            // Integer division rounds down. Example: 1000 gives 500, and 1001 also gives 500.
            return limit / 2;
        }
        /// <summary>資源名（resourceのインデックスで引く）</summary>
        public static readonly List<string> STRPAY = new List<string> { "食料", "木材", "資金", "インゴット", "魔石", "聖水" };

        //--------------------------------
        // DomesticData
        //--------------------------------
        public const int DOMESTICDATA_CITY = 6;
        /// <summary>拠点の管理種別名（MapBaseDataSet.adminで引く）</summary>
        public static readonly List<string> STRBASEINFO = new List<string> { "屋外", "都市", "神殿", "軍事拠点" };

        //--------------------------------
        // ForceData / ResultInfo / MissionInfo
        //--------------------------------
        public const int MAXMEDALS = 999;
        /// <summary>
        /// Each MIN/MAX pair is an inclusive range for a ResultInfo counter. Score alone allows up
        /// to 9999999.
        /// </summary>
        public const int MINRESULTINFOWIN = 0;
        public const int MAXRESULTINFOWIN = 9999;
        public const int MINRESULTINFOLOSE = 0;
        public const int MAXRESULTINFOLOSE = 9999;
        public const int MINRESULTINFOKILLED = 0;
        public const int MAXRESULTINFOKILLED = 9999;
        public const int MINRESULTINFODEAD = 0;
        public const int MAXRESULTINFODEAD = 9999;
        public const int MINRESULTINFOSCORE = 0;
        public const int MAXRESULTINFOSCORE = 9999999;
        /// <summary>
        /// Rates are floats from 0 to 100.
        /// </summary>
        public const float MINMISSIONINFORATE = 0f;
        public const float MAXMISSIONINFORATE = 100f;
        public const int MINMISSIONINKILLED = 0;
        public const int MAXMISSIONINKILLED = 9999;

        //--------------------------------
        // MissionDataSet / RewardData
        //--------------------------------
        public const int NONMISSIONTYPE = -1;
        /// <summary>
        /// NONMISSIONTYPE -1 sits below the valid types 0 to 9.
        /// </summary>
        public const int MAXMISSIONTYPE = 9;
        public const int MINMISSIONCATEGORY = 0;
        public const int MAXMISSIONCATEGORY = 9;
        public const int MINMISSIONLIMIT = 0;
        /// <summary>
        /// SPECIALMISSIONLIMIT -1 sits below MINMISSIONLIMIT 0, so it can never be mistaken for a
        /// real limit.
        /// </summary>
        public const int SPECIALMISSIONLIMIT = -1;
        public const int MAXMISSIONLIMIT = 999;
        public const int MISSIONDATASET_CHARACTER = 6;
        public const int MINMISSIONPROVISION = 0;
        public const int MAXMISSIONPROVISION = 99;
        public const int MINMISSIONGOAL = 0;
        public const int MAXMISSIONGOAL = 99;
        public const int MINMISSIONATTACKS = 0;
        public const int MAXMISSIONATTACKS = 999;
        public const int MINMISSIONBATTLEREWARD = 0;
        public const int MAXMISSIONBATTLEREWARD = 99999;
        /// <summary>
        /// Six reward resource slots, the same as ForceData.RESOURCES.
        /// </summary>
        public const int REWARDDATA_RESOURCE = 6;
        public const int MINREWARDDATARESOURCE = 0;
        public const int REWARDDATA_SPECIAL = 4;

        //--------------------------------
        // ミッション評価（MissionReward、MissionClearControl）
        //--------------------------------
        /// <summary>残りターンの境目（大きい順、最後は必ず当たる）</summary>
        public static readonly List<int> REMBORDER = new List<int> { 6, 4, 2, 0, int.MinValue };
        /// <summary>評価ごとの基本猶予ターン</summary>
        public static readonly List<int> REMSTONE = new List<int> { 8, 6, 4, 2, 0 };
        /// <summary>素材ごとの必要猶予ターン</summary>
        public static readonly List<int> REMGETMATERIAL = new List<int> { 2, 2, 2, 4 };
        /// <summary>評価ごとのメダル基本点</summary>
        public static readonly List<int> REMPOINT = new List<int> { 25, 16, 9, 4, 1 };
        /// <summary>スコア率の境目（大きい順）</summary>
        public static readonly List<double> REMSCORERATE = new List<double> { 100.0, 50.0, 25.0, 10.0, 0.0 };
        /// <summary>
        /// Five ranks, one per entry of REMBORDER, REMSTONE, REMPOINT and REMSCORERATE at the same
        /// index. Example: index 0 "S" goes with 8 grace turns and 25 points, and index 4 "D" with
        /// 0 and 1.
        /// </summary>
        public static readonly List<string> STRMISSIONRANK = new List<string> { "S", "A", "B", "C", "D" };
        /// <summary>
        /// Index 0 adds no suffix and index 1 adds "+".
        /// </summary>
        public static readonly List<string> STRMISSIONRANKPLUS = new List<string> { "", "+" };
        public const int MINMEDALLIONREWARD = 1;
        public const int MAXMEDALLIONREWARD = 5;

        //--------------------------------
        // ドロップ（ItemDrop、BattleCalc）
        //--------------------------------
        public const int ITEMRARECOUNT = 14;
        /// <summary>抽選するアイテム種別の数（種別0～10）</summary>
        public const int ITEMDROPCOUNT = 11;
        /// <summary>ランクの境目（インデックスがそのままランク）</summary>
        public static readonly List<int> DROPRATE = new List<int> { 0, 20, 40, 70, 110, 160, 220, 290, 370, 460, 560, 670, 790, 920 };
        /// <summary>種別11のランク読み替え</summary>
        public static readonly List<int> DROP11 = new List<int> { 1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
        /// <summary>
        /// Medallion rates run from 0 to 10 as floats.
        /// </summary>
        public const float MINMEDALLIONRATE = 0f;
        public const float MAXMEDALLIONRATE = 10f;
        /// <summary>レアリティ別の素材メダルのレート（0は抽選しない）</summary>
        public static readonly List<double> REMMEDALLIONLISTRATE = new List<double> { 50, 40, 30, 20, 10, 5, 0, 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>レアリティ別のインゴット1回の確率（%）</summary>
        public static readonly List<int> REMCRUSHMONEYRATE = new List<int> { 50, 40, 30, 25, 20, 15, 10, 8, 6, 5, 4, 3, 2, 1 };
        /// <summary>
        /// Each of these enums has a single member and works as a named constant. Cast to int they
        /// give 0, 2, 0, 100, 13 and 0.
        /// </summary>
        public enum ENUMREMMEDALRATE { 倍率無効 = 0 }
        public enum REMCONST { 素材メダルドロップ補正 = 2 }
        public enum ENUMRATE { 判定下限 = 0, 判定倍率 = 100 }
        /// <summary>
        /// 13 matches MAXEQUIPTYPEID and the last name in STREQUIPTYPENAME.
        /// </summary>
        public enum ITEMID { ドロップメダル = 13 }
        public enum ITEMRARE { クルエラ = 0 }

        //--------------------------------
        // ItemDataSet / EquipType
        //--------------------------------
        public const int MINITEMDATASETFLAGS = 0;
        public const int MAXITEMDATASETFLAGS = 99;
        /// <summary>
        /// -1 is allowed as the minimum here.
        /// </summary>
        public const int MINITEMDATASETMAX = -1;
        public const int MINITEMDATASETEQUIPS = 0;
        public const int MAXITEMDATASETEQUIPS = 999;
        public const int MINITEMDATASETRARE = 0;
        /// <summary>
        /// Rarity runs from 0 to 14 inclusive, which is 15 values.
        /// </summary>
        public const int MAXITEMDATASETRARE = 14;
        public const int MINITEMDATASETPRICE = 0;
        public const int MAXITEMDATASETPRICE = 999999;
        public const int MINITEMDATASETLIMIT = 0;
        public const int MAXITEMDATASETLIMIT = 999;
        public const int ITEMDATASET_IMAGE = 2;
        public const int ITEMDATASETE_STATUS = 4;
        public const int ITEMDATASET_ATTACH = 2;
        public const int MINEQUIPTYPEID = 0;
        /// <summary>
        /// Types 0 to 13 are 14 values, one per name in STREQUIPTYPENAME.
        /// </summary>
        public const int MAXEQUIPTYPEID = 13;
        /// <summary>装備種別名（0～10装備、11インゴット、12消耗品、13ドロップメダル）</summary>
        public static readonly List<string> STREQUIPTYPENAME = new List<string> {
            "剣", "槍", "弓", "杖", "斧", "盾", "鎧", "兜", "靴", "指輪", "護符", "インゴット", "消耗品", "メダリオン" };

        //--------------------------------
        // UnitData / UnitDataSet
        //--------------------------------
        public const int NONDIVISION = -1;
        /// <summary>
        /// Division and location ranges include their -1 "none" value as the minimum.
        /// </summary>
        public const int MINDIVISION = -1;
        public const int MAXDIVISION = 99;
        public const int NONLOCATION = -1;
        public const int MINLOCATION = -1;
        public const int MAXLOCATION = 5;
        public const int MINCATEGORY = 0;
        public const int MAXCATEGORY = 9;
        public const int MINRANK = 0;
        public const int MAXRANK = 14;
        public const int MINLEVEL = 1;
        public const int MAXLEVEL = 99;
        public const int MINEXP = 0;
        public const int MAXEXP = 96040;
        public const int MINGROWTH = 0;
        public const int MINCOST = 0;
        public const int MAXCOST = 99;
        public const int MINJOB = 0;
        public const int MAXJOB = 5;
        public const int MINPAY = 0;
        public const int MAXPAY = 5;
        public const int NONDIVINE = -1;
        public const int MAXDIVINE = 5;
        public const int MINLOYALTY = 0;
        public const int MAXLOYALTY = 100;
        /// <summary>
        /// New units start halfway through the loyalty range of 0 to 100.
        /// </summary>
        public const int INITLOYALTY = 50;
        public const int DAMAGELOYALTY = 10;
        public const int MINVALOR = 0;
        public const int MAXVALOR = 100;
        public const int MINHP = 0;
        public const int MAXHP = 99999;
        /// <summary>
        /// -1 sits below MINHP, so it cannot be confused with a real hit-point value.
        /// </summary>
        public const int INITBATTLEHP = -1;
        public const int STRENGTHPLAYER = 0;
        public const double STRENGTHMAGNITUDEPLAYER = 1.0;
        /// <summary>難易度ごとに5値（hp, pow, def, spd, wis）</summary>
        public static readonly List<int> STRENGTHENEMY = new List<int> {
            -20, -2, -2, -2, -2,
            -10, -1, -1, -1, -1,
              0,  0,  0,  0,  0,
             20,  2,  2,  2,  2,
             40,  4,  4,  4,  4,
             60,  6,  6,  6,  6 };
        /// <summary>
        /// 30 entries, five per difficulty in the same stat order as STRENGTHENEMY, so difficulty d
        /// starts at d * 5. Example: difficulty 3 gives {30, 3, 3, 3, 3}.
        /// </summary>
        public static readonly List<int> STRENGTHENEMY2 = new List<int> {
              0,  0,  0,  0,  0,
             10,  1,  1,  1,  1,
             20,  2,  2,  2,  2,
             30,  3,  3,  3,  3,
             40,  4,  4,  4,  4,
             50,  5,  5,  5,  5 };
        /// <summary>
        /// Same d * 5 layout. Example: difficulty 0 gives 0.8 for each stat.
        /// </summary>
        public static readonly List<double> STRENGTHMAGNITUDENEMY = new List<double> {
            0.8, 0.8, 0.8, 0.8, 0.8,
            0.9, 0.9, 0.9, 0.9, 0.9,
            1.0, 1.0, 1.0, 1.0, 1.0,
            1.1, 1.1, 1.1, 1.1, 1.1,
            1.2, 1.2, 1.2, 1.2, 1.2,
            1.3, 1.3, 1.3, 1.3, 1.3 };
        /// <summary>
        /// Same layout. Example: difficulty 5 gives 1.25 for each stat.
        /// </summary>
        public static readonly List<double> STRENGTHMAGNITUDENEMY2 = new List<double> {
            1.0,  1.0,  1.0,  1.0,  1.0,
            1.05, 1.05, 1.05, 1.05, 1.05,
            1.1,  1.1,  1.1,  1.1,  1.1,
            1.15, 1.15, 1.15, 1.15, 1.15,
            1.2,  1.2,  1.2,  1.2,  1.2,
            1.25, 1.25, 1.25, 1.25, 1.25 };
        public const int UNITDATA_DIVINE = 2;
        public const int UNITDATA_EQUIP = 2;
        /// <summary>
        /// 2 equipment slots × 2 attachments each = 4.
        /// </summary>
        public const int UNITDATA_SKILLEQUIP = UNITDATA_EQUIP * ITEMDATASET_ATTACH;
        public const int UNITDATA_SKILLTITLE = 3;
        public const int UNITDATA_TITLE = 3;
        public const int UNITDATA_TRICK = 1;
        public const int UNITDATA_TACTICS = 2;
        public const int UNITDATA_ATTACK = 3;
        public const int UNITDATA_SCRIPT = 5;
        public const int UNITDATA_WINCOMM = 3;
        public const int UNITDATA_IMAGE1 = 5;
        public const int UNITDATASET_SKILLBASE = 8;
        public const int UNITDATASET_LEADER = 2;
        public const int UNITDATASET_SKILLETITLE = 2;
        /// <summary>
        /// Tied to the unit-data values so both sizes stay equal.
        /// </summary>
        public const int UNITDATASET_SKILLEQUIP = UNITDATA_SKILLEQUIP;
        public const int UNITDATASET_TRICK = UNITDATA_TRICK;
        public const int UNITDATASET_TACTICS = 5;
        public enum barrackIndex { barrack = 0, camp = 1 }
        /// <summary>
        /// Same order as STRJOBNAME, so the int value of a job indexes its name. The six jobs match
        /// MINJOB to MAXJOB (0 to 5).
        /// </summary>
        public enum ENUMJOB { ブレイダー, ランサー, シューター, キャスター, ガーダー, デストロイヤー }
        public static readonly List<string> STRJOBNAME = new List<string> { "ブレイダー", "ランサー", "シューター", "キャスター", "ガーダー", "デストロイヤー" };
        /// <summary>
        /// Job correction ranges from 1.0 (none) to 1.5.
        /// </summary>
        public const double MAXJOBCORRECT = 1.5;
        public const double NONJOBCORRECT = 1.0;
        /// <summary>属性名（divineで引く。火0 水1 風2 土3 光4 闇5）</summary>
        public static readonly List<string> STRDIVINE = new List<string> { "火", "水", "風", "土", "光", "闇" };
        public static readonly List<string> STRTYPE = new List<string> { "英雄", "将軍", "兵士", "魔物" };
        /// <summary>
        /// 21 entries. ENUMTRIBE's 竜 = 2 points at the third entry, and STRSPECIAL holds the same
        /// list.
        /// </summary>
        public static readonly List<string> STRTRIBE = new List<string> { "男", "女", "竜", "炎", "海", "氷", "雷", "毒", "死", "獣", "機", "飛行", "魔法", "不死", "聖", "植", "虫", "鳥", "霊", "巨", "全" };
        public enum ENUMTRIBE { 竜 = 2 }
        public static readonly List<string> STRSPECIAL = new List<string> { "男", "女", "竜", "炎", "海", "氷", "雷", "毒", "死", "獣", "機", "飛行", "魔法", "不死", "聖", "植", "虫", "鳥", "霊", "巨", "全" };
        /// <summary>
        /// Eight entries, indexed 0 to 7.
        /// </summary>
        public static readonly List<string> STRCHECKATTACKSKILL = new List<string> { "通常攻撃", "戦術攻撃", "反撃", "I001", "I002", "I003", "I004", "追撃" };
        /// <summary>
        /// Has no members, so 0 is its only defined value.
        /// </summary>
        public enum ENUMCHECKATTACKSKILL { }

        //--------------------------------
        // 戦闘計算
        //--------------------------------
        public const int MINCORRECTPOW = -999;
        /// <summary>
        /// Inclusive ranges for battle-calculation values. Most run from 0 to 999, while
        /// MINH016/MAXH016 allow -10 to 10.
        /// </summary>
        public const int MAXCORRECTPOW = 999;
        public const int MINSTARTCOEFF = 50;
        public const int MAXSTARTCOEFF = 200;
        /// <summary>
        /// The start and recovery coefficients range from 50 to 200, and the start coefficient
        /// begins at 100.
        /// </summary>
        public const int INITSTARTCOEFF = 100;
        public const int MINRECOVERYCOEFF = 50;
        public const int MAXRECOVERYCOEFF = 200;
        public const int MINE001 = 0;
        public const int MAXE001 = 999;
        public const int MINH016 = -10;
        public const int MAXH016 = 10;
        public const int MINI010 = 0;
        public const int MAXI010 = 999;
        public const int MINI012 = 0;
        public const int MAXI012 = 999;
        public const int MINI016 = 0;
        public const int MAXI016 = 999;
        public const int MINI017 = 0;
        public const int MAXI017 = 999;
        public const int MINJ008 = 0;
        public const int MAXJ008 = 999;
        public const int MINJ014 = 0;
        public const int MAXJ014 = 999;
        public const int MINJ015 = 0;
        public const int MAXJ015 = 999;
        public const int MINJ016 = 0;
        public const int MAXJ016 = 999;
        public const int MINJ023024 = 0;
        public const int MAXJ023024 = 999;
        public const int MINJ025 = 0;
        public const int MAXJ025 = 999;
        public const int MINO001002 = 0;
        public const int MAXO001002 = 999;
        public const int MINR005 = 0;
        public const int MAXR005 = 999;
        /// <summary>パッシブ回数の「設定済み」ビットと回数の部分</summary>
        public const int COUNTPASSIVE = 0x10000;
        /// <summary>
        /// Masks the count out of the low 16 bits. Example: 0x10000 | 3 = 0x10003, which masks back
        /// to 3 with the set flag in the bit above.
        /// </summary>
        public const int COUNTPASSIVEAREA = 0xFFFF;
        public static readonly string STRBATTLECALC = "CanvasUi";
        public static readonly string STRT038 = "T038";
        /// <summary>
        /// The tag value and the no-BGM value are the same string.
        /// </summary>
        public static readonly string STRTAGNONE = "none";
        public static readonly string STRTAGNONBGM = "none";
        /// <summary>
        /// Four members in the same order as STRTAGLIFE, so the int value of a member indexes its
        /// tag.
        /// </summary>
        public enum ENUMTAGLIFE { 演出無し, 死亡演出, 再生演出, 蘇生演出 }
        public static readonly List<string> STRTAGLIFE = new List<string> { "none", "dead", "regenerate", "revive" };
        /// <summary>状態異常スキルのID（1～10を使う）</summary>
        public static readonly List<string> STRTAGAILMENT = new List<string> { "H100", "H101", "H102", "H103", "H104", "H105", "H106", "H107", "H108", "H109", "H110" };
        /// <summary>状態異常の付与名からスキルIDを引く</summary>
        public static readonly Dictionary<string, string> TAGAILMENTNAME = new Dictionary<string, string> {
            { "毒化攻撃", "H101" }, { "麻痺攻撃", "H102" }, { "呪の一撃", "H103" },
            { "魅了攻撃", "H105" }, { "封印攻撃", "H106" }, { "解除攻撃", "H107" }, { "治療付与", "H108" } };
        /// <summary>
        /// Same order as STREFFECTATTRIBUTE and STRDIVINE, so one int value indexes all three.
        /// </summary>
        public enum ENUMEFFECTATTRIBUTE { 火, 水, 風, 土, 光, 闇 }
        public static readonly List<string> STREFFECTATTRIBUTE = new List<string> { "火", "水", "風", "土", "光", "闇" };
        public static readonly List<string> STREFFECTTARGET = new List<string> { "単体", "列", "全体", "自分", "味方単体", "味方全体" };
        /// <summary>地形効果の種類（GeographDataSet.effectと同じ並び）</summary>
        public static readonly List<string> STREFFECT = new List<string> { "攻撃", "防御", "回避", "移動" };
        /// <summary>
        /// Starts at 1, so 0 is not a named timing.
        /// </summary>
        public enum ENUMTIMINGNOW { ラウンド開始スキル効果 = 1, ラウンド終了スキル効果 = 2 }
        /// <summary>戦果（負は勝ち、1～3は負け）とコマンド（10以上）</summary>
        public enum ENUMRESULT0
        {
            /// <summary>
            /// Negative values are wins, 1 to 3 are losses, and 10 or more are commands.
            /// FieldMapSaveSet.SetPlayerToEnamyBase tests only the sign of result[0].
            /// </summary>
            完勝 = -1, 勝利 = -2, skip勝利 = -3,
            完敗 = 1, 惜敗 = 2, 撤退 = 3,
            必殺 = 10, スキップ = 11, 逃走 = 12, ユニット情報 = 13, 最終結果 = 14,
            戦術中止 = 15, 敵戦術 = 16, 終了戦術 = 17, 反撃 = 18, 戦術情報 = 19,
        }
        /// <summary>
        /// Has no members.
        /// </summary>
        public enum ENUMRESULT1 { }

        //--------------------------------
        // DivisionData / DivisionDataSet
        //--------------------------------
        public const int NONLEADER = -1;
        public const int MAXLEADER = 5;
        public const int MINDOMINION = 0;
        public const int MAXDOMINION = 9;
        public const int MINROLE = 0;
        public const int MAXROLE = 9;
        public const int MINMOVE = 0;
        public const int MAXMOVE = 9;
        public const int MINAI = 0;
        public const int MAXAI = 9;
        public const int AIATT = 1;
        /// <summary>
        /// -1 sits below the valid range ending at MAXREINFORCEMENTS 10.
        /// </summary>
        public const int NONREINFORCEMENTS = -1;
        public const int MAXREINFORCEMENTS = 10;
        public const int MINFORCE = 0;
        public const int MAXFORCE = 100;
        public const int MINFORCEMAX = 0;
        public const int MAXFORCEMAX = 100;
        /// <summary>
        /// Both amounts are 10 on a force scale of 0 to 100.
        /// </summary>
        public const int TURNENDADDFORCE = 10;
        public const int FORCETURNCOST = 10;
        public const int MINPROGRESS = 0;
        public const int MAXPROGRESS = 100;
        public const int MINSTATE = 0;
        public const int MAXSTATE = 9;
        public const int MINSTRATEGY = 0;
        public const int MAXSTRATEGY = 9;
        /// <summary>
        /// -1 is allowed as a target.
        /// </summary>
        public const int MINTARGET = -1;
        public const int MAXTARGET = 99;
        public const int MAXHANDICAP = 100;
        public const int MINBATTLES = 0;
        public const int MAXBATTLES = 9999;
        public const int MINWINNER = 0;
        public const int MAXWINNER = 9999;
        public const int MINATTACK = 0;
        public const int MAXATTACK = 9999;
        public const int MINSTRIKE = 0;
        public const int MAXSTRIKE = 9999;
        public const int MINKILL = 0;
        public const int MAXKILL = 9999;
        public const int MINDEATH = 0;
        public const int MAXDEATH = 9999;
        /// <summary>
        /// Division-related sizes are all six slots.
        /// </summary>
        public const int DIVISIONDATASET_DIVS = 6;
        public const int DIVISIONDATA_DIVS = 6;
        public const int DIVISIONDATASET_IMAGE1 = 2;
        public const int REGISTRATIONDATA_DIVS = 6;
        public enum ENUMDIVISIONSTATE { PUTON = 1 }
        public enum ENUMTRICKACTIVE { STANDBY = 0, DISABLED = 1 }

        //--------------------------------
        // Tactics / Skill / Effect / Passive / Title
        //--------------------------------
        public const int MINPOW = 0;
        /// <summary>
        /// NONPOW equals MINPOW, so "no power" and the lowest power share the value 0.
        /// </summary>
        public const int NONPOW = 0;
        public const int MINTACTICSDATASETCOST = 0;
        public const int MAXTACTICSDATASETCOST = 99;
        public const int MINTACTICSDATASETPOWER = 0;
        public const int MAXTACTICSDATASETPOWER = 9999;
        public const int TACTICSDATASET_DISPLAY = 3;
        public const int TACTICSDATASET_EFFECT = 3;
        /// <summary>
        /// Members count from 0 in the order listed.
        /// </summary>
        public enum ENUMTACTICSDATASETTIMING { チャージ後即発動, ラウンド開始時のみ, ラウンド終了時のみ }
        public const int MINUSER = 0;
        public const int MAXUSER = 5;
        /// <summary>
        /// Skill power, skill value and effect power each range symmetrically from -9999 to 9999.
        /// </summary>
        public const int MINSKILLDATAPOW = -9999;
        public const int MAXSKILLDATAPOW = 9999;
        public const int MINSKILLDATAVALUE = -9999;
        public const int MAXSKILLDATAVALUE = 9999;
        public const int NONSKILLDATARELEASE = 0;
        public const int MINEFFECTPOWER = -9999;
        public const int MAXEFFECTPOWER = 9999;
        public const int MINPASSIVEDATASETTYPE = 0;
        public const int MAXPASSIVEDATASETTYPE = 9;
        public const int MINTITLEDATASETPOS = 0;
        public const int MAXTITLEDATASETPOS = 9;
        public const int TITLEDATASET_MEDAL = 2;
        public const int TITLEDATASET_STATUS = 4;
        public const int DOMESTICSKILLDATASET_EFFECTS = 3;

        //--------------------------------
        // 研究所（LaboratoryDataSet）、メダル
        //--------------------------------
        public const int MINLEVELLIMIT = 0;
        public const int MAXLEVELLIMIT = 99;
        public const int MINLABORATORYDATASETRESOURCE = 0;
        public const int MAXLABORATORYDATASETRESOURCE = 5;
        public const int MINLABORATORYDATASETTYPE = 0;
        public const int MAXLABORATORYDATASETTYPE = 9;
        /// <summary>
        /// Each laboratory entry has three premise, three medal and three release slots.
        /// </summary>
        public const int LABORATORYDATASET_PREMISE = 3;
        public const int LABORATORYDATASET_MEDALS = 3;
        public const int LABORATORYDATASET_RELEASE = 3;
        /// <summary>
        /// -1 sits below the valid categories ending at 9.
        /// </summary>
        public const int NONMEDALDATACATEGORY = -1;
        public const int MAXMEDALDATACATEGORY = 9;

        //--------------------------------
        // ScriptEventData
        //--------------------------------
        public const int SCRIPTEVENTDATATYPESTART = 0;
        public const int SCRIPTEVENTDATATYPELOSE = 2;
        public const int SCRIPTEVENTDATASIDEALLY = 0;
        public const int SCRIPTEVENTDATASIDENON = 2;
    }
}

/// <summary>
/// DataSet.HDDataSetDef を、using DataSet のないファイル（グローバル名前空間、BattleSystem）からそのまま使えるようにする
/// </summary>
public class HDDataSetDef : DataSet.HDDataSetDef
{
}
