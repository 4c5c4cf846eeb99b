/*
 * Holds the state of one play session as a Unity-serializable object: difficulty and mode, turn
 * and mission counters, start and current time, the current mission, scenario meters, event flags,
 * battle setup and end-of-run lists. Most values sit in private fields behind properties. Their
 * getters clamp the stored value into an HDDataSetDef range, or swap a null for a default, and
 * write the result back, so a bad saved value is repaired the first time it is read. Set and Clone
 * build independent copies. The mission methods keep stage, mission, chapter and title in step
 * with a MissionDataSet, and the turn and week methods advance the counters together with
 * weekTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet{

    /// ゲームデータクラス
    [Serializable] public class GameData : ICloneable
    {
        /// Constructor
        public GameData() {
            // A literal start value; the difficulty getter still clamps it into
            // MINDIFFICULTY..MAXDIFFICULTY on every read.
            _difficulty      = 2;
            _difficulty2     = HDDataSetDef.MINDIFFICULTY2;
            _gameMode        = HDDataSetDef.MINGAMEMODE;
            _tutorial        = false;
            _transfers       = HDDataSetDef.MINTRANSFERS;
            // A list of GAMEDATA_BONUS false flags; the bonus getter rebuilds this same default if
            // the field is ever null.
            _bonus           = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_BONUS, false);
            _atheist         = false;
            _turn            = HDDataSetDef.MINTURN;
            _missions        = HDDataSetDef.MINMISSIONS;
            _startTime       = new WeekTime(HDDataSetDef.MINWEEK, HDDataSetDef.MINTIME);
            // Must come after the startTime assignment: the copy is built through the startTime
            // getter, which clamps week and time first, so the current time begins equal to the
            // start time.
            _weekTime        = new WeekTime(startTime);
            _phase           = new PhaseData();
            _chapter         = HDDataSetDef.MINCHAPTER;
            _title           = HDDataSetDef.NULL;
            // missionData stays null until SetMissionDataSet runs; CheckTurnOverFlow reads it
            // without a null check.
            _missionData     = null;
            // NONINDEX is also the lowest value the stage getter allows, so this start value
            // survives the clamp.
            _stage           = HDDataSetDef.NONINDEX;
            _mission         = HDDataSetDef.NULL;
            _advance         = HDDataSetDef.MINADVANCE;
            _screenMode      = HDDataSetDef.MINSCREENMODE;
            _missionClear    = HDDataSetDef.MINMISSIONCLEAR;
            _invasion        = new List<int>();
            _law             = HDDataSetDef.MINLAW;
            _chaos           = HDDataSetDef.MINCHAOS;
            _ruin            = HDDataSetDef.MINRUIN;
            _moved           = HDDataSetDef.MINMOVED;
            _route           = HDDataSetDef.MINROUTE;
            _clear           = HDDataSetDef.MINCLEAR;
            // gameOver uses the same MINCLEAR..MAXCLEAR range as clear, here and in its getter.
            _gameOver        = HDDataSetDef.MINCLEAR;
            _half            = false;
            _scriptEvents    = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_SCRIPTEVENTS, false);
            _eventBattle     = false;
            _winSkip         = false;
            // The battleRound getter clamps into ENDBATTLEROUND..MAXBATTLEROUND, so this start
            // value is checked against that range on read.
            _battleRound     = HDDataSetDef.STARTBATTLEROUND;
            _finalViewList   = new List<string>();
            _finalView       = false;
            _finalItemList   = new List<string>();
            // Six zeros; the finalRewardList getter and ClearFinalViewData build the same six-slot
            // default.
            _finalRewardList = HDDataSetDef.SetInitialize(6, 0);
            _file            = HDDataSetDef.NULL;
            _bgm             = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_BGM, HDDataSetDef.NULL);
            _message         = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_MESSAGE, HDDataSetDef.NULL);
            _weakening       = false;
            _fix             = false;
            // Three slots for x, y and z; SetMapViewPosision, GetMapViewPosision and
            // ResetMapViewPosision index 0 to 2 and rely on this length.
            _mapViewPosision = new float[3];
            _logEnabled      = true;
            _debugBattle     = false;
        }

        /// Copy Constructor
        public GameData(GameData dat) { Set(dat);
        }

        //--------------------------------
        // Getter&Setter
        //--------------------------------
        [SerializeField] private int     _difficulty;       public int difficulty        { get {return _difficulty      = Math.Min(HDDataSetDef.MAXDIFFICULTY, Math.Max(HDDataSetDef.MINDIFFICULTY, _difficulty));} set {_difficulty      = value;}} /// 難易度
        /// <summary>
        /// Like difficulty above, each clamping getter computes Math.Min(MAX, Math.Max(MIN, field))
        /// and assigns it back, so a read also repairs the stored value. Setters store any value,
        /// and an out-of-range value stays in the field until the next read. Example with a range
        /// of 0 to 3: setting 7 stores 7, and the next read returns and stores 3.
        /// </summary>
        [SerializeField] private int     _difficulty2;      public int difficulty2       { get {return _difficulty2     = Math.Min(HDDataSetDef.MAXDIFFICULTY2, Math.Max(HDDataSetDef.MINDIFFICULTY2, _difficulty2));} set {_difficulty2     = value;}} /// 難易度
        [SerializeField] private int     _gameMode;         public int gameMode          { get {return _gameMode        = Math.Min(HDDataSetDef.MAXGAMEMODE, Math.Max(HDDataSetDef.MINGAMEMODE, _gameMode));} set {_gameMode        = value;}} /// ゲームモード
        [SerializeField] private bool    _tutorial;         public bool tutorial         { get {return _tutorial;} set {_tutorial         = value;}} /// チュートリアル
        [SerializeField] private int     _transfers;        public int transfers         { get {return _transfers       = Math.Min(HDDataSetDef.MAXTRANSFERS, Math.Max(HDDataSetDef.MINTRANSFERS, _transfers));} set {_transfers       = value;}} /// 乗り換え情報
        [SerializeField] private List<bool>_bonus;
        public List<bool> bonus
            {
                get
                    {
                        // The true branch is empty: a non-null list is returned as it is, with its
                        // elements unchecked. A null list is replaced by GAMEDATA_BONUS false
                        // flags, and that list is stored.
                        if(_bonus != null){
                        }else{
                            _bonus = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_BONUS, false);
                        }
                        return _bonus;
                    }
                set {_bonus       = value;}
            }
        [SerializeField] private bool    _atheist;          public bool atheist          { get {return _atheist;} set {_atheist          = value;}} /// ボーナス
        /// <summary>
        /// The lower bound here is MINTURN2, not the MINTURN the constructor assigns.
        /// </summary>
        [SerializeField] private int     _turn;             public int turn              { get {return _turn            = Math.Min(HDDataSetDef.MAXTURN, Math.Max(HDDataSetDef.MINTURN2, _turn));} set {_turn            = value;}} /// 経過T
        [SerializeField] private int     _missions;         public int missions          { get {return _missions        = Math.Min(HDDataSetDef.MAXMISSIONS, Math.Max(HDDataSetDef.MINMISSIONS, _missions));} set {_missions        = value;}} /// 経過M
        [SerializeField] private WeekTime _startTime;       public WeekTime startTime    {
            get
            {
                // Clamps week and time inside the stored WeekTime object itself, so every holder
                // of this reference sees the corrected values. A null is replaced by a new
                // WeekTime at MINWEEK and MINTIME.
                if(_startTime != null)
                {
                    _startTime.week = Math.Min(HDDataSetDef.MAXWEEK, Math.Max(HDDataSetDef.MINWEEK, _startTime.week));
                    _startTime.time = Math.Min(HDDataSetDef.MAXTIME, Math.Max(HDDataSetDef.MINTIME, _startTime.time));
                }
                else{_startTime = new WeekTime(HDDataSetDef.MINWEEK, HDDataSetDef.MINTIME);}
                return _startTime;
            }
            set {_startTime  = value;} } /// 開始日時
        /// <summary>
        /// A null weekTime is rebuilt from the clamped startTime and stored, so the current time
        /// falls back to the start time.
        /// </summary>
        [SerializeField] private WeekTime _weekTime;        public WeekTime weekTime     {get{if(_weekTime != null){return _weekTime;}else{return _weekTime = new WeekTime(startTime);}} set {_weekTime     = value;}} /// 現在日時
        [SerializeField] private PhaseData _phase;          public PhaseData phase       {get{if(_phase != null){return _phase;}else{return _phase = new PhaseData();}} set {_phase       = value;}} /// フェイズ情報
        [SerializeField] private int      _chapter;         public int chapter           { get {return _chapter         = Math.Min(HDDataSetDef.MAXCHAPTER, Math.Max(HDDataSetDef.MINCHAPTER, _chapter));} set {_chapter         = value;}} /// チャプタNO
        /// <summary>
        /// title only turns null into HDDataSetDef.NULL, whereas the mission getter below also
        /// turns an empty string into it.
        /// </summary>
        [SerializeField] private string   _title;           public string title          { get {return _title           = _title == null ? HDDataSetDef.NULL : _title;} set {_title           = value;}} /// タイトル名
        /// <summary>
        /// Read-only: missionData changes only through SetMissionDataSet, ResetMissionDataSet, Set
        /// and Clone; ImportMissionDataSet leaves it alone.
        /// </summary>
        [SerializeField] private MissionDataSet _missionData;public MissionDataSet missionData  {get {return _missionData;}}/// ミッションデータ
        /// <summary>
        /// The lower bound NONINDEX is the same value the constructor assigns.
        /// </summary>
        [SerializeField] private int     _stage;            public int stage             { get {return _stage           = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _stage));} set {_stage           = value;}} /// ステージNO
        [SerializeField] private string  _mission;          public string mission        { get {return _mission         = string.IsNullOrEmpty(_mission) ? HDDataSetDef.NULL : _mission;} set {_mission         = value;}} /// ミッション名
        [SerializeField] private int     _advance;          public int advance           { get {return _advance         = Math.Min(HDDataSetDef.MAXADVANCE, Math.Max(HDDataSetDef.MINADVANCE, _advance));} set {_advance         = value;}} /// 進行フラグ
        [SerializeField] private int     _screenMode;       public int screenMode        { get {return _screenMode      = Math.Min(HDDataSetDef.MAXSCREENMODE, Math.Max(HDDataSetDef.MINSCREENMODE, _screenMode));} set {_screenMode      = value;}} /// 画面モード
        [SerializeField] private int     _missionClear;     public int missionClear      { get {return _missionClear    = Math.Min(HDDataSetDef.MAXMISSIONCLEAR, Math.Max(HDDataSetDef.MINMISSIONCLEAR, _missionClear));} set {_missionClear    = value;}}
        [SerializeField] private List<int> _invasion;       public List<int> invasion    {get
            {
                // Clamps every element in place into MININVASION..MAXINVASION on each read. A null
                // list becomes a new empty list, which is stored.
                if(_invasion != null){for(int i = 0; i < _invasion.Count; i++){_invasion[i] = Math.Min(HDDataSetDef.MAXINVASION, Math.Max(HDDataSetDef.MININVASION, _invasion[i]));}}
                else{_invasion = new List<int>();}
                return _invasion;
            }
            set {_invasion = value;}
        }/// ステージクリア回数
        [SerializeField] private int     _law;              public int law               { get {return _law             = Math.Min(HDDataSetDef.MAXLAW, Math.Max(HDDataSetDef.MINLAW, _law));} set {_law             = value;}}/// 秩序度
        [SerializeField] private int     _chaos;            public int chaos             { get {return _chaos           = Math.Min(HDDataSetDef.MAXCHAOS, Math.Max(HDDataSetDef.MINCHAOS, _chaos));} set {_chaos           = value;}}/// 混沌度
        [SerializeField] private int     _ruin;             public int ruin              { get {return _ruin            = Math.Min(HDDataSetDef.MAXRUIN, Math.Max(HDDataSetDef.MINRUIN, _ruin));} set {_ruin            = value;}}/// 荒廃度
        [SerializeField] private int     _moved;            public int moved             { get {return _moved           = Math.Min(HDDataSetDef.MAXMOVED, Math.Max(HDDataSetDef.MINMOVED, _moved));} set {_moved           = value;}}/// シナリオ分岐
        [SerializeField] private int     _route;            public int route             { get {return _route           = Math.Min(HDDataSetDef.MAXROUTE, Math.Max(HDDataSetDef.MINROUTE, _route));} set {_route           = value;}}/// シナリオ分岐
        [SerializeField] private int     _clear;            public int clear             { get {return _clear           = Math.Min(HDDataSetDef.MAXCLEAR, Math.Max(HDDataSetDef.MINCLEAR, _clear));} set {_clear           = value;}}/// クリア状況
        [SerializeField] private int     _gameOver;         public int gameOver          { get {return _gameOver        = Math.Min(HDDataSetDef.MAXCLEAR, Math.Max(HDDataSetDef.MINCLEAR, _gameOver));} set {_gameOver        = value;}}/// クリア状況
        [SerializeField] private bool    _half;             public bool half             { get {return _half;} set {_half      = value;}}/// 戦闘未進行
        [SerializeField] private List<bool> _scriptEvents;  public List<bool> scriptEvents
            {
                // Returns the stored list, or a GAMEDATA_SCRIPTEVENTS-long all-false list when the
                // field is null.
                get {return _scriptEvents == null ? HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_SCRIPTEVENTS, false) : _scriptEvents;}
                set {_scriptEvents = value;}
        }/// イベントフラグ
        /// <summary>
        /// battling, battleField, baseName and result all read only the first entry of
        /// battleSettingData. battling and result return new lists copied from that entry's arrays,
        /// or null when there are no entries. battleField falls back to 0 and baseName to an empty
        /// string.
        /// </summary>
        public List<int> battling { get { return battleSettingData.Count > 0 ? new List<int>(battleSettingData[0].battling):null; } }
        public int battleField { get { return battleSettingData.Count > 0 ? battleSettingData[0].battleField : 0; } }
        public string baseName { get { return battleSettingData.Count > 0 ? battleSettingData[0].baseName : string.Empty;} }
        [SerializeField] private bool    _eventBattle;      public bool eventBattle      { get {return _eventBattle;} set {_eventBattle      = value;}} /// マップ強制移動
        public List<int> result { get { return battleSettingData.Count > 0 ? new List<int>(battleSettingData[0].result): null; } }
        /// <summary>
        /// The lower bound here is ENDBATTLEROUND, while AddSubBattleRound clamps with
        /// MINBATTLEROUND before storing; this getter's range applies on the next read.
        /// </summary>
        [SerializeField] private int     _battleRound;      public int battleRound       { get {return _battleRound     = Math.Min(HDDataSetDef.MAXBATTLEROUND, Math.Max(HDDataSetDef.ENDBATTLEROUND, _battleRound));} set {_battleRound     = value;}} /// 戦闘ラウンド
        /// <summary>
        /// Not serialized and not copied by Set; Clone carries it over through MemberwiseClone.
        /// </summary>
        [NonSerialized]public int roundCount;
        /// <summary>
        /// These three getters return a fresh default when the field is null, without storing it.
        /// Only the setters, and ClearFinalViewData's finalRewardList assignment, put a list into
        /// the field.
        /// </summary>
        [SerializeField] private List<string> _finalViewList;public List<string> finalViewList{get {return _finalViewList != null ? _finalViewList : new List<string>();} set {_finalViewList  = value;}} /// 最終掲載資料
        [SerializeField] private List<string> _finalItemList;public List<string> finalItemList{get {return _finalItemList != null ? _finalItemList : new List<string>();} set {_finalItemList  = value;}} /// 獲得アイテムリスト
        [SerializeField] private List<int> _finalRewardList; public List<int> finalRewardList {get {return _finalRewardList != null ? _finalRewardList : HDDataSetDef.SetInitialize(6, 0);} set {_finalRewardList = value;}} /// 報酬額一覧
        [SerializeField] private bool _finalView;           public bool finalView        {get {return _finalView;} set {_finalView = value;}} /// 最終閲覧フラグ
        [SerializeField] private string _file;              public string file           {get {return _file = _file == null ? HDDataSetDef.NULL : _file;} set {_file = value;}}
        [SerializeField] private List<string> _bgm;         public List<string> bgm      {
            get {
                // Replaces each null entry with HDDataSetDef.NULL in place. A null list becomes
                // GAMEDATA_BGM entries of HDDataSetDef.NULL, which is stored.
                if(_bgm != null){for(int i = 0; i < _bgm.Count; i++){_bgm[i] = _bgm[i] == null ? HDDataSetDef.NULL : _bgm[i];}}
                else{_bgm = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_BGM, HDDataSetDef.NULL);}
                return _bgm;
            }
            set {_bgm = value;}
        }/// BGMリスト（前勤続エピソードのBGM記録用）
        [SerializeField] private List<string> _message;     public List<string> message  {
            get {
                // The same repair as bgm, sized by GAMEDATA_MESSAGE.
                if(_message != null){for(int i = 0; i < _message.Count; i++){_message[i] = _message[i] == null ? HDDataSetDef.NULL : _message[i];}}
                else{_message = HDDataSetDef.SetInitialize(HDDataSetDef.GAMEDATA_MESSAGE, HDDataSetDef.NULL);}
                return _message;}
            set {_message = value;}
        }
        [SerializeField] private bool _weakening;           public bool weakening        {get {return _weakening;} set {_weakening = value;}}/// 弱体化フラグ
        [SerializeField] private bool _fix;                 public bool fix              {get {return _fix;} set {_fix = value;}}/// 修正フラグ
        /// <summary>
        /// This is an auto-property, so SerializeField marks its hidden backing field.
        /// </summary>
        [field: SerializeField] private float[] _mapViewPosision { get; set; }
        [SerializeField] private bool _logEnabled;          public bool logEnabled       { get { return _logEnabled; } set { _logEnabled = value; } }
        [SerializeField] private bool _debugBattle;         public bool debugBattle      { get { return _debugBattle; } set { _debugBattle = value; } }

        /// <summary>
        /// Describes one battle setup: battling, result and wall arrays of two slots by default, a
        /// base name, a field index, and mapBase at -1 by default. GameData's battle getters and
        /// GetGeographEffect read the first entry of battleSettingData.
        /// </summary>
        [Serializable] public class BattleSettingData : ICloneable
        {
            public int[] battling;
            public string baseName;
            public int battleField;
            public int[] result;
            public int mapBase;
            public int[] wall;

            public BattleSettingData(){
                battling    = new int[2];
                baseName    = string.Empty;
                battleField = 0;
                result      = new int[2];
                mapBase     = -1;
                wall        = new int[2];
            }
            public BattleSettingData(BattleSettingData dat){
                battling    = new int[dat.battling.Length];
                dat.battling.CopyTo(battling, 0);
                baseName    = dat.baseName;
                battleField = dat.battleField;
                result      = new int[dat.result.Length];
                dat.result.CopyTo(result, 0);
                mapBase     = dat.mapBase;
                // wall refers to the source's own array, while battling and result get new arrays
                // sized from the source.
                wall        = dat.wall;
            }
            public object Clone()
            {
                // MemberwiseClone copies the scalars; battling, result and wall get new arrays.
                BattleSettingData cloneData = (BattleSettingData)this.MemberwiseClone();
                cloneData.battling         = (int[])battling.Clone();
                cloneData.result           = (int[])result.Clone();
                cloneData.wall             = (int[])wall.Clone();
                return cloneData;
            }
        }

        /// 戦闘、ミッション情報
        private List<BattleSettingData> _battleSettingData;
        public List<BattleSettingData> battleSettingData {
            get {
                // Created empty on first read and stored, so the battle getters above can call
                // Count directly. This field and _resultBattle have no SerializeField, so Unity
                // serialization does not write them.
                return _battleSettingData = _battleSettingData==null ? new List<BattleSettingData>() : _battleSettingData;
            }
            set { _battleSettingData = value; }
        }
        private List<int> _resultBattle;
        public List<int> resultBattle
        {
            get
            {
                // There is no setter; the list is created on first read, and after that only its
                // contents change.
                return _resultBattle = _resultBattle == null ? new List<int>() : _resultBattle;
            }
        }
        /// <summary>
        /// ディープコピーメソッド
        /// </summary>
        public void Set(GameData dat)
        {
            // Scalar values are read through the source's getters, so they arrive already clamped
            // or null-repaired. Lists read from underscore fields are copied raw into new lists,
            // so the source must hold non-null lists there, or the List constructor throws.
            _difficulty      = dat.difficulty;
            _difficulty2     = dat.difficulty2;
            _gameMode        = dat.gameMode;
            _tutorial        = dat.tutorial;
            _transfers       = dat.transfers;
            _bonus           = new List<bool>(dat._bonus);
            _atheist         = dat.atheist;
            _turn            = dat.turn;
            _missions        = dat.missions;
            // startTime, weekTime, phase must all be non-null in the source; a null missionData
            // is copied as null.
            _startTime       = (WeekTime)dat._startTime.Clone();
            _weekTime        = (WeekTime)dat._weekTime.Clone();
            _phase           = (PhaseData)dat._phase.Clone();
            _chapter         = dat.chapter;
            _title           = dat.title;
            _missionData     = dat._missionData == null ? null : (MissionDataSet)dat._missionData.Clone();
            _stage           = dat.stage;
            _mission         = dat.mission;
            _advance         = dat.advance;
            _screenMode      = dat.screenMode;
            _missionClear    = dat.missionClear;
            _invasion        = new List<int>(dat._invasion);
            _law             = dat.law;
            _chaos           = dat.chaos;
            _ruin            = dat.ruin;
            _moved           = dat.moved;
            _route           = dat.route;
            _clear           = dat.clear;
            _gameOver        = dat.gameOver;
            _half            = dat.half;
            // scriptEvents goes through its getter, so a null source list is copied as a default
            // all-false list.
            _scriptEvents    = new List<bool>(dat.scriptEvents);
            _eventBattle     = dat.eventBattle;
            // winSkip has no setter, so the backing field is written directly.
            _winSkip         = dat.winSkip;
            _battleRound     = dat.battleRound;
            _finalViewList   = new List<string>(dat._finalViewList);
            _finalView       = dat._finalView;
            _finalItemList   = new List<string>(dat._finalItemList);
            _finalRewardList = new List<int>(dat._finalRewardList);
            _file            = dat.file;
            _bgm             = new List<string>(dat._bgm);
            _message         = new List<string>(dat._message);
            _weakening       = dat.weakening;
            _fix             = dat.fix;
            // This object keeps the source's own position array, not a copy; Clone, by contrast,
            // makes a new array.
            _mapViewPosision = dat._mapViewPosision;
            _logEnabled      = dat.logEnabled;
            _debugBattle     = dat.debugBattle;
        }

        /// <summary>
        /// ディープクローン
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone shares every list not replaced below.
            GameData cloneData  = (GameData)this.MemberwiseClone();
            // Unlike Set, Clone reads the underscore fields directly, without clamping, so
            // out-of-range values carry into the copy unchanged. _bonus, _invasion, _bgm, _message
            // and _mapViewPosision must be non-null here.
            cloneData._bonus          = new List<bool>(_bonus);
            cloneData._startTime      = (WeekTime)_startTime.Clone();
            cloneData._weekTime       = (WeekTime)_weekTime.Clone();
            cloneData._phase          = (PhaseData)_phase.Clone();
            cloneData._missionData    = _missionData == null ? null : (MissionDataSet)_missionData.Clone();
            cloneData._invasion       = new List<int>(_invasion);
            cloneData._bgm            = new List<string>(_bgm);
            cloneData._message        = new List<string>(_message);
            cloneData._mapViewPosision= (float[])_mapViewPosision.Clone();
            cloneData._scriptEvents   = _scriptEvents == null ? null : new List<bool>(_scriptEvents);
            cloneData._finalViewList  = _finalViewList == null ? null : new List<string>(_finalViewList);
            cloneData._finalItemList  = _finalItemList == null ? null : new List<string>(_finalItemList);
            cloneData._finalRewardList= _finalRewardList == null ? null : new List<int>(_finalRewardList);
            // Each BattleSettingData is cloned as well, so the copy's battling, result and wall
            // arrays are independent of this object's.
            cloneData._battleSettingData = _battleSettingData == null ? null : _battleSettingData.Select(b => (BattleSettingData)b.Clone()).ToList();

            return cloneData;
        }

        //追加
        public void ClearFinalViewData(){
            // Works through the getters: the stored item and view lists are cleared in place,
            // while the reward list is replaced with a new list of six zeros.
            finalItemList.Clear();
            finalRewardList = HDDataSetDef.SetInitialize(6, 0);
            finalViewList.Clear();
        }

        //-----------戦闘/スクリプト情報へのアクセス
        //配列参照先はインデックスセット


        //-ENUMRESULT1
        [Obsolete] public void SetResult(HDDataSetDef.ENUMRESULT0 res0, HDDataSetDef.ENUMRESULT1 res1){result[0] = (int)res0; result[1] = (int)res1;}
        //-battleRound
        public void AddSubBattleRound(int val){Debug.Log("戦闘ラウンド数増減"); Debug.Log("battleRound=" + battleRound + " + val=" + val);battleRound = Math.Min(HDDataSetDef.MAXBATTLEROUND, Math.Max(HDDataSetDef.MINBATTLEROUND, battleRound + val));}


        //-ミッションデータ
        //stge、mission、chapter、titleを一つのデータセットに格納、取り出す
        public void ImportMissionDataSet(MissionDataSet dat){
            // Maps id to stage, name to mission and title to title through the clamping setters.
            // Unlike SetMissionDataSet, it leaves missionData unchanged and puts name into mission
            // rather than into title.
            stage   = dat.id;
            mission = dat.name;
            chapter = dat.chapter;
            title   = dat.title;
        }
        public void SetMissionDataSet(string name){
            // Loads every MissionDataSet with BinaryLoad.ReadDataSet and takes the first one whose
            // ident equals name. If none matches, every field stays as it was.
            List<MissionDataSet> list = BinaryLoad.ReadDataSet<MissionDataSet>();
            MissionDataSet data = list.Find(a => a.ident.Equals(name));
            if(data != null){
                SetMissionDataSet(data);
            }
        }
        public void SetMissionDataSet(MissionDataSet dat){
            // Writes the backing fields directly, so stage and chapter are clamped only on the
            // next read. mission takes the ident, title takes the name, and the dataset object is
            // kept by reference.
            _missionData = dat;
            _mission  = _missionData.ident;
            _stage    = _missionData.id;
            _chapter  = _missionData.chapter;
            _title    = _missionData.name;
            Debug.Log("SetMissionDataSet(" + _title + ")= " + _missionData);
        }
        public void ResetMissionDataSet(){
            // After this, mission reads back as HDDataSetDef.NULL, since its getter maps an empty
            // string. title reads back empty, since its getter only maps null. stage reads back as
            // 0, clamped into NONINDEX..MAXINDEX.
            _missionData = null;
            _mission  = string.Empty;
            _stage    = 0;
            _chapter  = 0;
            _title    = string.Empty;
            Debug.Log("SetMissionDataSet(" + _title + ")= " + _missionData);
        }

        //-MissionInfo
        public void SetMissionInfoLog(MissionInfo dat){
            // Order matters: turn absorbs the mission count first, SetLog then receives that same
            // count, and only afterwards is missions reset. Example: turn 5 and missions 3 give
            // turn 8, then SetLog(3), then missions back to MINMISSIONS. A null dat still folds
            // the count and resets it.
            turn += missions;
            if(dat != null){dat.SetLog(missions);}
            missions = HDDataSetDef.MINMISSIONS;
        }
        /// <summary>
        /// True when turn plus missions reaches MAXTURN, when missions reaches MAXMISSIONS, or when
        /// missions exceeds the mission's provision. The || chain short-circuits, so
        /// missionData.provision is read only when both earlier tests are false.
        /// </summary>
        public bool CheckTurnOverFlow{get{return turn + missions >= HDDataSetDef.MAXTURN || missions >= HDDataSetDef.MAXMISSIONS || missions > missionData.provision ? true : false;}}


        /// <summary>
        /// Each method raises one counter by one and steps weekTime through IncTime. The setter
        /// stores the raw sum, which is clamped on the next read.
        /// </summary>
        public void IncTurnWeek(){turn++; IncTime();}
        public void IncMissionsWeek(){missions++; IncTime();}
        /// <summary>
        /// The same fold as SetMissionInfoLog, without logging.
        /// </summary>
        public void AddTurnMissions(){turn += missions; missions = HDDataSetDef.MINMISSIONS;}


        //-WeekTime
        public bool Day{get{return weekTime.time == 0 ? true : false;}}/// 日付が変わった
        /// <summary>
        /// Forwards to the current weekTime, which its getter creates from startTime if it is null.
        /// </summary>
        public double[] GetTime{get{return weekTime.GetTime;}}

        /// (各値はに合ったもの自由に渡して)開始WeekTimeのセット
        public double[] SetStartTime<T>(T wk, T tm){return startTime.SetTime(wk, tm);}
        /// <summary>
        /// Every SetStartTime overload goes through the startTime getter, so the WeekTime it
        /// changes has already been clamped or created. The List form turns the list into an array
        /// and uses WeekTime's array overload.
        /// </summary>
        public double[] SetStartTime<T>(T[] wktm){return startTime.SetTime(wktm);}
        public double[] SetStartTime<T>(List<T> wktm){return startTime.SetTime(wktm.ToArray());}
        public double[] SetStartTime(WeekTime wktm){return startTime.SetTime(wktm);}


        /// 現在日時のセット
        public double[] SetTime(){return weekTime.SetTime(startTime);}

        /// (各値はに合ったもの自由に渡して)現在日時のセット
        public double[] SetTime<T>(T wk, T tm){return weekTime.SetTime(wk, tm);}
        /// <summary>
        /// These overloads write the current weekTime, not startTime; the parameterless SetTime
        /// copies startTime into it.
        /// </summary>
        public double[] SetTime<T>(T[] wktm){return weekTime.SetTime(wktm);}
        public double[] SetTime<T>(List<T> wktm){return weekTime.SetTime(wktm.ToArray());}
        public double[] SetTime(WeekTime wktm){return weekTime.SetTime(wktm);}
        /// <summary>
        /// Steps weekTime forward; IncTurnWeek and IncMissionsWeek call this after raising their
        /// counter.
        /// </summary>
        public double[] IncTime(){return weekTime.IncTime();}


        //-地形効果を取得
        public int GetGeographEffect(string st){
            // Starts from 100 percent and adds effect[i] times the i-th value parsed from st
            // against STREFFECT, then clamps the sum. Example: effects 20 and -10 with parsed
            // values 1 and 2 give 100 + 20 - 20 = 100. The terrain row is
            // geographData[battleField] from GameDatas.Instance. When battleField is not below
            // that list's count, 100 is returned without the clamp.
            List<int> list = new List<int>();
            int tmpreturn = 100;
            GeographDataSet tmpgd = GameDatas.Instance.userData.fieldMap.geographData.Count > battleField ? GameDatas.Instance.userData.fieldMap.geographData[battleField] : null;
            if(tmpgd != null){
                list = st.NTGetStrListIndex(HDDataSetDef.STREFFECT);
                // The loop runs over the parsed list, so effect needs at least list.Count entries;
                // GeographDataSet sizes effect to STREFFECT.Count by default.
                for(int i = 0; i < list.Count; i++){tmpreturn += (tmpgd.effect[i] * list[i]);}
                tmpreturn = Math.Min(199,Math.Max(1,tmpreturn));// 1-199%にクランプ
            }
            return tmpreturn;
        }

        //-マップ座標情報
        public void SetMapViewPosision(Vector3 vec){_mapViewPosision[0] = vec.x; _mapViewPosision[1] = vec.y;_mapViewPosision[2] = vec.z;}
        /// <summary>
        /// Relies on the three-slot array the constructor creates.
        /// </summary>
        public Vector3 GetMapViewPosision(){return new Vector3(_mapViewPosision[0], _mapViewPosision[1], _mapViewPosision[2]);}
        public void ResetMapViewPosision(){_mapViewPosision[0] = 0;_mapViewPosision[1] = 0;_mapViewPosision[2] = 0;}

        /// <summary>
        /// Has no SerializeField, so Unity serialization does not store it. Only SetWinSkip and
        /// ResetWinSkip change it; Set and Clone copy it.
        /// </summary>
        private bool _winSkip;
        public bool winSkip
        {
            get
            {
                return _winSkip;
            }
        }
        public void SetWinSkip()
        {
            _winSkip = true;
        }
        public void ResetWinSkip()
        {
            _winSkip = false;
        }
    }
}
