/*
 * Builds the in-game menu bar and dispatches its buttons. Start may hide entry 8 on higher
 * difficulty outside debug, then links the remaining active, interactable entries into a wrapping
 * horizontal navigation. Update keeps isShow equal to whether focus is inside the menu, and
 * CallMainMenu uses that to move focus into the menu and back out. OnManuScene maps a button index
 * to an action: most indices close the modal and load a scene or go to a root node, while others
 * open modals such as save, load or options.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;
using System;
using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;
using UnityEngine.UI;

using DataSet;

public class MenuHandler : ComponentsBase {
	[SerializeField]
	private Selectable[] _menus;
	[SerializeField]
	private GameObject _startTarget;
	[SerializeField, SetComponent("this")]
	private coreSelectedEventExpander _coreSelectedEventExpander;

	private GameObject _returnTarget;
	[SerializeField]
	private AudioClip _soundOpen;
	[SerializeField]
	private string _helpImage = string.Empty;


	// Use this for initialization
	void Start() {
		isShow = false;

		// Entry 8 is hidden when difficulty exceeds 1 and debugLevel is 0; entry 9 then shifts
		// left 80 units to close the gap.
		if(_menus[8].gameObject.activeSelf && GameDatas.Instance.userData.gameData.difficulty > 1 && GameDatas.debugLevel == 0) {
			_menus[8].gameObject.SetActive(false);
		
			RectTransform rect = _menus[9].GetComponent<RectTransform>();
			Vector2 pos = rect.localPosition;
			pos.x -= 80;
			rect.localPosition = pos;
		}
	
		// Only visible, interactable entries join the navigation, and the last wraps to the first;
		// at least one must qualify, since items[Count-1] and items[0] are read.
		List<Selectable> items = new List<Selectable>();
		foreach(Selectable se in _menus) {
			if(se.gameObject.activeSelf && se.interactable) {
				items.Add(se);
			}
		}
		NavigationSetters.HorizontalSetter(items.ToArray(), items[items.Count-1], items[0]);
	}
	
	// Update is called once per frame
	void Update() {
		isShow = CoreModalControl.IsCheckSelect(_menus);
	}

	public void CallMainMenu() {
		CallMainMenu(isShow);
	}


	public void CallMainMenu(bool b) {
		// When focus is outside the menu, the current selection is remembered and the start target
		// is focused; otherwise focus returns to the remembered selection.
		if(!b) {
			_returnTarget = coreExpanderEventBase.backupSelectTarget;
			CoreModalControl.SetfocusActiveSelect(_startTarget);
		}
		else {
			CoreModalControl.SetfocusActiveSelect(_returnTarget);
		}
	}

	public GameObject GetReturn() {
		return _menus[0].gameObject;
	}

	public void OnAllLock(bool b) {
		GetComponent<CanvasGroup>().interactable = b;
	}

	/// <summary>
	/// Shows a yes/no dialog from the Dialog modal and runs ac only on yes; if that modal or its
	/// DialogControl is absent, nothing happens. flg is passed through to the dialog.
	/// </summary>
	public void DialogFunction(System.Action ac, string txt, bool flg) {
		GameObject temp = CoreModalControl.Instance.GetModal("Dialog");
		DialogControl _dialogControl = null;
		if(temp)
			_dialogControl = temp.GetComponent<DialogControl>();
		
		if(_dialogControl != null) {
			_dialogControl.QueueDialogSwitch(txt, (bool b)=> {
				if(b) {
					ac();
				}
			}, DialogControl.Mode.YesNo, flg);
		}
	}

	public void OnManuScene(coreButtonEventData ev) {
		switch (ev.buttonIndex) {
			case 0:

				// In battle mode the return goes to the event battle scene instead of the map;
				// menumode is set to 1 in both cases.
				if(MapSelectorControl.battleMode) {
					CoreModalControl.Instance.restorModalEvent(()=> {
						SceneManager.LoadScene("EventBattleScene");
					});
				}
				else {
					CoreModalControl.Instance.restorModalEvent(()=> {
						SceneManager.LoadScene("MapScene");
					});
				}

				MapControl.menumode = 1;
				break;

			case 1:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					SceneManager.LoadScene("TreatmentScene");
				});
				
				break;

			case 2:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					SceneManager.LoadScene("FormationScene");
				});
				
				break;

			case 3:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					SceneManager.LoadScene("EquipmentScene");
				});
				
				break;

			case 4:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					SceneManager.LoadScene("BarrackScene");
				});
				
				break;

			case 5:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					SceneManager.LoadScene("ResearchScene");
				});
				
				break;

			case 6:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.activeModal("InfoSub");
				break;

			case 7:
				SoundManager5.Instance.PlaySystem(_soundOpen);

				// Win skip asks for confirmation first; on yes, battle mode also sets the event
				// battle result before the modal closes and the root node goes to win.
				DialogFunction(()=>{
					if(MapSelectorControl.battleMode) {
						defaultNodeEventClass.EventBattleRes = true;
					}
					CoreModalControl.Instance.restorModalEvent(()=> {
						RootManagers.RootManager.GoRootNode("win");
					});

				}, "勝利スキップを使用します。\nよろしいですか？", GameDatas.Instance.optoinData.defaultOption.sleepDialog);
				break;

			case 8:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.restorModalEvent(()=> {
					RootManagers.RootManager.GoRootNode("end");
				});
				break;


			case 9: //　セーブ
				SoundManager5.Instance.PlaySystem(_soundOpen);

				// Save and load share the SaveLoad modal; the mode is set before activation so the
				// modal opens in that mode.
				GameObject loadSaveOne = CoreModalControl.Instance.GetModal("SaveLoad");
				if(loadSaveOne != null) {
					loadSaveOne.GetComponent<SaveLoadControl>().setMode(SaveLoadControl.ModeType.Save);
					CoreModalControl.Instance.activeModal(loadSaveOne);
				}
				break;

			case 10: //　ロード
				SoundManager5.Instance.PlaySystem(_soundOpen);
				
				GameObject _LoadSaveOne = CoreModalControl.Instance.GetModal("SaveLoad");
				if(_LoadSaveOne != null) {
					_LoadSaveOne.GetComponent<SaveLoadControl>().setMode(SaveLoadControl.ModeType.Load);
					CoreModalControl.Instance.activeModal(_LoadSaveOne);
				}
				break;

			case 11: //　クイックセーブ
				SoundManager5.Instance.PlaySystem(_soundOpen);
				GameObject _QusickSaveSheet = CoreModalControl.Instance.GetModal("SaveLoad");
				if(_QusickSaveSheet != null) {
					_QusickSaveSheet.GetComponent<SaveLoadControl>().OnQuickSaveCall();
				}
				break;

			case 12: //　クイックロード
				SoundManager5.Instance.PlaySystem(_soundOpen);
				GameObject _QusickLoadSheet = CoreModalControl.Instance.GetModal("SaveLoad");
				if(_QusickLoadSheet != null) {
					// When OnQuickLoadCall returns false, the modal layer is locked with
					// setLock(true).
					if(!_QusickLoadSheet.GetComponent<SaveLoadControl>().OnQuickLoadCall()) CoreModalControl.Instance.setLock(true);
				}
				break;

			case 13:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				CoreModalControl.Instance.activeModal("OptionScene");
				break;

			case 14:
				SoundManager5.Instance.PlaySystem(_soundOpen);
				// Help opens only when a help image name is configured and the HelpScene modal
				// exists.
				if(!string.IsNullOrEmpty(_helpImage)) {
					GameObject _Helper = CoreModalControl.Instance.GetModal("HelpScene");
					if(_Helper != null) {
						_Helper.GetComponent<HelpControl>().SetData(_helpImage);
						CoreModalControl.Instance.activeModal(_Helper);
					}
				}
				break;
		}
	}
}
