/*
 * Lists the ten player divisions in group slots and tracks which one is selected. selectIndex
 * indexes _userData.Divisions.player, and DivisionInfoHandler reads the result through
 * selectDivision. Start restores the selection from the object coreSelectedEvent reports as last
 * selected. OnSelect stores the new index and asks CoreModalControl for a redraw. SetData must
 * supply the list before OnCallUpdareDraw runs, since the redraw draws from that stored list.
 */
using DataSet;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

//------------------------------------------------------------------------------
//
public class DivisionlistHandler
	: ComponentsBase
	, ICallUpdareDraw
{
	//------------------------------------------------------------------------------
	//
	[SetComponent("List/Group{0}", 10)] [SerializeField] GameObject[] _Group;
	[SetComponent("List")]
	public coreSelectedEventExpander coreSelectedEvent;
	[SetComponent("TCost")] [SerializeField] valueControl _tCost;
	[SerializeField] [SetComponent("Setup/Image/Text")] valueControl _Setup;

	//------------------------------------------------------------------------------
	//
	[System.NonSerialized]
	public List<DivisionData> data;
	public GameObject selectObject;
	public int selectIndex;
	/// <summary>
	/// -1 means no division is selected. The getter reads the user's division list rather than the
	/// list passed to SetData.
	/// </summary>
	public DivisionData selectDivision { get { return (selectIndex != -1) ? _userData.Divisions.player[selectIndex] : null; } }

	//------------------------------------------------------------------------------
	//
	void Start()
	{
		if (_Setup != null)
		{
			// The setup label is disabled while the divisions are on standby.
			_Setup.enabled = !_userData.Divisions.IsStandby();
		}
		Selectable objSel = coreSelectedEvent.GetSelectObjectBack();
		for (int i = 0; i < 10; i++)
		{
			// Each group is compared with the last-selected object. A match sets the index and
			// turns its toggle on, and no match leaves selectIndex unchanged.
			if (objSel != null && objSel.gameObject == _Group[i])
			{
				selectObject = _Group[i];
				selectIndex = i;
				_Group[i].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			}
		}
	}

	//------------------------------------------------------------------------------
	//
	void Update()
	{
	}

	//------------------------------------------------------------------------------
	//
	public void SetData(List<DivisionData> d)
	{
		data = d;

		// The current selectIndex must be between 0 and 9 here, because it indexes the group array
		// directly.
		_Group[selectIndex].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
	}

	//------------------------------------------------------------------------------
	//
	public void DrawData(List<DivisionData> d)
	{
		// d must hold at least ten divisions. Each group gets one and is locked when that division
		// is not on standby.
		for (var n = 0; n < 10; n++)
		{
			_Group[n].GetComponent<UnitGroupHandler>().Set(d[n]);
			_Group[n].GetComponent<UnitGroupHandler>().SetBlockLock(!d[n].IsStandby());
		}
		if(_tCost != null)
		{
			_tCost.value1 = _userData.Divisions.GetHealthCost(TreatmentControl.HealthPer);
		}
		if (_Setup != null)
		{
			_Setup.value1 = _userData.Divisions.selectPlayers;
		}
	}

	//******************************************************************************
	//
	public void OnCallUpdareDraw()
	{
		DrawData(data);
	}

	//------------------------------------------------------------------------------
	//
	public void OnSelect(CoreSystem.coreButtonEventData e)
	{
		selectObject = e.selectTarget;
		selectIndex = e.buttonIndex;
		// The redraw lets the info panel switch to the newly selected division.
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}

	//------------------------------------------------------------------------------
	//
	public GameObject GetGroup(int n)
	{
		// Only indices 0 to 9 return their own group; any other index returns group 0.
		if (0 <= n && n < 10)
		{
			return _Group[n];
		}
		return _Group[0];
	}
}
