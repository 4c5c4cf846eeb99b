/*
 * Holds a unit's per-battle working state: stat corrections that may carry over after a battle,
 * per-battle counters and flags, a long set of Calc* modifier values, an ailment list and three
 * lists of display strings. The constructor runs Init, which zeroes or re-creates much of this
 * state and calls ClearH, ClearJ and ClearO. ClearH2, ClearH104 and BattleDamagesInit are separate
 * resets that the caller must invoke itself. Several getters clamp their backing field into a
 * range from HDDataSetDef and write the clamped value back, so reading them changes stored state.
 * roundSkills, baseStatus and CalcK1 are created lazily on first read, CalcQ001 depends on the
 * global game data's Day flag, and Clone builds a fresh instance and copies only the round skills
 * and the ailment list.
 */
using System;
using System.Collections.Generic;

namespace DataSet
{
    /// <summary>
    /// Unit直に保存しておく戦闘後状態
    /// </summary>
    [Serializable]
    public class UnitDataBattle
    {
		// 戦闘後に持ち越す可能性があるデータ
        [NonSerialized] protected int           _pow;
        [NonSerialized] protected int           _def;
		[NonSerialized] protected int           _spd;
		[NonSerialized] protected int           _wis;
        [NonSerialized] protected float         _encMag;    // エンカウント値生成に用いるキャラ倍率
        [NonSerialized] private SkillConfig.SkillsControl _roundSkills;         // 使用した発動石スキルがターンの終わりに残る用
        // 戦闘ごとにリセットすべきデータ
        [NonSerialized] private int             _criticalExpect;
        /// <summary>
        /// Init resets criticalExpect but not this field or _criticalMaxLimit, so these two keep
        /// whatever was last assigned until code outside this class changes them.
        /// </summary>
        [NonSerialized] private int             _criticalDamageUP;
        [NonSerialized] private int             _criticalMaxLimit;
		/// <summary>
		/// Init does not assign this field, so after construction it holds 0 and keeps any later
		/// value across Init calls.
		/// </summary>
		[NonSerialized] private int             _initiative;                // 先攻順位／DataSetDef_MASTER/BattleInitiativeのキー／ランダム(0)、味方(1)、敵(2)、自分(3)、相手(4)
        /// <summary>
        /// Backing store for both backUpHP and the read-only HP property; nothing in this class
        /// computes or limits it.
        /// </summary>
        [NonSerialized] private int             _backUpHP;
        [NonSerialized] private int             _attDEF;                    // 攻撃力被ダメ減少割合
        [NonSerialized] private int             _defDEF;                    // 呪力被ダメ減少割合
        /// <summary>
        /// These four totals (_damages, _dmgCount, _recoverys, _resuscitation) are zeroed only by
        /// BattleDamagesInit, which Init does not call, so they survive Init.
        /// </summary>
        [NonSerialized] private int             _damages;
        [NonSerialized] private int             _dmgCount;
        [NonSerialized] private int             _recoverys;
        [NonSerialized] private int             _resuscitation;
		/// <summary>
		/// The four flags below are plain storage: no method in this class reads or resets them, so
		/// they start false and keep any assigned value across Init.
		/// </summary>
		[NonSerialized] private bool            _death;
		[NonSerialized] private bool            _ailment;
		[NonSerialized] private bool            _friendly;
		[NonSerialized] private bool            _cure;
        /// <summary>
        /// This is the only field here without [NonSerialized], so under the runtime's binary
        /// serialization it is the one value written out and every other field is skipped. Init
        /// replaces it with a new list on each call.
        /// </summary>
        private List<bool>      _CheckAttackSkill;
        /// <summary>
        /// Init sets this to -1 rather than 0, so a stored 0 stays distinguishable from the value
        /// left by a reset.
        /// </summary>
        [NonSerialized] private int             _CheckAttackPatternMode;
        /// <summary>
        /// Never created in this class: it is null until assigned, Init leaves it unchanged and
        /// Clone does not copy it, so readers must allow for null.
        /// </summary>
        [NonSerialized] private List<AbilityTrick>  _trickAbility;
        /// <summary>
        /// Filled lazily by the baseStatus getter; Init does not reset it, so its values survive
        /// across Init calls.
        /// </summary>
        [NonSerialized] private List<int>       _baseStatus;
        
        /// <summary>
        /// Backing fields for the Calc* properties. Some of their getters clamp and write back the
        /// clamped value while others are plain pass-through, and each *_2 value is stored and
        /// reset separately from its int counterpart.
        /// </summary>
        [NonSerialized] private int _CalcC001;
        [NonSerialized] private double _CalcC001_2;
        [NonSerialized] private int _CalcE001;
        [NonSerialized] private double _CalcE001_2;
        [NonSerialized] private int _CalcE002;
        [NonSerialized] private double _CalcE002_2;
        [NonSerialized] private int _CalcE003;
        [NonSerialized] private double _CalcE003_2;
        [NonSerialized] private int _CalcE004;
        [NonSerialized] private double _CalcE004_2;
        [NonSerialized] private int _CalcE005;
        [NonSerialized] private double _CalcE005_2;
        [NonSerialized] private int _CalcE006;
        [NonSerialized] private double _CalcE006_2;
        [NonSerialized] private int _CalcF001;
        [NonSerialized] private int _CalcF002;
        [NonSerialized] private int _CalcF003;
        [NonSerialized] private int _CalcF004;
        [NonSerialized] private int _CalcF005;
        [NonSerialized] private int _CalcF006;
        [NonSerialized] private int _CalcF007;
        [NonSerialized] private int _CalcG006;
        [NonSerialized] private int _CalcH003;
        [NonSerialized] private int _CalcH004;
        [NonSerialized] private int _CalcH005;
        [NonSerialized] private int _CalcH006;
        [NonSerialized] private int _CalcH007;
        [NonSerialized] private int _CalcH008;
        [NonSerialized] private int _CalcH009;
        [NonSerialized] private int _CalcH010;
        [NonSerialized] private int _CalcH011;
        [NonSerialized] private int _CalcH012;
        [NonSerialized] private int _CalcH013;
        [NonSerialized] private int _CalcH014;
        [NonSerialized] private int _CalcH015;
        [NonSerialized] private int _CalcH016;
        [NonSerialized] private int _CalcH103;
        [NonSerialized] private int _CalcH104;
        [NonSerialized] private int _CalcH105;
        [NonSerialized] private int _CalcH106;
        [NonSerialized] private int _CalcH107;
        [NonSerialized] private int _CalcH108;
        [NonSerialized] private int _CalcH109;
        [NonSerialized] private int _CalcH110;
        [NonSerialized] private int _CalcH111;
        [NonSerialized] private int _CalcH112;
        [NonSerialized] private int _CalcI005;
        [NonSerialized] private int _CalcI008;
        [NonSerialized] private int _CalcI009;
        [NonSerialized] private int _CalcI010;
        [NonSerialized] private int _CalcI011;
        [NonSerialized] private int _CalcI012;
        [NonSerialized] private int _CalcI013;
        [NonSerialized] private int _CalcI014;
        [NonSerialized] private int _CalcI015;
        [NonSerialized] private int _CalcI016;
        [NonSerialized] private int _CalcI017;
        [NonSerialized] private int _CalcI018;
        [NonSerialized] private int _CalcJ008;
        [NonSerialized] private int _CalcJ009;
        [NonSerialized] private int _CalcJ010;
        [NonSerialized] private int _CalcJ011;
        [NonSerialized] private int _CalcJ014;
        [NonSerialized] private int _CalcJ015;
        [NonSerialized] private int _CalcJ016;
        [NonSerialized] private int _CalcJ017;
        [NonSerialized] private int _CalcJ018;
        [NonSerialized] private int _CalcJ021;
        [NonSerialized] private int _CalcJ022;
        [NonSerialized] private int _CalcJ023;
        /// <summary>
        /// _CalcJ023_2 feeds the clamped CalcJ023024 getter as well as its own plain property.
        /// </summary>
        [NonSerialized] private double _CalcJ023_2;
        [NonSerialized] private int _CalcJ024;
        [NonSerialized] private double _CalcJ024_2;
        /// <summary>
        /// Cache written by the CalcJ023024 getter on each read; it has no setter and no reset, so
        /// it reflects only the most recent read.
        /// </summary>
        [NonSerialized] private double _CalcJ023024;
        [NonSerialized] private int _CalcJ025;
        [NonSerialized] private int _CalcJ026;
        /// <summary>
        /// Built lazily by the CalcK1 getter when null; Init does not reset it.
        /// </summary>
        [NonSerialized] private List<int> _CalcK1;
        [NonSerialized] private int _CalcL1;
        [NonSerialized] private int _CalcL031;
        [NonSerialized] private int _CalcL032;
        [NonSerialized] private int _CalcL033;
        [NonSerialized] private int _CalcL034;
        [NonSerialized] private int _CalcM1;
        [NonSerialized] private int _CalcM031;
        [NonSerialized] private int _CalcM032;
        [NonSerialized] private int _CalcM033;
        [NonSerialized] private int _CalcM034;
        [NonSerialized] private int _CalcM050;
        [NonSerialized] private int _CalcM051;
        [NonSerialized] private int _CalcM052;
        [NonSerialized] private int _CalcM060;
        [NonSerialized] private int _CalcM061;
        [NonSerialized] private int _CalcM062;
        [NonSerialized] private int _CalcM063;
        [NonSerialized] private int _CalcN1;
        [NonSerialized] private int _CalcN031;
        [NonSerialized] private int _CalcN032;
        [NonSerialized] private int _CalcN033;
        [NonSerialized] private int _CalcN034;
        [NonSerialized] private int _CalcO001;
        [NonSerialized] private int _CalcO002;
        [NonSerialized] private int _CalcO003;
        [NonSerialized] private int _CalcO003_2;
        [NonSerialized] private int _CalcO004;
        [NonSerialized] private int _CalcO004_2;
        [NonSerialized] private int _CalcP001;
        [NonSerialized] private int _CalcP002;
        [NonSerialized] private int _CalcP010;
        [NonSerialized] private int _CalcQ001;
        [NonSerialized] private int _CalcQ002;
        [NonSerialized] private int _CalcR005;
        /// <summary>
        /// The T group backing fields are plain storage: no getter clamps them and no method here
        /// resets them, so they hold 0 from construction and keep later values across Init.
        /// </summary>
        [NonSerialized] private int _CalcT001;
        [NonSerialized] private int _CalcT002;
        [NonSerialized] private int _CalcT003;
        [NonSerialized] private int _CalcT004;
        [NonSerialized] private int _CalcT005;
        [NonSerialized] private int _CalcT006;
        [NonSerialized] private int _CalcT007;
        [NonSerialized] private int _CalcT008;
        [NonSerialized] private int _CalcT009;
        [NonSerialized] private int _CalcT010;
        [NonSerialized] private int _CalcT011;
        [NonSerialized] private int _CalcT012;
        [NonSerialized] private int _CalcT013;
        [NonSerialized] private int _CalcT014;
        [NonSerialized] private int _CalcT015;
        [NonSerialized] private int _CalcT016;
        [NonSerialized] private int _CalcT017;
        [NonSerialized] private int _CalcT018;
        [NonSerialized] private int _CalcT019;
        [NonSerialized] private int _CalcT020;
        [NonSerialized] private int _CalcT021;
        [NonSerialized] private int _CalcT022;
        [NonSerialized] private int _CalcT023;
        [NonSerialized] private int _CalcT024;
        [NonSerialized] private int _CalcT025;
        [NonSerialized] private int _CalcT026;
        [NonSerialized] private int _CalcT027;
        [NonSerialized] private int _CalcT028;
        [NonSerialized] private int _CalcT029;
        [NonSerialized] private int _CalcT030;
        [NonSerialized] private int _CalcT031;
        [NonSerialized] private int _CalcT032;
        [NonSerialized] private int _CalcT033;
        [NonSerialized] private int _CalcT034;
        [NonSerialized] private int _CalcT035;
        [NonSerialized] private int _CalcT036;
        [NonSerialized] private int _CalcT037;
        [NonSerialized] private int _CalcT038;
        [NonSerialized] private int _CalcT039;
        [NonSerialized] private int _CalcT040;
        [NonSerialized] private int _CalcT041;
        [NonSerialized] private int _CalcT042;
        [NonSerialized] private int _CalcT043;
        [NonSerialized] private int _CalcT044;
        [NonSerialized] private int _CalcT045;
        [NonSerialized] private int _CalcT046;
        [NonSerialized] private int _CalcT047;
        [NonSerialized] private int _CalcT048;
        [NonSerialized] private int _CalcT049;
        [NonSerialized] private int _CalcT050;
        [NonSerialized] private int _CalcT051;
        [NonSerialized] private int _CalcT052;
        [NonSerialized] private int _CalcT053;
        [NonSerialized] private int _CalcT054;
        [NonSerialized] private int _CalcT055;
        [NonSerialized] private int _CalcT056;
        [NonSerialized] private int _CalcT057;
        [NonSerialized] private int _CalcT058;
        [NonSerialized] private int _CalcT059;

        /// <summary>
        /// 状態異常情報保持。存在ユニットとは被らない属性をリストで管理
        /// </summary>
        [NonSerialized]         public List<int> ailment;
        
        /// <summary>
        /// 与ダメージの表示格納場所
        /// </summary>
        [NonSerialized]         public int damageAtt;
        
        /// <summary>
        /// 被ダメージの表示格納場所
        /// </summary>
        [NonSerialized]         public int damageDef;
        
        /// <summary>
        /// 攻撃表示格納領域
        /// </summary>
        [NonSerialized]         public List<string> panelAtt;
        
        /// <summary>
        /// 防衛表示格納領域
        /// </summary>
        [NonSerialized]         public List<string> panelDef;
        
        /// <summary>
        /// 環境表示格納領域
        /// </summary>
        [NonSerialized]         public List<string> panelEnv;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UnitDataBattle()
        {
            // Running Init here makes each new instance, including the one Clone creates, start
            // from Init's reset values; fields Init does not touch keep their type defaults (0,
            // false or null).
            Init();
        }

        /******************************************
         * property定義
         ******************************************/

		// 戦闘後に持ち越す可能性があるデータ
        public int pow
        {
            // The getter clamps _pow into MINCORRECTPOW..MAXCORRECTPOW and stores the result back,
            // while the setter accepts any value. An out-of-range assignment therefore sits raw in
            // the field until the first read, after which the field itself holds the bound. For
            // example, assigning MAXCORRECTPOW + 10 and then reading returns MAXCORRECTPOW and
            // leaves _pow equal to it.
            get { return _pow = Math.Min(HDDataSetDef.MAXCORRECTPOW, Math.Max(HDDataSetDef.MINCORRECTPOW, _pow)); }
            set { _pow = value; }
        }
        public int def
        {
            // def, spd and wis follow the same clamp-and-write-back rule as pow, with the same
            // MINCORRECTPOW..MAXCORRECTPOW bounds.
            get { return _def = Math.Min(HDDataSetDef.MAXCORRECTPOW, Math.Max(HDDataSetDef.MINCORRECTPOW, _def)); }
            set { _def = value; }
        }
        public int spd
        {
            get { return _spd = Math.Min(HDDataSetDef.MAXCORRECTPOW, Math.Max(HDDataSetDef.MINCORRECTPOW, _spd)); }
            set { _spd = value; }
        }
        public int wis
        {
            get { return _wis = Math.Min(HDDataSetDef.MAXCORRECTPOW, Math.Max(HDDataSetDef.MINCORRECTPOW, _wis)); }
            set { _wis = value; }
        }
        public float encMag
        {
            // Unlike the four corrected stats, encMag has no clamp; WkStatusClear resets it to
            // 1.0f.
            get { return _encMag; }
            set { _encMag = value; }
        }
        public SkillConfig.SkillsControl roundSkills
        {
            get
            {
                // Because of the lazy creation, reading roundSkills never returns null, even after
                // a caller assigns null. Clone relies on this when it calls Clone on the source's
                // value.
                if (_roundSkills == null) { _roundSkills = new SkillConfig.SkillsControl(); }
                return _roundSkills;
            }
            set { _roundSkills = value; }
        }

        // 戦闘ごとにリセットすべきデータ
        public int  criticalExpect
        {
            // Init sets this to HDDataSetDef.INITSTARTCOEFF, not 0; the other two critical values
            // are not reset there.
            get { return _criticalExpect; }
            set { _criticalExpect = value; }
        }
        public int  criticalDamageUP
        {
            get { return _criticalDamageUP; }
            set { _criticalDamageUP = value; }
        }
        public int  criticalMaxLimit
        {
            get { return _criticalMaxLimit; }
            set { _criticalMaxLimit = value; }
        }
        public int initiative
        {
            get { return _initiative; }
            set { _initiative = value; }
        }
        public int backUpHP
        {
            get { return _backUpHP; }
            set { _backUpHP = value; }
        }
        public int HP
        {
            // Read-only alias of backUpHP. HP cannot be assigned, so writers must go through
            // backUpHP.
            get { return backUpHP; }
        }
        public int attDEF
        {
            get { return _attDEF; }
            set { _attDEF = value; }
        }
        public int defDEF
        {
            get { return _defDEF; }
            set { _defDEF = value; }
        }
        public int BattleDamages
        {
            // BattleDamages, DamageCount, Recoverys and Resuscitation have no clamps, and
            // BattleDamagesInit is the only method here that zeroes them.
            get { return _damages; }
            set { _damages = value; }
        }
        public int DamageCount
        {
            get { return _dmgCount; }
            set { _dmgCount = value; }
        }
        public int Recoverys
        {
            get { return _recoverys; }
            set { _recoverys = value; }
        }
        public int Resuscitation
        {
            get { return _resuscitation; }
            set { _resuscitation = value; }
        }

        public bool Death
        {
            get { return _death; }
            set { _death = value; }
        }
        public bool Ailment
        {
            get { return _ailment; }
            set { _ailment = value; }
        }
        public bool friendly
        {
            get { return _friendly; }
            set { _friendly = value; }
        }
        public bool cure
        {
            get { return _cure; }
            set { _cure = value; }
        }
        public List<bool> CheckAttackSkill
        {
            // Plain property: assigning null replaces the list Init built, and nothing recreates
            // it until the next Init.
            get { return _CheckAttackSkill; }
            set { _CheckAttackSkill = value; }
        }
        public int CheckAttackPatternMode
        {
            get { return _CheckAttackPatternMode; }
            set { _CheckAttackPatternMode = value; }
        }
        public List<AbilityTrick> trickAbility
        {
            get { return _trickAbility; }
            set { _trickAbility = value; }
        }
        public List<int> baseStatus
        {
            get {
                // On first read, builds the list through HDDataSetDef.SetInitialize with a count
                // of 6 and fill 0, so reading never returns null. A null assignment is replaced on
                // the next read.
                if (_baseStatus == null) { _baseStatus = HDDataSetDef.SetInitialize(6, 0); }
                return _baseStatus;
            }
            set { _baseStatus = value; }
        }
        public int CalcC001
        {
            // CalcC001 and CalcE001–E006, together with their *_2 double twins, all clamp into the
            // shared MINE001..MAXE001 range and write the result back on read.
            get { return _CalcC001 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcC001)); }
            set { _CalcC001 = value; }
        }
        public double CalcC001_2
        {
            // The int bounds are widened to double here, so Math.Min and Math.Max use their double
            // overloads and a fractional value inside the range passes through unchanged.
            get { return _CalcC001_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcC001_2)); }
            set { _CalcC001_2 = value; }
        }
        public int CalcE001
        {
            // E005, E006 and their doubles clamp like the rest of this group, but Init does not
            // reset them.
            get { return _CalcE001 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE001)); }
            set { _CalcE001 = value; }
        }
        public double CalcE001_2
        {
            get { return _CalcE001_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE001_2)); }
            set { _CalcE001_2 = value; }
        }
        public int CalcE002
        {
            get { return _CalcE002 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE002)); }
            set { _CalcE002 = value; }
        }
        public double CalcE002_2
        {
            get { return _CalcE002_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE002_2)); }
            set { _CalcE002_2 = value; }
        }
        public int CalcE003
        {
            get { return _CalcE003 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE003)); }
            set { _CalcE003 = value; }
        }
        public double CalcE003_2
        {
            get { return _CalcE003_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE003_2)); }
            set { _CalcE003_2 = value; }
        }
        public int CalcE004
        {
            get { return _CalcE004 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE004)); }
            set { _CalcE004 = value; }
        }
        public double CalcE004_2
        {
            get { return _CalcE004_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE004_2)); }
            set { _CalcE004_2 = value; }
        }
        public int CalcE005
        {
            get { return _CalcE005 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE005)); }
            set { _CalcE005 = value; }
        }
        public double CalcE005_2
        {
            get { return _CalcE005_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE005_2)); }
            set { _CalcE005_2 = value; }
        }
        public int CalcE006
        {
            get { return _CalcE006 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE006)); }
            set { _CalcE006 = value; }
        }
        public double CalcE006_2
        {
            get { return _CalcE006_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcE006_2)); }
            set { _CalcE006_2 = value; }
        }
        public int CalcF001
        {
            // F001–F007 and G006 are plain storage with no bounds; Init resets all of them except
            // CalcF004.
            get { return _CalcF001; }
            set { _CalcF001 = value; }
        }
        public int CalcF002
        {
            get { return _CalcF002; }
            set { _CalcF002 = value; }
        }
        public int CalcF003
        {
            get { return _CalcF003; }
            set { _CalcF003 = value; }
        }
        public int CalcF004
        {
            get { return _CalcF004; }
            set { _CalcF004 = value; }
        }
        public int CalcF005
        {
            get { return _CalcF005; }
            set { _CalcF005 = value; }
        }
        public int CalcF006
        {
            get { return _CalcF006; }
            set { _CalcF006 = value; }
        }
        public int CalcF007
        {
            get { return _CalcF007; }
            set { _CalcF007 = value; }
        }
        public int CalcG006
        {
            get { return _CalcG006; }
            set { _CalcG006 = value; }
        }
        public int CalcH003
        {
            // This is the only clamp with literal bounds: the value is forced into 0..50.
            // Assigning 70 and then reading returns 50 and stores 50 in _CalcH003; assigning -5
            // yields 0.
            get { return _CalcH003 = Math.Min(50, Math.Max(0, _CalcH003)); }
            set { _CalcH003 = value; }
        }
        public int CalcH004
        {
            // H004–H016 are unbounded. ClearH resets all of them except H014 and H016, which Init
            // resets on its own.
            get { return _CalcH004; }
            set { _CalcH004 = value; }
        }
        public int CalcH005
        {
            get { return _CalcH005; }
            set { _CalcH005 = value; }
        }
        public int CalcH006
        {
            get { return _CalcH006; }
            set { _CalcH006 = value; }
        }
        public int CalcH007
        {
            get { return _CalcH007; }
            set { _CalcH007 = value; }
        }
        public int CalcH008
        {
            get { return _CalcH008; }
            set { _CalcH008 = value; }
        }
        public int CalcH009
        {
            get { return _CalcH009; }
            set { _CalcH009 = value; }
        }
        public int CalcH010
        {
            get { return _CalcH010; }
            set { _CalcH010 = value; }
        }
        public int CalcH011
        {
            get { return _CalcH011; }
            set { _CalcH011 = value; }
        }
        public int CalcH012
        {
            get { return _CalcH012; }
            set { _CalcH012 = value; }
        }
        public int CalcH013
        {
            get { return _CalcH013; }
            set { _CalcH013 = value; }
        }
        public int CalcH014
        {
            get { return _CalcH014; }
            set { _CalcH014 = value; }
        }
        public int CalcH015
        {
            get { return _CalcH015; }
            set { _CalcH015 = value; }
        }
        public int CalcH016
        {
            get { return _CalcH016; }
            set { _CalcH016 = value; }
        }
        public int CalcH103
        {
            // H103–H112 are reset by ClearH2 (all but H104) and by ClearH104. Init calls neither,
            // so these keep their values across Init.
            get { return _CalcH103; }
            set { _CalcH103 = value; }
        }
        public int CalcH104
        {
            get { return _CalcH104; }
            set { _CalcH104 = value; }
        }
        public int CalcH105
        {
            get { return _CalcH105; }
            set { _CalcH105 = value; }
        }
        public int CalcH106
        {
            get { return _CalcH106; }
            set { _CalcH106 = value; }
        }
        public int CalcH107
        {
            get { return _CalcH107; }
            set { _CalcH107 = value; }
        }
        public int CalcH108
        {
            get { return _CalcH108; }
            set { _CalcH108 = value; }
        }
        public int CalcH109
        {
            get { return _CalcH109; }
            set { _CalcH109 = value; }
        }
        public int CalcH110
        {
            get { return _CalcH110; }
            set { _CalcH110 = value; }
        }
        public int CalcH111
        {
            get { return _CalcH111; }
            set { _CalcH111 = value; }
        }
        public int CalcH112
        {
            get { return _CalcH112; }
            set { _CalcH112 = value; }
        }
        public int CalcI005
        {
            get { return _CalcI005; }
            set { _CalcI005 = value; }
        }
        public int CalcI008
        {
            get { return _CalcI008; }
            set { _CalcI008 = value; }
        }
        public int CalcI009
        {
            get { return _CalcI009; }
            set { _CalcI009 = value; }
        }
        public int CalcI010
        {
            get { return _CalcI010 = Math.Min(HDDataSetDef.MAXI010, Math.Max(HDDataSetDef.MINI010, _CalcI010)); }
            set { _CalcI010 = value; }
        }
        public int CalcI011
        {
            get { return _CalcI011; }
            set { _CalcI011 = value; }
        }
        public int CalcI012
        {
            get { return _CalcI012 = Math.Min(HDDataSetDef.MAXI012, Math.Max(HDDataSetDef.MINI012, _CalcI012)); }
            set { _CalcI012 = value; }
        }
        public int CalcI013
        {
            get { return _CalcI013; }
            set { _CalcI013 = value; }
        }
        public int CalcI014
        {
            get { return _CalcI014; }
            set { _CalcI014 = value; }
        }
        public int CalcI015
        {
            get { return _CalcI015; }
            set { _CalcI015 = value; }
        }
        public int CalcI016
        {
            get { return _CalcI016 = Math.Min(HDDataSetDef.MAXI016, Math.Max(HDDataSetDef.MINI016, _CalcI016)); }
            set { _CalcI016 = value; }
        }
        public int CalcI017
        {
            get { return _CalcI017 = Math.Min(HDDataSetDef.MAXI017, Math.Max(HDDataSetDef.MINI017, _CalcI017)); }
            set { _CalcI017 = value; }
        }
        public int CalcI018
        {
            get { return _CalcI018; }
            set { _CalcI018 = value; }
        }
        public int CalcJ008
        {
            // CalcJ008, J014, J015, J016 and J025 clamp into their own HDDataSetDef pairs on read;
            // the rest of the J group is plain storage.
            get { return _CalcJ008 = Math.Min(HDDataSetDef.MAXJ008, Math.Max(HDDataSetDef.MINJ008, _CalcJ008)); }
            set { _CalcJ008 = value; }
        }
        public int CalcJ009
        {
            get { return _CalcJ009; }
            set { _CalcJ009 = value; }
        }
        public int CalcJ010
        {
            get { return _CalcJ010; }
            set { _CalcJ010 = value; }
        }
        public int CalcJ011
        {
            get { return _CalcJ011; }
            set { _CalcJ011 = value; }
        }
        public int CalcJ014
        {
            get { return _CalcJ014 = Math.Min(HDDataSetDef.MAXJ014, Math.Max(HDDataSetDef.MINJ014, _CalcJ014)); }
            set { _CalcJ014 = value; }
        }
        public int CalcJ015
        {
            get { return _CalcJ015 = Math.Min(HDDataSetDef.MAXJ015, Math.Max(HDDataSetDef.MINJ015, _CalcJ015)); }
            set { _CalcJ015 = value; }
        }
        public int CalcJ016
        {
            get { return _CalcJ016 = Math.Min(HDDataSetDef.MAXJ016, Math.Max(HDDataSetDef.MINJ016, _CalcJ016)); }
            set { _CalcJ016 = value; }
        }
        public int CalcJ017
        {
            get { return _CalcJ017; }
            set { _CalcJ017 = value; }
        }
        public int CalcJ018
        {
            get { return _CalcJ018; }
            set { _CalcJ018 = value; }
        }
        public int CalcJ021
        {
            get { return _CalcJ021; }
            set { _CalcJ021 = value; }
        }
        public int CalcJ022
        {
            get { return _CalcJ022; }
            set { _CalcJ022 = value; }
        }
        public int CalcJ023
        {
            get { return _CalcJ023; }
            set { _CalcJ023 = value; }
        }
        public double CalcJ023_2
        {
            get { return _CalcJ023_2; }
            set { _CalcJ023_2 = value; }
        }
        public int CalcJ024
        {
            get { return _CalcJ024; }
            set { _CalcJ024 = value; }
        }
        public double CalcJ024_2
        {
            get { return _CalcJ024_2; }
            set { _CalcJ024_2 = value; }
        }
        public double CalcJ023024
        {
            // Derived on read: clamps _CalcJ023_2 into MINJ023024..MAXJ023024, caches the result
            // in _CalcJ023024 and returns it, leaving _CalcJ023_2 itself unclamped. It is
            // read-only, so its result changes only when CalcJ023_2 is assigned.
            get { return _CalcJ023024 = Math.Min(HDDataSetDef.MAXJ023024, Math.Max(HDDataSetDef.MINJ023024, _CalcJ023_2)); }
        }
        public int CalcJ025
        {
            get { return _CalcJ025 = Math.Min(HDDataSetDef.MAXJ025, Math.Max(HDDataSetDef.MINJ025, _CalcJ025)); }
            set { _CalcJ025 = value; }
        }
        public int CalcJ026
        {
            get { return _CalcJ026; }
            set { _CalcJ026 = value; }
        }
        public List<int> CalcK1
        {
            // Creates the list on first read through HDDataSetDef.SetInitialize with
            // STRSPECIAL.Count and fill 0, then keeps returning that same instance. A null
            // assignment triggers a rebuild on the next read.
            get { return _CalcK1 = _CalcK1 == null ? HDDataSetDef.SetInitialize(HDDataSetDef.STRSPECIAL.Count, 0) : _CalcK1; }
            set { _CalcK1 = value; }
        }
        public int CalcL1
        {
            // The L, M and N groups are plain storage: they have no bounds, and no method in this
            // class resets them.
            get { return _CalcL1; }
            set { _CalcL1 = value; }
        }
        public int CalcL031
        {
            get { return _CalcL031; }
            set { _CalcL031 = value; }
        }
        public int CalcL032
        {
            get { return _CalcL032; }
            set { _CalcL032 = value; }
        }
        public int CalcL033
        {
            get { return _CalcL033; }
            set { _CalcL033 = value; }
        }
        public int CalcL034
        {
            get { return _CalcL034; }
            set { _CalcL034 = value; }
        }
        public int CalcM1
        {
            get { return _CalcM1; }
            set { _CalcM1 = value; }
        }
        public int CalcM031
        {
            get { return _CalcM031; }
            set { _CalcM031 = value; }
        }
        public int CalcM032
        {
            get { return _CalcM032; }
            set { _CalcM032 = value; }
        }
        public int CalcM033
        {
            get { return _CalcM033; }
            set { _CalcM033 = value; }
        }
        public int CalcM034
        {
            get { return _CalcM034; }
            set { _CalcM034 = value; }
        }
        public int CalcM050
        {
            get { return _CalcM050; }
            set { _CalcM050 = value; }
        }
        public int CalcM051
        {
            get { return _CalcM051; }
            set { _CalcM051 = value; }
        }
        public int CalcM052
        {
            get { return _CalcM052; }
            set { _CalcM052 = value; }
        }
        public int CalcM060
        {
            get { return _CalcM060; }
            set { _CalcM060 = value; }
        }
        public int CalcM061
        {
            get { return _CalcM061; }
            set { _CalcM061 = value; }
        }
        public int CalcM062
        {
            get { return _CalcM062; }
            set { _CalcM062 = value; }
        }
        public int CalcM063
        {
            get { return _CalcM063; }
            set { _CalcM063 = value; }
        }
        public int CalcN1
        {
            get { return _CalcN1; }
            set { _CalcN1 = value; }
        }
        public int CalcN031
        {
            get { return _CalcN031; }
            set { _CalcN031 = value; }
        }
        public int CalcN032
        {
            get { return _CalcN032; }
            set { _CalcN032 = value; }
        }
        public int CalcN033
        {
            get { return _CalcN033; }
            set { _CalcN033 = value; }
        }
        public int CalcN034
        {
            get { return _CalcN034; }
            set { _CalcN034 = value; }
        }
        public int CalcO001
        {
            // CalcO001 and CalcO002 share the MINO001002..MAXO001002 range. ClearO resets
            // O001–O004 but not the two *_2 values below.
            get { return _CalcO001 = Math.Min(HDDataSetDef.MAXO001002, Math.Max(HDDataSetDef.MINO001002, _CalcO001)); }
            set { _CalcO001 = value; }
        }
        public int CalcO002
        {
            get { return _CalcO002 = Math.Min(HDDataSetDef.MAXO001002, Math.Max(HDDataSetDef.MINO001002, _CalcO002)); }
            set { _CalcO002 = value; }
        }
        public int CalcO003
        {
            get { return _CalcO003; }
            set { _CalcO003 = value; }
        }
        public int CalcO003_2
        {
            // An int clamped into MINE001..MAXE001 on read, like CalcO004_2; neither ClearO nor
            // Init resets either of them.
            get { return _CalcO003_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcO003_2)); }
            set { _CalcO003_2 = value; }
        }
        public int CalcO004
        {
            get { return _CalcO004; }
            set { _CalcO004 = value; }
        }
        public int CalcO004_2
        {
            get { return _CalcO004_2 = Math.Min(HDDataSetDef.MAXE001, Math.Max(HDDataSetDef.MINE001, _CalcO004_2)); }
            set { _CalcO004_2 = value; }
        }
        public int CalcP001
        {
            // P001 and P002 are never reset here; P010 is zeroed by ClearJ.
            get { return _CalcP001; }
            set { _CalcP001 = value; }
        }
        public int CalcP002
        {
            get { return _CalcP002; }
            set { _CalcP002 = value; }
        }
        public int CalcP010
        {
            get { return _CalcP010; }
            set { _CalcP010 = value; }
        }
        /// <summary>
        /// CalcQ001 getだけ夜なら+9を返す
        /// </summary>
        public int CalcQ001
        {
            // The setter stores the raw value and the getter adds 9 when gamedata.Day is false, so
            // values do not round-trip at night. Assigning 3 and then reading returns 12, and
            // writing that 12 back would make the next night read return 21. gamedata is looked up
            // through GameDatas.Instance on every read, so the result follows the current Day
            // flag. Init's assignment goes through the setter and does not touch gamedata.
            get { return gamedata.Day ? _CalcQ001 : _CalcQ001 + 9; }
            set { _CalcQ001 = value; }
        }
        public int CalcQ002
        {
            get { return _CalcQ002; }
            set { _CalcQ002 = value; }
        }
        public int CalcR005
        {
            // CalcR005 and CalcQ002 are plain; Init zeroes CalcQ002 but not CalcR005.
            get { return _CalcR005; }
            set { _CalcR005 = value; }
        }
        public int CalcT001
        {
            // CalcT001 through CalcT059 are pass-through properties over their backing fields;
            // nothing in this class clamps or clears them.
            get { return _CalcT001; }
            set { _CalcT001 = value; }
        }
        public int CalcT002
        {
            get { return _CalcT002; }
            set { _CalcT002 = value; }
        }
        public int CalcT003
        {
            get { return _CalcT003; }
            set { _CalcT003 = value; }
        }
        public int CalcT004
        {
            get { return _CalcT004; }
            set { _CalcT004 = value; }
        }
        public int CalcT005
        {
            get { return _CalcT005; }
            set { _CalcT005 = value; }
        }
        public int CalcT006
        {
            get { return _CalcT006; }
            set { _CalcT006 = value; }
        }
        public int CalcT007
        {
            get { return _CalcT007; }
            set { _CalcT007 = value; }
        }
        public int CalcT008
        {
            get { return _CalcT008; }
            set { _CalcT008 = value; }
        }
        public int CalcT009
        {
            get { return _CalcT009; }
            set { _CalcT009 = value; }
        }
        public int CalcT010
        {
            get { return _CalcT010; }
            set { _CalcT010 = value; }
        }
        public int CalcT011
        {
            get { return _CalcT011; }
            set { _CalcT011 = value; }
        }
        public int CalcT012
        {
            get { return _CalcT012; }
            set { _CalcT012 = value; }
        }
        public int CalcT013
        {
            get { return _CalcT013; }
            set { _CalcT013 = value; }
        }
        public int CalcT014
        {
            get { return _CalcT014; }
            set { _CalcT014 = value; }
        }
        public int CalcT015
        {
            get { return _CalcT015; }
            set { _CalcT015 = value; }
        }
        public int CalcT016
        {
            get { return _CalcT016; }
            set { _CalcT016 = value; }
        }
        public int CalcT017
        {
            get { return _CalcT017; }
            set { _CalcT017 = value; }
        }
        public int CalcT018
        {
            get { return _CalcT018; }
            set { _CalcT018 = value; }
        }
        public int CalcT019
        {
            get { return _CalcT019; }
            set { _CalcT019 = value; }
        }
        public int CalcT020
        {
            get { return _CalcT020; }
            set { _CalcT020 = value; }
        }
        public int CalcT021
        {
            get { return _CalcT021; }
            set { _CalcT021 = value; }
        }
        public int CalcT022
        {
            get { return _CalcT022; }
            set { _CalcT022 = value; }
        }
        public int CalcT023
        {
            get { return _CalcT023; }
            set { _CalcT023 = value; }
        }
        public int CalcT024
        {
            get { return _CalcT024; }
            set { _CalcT024 = value; }
        }
        public int CalcT025
        {
            get { return _CalcT025; }
            set { _CalcT025 = value; }
        }
        public int CalcT026
        {
            get { return _CalcT026; }
            set { _CalcT026 = value; }
        }
        public int CalcT027
        {
            get { return _CalcT027; }
            set { _CalcT027 = value; }
        }
        public int CalcT028
        {
            get { return _CalcT028; }
            set { _CalcT028 = value; }
        }
        public int CalcT029
        {
            get { return _CalcT029; }
            set { _CalcT029 = value; }
        }
        public int CalcT030
        {
            get { return _CalcT030; }
            set { _CalcT030 = value; }
        }
        public int CalcT031
        {
            get { return _CalcT031; }
            set { _CalcT031 = value; }
        }
        public int CalcT032
        {
            get { return _CalcT032; }
            set { _CalcT032 = value; }
        }
        public int CalcT033
        {
            get { return _CalcT033; }
            set { _CalcT033 = value; }
        }
        public int CalcT034
        {
            get { return _CalcT034; }
            set { _CalcT034 = value; }
        }
        public int CalcT035
        {
            get { return _CalcT035; }
            set { _CalcT035 = value; }
        }
        public int CalcT036
        {
            get { return _CalcT036; }
            set { _CalcT036 = value; }
        }
        public int CalcT037
        {
            get { return _CalcT037; }
            set { _CalcT037 = value; }
        }
        public int CalcT038
        {
            get { return _CalcT038; }
            set { _CalcT038 = value; }
        }
        public int CalcT039
        {
            get { return _CalcT039; }
            set { _CalcT039 = value; }
        }
        public int CalcT040
        {
            get { return _CalcT040; }
            set { _CalcT040 = value; }
        }
        public int CalcT041
        {
            get { return _CalcT041; }
            set { _CalcT041 = value; }
        }
        public int CalcT042
        {
            get { return _CalcT042; }
            set { _CalcT042 = value; }
        }
        public int CalcT043
        {
            get { return _CalcT043; }
            set { _CalcT043 = value; }
        }
        public int CalcT044
        {
            get { return _CalcT044; }
            set { _CalcT044 = value; }
        }
        public int CalcT045
        {
            get { return _CalcT045; }
            set { _CalcT045 = value; }
        }
        public int CalcT046
        {
            get { return _CalcT046; }
            set { _CalcT046 = value; }
        }
        public int CalcT047
        {
            get { return _CalcT047; }
            set { _CalcT047 = value; }
        }
        public int CalcT048
        {
            get { return _CalcT048; }
            set { _CalcT048 = value; }
        }
        public int CalcT049
        {
            get { return _CalcT049; }
            set { _CalcT049 = value; }
        }
        public int CalcT050
        {
            get { return _CalcT050; }
            set { _CalcT050 = value; }
        }
        public int CalcT051
        {
            get { return _CalcT051; }
            set { _CalcT051 = value; }
        }
        public int CalcT052
        {
            get { return _CalcT052; }
            set { _CalcT052 = value; }
        }
        public int CalcT053
        {
            get { return _CalcT053; }
            set { _CalcT053 = value; }
        }
        public int CalcT054
        {
            get { return _CalcT054; }
            set { _CalcT054 = value; }
        }
        public int CalcT055
        {
            get { return _CalcT055; }
            set { _CalcT055 = value; }
        }
        public int CalcT056
        {
            get { return _CalcT056; }
            set { _CalcT056 = value; }
        }
        public int CalcT057
        {
            get { return _CalcT057; }
            set { _CalcT057 = value; }
        }
        public int CalcT058
        {
            get { return _CalcT058; }
            set { _CalcT058 = value; }
        }
        public int CalcT059
        {
            get { return _CalcT059; }
            set { _CalcT059 = value; }
        }
        /// <summary>
        /// gameDataの参照ショートカット
        /// </summary>
        public GameData gamedata { get { return GameDatas.Instance.userData.gameData; } }

        /******************************************
         * function定義
         ******************************************/

        /// <summary>
        /// クローン生成
        /// </summary>
        public Object Clone()
        {
            // The new instance runs Init in its constructor, so apart from the two values copied
            // below it comes out in its just-constructed state rather than copying this instance.
            // Stats, HP, counters and Calc* values all start fresh.
            UnitDataBattle ret = new UnitDataBattle();
            // Replaces the SkillsControl that Init created with a clone of this instance's. If
            // SkillsControl.Clone returns something other than a SkillsControl, the cast throws
            // InvalidCastException.
            ret.roundSkills = (SkillConfig.SkillsControl)this.roundSkills.Clone();
            // Copies the ailment entries into a new list, so later changes to either instance's
            // list do not affect the other. If this instance's ailment was set to null, the List
            // constructor throws ArgumentNullException.
            ret.ailment = new List<int>(this.ailment);

			// The declared return type is System.Object through using System, so callers cast the
			// result back to UnitDataBattle.
			return ret;
        }

        /******************************************
         * function定義(内部)
         ******************************************/

		/// <summary>
		/// 補正能力を0にリセット
		/// </summary>
		public void WkStatusClear()
		{
			// i is 0 at every store, so wis, spd, def and pow each get 0 through their setters.
			// Their getters then return 0 clamped into MINCORRECTPOW..MAXCORRECTPOW.
			int i = 0;
                i=0; wis = i;
                i = 0; spd = i;
                i = 0; def = i;
                i = 0; pow = i;
			// A factor of 1.0f leaves any product it is used in unchanged.
			this.encMag = 1.0f;
		}
        public void ClearH()
        {
            // Sets CalcH003–H013 and CalcH015 to 0 and skips H014 and H016, which Init zeroes
            // itself before calling this method. 0 lies inside H003's 0..50 clamp, so it reads
            // back as 0.
            int i = 0;
            i=0; CalcH009 = i;
            i = 0; CalcH008 = i;
            i = 0; CalcH007 = i;
            i = 0; CalcH006 = i;
            i = 0; CalcH005 = i;
            i = 0; CalcH004 = i;
            CalcH003 = i;
            i = 0; CalcH015 = i;
            i = 0; CalcH013 = i;
            i = 0; CalcH012 = i;
            i = 0; CalcH011 = i;
            CalcH010 = i;
        }
        public void ClearH2()
        {
            // Zeroes CalcH103 and H105–H112 and leaves H104 to ClearH104, so the two resets can
            // happen at different points. Init calls neither.
            int i = 0;
            i=0; CalcH108 = i;
            i = 0; CalcH107 = i;
            i = 0; CalcH106 = i;
            i = 0; CalcH105 = i;
            CalcH103 = i;
            i = 0; CalcH112 = i;
            i = 0; CalcH111 = i;
            i = 0; CalcH110 = i;
            CalcH109 = i;
        }
        public void ClearH104()
        {
            // Resets only CalcH104, which ClearH2 leaves untouched.
            CalcH104 = 0;
        }
        public void ClearJ()
        {
            int i = 0;
            i=0; CalcJ026 = i;
            i = 0; CalcJ025 = i;
            i = 0; CalcJ024 = i;
            i = 0; CalcJ023 = i;
            i = 0; CalcJ022 = i;
            i = 0; CalcJ021 = i;
            i = 0; CalcJ018 = i;
            i = 0; CalcJ017 = i;
            i = 0; CalcJ016 = i;
            i = 0; CalcJ015 = i;
            i = 0; CalcJ014 = i;
            i = 0; CalcJ011 = i;
            i = 0; CalcJ010 = i;
            i = 0; CalcJ008 = i;
            CalcJ009 = i;
            // Chained assignment: CalcJ024_2 is set to 0 and that result is assigned to
            // CalcJ023_2. Clearing J023_2 also makes the next CalcJ023024 read return 0 clamped
            // into its range.
            CalcJ023_2 = CalcJ024_2 = 0;
            i = 0; CalcI013 = i;
            i = 0; CalcI011 = i;
            i = 0; CalcI010 = i;
            i = 0; CalcI009 = i;
            CalcI008 = i;
            CalcP010 = 0;
        }
        public void ClearO()
        {
            // Zeroes CalcO001–O004. The clamped O001 and O002 read back as 0 clamped into
            // MINO001002..MAXO001002, and CalcO003_2 and CalcO004_2 are left unchanged.
            int i = 0;
            i=0; CalcO004 = i;
            i = 0; CalcO003 = i;
            i = 0; CalcO002 = i;
            CalcO001 = i;
        }
        public void BattleDamagesInit()
        {
            // Zeroes the four battle totals. Init does not call it, so a caller that wants fresh
            // totals must call it separately.
            int i = 0;
            i=0; Resuscitation = i;
            i = 0; Recoverys = i;
            i = 0; DamageCount = i;
            BattleDamages = i;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
		{
            // The stat corrections and encMag are reset first, through WkStatusClear.
            WkStatusClear();
            // A new SkillsControl replaces any existing one rather than clearing it, so references
            // to the old object held elsewhere keep their contents.
            roundSkills = new SkillConfig.SkillsControl();
            criticalExpect = HDDataSetDef.INITSTARTCOEFF;
            // Chained assignment: defDEF is set to 0 first, then attDEF receives the same 0.
            attDEF = defDEF = 0;
            // CheckAttackSkill is rebuilt through SetInitialize using STRCHECKATTACKSKILL.Count
            // and false, so its length follows that definition's count each time Init runs.
            CheckAttackSkill = HDDataSetDef.SetInitialize(HDDataSetDef.STRCHECKATTACKSKILL.Count, false);
            CheckAttackPatternMode = -1;
            int i = 0;
            // CalcC001 and its double are zeroed; the getters clamp 0 into MINE001..MAXE001 on
            // read.
            CalcC001 = 0;
            CalcC001_2 = 0.0;
            i = 0;
            // Only E001–E004 and their doubles are zeroed below; E005, E006 and their doubles keep
            // their values.
            i=0; CalcE004 = i;
            i = 0; CalcE003 = i;
            i = 0; CalcE002 = i;
            CalcE001 = i;
            double d = 0.0;
            i=0; CalcE004_2 = d;
            i = 0; CalcE003_2 = d;
            i = 0; CalcE002_2 = d;
            CalcE001_2 = d;
            // CalcF004 is absent from this list, so it keeps its value across Init.
            i = 0; CalcF007 = i;
            i = 0; CalcF006 = i;
            i = 0; CalcF005 = i;
            i = 0; CalcF003 = i;
            i = 0; CalcF002 = i;
            CalcF001 = i;
            CalcG006 = 0;
            // H014 and H016 are zeroed here because ClearH skips them.
            i = 0; CalcH016 = i;
            CalcH014 = i;
            i = 0; CalcI018 = i;
            i = 0; CalcI017 = i;
            i = 0; CalcI016 = i;
            i = 0; CalcI015 = i;
            i = 0; CalcI014 = i;
            i = 0; CalcI012 = i;
            CalcI005 = i;
            // The three group resets run after the direct assignments. ClearH2, ClearH104 and
            // BattleDamagesInit are not called, so their values persist.
            ClearH();
            ClearJ();
            ClearO();
            // CalcQ001 is set through its setter, which stores 0 without consulting gamedata; a
            // later read still adds 9 at night.
            i = 0; CalcQ002 = i;
            CalcQ001 = i;
            // The public ailment list is replaced by a new list built with a count of 11 and fill
            // 0, which Clone later copies.
            ailment = HDDataSetDef.SetInitialize(11, 0);
            // Right-to-left chained assignment: i, damageAtt and damageDef all end up 0.
            this.damageDef = this.damageAtt = i = 0;
            // The panels are re-created last, after all numeric state.
            InitPanel();
        }
		public void InitPanel()
		{
			// New lists are allocated instead of clearing the old ones, so any list reference
			// taken before InitPanel keeps its previous strings.
			panelAtt = new List<string>();
			panelDef = new List<string>();
			panelEnv = new List<string>();
		}
    }
}
