using UnityEngine;
using UnityEngine.UI;

using CoreSystem;

/// <summary>
/// One unit slot of a division panel: portrait, name, HP and a leader mark. An empty slot (null
/// unit) hides the panel.
/// </summary>
public class UnitBlockHandler : ComponentsBase
{
	[System.NonSerialized]
	public DataSet.UnitData data;

	[SetComponent("Panel")][SerializeField]
		private GameObject		_Panel;
	[SetComponent("Panel/Image")][SerializeField]
		private Image			_Image;
	[SetComponent("Panel/Name")][SerializeField]
		private valueControl	_Name;
	[SetComponent("Panel/Bar")][SerializeField]
		private valueControl	_Bar;
	[SetComponent("Panel/leader")][SerializeField]
		private GameObject		_leader;

	/// <summary>
	/// Shows d, marked as its division's leader when leader is true; null empties the slot.
	/// </summary>
	public void Set(DataSet.UnitData d, bool leader)
	{
		data = d;
		_Panel.SetActive(d != null);
		if (d == null)
		{
			return;
		}
		_leader.SetActive(leader);
		_Name.text = d.unique;
		_Bar.value1 = d.hp.now;
		_Bar.max1 = d.hp.max;
		// As in SingleUnitBlockHandler, the object name caches the loaded portrait path.
		if (_Image.name != d.image1[2])
		{
			_Image.sprite = BinaryLoad.Load<Sprite>(d.image1[2], BinaryLoad.LoadType.Resources);
			_Image.name = d.image1[2];
		}
	}

	/// <summary>
	/// false dims the portrait to 40% grey; true restores full colour.
	/// </summary>
	public void SetBlockLock(bool b)
	{
		_Image.color = b ? Color.white : new Color(0.4f, 0.4f, 0.4f);
	}
}
