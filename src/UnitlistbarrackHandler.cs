/*
 * Fills the barracks unit list. It sets the type and job filter choices, sets up each list cell
 * from unitData, and wires keyboard navigation. OnSetDrawData runs once per cell with index n. An
 * index of -1 or a null entry hides the cell. Otherwise the cell receives the unit, its locks,
 * click and submit events and drop target, and is then shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DataSet;
using CoreSystem;

public class UnitlistBarrackHandler : UnitlistHandler, ICallUpdareDraw, ICoreListExpander {

    void Start() {
        _coreListExpander.SetInit(this);

        List<string> textlist = new List<string>();
        // An "all" entry is put first, so the table's entries follow it shifted by one position.
        textlist.Add("全種別");
        textlist.AddRange(HDDataSetDef.STRTYPE);
        _Button[4].SetTextSelect(textlist.ToArray());

        textlist.Clear();
        textlist.Add("全職業");
        textlist.AddRange(HDDataSetDef.STRJOBNAME);
        _Button[2].SetTextSelect(textlist.ToArray());
    }
    void Update() {
    }
    public override void OnSetDrawData(GameObject g, int n, bool b) {
        g.SetActive(true);
        SingleUnitBlockHandler control = g.GetComponent<SingleUnitBlockHandler>();
        if(n == -1) {
            control.SetVisible(false);
        } else if(unitData[n] == null) {
            control.SetVisible(false);
        } else {
            control.Set(unitData[n], b);
            control._showInfo = _showInfo;
            // Both the drag lock and the button lock follow standby == 0, and the drug lock
            // follows division == -1. These match the checks in BarrackControl.OnSetBarrackExec.
            control.SetBlockLock(unitData[n].standby == 0);
            control.SetButtonLock(unitData[n].standby == 0);
            control.SetDivisionLock(unitData[n].division);
            control.SetTypeLock(unitData[n].job);
            control.SetDrugLock(unitData[n].division == -1);

            coreButtonExpander bex = g.GetComponent<coreButtonExpander>();
            // The cell carries its list index n, so handlers can tell which unit was clicked.
            bex.buttonIndex = n;
            // Events are attached only when the inspector has persistent listeners for them.
            if(_OnClick.GetPersistentEventCount() > 0)
                bex.SetClick(_OnClick);
            if(_OnSubmit.GetPersistentEventCount() > 0)
                bex.SetOnSubmit(_OnSubmit);

            coreDrugExpander drug = g.GetComponent<coreDrugExpander>();
            if(drug != null) {
                drug.SetDropTarget(_DropTarget);
            }
            control.SetVisible(true);
        }
    }
    public override void OnSetNavigation(GameObject[] g) {
        Selectable[] s = NavigationSetters.ConvertArray(g);
        NavigationSetters.SetterSelectable(s, 7);
        NavigationSetters.SideSetterSelectable(s, _coreListExpander.navigation);
        // The first cell receives selection only if the expander has nothing selected yet.
        if(_coreListExpander.SelectSelectable == null) {
            _coreListExpander.SetSelect(s[0]);
        }
    }
}
