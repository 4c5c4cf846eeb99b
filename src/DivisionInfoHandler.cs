/*
 * Shows the details of the division selected in the DivisionlistHandler: its name, status values,
 * force, tactic, treatment cost and six unit slots. The division is never stored here; `data` and
 * `selectUnit` read it live through the list handler's selectDivision. This handler's own
 * selectIndex picks a unit slot within that division. OnSelect records the slot, and OnSelectUp
 * and OnSelectDown move focus through coreSelectedEvent, then set the six toggles to match that
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using CoreSystem;
using DataSet;

//------------------------------------------------------------------------------
//
public class DivisionInfoHandler
	: ComponentsBase
	, ICallUpdareDraw
{
	//------------------------------------------------------------------------------
	//
	[SerializeField] [SetComponent("List/Unit{0}", 6)] GameObject[] _Unit;
	[SetComponent("Image/InputField")] [SerializeField] InputField _InputField;
	[SetComponent("Image/Caption04a")] [SerializeField] valueControl _Caption04a;
	[SerializeField] [SetComponent("Image/Caption04b")] valueControl _Caption04b;
	[SerializeField] [SetComponent("Image/Caption04c")] valueControl _Caption04c;
	[SerializeField] [SetComponent("Image/TitleImage")] valueControl _TitleImage;
	[SetComponent("List")]
	public coreSelectedEventExpander coreSelectedEvent;
	[SetComponent("Image/TCost")] [SerializeField] valueControl _tCost;

	//------------------------------------------------------------------------------
	//
	public GameObject selectObject;
	public int selectIndex;
	/// <summary>
	/// A selectIndex of -1 means no unit is chosen and yields null; any other value indexes the
	/// selected division's unit array directly.
	/// </summary>
	public UnitData selectUnit { get { return (selectIndex != -1) ? _divisionlistHandler.selectDivision.unit[selectIndex] : null; } }
	/// <summary>
	/// This is null whenever the list handler's selectIndex is -1, which is why OnCallUpdareDraw
	/// and OnUnitInfoView check it first.
	/// </summary>
	public DivisionData data { get { return _divisionlistHandler.selectDivision; } }

	//------------------------------------------------------------------------------
	//
	[SerializeField] DivisionlistHandler _divisionlistHandler;
	/// <summary>
	/// OnUnitInfoView expects an IShowInfo component on this object.
	/// </summary>
	[SerializeField] [SetComponent("./InfoUnitPrefab")] GameObject _showInfo;

	//------------------------------------------------------------------------------
	//
	void Start()
	{
	}

	//------------------------------------------------------------------------------
	//
	void Update()
	{
	}

	//------------------------------------------------------------------------------
	//
	public void DrawData(DivisionData d)
	{
		// With a title image the name is only displayed; without one it goes into the editable
		// input field.
		if (_TitleImage != null)
		{
			_TitleImage.text = d.unique;
		}
		else
		{
			if (string.IsNullOrEmpty(d.unique) && d.index != -1)
			{
				// An empty name is filled from initDivName by the division's index and written
				// back to d, so later draws keep it.
				d.unique = ExValue.initDivName[d.index];
			}
			_InputField.text = d.unique;
		}
		var a = d.GetStatusAll();
		_Caption04a.Set(a[5], a[4]);
		_Caption04b.Set(d.force);
		// The tactic id comes from the selected division through `data`. It is matched by id
		// against the user's tacticsDatas, and no match leaves the caption empty.
		var tacticsId = data.tactics.id;
		var tacticsData = GameDatas.Instance.userData.tacticsDatas.Find(t => t.id == tacticsId);
		// The level shown is the tactic's cost divided by 100, so a cost of 300 reads "Lv.3"
		// followed by the tactic name.
		_Caption04c.text = tacticsData != null ? "Lv." + tacticsData.cost / 100 + " " + tacticsData.name : string.Empty;
		for (var n = 0; n < 6; n++)
		{
			// divs[n] of -1 marks an empty slot, which is cleared with null; otherwise the unit is
			// drawn and flagged when its slot is the leader.
			if (d.divs[n] != -1)
			{
				_Unit[n].GetComponent<UnitBlockHandler>().Set(d.unit[n], d.leader == n);
			}
			else
			{
				_Unit[n].GetComponent<UnitBlockHandler>().Set(null, false);
			}
			// Every slot is locked while the division is not on standby.
			_Unit[n].GetComponent<UnitBlockHandler>().SetBlockLock(!d.IsStandby());
		}

		if (_tCost != null)
		{
			_tCost.value1 = _userData.UnitData.GetHealthCost(TreatmentControl.HealthPer);
		}
	}

	//******************************************************************************
	//
	public void OnCallUpdareDraw()
	{
		if (data != null)
		{
			DrawData(data);
		}
	}

	//------------------------------------------------------------------------------
	//
	public void OnSelect(CoreSystem.coreButtonEventData e)
	{
		selectObject = e.selectTarget;
		// Only the slot is recorded; unlike the list handler's OnSelect, no redraw is requested.
		selectIndex = e.buttonIndex;
	}

	//------------------------------------------------------------------------------
	//
	public void OnUnitInfoView(CoreSystem.coreButtonEventData e)
	{
		if (data != null)
		{
			// The button index is used directly as the unit slot of the selected division.
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(data.unit[e.buttonIndex]);
		}
	}

	//------------------------------------------------------------------------------
	//
	public void OnSelectUp()
	{
		coreSelectedEvent.SetSelect(PositionSide.Up);
		for (var n = 0; n < 6; n++)
		{
			// After focus moves, only the toggle at selectIndex stays on; with selectIndex at -1
			// all six are turned off.
			_Unit[n].GetComponent<Toggle>().isOn = (n == selectIndex);
		}
	}

	//------------------------------------------------------------------------------
	//
	public void OnSelectDown()
	{
		coreSelectedEvent.SetSelect(PositionSide.Down);
		for (var n = 0; n < 6; n++)
		{
			_Unit[n].GetComponent<Toggle>().isOn = (n == selectIndex);
		}
	}
	//------------------------------------------------------------------------------
	//
	public void OnScreenKey()
	{
		TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
	}
}
