/*
 * Shows the titles for two medal slots, each in its own TitleListBlockHandler. The last medals,
 * the all-titles flag and the selections are kept, so DrawData with only selections, and
 * OnCallUpdareDraw, redraw from the stored state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleListHandler : ComponentsBase, ICallUpdareDraw {

	[SetComponent ("TitleList{0}", 2)]
	[SerializeField]
	private TitleListBlockHandler[] _titleLists;
	private bool _allSwitch = false;
	private DataSet.MedalDataSet[] _data = new DataSet.MedalDataSet[2];
	private int[] _selectTitle = new int[] { -1, -1 };
	void Start () {
	
	}
	
	void Update () {
	
	}
	// 描画を一括でクリアする
	public void DrawDataClear () {
		// Two null medals make both blocks draw empty lists with nothing selected.
		DrawData (new DataSet.MedalDataSet[2], false, new int[2] { -1, -1 });
	}

	public void DrawData (int[] sel) {
		DrawData (_data, _allSwitch, sel);
	}

	public void DrawData (DataSet.MedalDataSet[] d, bool al) {
		DrawData (d, al, new int[] { -1, -1 });
	}

	public void DrawData (DataSet.MedalDataSet[] d, bool al, int[] sel) {
		_allSwitch = al;

		for (int ii = 0; ii < 2; ii++) {
			// Both arrays passed in must hold at least two entries.
			_data [ii] = d [ii];
			_selectTitle [ii] = sel [ii];
			if (d [ii] == null) {
				_titleLists [ii].DrawData (_selectTitle [ii], new List<DataSet.TitleDataSet>());
				continue;
			}

			List<DataSet.TitleDataSet> shO;
			// With the switch on, every title whose medal[0] matches the medal's index is listed.
			// Otherwise a title also needs pos equal to the slot number or 0, so slot ii=1 accepts
			// pos 2 or 0.
			if (_allSwitch) {
				shO = _userData.titelData.FindAll (a => a.medal [0] == _data [ii].index); 
			} else {
				shO = _userData.titelData.FindAll (a => a.medal [0] == _data [ii].index && (a.pos == ii + 1 || a.pos == 0));
			}
			_titleLists [ii].DrawData (_selectTitle [ii], shO);
		}
	}

	public void OnCallUpdareDraw () {
		DrawData (_data, _allSwitch, _selectTitle);
	}
}
