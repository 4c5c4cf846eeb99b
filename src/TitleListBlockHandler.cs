/*
 * Fills up to ten title entries from the list and passes null to the rest. The entry whose index
 * equals ix is toggled on and its name is shown; without a match the name stays empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleListBlockHandler : ComponentsBase {
	[SetComponent ("name")]
	[SerializeField]
	private CoreSystem.valueControl _name;
	[SetComponent ("List/list{0}", 10)]
	[SerializeField]
	private SingleTitleBlockHandler[] _titles;
	private int _counts;
	private DataSet.MedalDataSet _data;
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void DrawData (int ix, List<DataSet.TitleDataSet> d) {
		_name.text = string.Empty;

		for (int ii = 0; ii < 10; ii++) {
			// Every toggle is cleared first, so only the matching entry ends up on; entries beyond
			// the tenth are not shown.
			_titles [ii].GetComponent<Toggle> ().isOn = false;
			if (ii < d.Count) {
				_titles [ii].Set (d [ii]);
				if (ix == d [ii].index) {
					_name.text = d [ii].name;
					_titles [ii].GetComponent<Toggle> ().isOn = true;
				}
			} else {
				_titles [ii].Set (null);
			}
		}
	}
}
