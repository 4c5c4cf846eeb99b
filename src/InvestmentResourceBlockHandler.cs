/*
 * Draws one resource-cap row: the current limit, plus the next limit and its cost while not maxed,
 * and a complete marker with a greyed button once at max.
 */
using UnityEngine;
using CoreSystem;

public class InvestmentResourceBlockHandler : ComponentsBase {
	[SerializeField, SetComponent("Product{0}", 2)]
	private valueControl[] _Product;

	[SerializeField, SetComponent("Inv0")]
	private valueControl _Inv;

	[SerializeField, SetComponent("comp")]
	private GameObject _comp;

	[SerializeField, SetComponent("Button")]
	private valueControl _ButtonText;

	private DataSet.ResourceData _data;
	public DataSet.ResourceData data {
		get { return _data; }
	}

	void Start() {
	}
	
	void Update() {
	}

	public void DataDaraw(DataSet.ResourceData d) {
		

		_data = d;
		_Product[0].value1 = _data.limit;
		// Example: limit 100 shows 100 and 100 plus ADDLIMIT; at max the second field is hidden
		// and not rewritten.
		if(!_data.isLimitMax) _Product[1].value1 = _data.limit + HDDataSetDef.ADDLIMIT;
		_Product[1].SetActive(!_data.isLimitMax);

		_comp.SetActive(_data.isLimitMax);
		_ButtonText.color = _data.isLimitMax ? Color.gray : Color.white;

		_Inv.SetActive(!_data.isLimitMax);
		_Inv.value1 = HDDataSetDef.GetResouceLimitCost(_data.limit);

		
	}
}
