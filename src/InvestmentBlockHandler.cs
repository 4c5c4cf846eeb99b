/*
 * Fills one investment row of the UI from a city's BaseInfo record. It shows the rank against its
 * limit, the base and production figures, and the cost to rank up. DataDaraw also writes this
 * row's inspector-set category and pay types into the record, so the record's cost types follow
 * the row's configuration. At max rank the row shows its complete marker, greys the button and
 * hides the cost fields.
 */
using UnityEngine;
using CoreSystem;

public class InvestmentBlockHandler : ComponentsBase {
	[SerializeField, SetComponent("Rank")]
	private valueControl _Rank;
	[SerializeField, SetComponent("Base")]
	private valueControl _Base;
	[SerializeField, SetComponent("Product")]
	private valueControl _Product;

	[SerializeField, SetComponent("InvProduct")]
	private valueControl _InvProduct;

	[SerializeField, SetComponent("ToProduct")]
	private valueControl _ToProduct;

	[SerializeField, SetComponent("Inv{0}", 2)]
	private valueControl[] _Inv;

	[SerializeField, SetComponent("comp")]
	private GameObject _comp;

	[SerializeField, SetComponent("Button")]
	private valueControl _ButtonText;

	private DataSet.BaseInfo _data;
	public DataSet.BaseInfo data {
		get { return _data; }
	}

	[SerializeField]
	private int _type;
	[SerializeField]
	private int _cat;
	[SerializeField]
	private int[] _pays;
	public int[] pays { get { return _pays; } }

	void Start() {
	}
	
	void Update() {
	}
	public bool IsMax {
		// Null data counts as not maxed, and max means rank is exactly equal to rankLimit.
		get { return _data != null ? (_data.rank == _data.rankLimit) : false; }
	}

	public void DataDaraw(DataSet.BaseInfo d) {
		_data = d;
		_data.category = _cat;
		_data.type[0] = _pays[0];
		_data.type[1] = _pays[1];

		_Rank.value1 = _data.rank;
		_Rank.max1 = _data.rankLimit;

		_Base.value1 = _data.baseCount;

		_Product.value1 = _data.baseCountValueCof;
		// Resource icons are set only for categories 0 to 3; any other category keeps whatever
		// image the field already had.
		if (_data.category < 4) _Product.SetImage(ExValue.resourceImage[_data.category]);

		_InvProduct.value1 = _data.Production;
		if (_data.category < 4) _InvProduct.SetImage(ExValue.resourceImage[_data.category]);

		_ToProduct.value1 = _data.adds;
		if (_data.category < 4) _ToProduct.SetImage(ExValue.resourceImage[_data.category]);


		_comp.SetActive(IsMax);
		_ButtonText.color = IsMax ? Color.gray : Color.white;

		_comp.SetActive(IsMax);

		_Inv[0].SetActive(!IsMax);
		// Only categories 4 and up pay a second resource, so the second cost slot is used for them
		// alone; both slots show the same next amount.
		if (_data.category >= 4) _Inv[1].SetActive(!IsMax);
		
		_Inv[0].value1 = _data.next;
		_Inv[0].SetImage(ExValue.resourceImage[_data.type[0]]);
		if (_data.category >= 4) {
			_Inv[1].value1 = _data.next;
			_Inv[1].SetImage(ExValue.resourceImage[_data.type[1]]);
		}
	}
}
