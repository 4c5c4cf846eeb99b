/*
 * Holds one division's per-battle working state: target choices, tactics status lists, trick data
 * and a large set of integer counters. Several counters are paired with a list that records which
 * index contributed each counted point. The constructor runs Init, which zeroes the D, G, J, O, Q,
 * R003 and R004 values and creates new trick objects. The T counters, tactics lists, CalcK, cure,
 * tacticsForce and the tactics strings each have their own reset method, which callers must invoke
 * separately. SetG001005 and SetJ001007 fill the counts and lists that InitG001005 and InitJ001007
 * create, and the CheckIndex methods search those lists.
 */
using System;
using System.Collections.Generic;
namespace DataSet
{
	[Serializable]
	public class DivisionDataBattle : ICloneable
	{
		[NonSerialized] private int _selectTarget;
		[NonSerialized] private int _targetBackUp;
		[NonSerialized] private int _changeTargetSkill;
		[NonSerialized] private bool _tacticsFlg;
		/// <summary>
		/// InitTrick replaces this list with an empty one, and Clone rebuilds it entry by entry
		/// with the AbilityTrick copy constructor.
		/// </summary>
		[NonSerialized] private List<AbilityTrick> _trickAbility;
		/// <summary>
		/// Created by InitTrick and copied through its own Clone method when this object is cloned.
		/// </summary>
		[NonSerialized] private TrickDivisionControl _trick;
		[NonSerialized] private List<int> _tacticsStatus;
		[NonSerialized] private List<int> _tacticsStatusPlus;
		[NonSerialized] private List<int> _tacticsStatusMinus;
		[NonSerialized] private string _tacticsBarrier;
		[NonSerialized] private string _tacticsWall;
		[NonSerialized] private int _cure;
		[NonSerialized] private int _tacticsForce;
		/// <summary>
		/// D001 to D004 are zeroed by Init together with O, Q and R003.
		/// </summary>
		[NonSerialized] private int _CalcD001;
		[NonSerialized] private int _CalcD002;
		[NonSerialized] private int _CalcD003;
		[NonSerialized] private int _CalcD004;
		/// <summary>
		/// No method here resets CalcE004, CalcP001, CalcP002, CalcP010 or CalcR005, so their
		/// values survive Init.
		/// </summary>
		[NonSerialized] private int _CalcE004;
		[NonSerialized] private int _CalcG001;
		/// <summary>
		/// Each G and J count has a Unit list that receives the index passed to the Set method once
		/// for every point added. While only the Init and Set methods touch a pair, the count
		/// equals the list's Count.
		/// </summary>
		[NonSerialized] private List<int> _CalcG001Unit;
		[NonSerialized] private int _CalcG002;
		[NonSerialized] private List<int> _CalcG002Unit;
		[NonSerialized] private int _CalcG003;
		[NonSerialized] private List<int> _CalcG003Unit;
		[NonSerialized] private int _CalcG004;
		[NonSerialized] private List<int> _CalcG004Unit;
		[NonSerialized] private int _CalcG005;
		[NonSerialized] private List<int> _CalcG005Unit;
		[NonSerialized] private int _CalcJ001;
		[NonSerialized] private List<int> _CalcJ001Unit;
		[NonSerialized] private int _CalcJ002;
		[NonSerialized] private List<int> _CalcJ002Unit;
		[NonSerialized] private int _CalcJ003;
		[NonSerialized] private List<int> _CalcJ003Unit;
		[NonSerialized] private int _CalcJ004;
		[NonSerialized] private List<int> _CalcJ004Unit;
		[NonSerialized] private int _CalcJ005;
		[NonSerialized] private List<int> _CalcJ005Unit;
		[NonSerialized] private int _CalcJ006;
		[NonSerialized] private List<int> _CalcJ006Unit;
		[NonSerialized] private int _CalcJ007;
		[NonSerialized] private List<int> _CalcJ007Unit;
		[NonSerialized] private int _CalcJ019;
		[NonSerialized] private List<int> _CalcJ019Unit;
		[NonSerialized] private int _CalcJ020;
		[NonSerialized] private List<int> _CalcJ020Unit;
		[NonSerialized] private List<int> _CalcK;
		[NonSerialized] private int _CalcO001;
		[NonSerialized] private int _CalcO002;
		[NonSerialized] private int _CalcP001;
		[NonSerialized] private int _CalcP002;
		[NonSerialized] private int _CalcP010;
		[NonSerialized] private int _CalcQ001;
		[NonSerialized] private int _CalcQ002;
		[NonSerialized] private int _CalcR003;
		[NonSerialized] private List<int> _CalcR004;
		[NonSerialized] private int _CalcR005;
		/// <summary>
		/// The T counters are reset only by InitT, not by Init.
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
		/// Init runs before any caller can use the object. Afterwards the G and J Unit lists exist,
		/// so SetG001005, SetJ001007 and the CheckIndex methods work at once, and CalcR004 has been
		/// created through its getter.
		/// </summary>
		public DivisionDataBattle() {
			Init();
		}

		public int selectTarget { get { return _selectTarget; } set { _selectTarget = value; } }
		public int targetBackUp { get { return _targetBackUp; } set { _targetBackUp = value; } }
		public int changeTargetSkill { get { return _changeTargetSkill; } set { _changeTargetSkill = value; } }
		public bool tacticsFlg { get { return _tacticsFlg; } set { _tacticsFlg = value; } }
		public List<AbilityTrick> trickAbility { get { return _trickAbility; } set { _trickAbility = value; } }
		public TrickDivisionControl trick { get { return _trick; } set { _trick = value; } }
		/// <summary>
		/// On first read the getter stores the default list from SetInitialize(4, 100) in the
		/// backing field. Later reads then return that same list object, so writes such as
		/// tacticsStatus[1] = 50 persist. If the setter stores null, the next read builds a new
		/// default list.
		/// </summary>
		public List<int> tacticsStatus { get { return _tacticsStatus = (_tacticsStatus == null) ? HDDataSetDef.SetInitialize(4, 100) : _tacticsStatus; } set { _tacticsStatus = value; } }
		/// <summary>
		/// Same lazy pattern with a default of 0; TacticsStatusCalc reads entries 0 to 3 of this
		/// list and the minus list.
		/// </summary>
		public List<int> tacticsStatusPlus { get { return _tacticsStatusPlus = (_tacticsStatusPlus == null) ? HDDataSetDef.SetInitialize(4, 0) : _tacticsStatusPlus; } set { _tacticsStatusPlus = value; } }
		public List<int> tacticsStatusMinus { get { return _tacticsStatusMinus = (_tacticsStatusMinus == null) ? HDDataSetDef.SetInitialize(4, 0) : _tacticsStatusMinus; } set { _tacticsStatusMinus = value; } }
		/// <summary>
		/// Neither the constructor nor Init sets these strings, so they stay null until
		/// InitTacticsField or a setter assigns them.
		/// </summary>
		public string tacticsBarrier { get; set; }
		public string tacticsWall { get; set; }

		public int cure { get { return _cure; } set { _cure = value; } }
		public int tacticsForce { get { return _tacticsForce; } set { _tacticsForce = value; } }

		public int CalcD001 { get { return _CalcD001; } set { _CalcD001 = value; } }
		public int CalcD002 { get { return _CalcD002; } set { _CalcD002 = value; } }
		public int CalcD003 { get { return _CalcD003; } set { _CalcD003 = value; } }
		public int CalcD004 { get { return _CalcD004; } set { _CalcD004 = value; } }
		public int CalcE004 { get { return _CalcE004; } set { _CalcE004 = value; } }
		public int CalcG001 { get { return _CalcG001; } set { _CalcG001 = value; } }
		public List<int> CalcG001Unit { get { return _CalcG001Unit; } set { _CalcG001Unit = value; } }
		public int CalcG002 { get { return _CalcG002; } set { _CalcG002 = value; } }
		public List<int> CalcG002Unit { get { return _CalcG002Unit; } set { _CalcG002Unit = value; } }
		public int CalcG003 { get { return _CalcG003; } set { _CalcG003 = value; } }
		public List<int> CalcG003Unit { get { return _CalcG003Unit; } set { _CalcG003Unit = value; } }
		public int CalcG004 { get { return _CalcG004; } set { _CalcG004 = value; } }
		public List<int> CalcG004Unit { get { return _CalcG004Unit; } set { _CalcG004Unit = value; } }
		public int CalcG005 { get { return _CalcG005; } set { _CalcG005 = value; } }
		public List<int> CalcG005Unit { get { return _CalcG005Unit; } set { _CalcG005Unit = value; } }
		public int CalcJ001 { get { return _CalcJ001; } set { _CalcJ001 = value; } }
		public List<int> CalcJ001Unit { get { return _CalcJ001Unit; } set { _CalcJ001Unit = value; } }
		public int CalcJ002 { get { return _CalcJ002; } set { _CalcJ002 = value; } }
		public List<int> CalcJ002Unit { get { return _CalcJ002Unit; } set { _CalcJ002Unit = value; } }
		public int CalcJ003 { get { return _CalcJ003; } set { _CalcJ003 = value; } }
		public List<int> CalcJ003Unit { get { return _CalcJ003Unit; } set { _CalcJ003Unit = value; } }
		public int CalcJ004 { get { return _CalcJ004; } set { _CalcJ004 = value; } }
		public List<int> CalcJ004Unit { get { return _CalcJ004Unit; } set { _CalcJ004Unit = value; } }
		public int CalcJ005 { get { return _CalcJ005; } set { _CalcJ005 = value; } }
		public List<int> CalcJ005Unit { get { return _CalcJ005Unit; } set { _CalcJ005Unit = value; } }
		public int CalcJ006 { get { return _CalcJ006; } set { _CalcJ006 = value; } }
		public List<int> CalcJ006Unit { get { return _CalcJ006Unit; } set { _CalcJ006Unit = value; } }
		public int CalcJ007 { get { return _CalcJ007; } set { _CalcJ007 = value; } }
		public List<int> CalcJ007Unit { get { return _CalcJ007Unit; } set { _CalcJ007Unit = value; } }
		public int CalcJ019 { get { return _CalcJ019; } set { _CalcJ019 = value; } }
		public List<int> CalcJ019Unit { get { return _CalcJ019Unit; } set { _CalcJ019Unit = value; } }
		public int CalcJ020 { get { return _CalcJ020; } set { _CalcJ020 = value; } }
		public List<int> CalcJ020Unit { get { return _CalcJ020Unit; } set { _CalcJ020Unit = value; } }
		/// <summary>
		/// The lazy default comes from SetInitialize(21, 0), but InitTacticsData replaces CalcK
		/// with SetInitialize(21, 100). The starting values therefore depend on whether
		/// InitTacticsData ran before the first read.
		/// </summary>
		public List<int> CalcK { get { return _CalcK = (_CalcK == null) ? HDDataSetDef.SetInitialize(21, 0) : _CalcK; } set { _CalcK = value; } }
		public int CalcO001 { get { return _CalcO001; } set { _CalcO001 = value; } }
		public int CalcO002 { get { return _CalcO002; } set { _CalcO002 = value; } }
		public int CalcP001 { get { return _CalcP001; } set { _CalcP001 = value; } }
		public int CalcP002 { get { return _CalcP002; } set { _CalcP002 = value; } }
		public int CalcP010 { get { return _CalcP010; } set { _CalcP010 = value; } }
		public int CalcQ001 { get { return _CalcQ001; } set { _CalcQ001 = value; } }
		public int CalcQ002 { get { return _CalcQ002; } set { _CalcQ002 = value; } }
		public int CalcR003 { get { return _CalcR003; } set { _CalcR003 = value; } }
		/// <summary>
		/// Created lazily from SetInitialize(14, 0). Init zeroes its entries in place instead of
		/// replacing the list, so a reference taken earlier sees the reset.
		/// </summary>
		public List<int> CalcR004 { get { return _CalcR004 = (_CalcR004 == null) ? HDDataSetDef.SetInitialize(14, 0) : _CalcR004; } set { _CalcR004 = value; } }
		/// <summary>
		/// The value is clamped only on read: the setter stores any value, and the getter forces it
		/// into the MINR005 to MAXR005 range and writes the clamped value back. A stored value
		/// below the minimum therefore reads, and is then kept, as the minimum.
		/// </summary>
		public int CalcR005 { get { return _CalcR005 = Math.Min(HDDataSetDef.MAXR005, Math.Max(HDDataSetDef.MINR005, _CalcR005)); } set { _CalcR005 = value; } }
		public int CalcT001 { get { return _CalcT001; } set { _CalcT001 = value; } }
		public int CalcT002 { get { return _CalcT002; } set { _CalcT002 = value; } }
		public int CalcT003 { get { return _CalcT003; } set { _CalcT003 = value; } }
		public int CalcT004 { get { return _CalcT004; } set { _CalcT004 = value; } }
		public int CalcT005 { get { return _CalcT005; } set { _CalcT005 = value; } }
		public int CalcT006 { get { return _CalcT006; } set { _CalcT006 = value; } }
		public int CalcT007 { get { return _CalcT007; } set { _CalcT007 = value; } }
		public int CalcT008 { get { return _CalcT008; } set { _CalcT008 = value; } }
		public int CalcT009 { get { return _CalcT009; } set { _CalcT009 = value; } }
		public int CalcT010 { get { return _CalcT010; } set { _CalcT010 = value; } }
		public int CalcT011 { get { return _CalcT011; } set { _CalcT011 = value; } }
		public int CalcT012 { get { return _CalcT012; } set { _CalcT012 = value; } }
		public int CalcT013 { get { return _CalcT013; } set { _CalcT013 = value; } }
		public int CalcT014 { get { return _CalcT014; } set { _CalcT014 = value; } }
		public int CalcT015 { get { return _CalcT015; } set { _CalcT015 = value; } }
		public int CalcT016 { get { return _CalcT016; } set { _CalcT016 = value; } }
		public int CalcT017 { get { return _CalcT017; } set { _CalcT017 = value; } }
		public int CalcT018 { get { return _CalcT018; } set { _CalcT018 = value; } }
		public int CalcT019 { get { return _CalcT019; } set { _CalcT019 = value; } }
		public int CalcT020 { get { return _CalcT020; } set { _CalcT020 = value; } }
		public int CalcT021 { get { return _CalcT021; } set { _CalcT021 = value; } }
		public int CalcT022 { get { return _CalcT022; } set { _CalcT022 = value; } }
		public int CalcT023 { get { return _CalcT023; } set { _CalcT023 = value; } }
		public int CalcT024 { get { return _CalcT024; } set { _CalcT024 = value; } }
		public int CalcT025 { get { return _CalcT025; } set { _CalcT025 = value; } }
		public int CalcT026 { get { return _CalcT026; } set { _CalcT026 = value; } }
		public int CalcT027 { get { return _CalcT027; } set { _CalcT027 = value; } }
		public int CalcT028 { get { return _CalcT028; } set { _CalcT028 = value; } }
		public int CalcT029 { get { return _CalcT029; } set { _CalcT029 = value; } }
		public int CalcT030 { get { return _CalcT030; } set { _CalcT030 = value; } }
		public int CalcT031 { get { return _CalcT031; } set { _CalcT031 = value; } }
		public int CalcT032 { get { return _CalcT032; } set { _CalcT032 = value; } }
		public int CalcT033 { get { return _CalcT033; } set { _CalcT033 = value; } }
		public int CalcT034 { get { return _CalcT034; } set { _CalcT034 = value; } }
		public int CalcT035 { get { return _CalcT035; } set { _CalcT035 = value; } }
		public int CalcT036 { get { return _CalcT036; } set { _CalcT036 = value; } }
		public int CalcT037 { get { return _CalcT037; } set { _CalcT037 = value; } }
		public int CalcT038 { get { return _CalcT038; } set { _CalcT038 = value; } }
		public int CalcT039 { get { return _CalcT039; } set { _CalcT039 = value; } }
		public int CalcT040 { get { return _CalcT040; } set { _CalcT040 = value; } }
		public int CalcT041 { get { return _CalcT041; } set { _CalcT041 = value; } }
		public int CalcT042 { get { return _CalcT042; } set { _CalcT042 = value; } }
		public int CalcT043 { get { return _CalcT043; } set { _CalcT043 = value; } }
		public int CalcT044 { get { return _CalcT044; } set { _CalcT044 = value; } }
		public int CalcT045 { get { return _CalcT045; } set { _CalcT045 = value; } }
		public int CalcT046 { get { return _CalcT046; } set { _CalcT046 = value; } }
		public int CalcT047 { get { return _CalcT047; } set { _CalcT047 = value; } }
		public int CalcT048 { get { return _CalcT048; } set { _CalcT048 = value; } }
		public int CalcT049 { get { return _CalcT049; } set { _CalcT049 = value; } }
		public int CalcT050 { get { return _CalcT050; } set { _CalcT050 = value; } }
		public int CalcT051 { get { return _CalcT051; } set { _CalcT051 = value; } }
		public int CalcT052 { get { return _CalcT052; } set { _CalcT052 = value; } }
		public int CalcT053 { get { return _CalcT053; } set { _CalcT053 = value; } }
		public int CalcT054 { get { return _CalcT054; } set { _CalcT054 = value; } }
		public int CalcT055 { get { return _CalcT055; } set { _CalcT055 = value; } }
		public int CalcT056 { get { return _CalcT056; } set { _CalcT056 = value; } }
		public int CalcT057 { get { return _CalcT057; } set { _CalcT057 = value; } }
		public int CalcT058 { get { return _CalcT058; } set { _CalcT058 = value; } }
		public int CalcT059 { get { return _CalcT059; } set { _CalcT059 = value; } }

		/// <summary>
		/// The chained assignment runs right to left through the setters, so every counter from
		/// CalcT001 to CalcT059 ends at tmp, which is 0.
		/// </summary>
		public void InitT() {
			int tmp = 0;
			CalcT059 = CalcT058 = CalcT057 = CalcT056 =
			CalcT056 = CalcT055 = CalcT054 = CalcT053 =
			CalcT052 = CalcT051 = CalcT050 = CalcT049 =
			CalcT048 = CalcT047 = CalcT046 = CalcT045 =
			CalcT044 = CalcT043 = CalcT042 = CalcT041 =
			CalcT040 = CalcT039 = CalcT038 = CalcT037 =
			CalcT036 = CalcT035 = CalcT034 = CalcT033 =
			CalcT032 = CalcT031 = CalcT030 = CalcT029 =
			CalcT028 = CalcT027 = CalcT026 = CalcT025 =
			CalcT024 = CalcT023 = CalcT022 = CalcT021 =
			CalcT020 = CalcT019 = CalcT018 = CalcT017 =
			CalcT016 = CalcT015 = CalcT014 = CalcT013 =
			CalcT012 = CalcT011 = CalcT010 = CalcT009 =
			CalcT008 = CalcT007 = CalcT006 = CalcT005 =
			CalcT004 = CalcT003 = CalcT002 = CalcT001 = tmp;
		}

		/// <summary>
		/// New empty lists are assigned instead of clearing the old ones, so a list obtained
		/// earlier through a Unit getter keeps its old contents and is no longer linked to this
		/// object.
		/// </summary>
		public void InitG001005() {
			int tmp = 0;
			CalcG005 = CalcG004 = CalcG003 = CalcG002 = CalcG001 = tmp;
			CalcG001Unit = new List<int>();
			CalcG002Unit = new List<int>();
			CalcG003Unit = new List<int>();
			CalcG004Unit = new List<int>();
			CalcG005Unit = new List<int>();
		}
		/// <summary>
		/// dat must have at least five entries; entry n feeds counter G00(n+1). An entry of zero or
		/// below is skipped, so counts never go down here. Example: dat = {2, 0, 1, 0, 0} and index
		/// = 3 add 2 to CalcG001 and append 3, 3 to CalcG001Unit, then add 1 to CalcG003 and append
		/// 3 to CalcG003Unit. Repeated calls with the same index add duplicate entries.
		/// </summary>
		public void SetG001005(List<int> dat, int index) {
			if (dat[0] > 0) {
				CalcG001 += dat[0];
				for (int i = 0; i < dat[0]; i++) {
					CalcG001Unit.Add(index);
				}
			}
			if (dat[1] > 0) {
				CalcG002 += dat[1];
				for (int i = 0; i < dat[1]; i++) {
					CalcG002Unit.Add(index);
				}
			}
			if (dat[2] > 0) {
				CalcG003 += dat[2];
				for (int i = 0; i < dat[2]; i++) {
					CalcG003Unit.Add(index);
				}
			}
			if (dat[3] > 0) {
				CalcG004 += dat[3];
				for (int i = 0; i < dat[3]; i++) {
					CalcG004Unit.Add(index);
				}
			}
			if (dat[4] > 0) {
				CalcG005 += dat[4];
				for (int i = 0; i < dat[4]; i++) {
					CalcG005Unit.Add(index);
				}
			}
		}
		/// <summary>
		/// Returns true as soon as any value in indexList appears in any of the five Unit lists,
		/// which means it was passed as index to SetG001005 with a positive entry. An empty
		/// indexList returns false. The order of the checks only decides how early the loop stops,
		/// not the result.
		/// </summary>
		public bool CheckIndexG001005(List<int> indexList) {
			var ret = false;
			for (int i = 0; i < indexList.Count; i++) {
				if (CalcG001Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcG002Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcG003Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcG004Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcG005Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Resets J001 to J007 and also J019 and J020, each with a new empty Unit list. As with the
		/// G lists, any earlier references become detached.
		/// </summary>
		public void InitJ001007() {
			int tmp = 0;
			CalcJ007 = CalcJ006 = CalcJ005 = CalcJ004 = CalcJ003 = CalcJ002 = CalcJ001 = tmp;
			CalcJ001Unit = new List<int>();
			CalcJ002Unit = new List<int>();
			CalcJ003Unit = new List<int>();
			CalcJ004Unit = new List<int>();
			CalcJ005Unit = new List<int>();
			CalcJ006Unit = new List<int>();
			CalcJ007Unit = new List<int>();

			// J019 and J020 are reset here, but SetJ001007 never adds to them and
			// CheckIndexJ001007 does not search their lists.
			CalcJ020 = CalcJ019 = 0;

			CalcJ019Unit = new List<int>();
			CalcJ020Unit = new List<int>();
		}
		/// <summary>
		/// Same scheme as SetG001005, but dat needs at least seven entries, mapping entries 0 to 6
		/// onto J001 to J007. For example, dat[5] = 2 with index = 4 adds 2 to CalcJ006 and appends
		/// 4 twice to CalcJ006Unit.
		/// </summary>
		public void SetJ001007(List<int> dat, int index) {
			if (dat[0] > 0) {
				CalcJ001 += dat[0];
				for (int i = 0; i < dat[0]; i++) {
					CalcJ001Unit.Add(index);
				}
			}
			if (dat[1] > 0) {
				CalcJ002 += dat[1];
				for (int i = 0; i < dat[1]; i++) {
					CalcJ002Unit.Add(index);
				}
			}
			if (dat[2] > 0) {
				CalcJ003 += dat[2];
				for (int i = 0; i < dat[2]; i++) {
					CalcJ003Unit.Add(index);
				}
			}
			if (dat[3] > 0) {
				CalcJ004 += dat[3];
				for (int i = 0; i < dat[3]; i++) {
					CalcJ004Unit.Add(index);
				}
			}
			if (dat[4] > 0) {
				CalcJ005 += dat[4];
				for (int i = 0; i < dat[4]; i++) {
					CalcJ005Unit.Add(index);
				}
			}
			if (dat[5] > 0) {
				CalcJ006 += dat[5];
				for (int i = 0; i < dat[5]; i++) {
					CalcJ006Unit.Add(index);
				}
			}
			if (dat[6] > 0) {
				CalcJ007 += dat[6];
				for (int i = 0; i < dat[6]; i++) {
					CalcJ007Unit.Add(index);
				}
			}
		}
		/// <summary>
		/// Searches only the J001 to J007 Unit lists and returns true on the first indexList value
		/// found in any of them. An empty indexList returns false.
		/// </summary>
		public bool CheckIndexJ001007(List<int> indexList) {
			var ret = false;
			for (int i = 0; i < indexList.Count; i++) {
				if (CalcJ001Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ002Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ003Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ004Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ005Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ006Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
				if (CalcJ007Unit.FindIndex(a => a == indexList[i]) > -1) {
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Each of the four entries becomes plus minus minus, overwriting the default of 100. For
		/// example, plus 30 and minus 10 give 20, and a result can be zero or negative.
		/// </summary>
		public void TacticsStatusCalc() {
			for (int i = 0; i < 4; i++) {
				tacticsStatus[i] = tacticsStatusPlus[i] - tacticsStatusMinus[i];
			}
		}

		/// <summary>
		/// Turns any zero entry back into 100, leaving negative and other values alone. Run after
		/// TacticsStatusCalc, plus {0, 20, 0, 0} and minus {0, 5, 0, 0} give {0, 15, 0, 0}, and
		/// this method then makes it {100, 15, 100, 100}.
		/// </summary>
		public void TacticsStatusInit() {
			for (int i = 0; i < 4; i++) {
				if (tacticsStatus[i] == 0) {
					tacticsStatus[i] = 100;
				}
			}
		}
		public void ClearTacticsFlg() {
			tacticsFlg = false;
		}
		/// <summary>
		/// Replaces all four tactics lists with new ones, so earlier references are detached. CalcK
		/// gets 21 entries of 100 here rather than the zeros of its lazy default, and cure is set
		/// to 100.
		/// </summary>
		public void InitTacticsData() {
			CalcK			= HDDataSetDef.SetInitialize(21, 100);
			tacticsStatus	= HDDataSetDef.SetInitialize(4, 100);
			tacticsStatusPlus = HDDataSetDef.SetInitialize(4, 0);
			tacticsStatusMinus = HDDataSetDef.SetInitialize(4, 0);
			cure			= 100;
		}
		public void InitTacticsForce() {
			tacticsForce	= 0;
		}

		/// <summary>
		/// Performs the same G and J reset that Init does, without touching any other counter.
		/// </summary>
		public void InitGJ() {
			InitG001005();
			InitJ001007();
		}
		public void InitO() {
			CalcO001 = CalcO002 = 0;
		}
		/// <summary>
		/// Assigns new objects, so the old trick object and ability list are dropped rather than
		/// cleared.
		/// </summary>
		public void InitTrick() {
			trick			= new TrickDivisionControl();
			trickAbility	= new List<AbilityTrick>();
		}
		public void InitTacticsField() {
			tacticsBarrier	= string.Empty;
			tacticsWall		= string.Empty;
		}

		/// <summary>
		/// Resets only D, G, J, O, Q, R003, R004 and the trick objects. T counters, CalcK, the
		/// tactics lists, cure, tacticsForce, the tactics strings, the target fields, tacticsFlg,
		/// E004, P and R005 keep their values.
		/// </summary>
		public void Init() {
			CalcD004 = CalcD003 = CalcD002 = CalcD001 = 0;
			InitG001005();
			InitJ001007();
			InitO();
			CalcQ002 = CalcQ001 = 0;
			CalcR003 = 0;
			// Reading CalcR004 here creates the 14-entry list on the first call, so the loop
			// always has a list to walk.
			for (var i = 0; i < CalcR004.Count; i++) {
				CalcR004[i] = 0;
			}
			InitTrick();
		}

		/// <summary>
		/// Starts from a shallow copy, then gives the copy its own trick objects and lists. As a
		/// result, adding to a Unit list or changing a status entry in one object does not show in
		/// the other.
		/// </summary>
		public object Clone() {
			// The shallow copy carries over every int and bool field, _CalcR005 as stored and not
			// yet clamped, and the string references, which are left shared.
			var DivCopy = (DivisionDataBattle)MemberwiseClone();
			
			DivCopy._trickAbility = new List<AbilityTrick>();
			// Each AbilityTrick is rebuilt through its copy constructor, so the new list does not
			// hold the source's entry objects.
			foreach (var _at in _trickAbility) {
				DivCopy._trickAbility.Add(new AbilityTrick(_at));
			}
			// Reads the source through the trick property and converts the result of
			// TrickDivisionControl.Clone back to its type.
			DivCopy._trick = (TrickDivisionControl)trick.Clone();
			
			// These copies read the lazy getters, so a list the source never read is created with
			// its defaults first (its backing field is still null).
			DivCopy._tacticsStatus = new List<int>(tacticsStatus);
			DivCopy._tacticsStatusPlus = new List<int>(tacticsStatusPlus);
			DivCopy._tacticsStatusMinus = new List<int>(tacticsStatusMinus);

			// The Unit lists are copied from the backing fields without a null check, so they must
			// already exist, as Init and InitGJ ensure.
			DivCopy._CalcG001Unit = new List<int>(_CalcG001Unit);
			DivCopy._CalcG002Unit = new List<int>(_CalcG002Unit);
			DivCopy._CalcG003Unit = new List<int>(_CalcG003Unit);
			DivCopy._CalcG004Unit = new List<int>(_CalcG004Unit);
			DivCopy._CalcG005Unit = new List<int>(_CalcG005Unit);
			DivCopy._CalcJ001Unit = new List<int>(_CalcJ001Unit);
			DivCopy._CalcJ002Unit = new List<int>(_CalcJ002Unit);
			DivCopy._CalcJ003Unit = new List<int>(_CalcJ003Unit);
			DivCopy._CalcJ004Unit = new List<int>(_CalcJ004Unit);
			DivCopy._CalcJ005Unit = new List<int>(_CalcJ005Unit);
			DivCopy._CalcJ006Unit = new List<int>(_CalcJ006Unit);
			DivCopy._CalcJ007Unit = new List<int>(_CalcJ007Unit);
			DivCopy._CalcJ019Unit = new List<int>(_CalcJ019Unit);
			DivCopy._CalcJ020Unit = new List<int>(_CalcJ020Unit);

			// CalcK and CalcR004 are copied through their getters as well. The clone's lists
			// have the same length and values as the source's lists.
			DivCopy._CalcK = new List<int>(CalcK);
			// The getter call also stores a default list in the source if its field was still
			// null, so Clone can change the source's fields as well as the copy's.
			DivCopy._CalcR004 = new List<int>(CalcR004);

			return DivCopy;
		}
	}
}
