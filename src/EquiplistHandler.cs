/*
 * Lists the player's items for the current mode and equipment-type filter, and binds each list row
 * to that mode's actions. Any change of filter, sort, mode or drop target ends in
 * OnCallUpdareDraw, which rebuilds _itemData and passes its count to the list expander. The
 * expander then calls OnSetDrawData for each row with an index into _itemData, or -1 for an empty
 * row. Selecting a row sends its item to the info panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using DataSet;
using UnityEngine.UI;

public class EquiplistHandler : ComponentsBase, ICallUpdareDraw, ICoreListExpander{
	[SerializeField][SetComponent("ListPanel")]
	private coreListExpander _coreListExpander;
	[System.NonSerialized]
	public List<DivisionData> data;
	[SerializeField][SetComponent("./InfoUnitPrefab")]
	private GameObject _showInfo;
	/// <summary>
	/// _DropTarget, _LeftTarget and _StartTarget are all read at _DropTargetNumber, so each needs
	/// an entry for every number passed to SwapDropTarget.
	/// </summary>
	[SerializeField]
	private GameObject[] _DropTarget;
	[SerializeField]
	private int _DropTargetNumber;
	[SerializeField]
	private GameObject[] _LeftTarget;
	[SerializeField]
	private GameObject[] _StartTarget;
	/// <summary>
	/// Toggle i is on exactly when the filter equals i, and the filter is compared with an item's
	/// equipType.id.
	/// </summary>
	[SerializeField][SetComponent("filter/Toggle{0}", 12)]
	private Toggle[] _Button;
	[SerializeField][SetComponent("pages/type{0}", 4)]
	private GameObject[] _ModeTypes;

	[SerializeField][SetComponent("SortButton")]
	protected SideSelectorButton _SortButton;

	[SerializeField]
	private coreButtonEvent _OnSubmit;
	[SerializeField]
	private coreButtonEvent _OnHome;
	[SerializeField]
	private coreButtonEvent _OnBaySubmit;
	[SerializeField]
	private coreButtonEvent _OnSaleSubmit;
	[SerializeField]
	private coreButtonEvent _OnUseSubmit;
	[SerializeField]
	private coreButtonEvent _OnCountPer;
	[SerializeField]
	private coreButtonEvent _OnCountSort;

	private List<ItemDataSet> _itemData;
	[SerializeField][SetComponent("info")]
	private EquiplistInfoHandler _EquiplistInfoHandler;
	[SerializeField]
	private AudioClip _soundSetCheck;
	[SerializeField]
	private AudioClip _soundSetClick;
	
	public int selectIndex = -1;
	/// <summary>
	/// isFlits is the equipment-type filter; isSorts 0 sorts by ascending item index and any other
	/// value sorts descending.
	/// </summary>
	public class SwitchDatas{
		public int isFlits;
		public int isSorts;
		public SwitchDatas(){
			isFlits = 0;
			isSorts = 0;
		}
	}
	[SerializeField]
	private SwitchDatas _switchDatas = new SwitchDatas();

	private void Start(){
		_coreListExpander.SetInit(this);
		_DropTargetNumber = 0;
	}

	private void Update(){
	}

	public void SetSwitchDatas()
	{
		_coreListExpander.ResetListPosition();
		for(var i = 0; i < _Button.Length; i++) {
			_Button[i].isOn = _switchDatas.isFlits == i;
		}

		_SortButton.SetSelect(_switchDatas.isSorts);

		OnCallUpdareDraw();
	}

	/// <summary>
	/// The float from the sort selector is truncated to an int, and the redraw goes through
	/// CoreModalControl's update-draw event instead of a direct OnCallUpdareDraw call.
	/// </summary>
	public void OnSetSortPer(string s, float f){
		_switchDatas.isSorts = (int)f;
		SoundManager5.Instance.PlaySystem(_soundSetCheck);
		CoreModalControl.Instance.CallUpdateDrawEvent();
	}

	public void SetFilter(coreButtonEventData ev){
		SetFilter(ev.buttonIndex);
	}

	/// <summary>
	/// Does nothing when n is already the filter, so pressing the active toggle plays no sound and
	/// keeps the scroll position.
	/// </summary>
	public void SetFilter(int n){
		if(_switchDatas.isFlits != n){
			_switchDatas.isFlits = n;

			for(int i = 0; i < _Button.Length; i++) {
				_Button[i].isOn = _switchDatas.isFlits == i;
			}

			_coreListExpander.ResetListPosition();

			SoundManager5.Instance.PlaySystem(_soundSetCheck);
			OnCallUpdareDraw();
		}
	}

	public bool TestFilter(int n) {
		return _switchDatas.isFlits == n;
	}

	/// <summary>
	/// Static, so every instance shares the mode and it keeps its value while the class stays
	/// loaded.
	/// </summary>
	static public int modeType = 0;
	public void SetModeType(coreButtonEventData ev){
		modeType = ev.buttonIndex;
		SoundManager5.Instance.PlaySystem(_soundSetClick);

		_coreListExpander.ResetListPosition();
		OnCallUpdareDraw();
	}

	/// <summary>
	/// Steps the mode down with wraparound (0 becomes -1, then 3); the page toggle is switched on
	/// and its buttonIndex becomes the mode.
	/// </summary>
	public void SetModeTypeL(coreButtonEventData ev){
		modeType--;
		modeType = modeType < 0 ? 3 : modeType;
		var selectable = _ModeTypes[modeType].GetComponent<Selectable>();
		if(selectable != null){
			selectable.GetComponent<Toggle>().isOn = true;
			modeType = selectable.GetComponent<coreToggleExpander>().buttonIndex;
			SoundManager5.Instance.PlaySystem(_soundSetClick);
			_coreListExpander.ResetListPosition();
			OnCallUpdareDraw();
		}
	}

	public void SetModeTypeR(coreButtonEventData ev){
		modeType++;
		modeType = modeType > 3 ? 0 : modeType;
		var selectable = _ModeTypes[modeType].GetComponent<Selectable>();
		if(selectable != null){
			selectable.GetComponent<Toggle>().isOn = true;
			modeType = selectable.GetComponent<coreToggleExpander>().buttonIndex;
			SoundManager5.Instance.PlaySystem(_soundSetClick);
			_coreListExpander.ResetListPosition();
			OnCallUpdareDraw();
		}
	}

	private bool FindType(ItemDataSet u){
		if(_switchDatas == null || u == null){
			return false;
		}
		if(_switchDatas.isFlits == u.equipType.id){
			return true;
		}
		return false;
	}

	private bool CountType(ItemDataSet u){
		return true;
	}

	/// <summary>
	/// Modes 0 and 3 accept a positive count, or a count of zero or more for equipType.id 11; mode
	/// 2 adds the sale flag to that test; mode 1 takes non-negative counts whose material cost is
	/// none (-1) or a material item with a non-negative count.
	/// </summary>
	private bool ModeType(ItemDataSet u){
		switch(modeType){
			case 0:
				return (u.max > 0 && u.equipType.id != 11) || (u.max >= 0 && u.equipType.id == 11);
			case 1:
				return (u.max >= 0 && u.cost[0] == -1) || (u.max >= 0 && !(_userData.itemDatas[u.cost[0]].max < 0));
			case 2:
				return (u.max > 0 && u.equipType.id != 11 && u.sale) || (u.max >= 0 && u.equipType.id == 11 && u.sale);
			case 3:
				return (u.max > 0 && u.equipType.id != 11) || (u.max >= 0 && u.equipType.id == 11);
			default:
				return false;
		}
	}

	/// <summary>
	/// For example, with filter 2 and isSorts 1, only items of equipType.id 2 that pass the mode
	/// test remain, highest index first.
	/// </summary>
	private List<ItemDataSet> GetDrawItemData(){
		var list = _userData.itemDatas.FindAll(a => ModeType(a) && FindType(a));
		IOrderedEnumerable<ItemDataSet> sorted;
		if(_switchDatas.isSorts == 0){
			sorted = list.OrderBy(a => a.index);
		}else{
			sorted = list.OrderByDescending(a => a.index);
		}
		return sorted.ToList();
	}

	/// <summary>
	/// An empty row (-1) is hidden, gets buttonIndex -1 and has dragging disabled.
	/// </summary>
	public void OnSetDrawData(GameObject g, int n, bool b){
		var block = g.GetComponent<EquipBlockHandler>();
		if(n == -1){
			block.SetVisible(false);
			var toggle = g.GetComponent<coreToggleExpander>();
			toggle.buttonIndex = -1;
			g.GetComponent<coreToggleExpander>().enabled = true;
			g.GetComponent<coreDrugExpander>().enabled = false;
		}else{
			block.Set(_itemData[n], b);
			var toggle = g.GetComponent<coreToggleExpander>();
			toggle.enabled = true;
			// The row carries the item's own index, and OnSelect uses it to look the item up in
			// _userData.itemDatas.
			toggle.buttonIndex = _itemData[n].index;
			switch(modeType){
				case 0:
					toggle.ResetClick();
				break;
				case 1:
					toggle.SetClick(_OnBaySubmit);
				break;
				case 2:
					toggle.SetClick(_OnSaleSubmit);
				break;
				case 3:
					toggle.SetClick(_OnUseSubmit);
				break;
			}

			var key = g.GetComponent<coreKeyExpander>();
			key.enabled = true;
			key.SetOnHome(_OnCountPer);
			switch(modeType){
				case 0:
					key.SetOnSubmit(_OnSubmit);
				break;
				case 1:
				case 2:
				case 3:
					key.ResetOnSubmit();
				break;
			}

			var drug = g.GetComponent<coreDrugExpander>();
			drug.enabled = true;
			// Only mode 0 rows drag, and they drop on the current target, so a target change needs
			// a redraw.
			drug.enableDrag = modeType == 0;
			drug.SetDropTarget(_DropTarget[_DropTargetNumber]);
			block.SetVisible(true);
		}

		switch(modeType){
			case 0:
				StatusHandler.memoText = "師団メンバーや、前線ユニットに装備をセットします。";
			break;
			case 1:
				StatusHandler.memoText = "アイテムを購入します。素材として特定の鉱石を必要とするものもあります。";
			break;
			case 2:
				StatusHandler.memoText = "所有しているアイテムを売却します。";
			break;
			case 3:
				StatusHandler.memoText = "消費アイテムを使用します。";
			break;
		}
	}

	/// <summary>
	/// Links the rows to each other and to the list's side navigation, then reselects the
	/// remembered entry, or resets the list position when there is none.
	/// </summary>
	public void OnSetNavigation(GameObject[] g){
		var selectables = NavigationSetters.ConvertArray(g);
		NavigationSetters.SetterSelectable(selectables, 1);
		NavigationSetters.SideSetterSelectable(selectables, _coreListExpander.navigation);
		if(_coreListExpander.SelectSelectable == null){
			_coreListExpander.ResetListPosition();
		}else{
			_coreListExpander.SetSelect();
		}
	}

	public void OnCallUpdareDraw(){
		_itemData = GetDrawItemData();
		_coreListExpander.SetDataCount(_itemData.Count);
	}

	public void OnSelect(coreButtonEventData e) {
		selectIndex = e.buttonIndex;
		if(selectIndex != -1){
			_EquiplistInfoHandler.InfomationDrawData(_userData.itemDatas[selectIndex]);
		}else{
			_EquiplistInfoHandler.InfomationDrawData(null);
		}
	}

	/// <summary>
	/// The redraw rebinds each row's drop target before focus moves to the new target's start
	/// object.
	/// </summary>
	public void SwapDropTarget(int n){
		_DropTargetNumber = n;
		OnCallUpdareDraw();

		CoreModalControl.SetfocusActiveSelect(_StartTarget[_DropTargetNumber]);
	}

	public void OnReturnSelectRight() {
		CoreModalControl.SetfocusActiveSelect(_LeftTarget[_DropTargetNumber]);
	}
}
