/*
 * Builds the unit list shown in one list panel. It filters the player's units by barracks flag and
 * the current SwitchDatas choices, then either sorts them or lays them out as a fixed division
 * grid. The result is kept in unitData for the list expander. OnSetFilters and SetSwitchDatas
 * change the choices and reset the scroll. OnCallUpdareDraw recomputes unitData and the row count,
 * and OnSetDrawData then fills each block by its position in unitData. Because of that,
 * OnCallUpdareDraw must run before blocks are drawn. Selecting a block stores its unit and index
 * for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;

public class UnitlistHandler : ComponentsBase, ICallUpdareDraw, ICoreListExpander
{
    [SerializeField] protected SwitchDatas _switchDatas = new SwitchDatas();
    [SerializeField, SetComponent("ListPanel")] protected coreListExpander _coreListExpander;
    [System.NonSerialized] public List<DataSet.DivisionData> data;
    public int selectIndex;
    public DataSet.UnitData selectUnit;
    [SerializeField, SetComponent("./InfoUnitPrefab")] protected GameObject _showInfo;
    [SerializeField] protected GameObject _DropTarget;
    [SerializeField] protected int _isBarracks;
    [SerializeField, SetComponent("uiWindow05/Top/Button{0}", 7)] protected SideSelectorButton[] _Button;
    [SerializeField, SetComponent("uiWindow05/Down/FindButton")] protected SideSelectorButton _FindButton;
    [SerializeField, SetComponent("uiWindow05/Down/InputField")] protected InputField _InputField;
    [SerializeField, SetComponent("Count")] protected valueControl _Count;
    [SerializeField] protected bool _RevCount;
    [SerializeField] protected coreButtonEvent _OnClick;
    [SerializeField] protected coreButtonEvent _OnSubmit;
    [SerializeField] protected bool _LockButton;
    public coreButtonEvent OnUnitSet;
    protected List<DataSet.UnitData> unitData;
    [SerializeField] protected AudioClip _soundSetCheck;

    // Use this for initialization
    void Start()
    {
        // Passes this handler, as its ICoreListExpander, to the list expander before the selectors
        // are set up.
        _coreListExpander.SetInit(this);
        List<string> str = new List<string>();
        // Option 0 is an added "all" entry, so every STRTYPE name sits one place later. FindType
        // subtracts 1 to undo this: option 3 compares against STRTYPE[2].
        str.Add("全種別");
        str.AddRange(HDDataSetDef.STRTYPE);
        _Button[4].SetTextSelect(str.ToArray());
        str.Clear();
        // The job selector gets the same leading "all" entry; FindJob likewise compares job with
        // isJobs - 1.
        str.Add("全職業");
        str.AddRange(HDDataSetDef.STRJOBNAME);
        _Button[2].SetTextSelect(str.ToArray());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSwitchDatas(SwitchDatas s)
    {
        if (s != null)
        {
            // The instance is stored by reference, so later OnSetFilters changes also show up in
            // the caller's SwitchDatas. A null argument keeps the current choices but still resets
            // the scroll and resyncs the selectors.
            _switchDatas = s;
        }
        _coreListExpander.ResetListPosition();
        _Button[0].SetSelect(_switchDatas.isDivs);
        _Button[2].SetSelect(_switchDatas.isJobs);
        _Button[3].SetSelect(_switchDatas.isSorts);
        _Button[4].SetSelect(_switchDatas.isTypes);
        _Button[5].SetSelect(_switchDatas.isDivines);
        _Button[6].SetSelect(_switchDatas.isSortTypes);
        _FindButton.SetSelect(_switchDatas.findType);
    }

    public void OnSetFilters(string s, float f)
    {
        // The selector's object name picks the field, and f is truncated to an int. An unknown
        // name changes nothing but still plays the sound and redraws.
        switch (s)
        {
            case "Button0": _switchDatas.isDivs = (int)f; break;
            case "Button1": _switchDatas.isCates = (int)f; break;
            case "Button2": _switchDatas.isJobs = (int)f; break;
            case "Button3": _switchDatas.isSorts = (int)f; break;
            case "Button4": _switchDatas.isTypes = (int)f; break;
            case "Button5": _switchDatas.isDivines = (int)f; break;
            case "Button6": _switchDatas.isSortTypes = (int)f; break;
            case "FindButton": _switchDatas.findType = (int)f; break;
        }
        SoundManager5.Instance.PlaySystem(_soundSetCheck);
        _coreListExpander.ResetListPosition();
        OnCallUpdareDraw();
    }

    protected bool FindDivision(DataSet.UnitData u)
    {
        // 0 or any unknown value keeps every unit; 1 keeps only units with division -1; 2 keeps
        // only those with another division.
        switch (_switchDatas.isDivs)
        {
            default:
            case 0:
                return true;
            case 1:
                return u.division == -1;
            case 2:
                return u.division != -1;
        }
    }

    protected bool FindCategory(DataSet.UnitData u)
    {
        // Unlike the other switches, the default 0 still filters here: it keeps units with a
        // nonzero category, and 1 keeps only category 0.
        switch (_switchDatas.isCates)
        {
            default:
            case 0:
                return u.category != 0;
            case 1:
                return u.category == 0;
        }
    }

    protected bool FindType(DataSet.UnitData u)
    {
        if (_switchDatas.isTypes == 0)
        {
            return true;
        }
        // isTypes must be at most STRTYPE's length, or the lookup indexes past the array.
        return u.type == HDDataSetDef.STRTYPE[_switchDatas.isTypes - 1];
    }

    protected bool FindJob(DataSet.UnitData u)
    {
        if (_switchDatas.isJobs == 0)
        {
            return true;
        }
        // Example: option 1 keeps only units with job 0.
        return u.job == _switchDatas.isJobs - 1;
    }

    protected bool Finded(DataSet.UnitData u)
    {
        string s = _InputField.text;
        // Empty search text matches every unit. Otherwise findType picks what is searched as a
        // substring: 0 unique, 1 any skill, 2 equipment, 3 tribe. Any other value matches nothing.
        if (string.IsNullOrEmpty(s))
        {
            return true;
        }
        switch (_switchDatas.findType)
        {
            default:
                return false;
            case 0:
                return u.unique.IndexOf(_InputField.text) != -1;
            case 1:
                List<string> skills = u.GetSkillAll();
                // List.Find returns null when no skill contains the text, and IsNullOrEmpty turns
                // that into false.
                return !string.IsNullOrEmpty(skills.Find((a) =>
                {
                    return a.IndexOf(_InputField.text) != -1;
                }));
            case 2:
                var e = u.equip;
                bool b = false;
                // Equipment first matches by type: eix is the first equipment type name containing
                // the text, or -1 if none. It is compared with each item's equipID. Failing that,
                // item names are searched for the text.
                var eix = HDDataSetDef.STREQUIPTYPENAME.FindIndex((a) => a.IndexOf(_InputField.text) != -1);
                b = e.Find((a) => a.equipID == eix) != null;
                if (!b)
                {
                    b = e.Find((a) => a.name.IndexOf(_InputField.text) != -1) != null;
                }
                return b;
            case 3:
                return u.tribe.IndexOf(_InputField.text) != -1;
        }
    }

    protected bool FindDivine(DataSet.UnitData u)
    {
        if (_switchDatas.isDivines == 0)
        {
            return true;
        }
        // A unit passes when any of its divine values equals the selected option minus 1.
        foreach (var d in u.divine)
        {
            if (d == _switchDatas.isDivines - 1)
            {
                return true;
            }
        }
        return false;
    }

    protected List<DataSet.UnitData> GetDrawUnitData()
    {
        var at = GameDatas.Instance.userData.UnitData.player;
        // FindAll returns a new list, so the user's player list is neither filtered nor reordered
        // in place. barrack must equal _isBarracks exactly.
        at = at.FindAll((a) =>
        {
            return a.barrack == _isBarracks &&
                FindDivision(a) &&
                FindType(a) &&
                FindJob(a) &&
                FindDivine(a) &&
                Finded(a);
        });
        // With only assigned units shown, the result is a fixed grid rather than a sorted list. It
        // holds 10 divisions of 6 locations, each followed by a null separator, 70 entries in all.
        // Empty slots are null. isSorts 0 walks divisions 0 to 9, and any other value walks 9 down
        // to 0. isSortTypes is ignored here. Units outside divisions 0–9 or locations 0–5 do not
        // appear. If two units share a slot, the later one in the list wins.
        if (_switchDatas.isDivs == 2)
        {
            var v = new List<DataSet.UnitData>();
            if (_switchDatas.isSorts == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        DataSet.UnitData dat = null;
                        foreach (var d in at)
                        {
                            if (d.division == i)
                            {
                                if (d.location == j)
                                {
                                    dat = d;
                                }
                            }
                        }
                        v.Add(dat);
                    }
                    v.Add(null);
                }
            }
            else
            {
                for (int i = 9; i >= 0; i--)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        DataSet.UnitData dat = null;
                        foreach (var d in at)
                        {
                            if (d.division == i)
                            {
                                if (d.location == j)
                                {
                                    dat = d;
                                }
                            }
                        }
                        v.Add(dat);
                    }
                    v.Add(null);
                }
            }
            return v;
        }
        // Without the grid, units are ordered by the chosen key and direction.
        return GetSortsItems(at, _switchDatas.isSorts, _switchDatas.isSortTypes);
    }

    public List<DataSet.UnitData> GetSortsItems(List<DataSet.UnitData> hs, int b, int n)
    {
        // b 0 sorts ascending and any other value descending. n picks the key, and an unknown n
        // falls back to index. OrderBy is stable, so units with equal keys keep their list order.
        switch (n)
        {
            default:
            case 0:
                return b == 0 ?
                    hs.OrderBy((a) => a.index).ToList() :
                    hs.OrderByDescending((a) => a.index).ToList();
            case 1:
                return b == 0 ?
                    hs.OrderBy((a) => a.unique).ToList() :
                    hs.OrderByDescending((a) => a.unique).ToList();
            case 2:
                return b == 0 ?
                    hs.OrderBy((a) => a.rank).ToList() :
                    hs.OrderByDescending((a) => a.rank).ToList();
            case 3:
                return b == 0 ?
                    hs.OrderBy((a) => a.level).ToList() :
                    hs.OrderByDescending((a) => a.level).ToList();
            case 4:
                return b == 0 ?
                    hs.OrderBy((a) => a.status.pow).ToList() :
                    hs.OrderByDescending((a) => a.status.pow).ToList();
            case 5:
                return b == 0 ?
                    hs.OrderBy((a) => a.status.def).ToList() :
                    hs.OrderByDescending((a) => a.status.def).ToList();
            case 6:
                return b == 0 ?
                    hs.OrderBy((a) => a.status.spd).ToList() :
                    hs.OrderByDescending((a) => a.status.spd).ToList();
            case 7:
                return b == 0 ?
                    hs.OrderBy((a) => a.status.wis).ToList() :
                    hs.OrderByDescending((a) => a.status.wis).ToList();
            case 8:
                return b == 0 ?
                    hs.OrderBy((a) => a.cost).ToList() :
                    hs.OrderByDescending((a) => a.cost).ToList();
            case 9:
                return b == 0 ?
                    hs.OrderBy((a) => a.Payment(0)).ToList() :
                    hs.OrderByDescending((a) => a.Payment(0)).ToList();
            case 10:
                return b == 0 ?
                    hs.OrderBy((a) => a.valor).ToList() :
                    hs.OrderByDescending((a) => a.valor).ToList();
        }
    }

    public virtual void OnSetDrawData(GameObject g, int n, bool b)
    {
        // n is a position in unitData. A -1 or a null grid gap leaves the object active but hides
        // its content.
        g.SetActive(true);
        SingleUnitBlockHandler singleUnitBlock = g.GetComponent<SingleUnitBlockHandler>();
        if (n == -1)
        {
            singleUnitBlock.SetVisible(false);
            return;
        }
        if (unitData[n] == null)
        {
            singleUnitBlock.SetVisible(false);
            return;
        }
        singleUnitBlock.Set(unitData[n], b);
        singleUnitBlock._showInfo = _showInfo;
        // A unit with standby 0 has its block and drag locked. Its button is locked too, except
        // that _LockButton locks buttons for every unit regardless of standby.
        singleUnitBlock.SetBlockLock(unitData[n].standby == 0);
        singleUnitBlock.SetDivisionLock(unitData[n].division);
        singleUnitBlock.SetTypeLock(unitData[n].job);
        if (_LockButton)
        {
            singleUnitBlock.SetButtonLock(true);
        }
        else
        {
            singleUnitBlock.SetButtonLock(unitData[n].standby == 0);
        }
        singleUnitBlock.SetDrugLock(unitData[n].standby == 0);
        var c = g.GetComponent<coreButtonExpander>();
        // The block's button index is its unitData position, which OnSelect later reads back as
        // selectIndex.
        c.buttonIndex = n;
        // Click and submit events are attached only when the inspector wired persistent listeners
        // onto them.
        if (_OnClick.GetPersistentEventCount() > 0)
        {
            c.SetClick(_OnClick);
        }
        if (_OnSubmit.GetPersistentEventCount() > 0)
        {
            c.SetOnSubmit(_OnSubmit);
        }
        // Blocks without a coreDrugExpander are simply not given a drop target.
        var d = g.GetComponent<coreDrugExpander>();
        if (d != null)
        {
            d.SetDropTarget(_DropTarget);
        }
        singleUnitBlock.SetVisible(true);
    }

    public virtual void OnSetNavigation(GameObject[] g)
    {
        // Navigation is linked among the blocks and then to the expander's side navigation.
        var s = NavigationSetters.ConvertArray(g);
        NavigationSetters.SetterSelectable(s, 7);
        NavigationSetters.SideSetterSelectable(s, _coreListExpander.navigation);
        // The first block is selected only when nothing is selected yet, which requires g to be
        // non-empty. Otherwise the current selection is reapplied.
        if (_coreListExpander.SelectSelectable == null)
        {
            _coreListExpander.SetSelect(s[0]);
        }
        else
        {
            _coreListExpander.SetSelect();
        }
    }

    public void OnCallUpdareDraw()
    {
        unitData = GetDrawUnitData();
        // The counter text below is computed from the whole player list, so filters never change
        // it. _RevCount shows how many units have barrack 1. Otherwise it splits barrack 0 units
        // by whether division is -1.
        _coreListExpander.SetDataCount(unitData.Count);
        if (_RevCount)
        {
            _Count.text = string.Format("兵舎:{0}", _userData.UnitData.player.Where(((a) => a.barrack == 1)).Count());
        }
        else
        {
            _Count.text = string.Format(
             "編成済:{0} 未編成:{1}", _userData.UnitData.player.Where(((a) =>
             a.barrack == 0 && a.division != -1)).Count(), _userData.UnitData.player.Where(((a) =>
             a.barrack == 0 && a.division == -1)).Count());
        }
    }

    public void OnSelect(coreButtonEventData ev)
    {
        // ev.selectTarget must carry a SingleUnitBlockHandler; its unit becomes selectUnit.
        selectUnit = ev.selectTarget.GetComponent<SingleUnitBlockHandler>().data;
        selectIndex = ev.buttonIndex;
    }

    public GameObject GetUnit(int n)
    {
        // n indexes the expander's buffer of block objects.
        return _coreListExpander.buff[n];
    }

    /// <summary>
    /// Holds every filter and sort choice as a selector option index. After construction all are 0:
    /// all units for the filters except isCates, ascending order by index, and search on unique.
    /// </summary>
    public class SwitchDatas
    {
        public int isDivs;
        public int isCates;
        public int isJobs;
        public int isSorts;
        public int isSortTypes;
        public int isTypes;
        public int isDivines;
        public int findType;

        public SwitchDatas()
        {
            isDivs = 0;
            isCates = 0;
            isJobs = 0;
            isSorts = 0;
            isSortTypes = 0;
            isTypes = 0;
            isDivines = 0;
            findType = 0;
        }
    }
}
