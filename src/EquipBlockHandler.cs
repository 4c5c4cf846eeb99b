using UnityEngine;
using UnityEngine.UI;

using CoreSystem;
using DataSet;

/// <summary>
/// One row of the equipment list: the item's icon, name, stock (held / worn) and price.
/// </summary>
public class EquipBlockHandler : ComponentsBase
{
	[System.NonSerialized]
	public ItemDataSet data;

	[SetComponent("Panel")][SerializeField]
		private GameObject		_Panel;
	[SetComponent("Panel/Image")][SerializeField]
		private Image			_Image;
	[SetComponent("Panel/Name")][SerializeField]
		private valueControl	_Name;
	[SetComponent("Panel/Count")][SerializeField]
		private valueControl	_Count;
	[SetComponent("Panel/Price")][SerializeField]
		private valueControl	_Price;

	/// <summary>
	/// Draws d; b forces a redraw of the row already showing d.
	/// </summary>
	public void Set(ItemDataSet d, bool b)
	{
		if (d == null || (data == d && !b))
		{
			return;
		}
		data = d;
		_Name.text = d.name;
		_Count.value1 = d.max;
		_Count.value2 = d.equips;
		_Price.value1 = d.price;
		_Image.sprite = BinaryLoad.LoadResources<Sprite>(d.image[0]);
	}

	/// <summary>
	/// Hiding also turns off the row's click and drag, so a hidden row takes no input.
	/// </summary>
	public void SetVisible(bool b)
	{
		coreToggleExpander te = GetComponent<coreToggleExpander>();
		if (te != null)
			te.enableClick = b;
		coreDrugExpander de = GetComponent<coreDrugExpander>();
		if (de != null)
			de.enabled = b;
		_Panel.SetActive(b);
	}
}
