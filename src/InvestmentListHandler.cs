/*
 * Holds six city rows and three resource-cap rows, and redraws them from the domestic data and
 * resources 0 to 2; the update-draw callback repeats the draw with the last data given.
 */
using UnityEngine;

public class InvestmentListHandler : ComponentsBase, ICallUpdareDraw {
	[SerializeField, SetComponent("item{0}", 6)]
	private InvestmentBlockHandler[] _item;
	[SerializeField, SetComponent("item6/limit{0}", 3)]
	private InvestmentResourceBlockHandler[] _mitem;
	private DataSet.DomesticData _datas;

	void Start() {
		
	}
	
	void Update() {
	}

	public void Set(DataSet.DomesticData d) {
		_datas = d;
	}

	public void DataDaraw(DataSet.DomesticData d) {
		_datas = d;
		for(int i = 0; i < 6; i++) {
			_item[i].DataDaraw(d.city[i]);
		}
		for(int i = 0; i < 3; i++) {
			_mitem[i].DataDaraw(_userData.forceData.resource[i]);
		}
	}

	public void OnCallUpdareDraw() {
		DataDaraw(_datas);
	}
}
