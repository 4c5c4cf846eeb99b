/*
 * Runs the equipment screen, where the player equips, unequips, buys, sells and uses items for
 * units that are either in divisions or in a flat unit list. UI events arrive as button callbacks
 * carrying a button index or a drag target, are resolved to a UnitData and an item position in
 * `_userData.itemDatas`, and end in `SetEquip`/`RemoveEquip` or stock changes. Each change is
 * followed by a redraw through `CoreModalControl` and, for single units, a refresh of the info
 * panel. Bulk and shop actions go through `DialogFunction`: a check method builds a message, and
 * an Exec method makes the change.
 */
using UnityEngine;
using System.Collections.Generic;
using DataSet;
using DefaultData;
using Conditions;
using System.Linq;

public class EquipmentControl : ControlBaseT<EquipmentView> {

	[SerializeField, SetComponent("RawImage")] private UnityEngine.UI.RawImage _RawImage;
	[SerializeField, SetComponent("Stage/Divisionlist")] private DivisionlistHandler _DivisionlistHandler;
	[SerializeField, SetComponent("Stage/DivisionInfo")] private DivisionInfoHandler _DivisionInfoHandler; 
	[SerializeField, SetComponent("Stage/Unitlist")]private UnitlistHandler _UnitlistHandler; 
	[SerializeField, SetComponent("./InfoUnitPrefab")] private GameObject _showInfo;
	[SerializeField, SetComponent("Stage/EquipmentList")] private EquiplistHandler _EquiplistHandler;
	[SerializeField, SetComponent("Stage/EquipmentList/count/count")] private SideSelectorButton _TParButton;
	
	/// <summary>
	/// Static, so the same switch settings persist across openings and are handed to the unit list
	/// each time the screen opens fresh.
	/// </summary>
	public static UnitlistHandler.SwitchDatas switchDatas = new UnitlistHandler.SwitchDatas();
	
	private static int _CountPer = 0;
	/// <summary>
	/// `_CountPer` is an index into {1, 4, 10}, so it must stay in 0..2; index 1 gives a batch size
	/// of 4 for buying, selling and using.
	/// </summary>
	public static int CountPer { get { int[] d = new int[] { 1, 4, 10 }; return d[_CountPer]; } }

	public static int equmode = 0;

	[SerializeField] AudioClip _soundSale;
	[SerializeField] AudioClip _soundBuy;
	[SerializeField] AudioClip _soundSetCheck;
	[SerializeField] AudioClip _soundSetDrop;
	[SerializeField] AudioClip _soundSetClick;
	
	// Use this for initialization
	void Start () {
		// The background texture is chosen by mission id, so it is set only when a mission is
		// loaded.
		if (_userData.gameData.missionData!=null)
		{
			_RawImage.texture = BinaryLoad.LoadResources<Texture2D>(DefaultData.ExValue.GetBackImage(_userData.gameData.missionData.id));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Re-opening an already shown screen only redraws and unlocks input; a fresh open resets the
	/// pages and plays the open animation.
	/// </summary>
	public override void OnOpen()
	{
		// Keeps the batch-size selector in step with the static `_CountPer`, which outlives the
		// screen.
		_TParButton.SetSelect(_CountPer);
		
		if (isShow)
		{
			CoreModalControl.Instance.CallUpdateDrawEvent();
			OnUnlockInput();
			EndModelEvent();
		}
		else
		{
			_UnitlistHandler.SetSwitchDatas(switchDatas);
			_EquiplistHandler.SetSwitchDatas();
			// A fresh open always starts on page 0, the division view, with equip list mode 0.
			OnPage(0);
			EquiplistHandler.modeType = 0;
			CoreModalControl.Instance.CallUpdateDrawEvent();
			
			isShow = true;
			m_ViewBase.ResetCue();
			m_ViewBase.AddCue("open");
			m_ViewBase.AddCue("wait");
			// The callback runs after the "open" and "wait" cues finish, so input stays locked
			// during the animation.
			m_ViewBase.ExecCue(() =>
			{
				OnUnlockInputFirst();
				EndModelEvent();
				
				// The screen's name is recorded in the system data, so the help button is clicked
				// automatically only the first time this screen is opened.
				if (!_systemData.defaultScreenSet.IsScreenFlag(name))
				{
					_systemData.defaultScreenSet.AddScreenFlag(name);
					CoreModalControl.ExecuteEventClick ("uiInfo_bt_que");
				}

			});
		}
	}
	
	/// <summary>
	/// `isShow` is cleared and input locked before the close cues run, so no clicks reach the
	/// screen while it animates out.
	/// </summary>
	public override void OnClose()
	{
		isShow = false;
		OnlockInput();
		m_ViewBase.ResetCue();
		m_ViewBase.AddCue("close");
		m_ViewBase.AddCue("wait");
		m_ViewBase.ExecCue(EndModelEvent);
	}
	
	public override void OnKeyUpdate(){
		if (Input.GetButtonDown("Task"))
		{
			GameObject obj = GameObject.Find("MenuPanelPrefab");
			if (obj!=null){obj.GetComponent<MenuHandler>().CallMainMenu();}
		}
		else if (Input.GetButtonDown	 ("HelpMode"))
		{
			CoreModalControl.ExecuteEventClick("MenuPanelPrefab/uiInfo_bt_que");	
		}
	}
	
	public override void OnRightClick(){
		CoreModalControl.ExecuteEventClick("MenuPanelPrefab/Toggle_map");
	}
	public override void OnClick(){
	}
	
	public override void OnAddModal(){
		_DivisionlistHandler.SetData(_userData.Divisions.player);
		CoreModalControl.Instance.activeModal(gameObject);
	}
	
	public void OnPage(CoreSystem.coreButtonEventData e)
	{
		OnPage(e.buttonIndex);
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
	}
	
	/// <summary>
	/// Page 0 shows the division list and division info, and page 1 shows the unit list; any other
	/// value hides all three. The equip list's drop target is switched to match.
	/// </summary>
	public void OnPage(int n)
	{
		_DivisionlistHandler.gameObject.SetActive(n==0);
		_DivisionInfoHandler.gameObject.SetActive(n==0);
		_UnitlistHandler.gameObject.SetActive(n==1);
		
		_EquiplistHandler.SwapDropTarget(n);
	}
	
	/// <summary>
	/// `f` comes from the selector and is truncated to an index for `CountPer`, so it must be 0, 1
	/// or 2.
	/// </summary>
	public void OnSetCountPer(string s , float f)
	{
		_CountPer = (int)f;
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetCheck);
		
		CoreModalControl.Instance.CallUpdateDrawEvent();
		
	}
	
	
	/// <summary>
	/// Called whenever a unit or division on standby blocks a change; it plays a sound and queues a
	/// check dialog instead of changing anything.
	/// </summary>
	public void LockError(){
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetCheck);
		dialogcontrol.QueueDialog("行動済みのユニットは\n装備変更が出来ません。",null ,DialogControl.Mode.Check);	
	}
	
	public void OnSetEquipAReject(CoreSystem.coreButtonEventData e)
	{
		UnitData data = _UnitlistHandler.selectUnit;
		if (data != null)
		{
			data.RemoveEquip(e.buttonIndex);
			CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
			CoreModalControl.Instance.CallUpdateDrawEvent();
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(data);	
		}
	}
	public void OnSetEquipA2Reject(CoreSystem.coreButtonEventData e)
	{
		UnitData data = e.selectTarget.GetComponent<SingleUnitBlockHandler>().data;
		OnSetEquipARejectExec(data, e.buttonIndex);
	}
	public void OnSetEquipA3Reject(CoreSystem.coreButtonEventData e)
	{
		UnitData data = e.selectTarget.GetComponent<UnitBlockHandler>().data;
		OnSetEquipARejectExec(data, e.buttonIndex);
	}
	/// <summary>
	/// Toggles one slot. A filled slot (non-empty name) is emptied. An empty slot is filled with
	/// the highest-index spare item of its type, but only if the list filter already shows that
	/// type; otherwise this click just sets the filter. An `equipID` of -1 marks an unusable slot
	/// and is ignored.
	/// </summary>
	public void OnSetEquipARejectExec(UnitData ud , int nx)
	{
		
		if (ud != null)
		{
			if (ud.equip[nx].equipID == -1) {return;}
			
			int n = ud.equip[nx].equipID;
			if (ud.equip[nx].name == string.Empty)
			{
				if (_EquiplistHandler.TestFilter(n))
				{
					ItemDataSet eq = GetEquipRare(ud, nx);
					if (eq!=null)
					{
						// The standby check comes after the filter step, so the list filter still
						// changes for a locked unit.
						if (ud.IsStandBy){LockError();return;}	
						ud.SetEquip(nx, eq.index);
						CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
					}
				}
				else
				{
					_EquiplistHandler.SetFilter( ud.equip[nx].equipID);
				}
			}
			else
			{
				// The filter is set before the standby check, so clicking a locked unit's item
				// still filters the list to that type.
				_EquiplistHandler.SetFilter( ud.equip[nx].equipID);
				if (ud.IsStandBy){LockError();return;}
				ud.RemoveEquip(nx);
				CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
			}
	
			CoreModalControl.Instance.CallUpdateDrawEvent();
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(ud);
		}
		
	}
	
	public void OnSetEquip0Reject(CoreSystem.coreButtonEventData e)
	{
		UnitData data = _DivisionlistHandler.selectDivision.unit[e.buttonIndex];
		if (data != null)
		{
			data.RemoveEquip(0);
			CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
			CoreModalControl.Instance.CallUpdateDrawEvent();
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(data);	
		}
	}
	
	public void OnSetEquip1Reject(CoreSystem.coreButtonEventData e)
	{
		UnitData data = _DivisionlistHandler.selectDivision.unit[e.buttonIndex];
		if (data != null)
		{
			data.RemoveEquip(1);
			CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
			CoreModalControl.Instance.CallUpdateDrawEvent();
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(data);	
		}
	}
	
	/// <summary>
	/// Prefers slot 0 and falls back to slot 1 only when slot 1 accepts the selected item's equip
	/// type; if neither matches, nothing happens.
	/// </summary>
	public void OnSetEquip0()
	{
		if (_EquiplistHandler.selectIndex==-1){return;}
		UnitData ud = _DivisionInfoHandler.selectUnit;
		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			int ix = _EquiplistHandler.selectIndex;

			if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}
			else if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
		}
	}
	
	/// <summary>
	/// Mirror of OnSetEquip0: prefers slot 1 and falls back to slot 0.
	/// </summary>
	public void OnSetEquip1()
	{
		if (_EquiplistHandler.selectIndex==-1){return;}
		UnitData ud = _DivisionInfoHandler.selectUnit;
		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			int ix = _EquiplistHandler.selectIndex;

			if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
			else if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}
		}
	}	
	
	public void OnSetEquipA()
	{
		if (_EquiplistHandler.selectIndex==-1){return;}
		UnitData ud = _UnitlistHandler.selectUnit;
		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			int ix = _EquiplistHandler.selectIndex;
			// When both slots take the same type, the first empty slot is filled; if both are
			// full, nothing changes rather than replacing slot 0.
			if (ud.equip[0].equipID == ud.equip[1].equipID && ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				if (ud.equip[0].name==string.Empty)
				{
					SetEquipExec(ud, 0, ix);
				}
				else if ( ud.equip[1].name==string.Empty)
				{
					SetEquipExec(ud, 1, ix);
				}
			}
			else if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}
			else if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
		}
	}	

	public void OnSetEquipADrop(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		// The dragged block's `data.index` is used directly as a position in `itemDatas`, and
		// `e.buttonIndex` picks the unit block under the drop; -1 means the drop missed every
		// target.
		int ix = e.selectTarget.GetComponent<EquipBlockHandler>().data.index;
		UnitData ud = _UnitlistHandler.GetUnit(e.buttonIndex).GetComponent<SingleUnitBlockHandler>().data;

		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}
			else if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
		}
	}
	
	public void OnSetEquip0Drop(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		int ix = e.selectTarget.GetComponent<EquipBlockHandler>().data.index;
		UnitData ud = _DivisionlistHandler.selectDivision.unit[e.buttonIndex];

		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}
			else if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
		}
	}
	
	public void OnSetEquip1Drop(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		int ix = e.selectTarget.GetComponent<EquipBlockHandler>().data.index;
		UnitData ud = _DivisionlistHandler.selectDivision.unit[e.buttonIndex];

		if (ud != null)
		{
			if (ud.IsStandBy){LockError();return;}	
			if (ud.equip[1].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 1, ix);
			}
			else if (ud.equip[0].equipID == _userData.itemDatas[ix].equipType.id)
			{
				SetEquipExec(ud, 0, ix);
			}			
		}
	}
	
	

	/// <summary>
	/// Shared by all equip paths: it sets the slot to item position `eq`, then plays the drop
	/// sound, redraws, and refreshes the info panel for that unit.
	/// </summary>
	public void SetEquipExec(UnitData ud , int n , int eq)
	{
		if (ud != null)
		{
			ud.SetEquip(n , eq);
			CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
			CoreModalControl.Instance.CallUpdateDrawEvent();
			_showInfo.GetComponent<IShowInfo>().InfomationDrawData(ud);	
		}
	}
	public void OnBayEquip(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		Debug.Log("OnBayEquip= " + e.buttonIndex);
		_EquiplistHandler.selectIndex = e.buttonIndex;
		
		ItemDataSet ids = _userData.itemDatas[_EquiplistHandler.selectIndex];
		// The check runs first, and its message (empty when every test passes) is passed to the
		// dialog together with the item and the callback that does the purchase.
		DialogFunction(OnBayEquipCheck(ids), ids , OnBayEquipExec, "アイテムを購入しますか？", false, this);
	}
	private string OnBayEquipCheck(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		
		// The batch is capped at the remaining room: limit 10, max 8, CountPer 4 gives n = 2.
		int n = ids.limit - ids.max < CountPer? ids.limit - ids.max : CountPer;
		if (ids.limit < ids.max+n)
		{
			return "所持個数が限界数に達してます。";
		}
		// `cost[0]` is the position of a material item, -1 when none is needed, and `cost[1]` is
		// how many are needed per unit bought; with `cost[1]` = 3 and n = 4, at least 12 must be
		// held.
		if (ids.cost[0] != -1 && _userData.itemDatas[ids.cost[0]].max < ids.cost[1]*n)
		{
			return _userData.itemDatas[ids.cost[0]].name + "が足りません。";	
		}
		// Resource slot 3 is the currency; price 50 with n = 4 needs at least 200.
		if (_userData.forceData.resource[3].now < ids.price * n)
		{
			return "コストが足りません。";		
		}
		return string.Empty;
	}
	
	public void OnBayEquipExec(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		// Recomputes n with the same formula as the check, so it charges for exactly the amount
		// that was checked, as long as `CountPer` is unchanged in between.
		int n = ids.limit - ids.max < CountPer? ids.limit - ids.max : CountPer;
		
		ids.max += n;
		if (ids.cost[0] != -1)
		{
			_userData.itemDatas[ids.cost[0]].max -= ids.cost[1]*n;
		}
		_userData.forceData.resource[3].now -= ids.price*n;
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundBuy);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}
	
	public void OnSaleEquip(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		Debug.Log("OnBayEquip= " + e.buttonIndex);
		_EquiplistHandler.selectIndex = e.buttonIndex;
		
		ItemDataSet ids = _userData.itemDatas[_EquiplistHandler.selectIndex];
		DialogFunction(OnSaleEquipCheck(ids), ids , OnSaleEquipExec, "アイテムを売却しますか？", false, this);
	}
	private string OnSaleEquipCheck(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		// Only unequipped stock (max - equips) can be sold, and the batch is capped by it: max 5,
		// equips 3, CountPer 4 gives n = 2.
		int n = ids.max - ids.equips < CountPer? ids.max - ids.equips : CountPer;
		if (ids.max - ids.equips < n)
		{
			return "所持個数が足りません。";		
		}
		if (!ids.sale)
		{
			return "売却できません。";		
		}
		return string.Empty;
	}
	
	public void OnSaleEquipExec(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		// The `sale` flag is checked again here because this method is public and can run without
		// the check.
		if (!ids.sale){return;}
		
		int n = ids.max - ids.equips < CountPer? ids.max - ids.equips : CountPer;
		
		ids.max -= n;
		// Integer division happens before the multiplication: price 10 gives 10/4 = 2 per item, so
		// n = 4 refunds 8.
		_userData.forceData.resource[3].now += ids.price/4*n;
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSale);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}
	
	public void OnSetAllEquip()
	{
	}
	
	
	/// <summary>
	/// Returns the item with the highest `index` among those that fit the slot's equip type and
	/// have at least one unequipped copy, or null if there are none.
	/// </summary>
	public ItemDataSet GetEquipRare(UnitData ud , int n)
	{
		List<ItemDataSet> t = _userData.itemDatas.FindAll(a=>a.equipType.id== ud.equip[n].equipID && a.max-a.equips > 0);
		t = t.OrderByDescending(a=>a.index).ToList();
		if (t.Count>0){return t[0];}
		return null;
	}
	
	/// <summary>
	/// A division on standby is refused before the dialog; the dialog-skip setting comes from the
	/// default options.
	/// </summary>
	public void OnSetDivEquip(CoreSystem.coreButtonEventData e)
	{
		if (_userData.Divisions.player[e.buttonIndex].IsStandby())
		{
			LockError();
			return;
		}
		
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, _userData.Divisions.player[e.buttonIndex], OnSetDivEquipExec, "師団に所属しているユニットに装備しますか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog, this);	
	}
	
	/// <summary>
	/// Only fills empty slots with the highest-index spare item; filled slots and units on standby
	/// are left alone.
	/// </summary>
	public void OnSetDivEquipExec(object obj)
	{
		DivisionData dd = (DivisionData)obj;
		
	
		foreach (DataSet.UnitData ud in dd.unit)
		{
			if (ud != null)
			{
				if (ud.IsStandBy){continue;}
				ItemDataSet eq = GetEquipRare(ud, 0);
				// `GetEquipRare` runs again for slot 1 after slot 0 is set, so slot 0's equip may
				// change which item is spare for slot 1.
				if (eq!=null && ud.equip[0].name==string.Empty)
				{
					ud.SetEquip(0, eq.index);
				}
				
				eq = GetEquipRare(ud, 1);
				if (eq!=null && ud.equip[1].name==string.Empty)
				{
					ud.SetEquip(1, eq.index);
				}
			}
		}
		
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}
	
	public void OnSetAllEquip(CoreSystem.coreButtonEventData e)
	{
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, null, OnSetAllEquipExec, "全師団に所属しているユニットに装備しますか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog, this);	
	}
	
	/// <summary>
	/// Same fill rule as OnSetDivEquipExec, applied to every player division whose leader is not
	/// -1.
	/// </summary>
	public void OnSetAllEquipExec(object obj)
	{
		List<DataSet.DivisionData> divisions = _userData.Divisions.player;
		
		foreach (DataSet.DivisionData dd in divisions)
		{
			if (dd.leader != -1)
			{
				foreach (DataSet.UnitData ud in dd.unit)
				{
					if (ud != null)
					{
						if (ud.IsStandBy){continue;}	

						ItemDataSet eq = GetEquipRare(ud, 0);
						if (eq!=null && ud.equip[0].name==string.Empty)
						{
							ud.SetEquip(0, eq.index);
						}
						
						eq = GetEquipRare(ud, 1);
						if (eq!=null && ud.equip[1].name==string.Empty)
						{
							ud.SetEquip(1, eq.index);
						}
					}
				}
			}
		}
	}
	
	
	public void OnRejectAllEquip(CoreSystem.coreButtonEventData e)
	{
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, null, OnRejectAllEquipExec, "全師団に所属しているユニットの装備を解除しますか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog, this);	
	}
	
	/// <summary>
	/// Clears both slots of every non-standby unit in each division with a leader.
	/// </summary>
	public void OnRejectAllEquipExec(object obj)
	{
		List<DataSet.DivisionData> divisions = _userData.Divisions.player;
		
		foreach (DataSet.DivisionData dd in divisions)
		{
			if (dd.leader != -1)
			{
				foreach (DataSet.UnitData ud in dd.unit)
				{
					if (ud != null)
					{
						if (ud.IsStandBy){continue;}	
						ud.RemoveEquip(0);
						ud.RemoveEquip(1);
					}
				}
			}
		}
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
	}
	
	
	public void OnRejectDivEquip(CoreSystem.coreButtonEventData e)
	{
		if (_userData.Divisions.player[e.buttonIndex].IsStandby())
		{
			LockError();
			return;
		}
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, _userData.Divisions.player[e.buttonIndex], OnRejectDivEquipExec, "師団に所属しているユニットの装備を解除しますか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog, this);	
	}
	
	/// <summary>
	/// Clears both slots of every non-standby unit in the given division.
	/// </summary>
	public void OnRejectDivEquipExec(object obj)
	{
		DivisionData dd = (DivisionData)obj;
		foreach (DataSet.UnitData ud in dd.unit)
		{
			if (ud != null)
			{
				if (ud.IsStandBy){continue;}
				ud.RemoveEquip(0);
				ud.RemoveEquip(1);
			}
		}
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
	}
	
	public void OnUsedItem(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		
		_EquiplistHandler.selectIndex = e.buttonIndex;
		ItemDataSet ids = _userData.itemDatas[_EquiplistHandler.selectIndex];
		// Only consumables can be used from this screen; other items return without a dialog.
		if (ids.equipType.id != (int)EquipType.ID.消耗品){return;}
		
		Debug.Log("OnUsedItem= " + e.buttonIndex);
		DialogFunction(OnUsedItemCheck(ids), ids , OnUsedItemExec, "アイテムを使用しますか？", false, this);
		
	}
	private string OnUsedItemCheck(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		// The check needs just one spare copy, while the Exec below uses a batch of up to
		// `CountPer`.
		int n =  1;
		if (ids.max - ids.equips < n)
		{
			return "所持個数が足りません。";		
		}
	
		return string.Empty;
	}
	
	public void OnUsedItemExec(object obj)
	{
		ItemDataSet ids = (ItemDataSet)obj;
		
		// Batch size is min(spare, CountPer): 3 spare with CountPer 10 uses 3.
		int n = ids.max - ids.equips < CountPer? ids.max - ids.equips : CountPer;
		
		ids.max -= n;
		
		ItemUseFunctions functions = new ItemUseFunctions();
		functions.OnExecUsed(ids.id, n);
		
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}
	

	

	public void OnRejectAllDeUnitEquip(CoreSystem.coreButtonEventData e)
	{
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, null, OnRejectAllDeUnitEquipExec, "師団に所属していないユニットの装備を解除しますか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog, this);	
	}
	
	public void OnRejectAllDeUnitEquipExec(object obj)
	{
	
				// Selects units with barrack 0, no division (-1) and not on standby, then clears
				// both slots of each.
				List<UnitData> ul = _userData.UnitData.player.FindAll(a=>a.barrack==0 && a.division == -1 && !a.IsStandBy);
				foreach (DataSet.UnitData ud in ul)
				{
					if (ud != null)
					{
						ud.RemoveEquip(0);
						ud.RemoveEquip(1);
					}
				}


		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
	}
	
	
	public void OnRejectAllUnitEquipEquip(CoreSystem.coreButtonEventData e)
	{
		if (e.buttonIndex == -1){return;}
		
		// Here `buttonIndex` is matched against the item's `index` field, not its list position,
		// and that same int is handed to the Exec as a boxed object.
		ItemDataSet ids = _userData.itemDatas.Find(a=>a.index==e.buttonIndex);
		

		
		string name = ids!=null? ids.name : string.Empty;

		
		// The dialog is skipped when no item matches or when no copy of it is equipped.
		if (ids == null || ids.equips == 0){return;}
		
		CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetClick);
		DialogFunction(string.Empty, e.buttonIndex, OnRejectAllUnitEquipEquipExec, string.Format("全てのユニットから「{0}」を\n装備解除しますか？",name), true, this);	
	}
	
	public void OnRejectAllUnitEquipEquipExec(object ev)
	{
		
		int ix = (int)ev;
		bool func = false;
	
				List<UnitData> ul = _userData.UnitData.player.FindAll(a=>a.barrack==0 && !a.IsStandBy);
				foreach (DataSet.UnitData ud in ul)
				{
					if (ud != null)
					{
						// `FindIndex` returns only the first slot holding the item, so a unit with
						// the item in both slots loses only one per run.
						int n = ud.equip.FindIndex(a=>a.index == ix);
						if (n > -1)
						{
							ud.RemoveEquip(n);
							func = true;
						}
					}
				}

		// The drop sound plays only if at least one unit actually lost the item.
		if (func)
		{
			CoreSystem.SoundManager5.Instance.PlaySystem(_soundSetDrop);
		}
	}
	
	
}
