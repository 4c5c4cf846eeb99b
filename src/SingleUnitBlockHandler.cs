/*
 * A Unity UI tile that shows one unit: a number, an HP bar, a portrait, two equipment icons, and
 * division and job badges. Set stores a UnitData and calls DataDaraw to draw it, while
 * DataDarawData refreshes the number, bar and equipment without touching the portrait. The lock
 * methods tint the tile, show or hide badges, and switch the click and drag flags of button and
 * drag components on the same GameObject. The button callbacks pass the unit or the pressed index
 * on to an info view or to the configured equip events.
 */
using UnityEngine;


using UnityEngine.UI;

using CoreSystem;

public class SingleUnitBlockHandler : ComponentsBase
{
	[System.NonSerialized]
	public DataSet.UnitData	 data;

	public enum DataType
	{
		life = 0,
		cost = 1,
	}
	
	[SetComponent("Panel")][SerializeField]
		private GameObject		_Panel;
	[SerializeField][SetComponent("Panel/Numeric")]
		private valueControl	_Numeric;
	[SetComponent("Panel/Bar")][SerializeField]
		private valueControl	_Bar;
	[SetComponent("Panel/Image")][SerializeField]
		private Image			_Image;
	[SerializeField][SetComponent("Panel/front")]
		private Image			_front;
	[SetComponent("Panel/disable")][SerializeField]
		private GameObject		_disable;
	[SetComponent("Panel/equ{0}/Image",2)][SerializeField]				//武器
		private Image[]			_equImage;
	[SetComponent("Panel/dived")][SerializeField]
		private Image			_dived;
	[SerializeField][SetComponent("Panel/typed")]
		private Image			_typed;
	[SerializeField]
		private DataType		_dataType;
	public GameObject			_showInfo;
	[SerializeField]
		private coreButtonEvent   _equpEvent;
	[SerializeField]
		private coreButtonEvent   _equpRejectEvent;

	int _standby = -99;
	int _division = -99;
	
	void Awake()
	{
		_disable.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	void OnEnable()
	{
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	public void Set(DataSet.UnitData d,bool b)
	{
		if(d == null)
			return;
		
		// A redraw happens when a different instance arrives or b forces it; passing the same unit
		// with b false does nothing.
		if(data != d || b)
		{
			data = d;
			DataDaraw();
		}
	}
	
	public void SetVisible(bool b)
	{
		// Hiding the panel also turns off button events and the drag component, so a hidden tile
		// cannot be clicked or dragged.
		coreButtonExpander be = this.GetComponent<coreButtonExpander>();
		if(be != null)
			be.enabledEvent = b;
		coreDrugExpander de = this.GetComponent<coreDrugExpander>();
		if(de != null)
			de.enabled = b;
		
		_Panel.SetActive(b);
	}
	
	public void SetDivisionLock(int n)
	{
		// Nothing changes unless both images exist. A value of -1 clears the flag and blackens the
		// frame; any other value names a flag sprite, for example 2 loads "ui_formation_flag2".
		if(_front != null && _dived != null)
		if(n == -1)
		{
			_front.color = Color.black;
			_dived.enabled = false;
		}
		else
		{
			_front.color = new Color(0,(float)0.4,(float)0.6);
			_dived.sprite = BinaryLoad.LoadResources<Sprite>("ui_formation_flag" + n.ToString());
			_dived.enabled = true;
		}
	}

	public void SetTypeLock(int n)
	{
		if(_typed != null)
		if(n == -1)
		{
			_typed.enabled = false;
		}
		else
		{
			// Here n is an index into ExValue.jobImage.
			_typed.sprite = BinaryLoad.Load<Sprite>(ExValue.jobImage[n]);
			_typed.enabled = true;
		}
	}
	
	public void SetBlockLock(bool b)
	{
		if(_Image != null)
		{
			if( b ) 
			{
				_Image.color = Color.white;
			}
			else 
			{
				// Grey dims the portrait when the block is locked.
				_Image.color = new Color(0.4f,0.4f,0.4f);
			}
		}
	}
	
	public void SetButtonLock(bool b)
	{
		coreButtonExpander be = this.GetComponent<coreButtonExpander>();
		if(be != null)
			be.enableClick = b;
	}
	
	public void SetDrugLock(bool b)
	{
		coreDrugExpander be = this.GetComponent<coreDrugExpander>();
		if(be != null)
			be.enableDrag = b;
	}
	
	public void DataDaraw()
	{
		if(data == null)
			return;
		
		if(_Numeric != null)
		{
			// _dataType chooses the number: life shows current HP, cost shows the unit's health
			// cost at TreatmentControl.HealthPer.
			switch(_dataType)
			{
			case DataType.life:
				_Numeric.value1 = data.hp.now;
				break;
				
			case DataType.cost:
				_Numeric.value1 = data.GetHealthCost(TreatmentControl.HealthPer);
				break;
			}
		}
		
		if(_Bar != null)
		{
			_Bar.value1 = data.hp.now;
			_Bar.max1 = data.hp.max;
		}
		
		// The portrait's object name records which sprite path is loaded, so the sprite is loaded
		// again only when image1[2] changes.
		if(_Image.name != data.image1[2])
		{
			_Image.sprite = BinaryLoad.Load<Sprite>(data.image1[2],BinaryLoad.LoadType.Resources);
			_Image.name = data.image1[2];
		}

		// Slots with equipID -1 keep their previous icon. A slot with an empty name is drawn as a
		// half-transparent black shape.
		for(int i = 0;i < 2;i++)
		{
			if(_equImage[i] != null && data.equip[i].equipID != -1)
			{
				_equImage[i].color = data.equip[i].name == string.Empty ? new Color(0,0,0,0.5f):Color.white;
				_equImage[i].sprite = BinaryLoad.LoadResources<Sprite>(ExValue.itemImage[data.equip[i].equipID]);
			}
		}
	}
	
	public void DataDarawData()
	{
		if(data == null)
			return;
		
		if(_Numeric != null)
		{
			switch(_dataType)
			{
			case DataType.life:
				_Numeric.value1 = data.hp.now;
				break;
				
			case DataType.cost:
				_Numeric.value1 = data.GetHealthCost(TreatmentControl.HealthPer);
				break;
			}
		}
		
		_Bar.value1 = data.hp.now;
		_Bar.max1 = data.hp.max;
		
		for(int i = 0;i < 2;i++)
		{
			if(_equImage[i] != null && data.equip[i].equipID != -1)
			{
				_equImage[i].color = data.equip[i].name == string.Empty ? new Color(0,0,0,0.5f):Color.white;
				_equImage[i].sprite = BinaryLoad.LoadResources<Sprite>(ExValue.itemImage[data.equip[i].equipID]);
			}
		}
	}

	public void OnUnitInfoView( coreButtonEventData e)
	{
		if(data != null)
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(data);
	}

	public void ReSet()
	{
		_Image.sprite = null;
		gameObject.SetActive(false);
	}
	
	public void OnSetEquipReject(coreButtonEventData e)
	{
		int i = this.GetComponent<coreButtonExpander>().buttonIndex;
		
		// Sends this tile as the sender, together with the clicked button's index.
		_equpEvent.Invoke(new coreButtonEventData(this.gameObject,e.buttonIndex));
	}
	
	public void OnRejectEquip(coreButtonEventData e)
	{
		_equpRejectEvent.Invoke(new coreButtonEventData(this.gameObject,e.buttonIndex));
	}
}
