/*
 * Fills a mission status panel from the current user data: the moved, law, chaos and ruin
 * counters, then eight unit rows. Start calls DrawList once, and it can be called again to
 * refresh. Each DrawUnit call either hides a row or shows its two values and an optional icon.
 */
using System;
using UnityEngine;

using CoreSystem;
using DataSet;

public class MissionGameInfoHandler : ComponentsBase {
	[SerializeField]
	[SetComponent("moved")]
	private valueControl _moved = null;
	[SerializeField]
	[SetComponent("law")]
	private valueControl _law = null;
	[SerializeField]
	[SetComponent("chaos")]
	private valueControl _chaos = null;
	[SerializeField]
	[SetComponent("ruin")]
	private valueControl _ruin = null;
	[SerializeField][SetComponent("unit{0}",8)]
	private GameObject[] _unit;
	[SerializeField][SetComponent("unit{0}/Value0",8)]
	private valueControl[] _value0;
	[SerializeField][SetComponent("unit{0}/Value1",8)]
	private valueControl[] _value1;

	void Start() {
		DrawList();
	}

	public void DrawList() {
		_moved.value1 = _userData.gameData.moved;
		_moved.max1   = HDDataSetDef.MAXMOVED;
		_law.value1 = _userData.gameData.law;
		_chaos.value1 = _userData.gameData.chaos;
		_ruin.value1  = _userData.gameData.ruin;

		// Slots 0 to 4 take an icon selector from flags 61 to 65. Slots 5 to 7 pass -1, which
		// matches no case, so those rows keep their current image.
		DrawUnit(0,_userData.Flags[61]);
		DrawUnit(1,_userData.Flags[62]);
		DrawUnit(2,_userData.Flags[63]);
		DrawUnit(3,_userData.Flags[64]);
		DrawUnit(4,_userData.Flags[65]);
		DrawUnit(5,-1);
		DrawUnit(6,-1);
		DrawUnit(7,-1);
	}

	public void DrawUnit(int ix,int b) {
		int arg = ix+1;
		// Slot ix reads flag 41+ix for visibility, flag ix+1 for the first value and flag 171+ix
		// for the second; e.g. ix 2 reads flags 43, 3 and 173.
		if (_userData.Flags[40+arg] > 0) {
			_unit[ix].SetActive(true);
			_value0[ix].value1 = _userData.Flags[arg];
			_value1[ix].value1 = _userData.Flags[170+arg];
			switch (b) {
			case 0:
				_value0[ix].SetImage("mis_ic_a" + ix.ToString());
				break;
			case 1:
				_value0[ix].SetImage("mis_ic_b" + ix.ToString());
				break;
			case 2:
				_value0[ix].SetImage("mis_ic_c" + ix.ToString());
				break;
			}
		} else {
			_unit[ix].SetActive(false);
		}
	}
}
