/*
 * Shows one division's status in a UI card. Set stores the division, and DataDaraw copies its
 * stats, leader marker, skill toggle, six unit icons and standby lock into the child widgets. The
 * card's background can slide 25 units left or right except while the division is on standby. The
 * click handlers pass an index to a serialized UnityEvent or send a unit's data to the IShowInfo
 * on _showInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using CoreSystem;
using DataSet;

public class UnitGroupHandler : ComponentsBase {

	/// <summary>
	/// Serializable so int listeners can be bound in the Inspector.
	/// </summary>
	[System.Serializable]
	public class viewCallbackEvent : UnityEvent<int> {}

	/// <summary>ステータス反映する.</summary>
	private DivisionData _data;

	[SerializeField]
	[SetComponent("Background/Panel/GName")]
	private Text _uniName;
	[SerializeField]
	[SetComponent("Background/Panel/Pow")]
	private valueControl _Pow;
	[SerializeField]
	[SetComponent("Background/Panel/Def")]
	private valueControl _Def;
	[SerializeField]
	[SetComponent("Background/Panel/Spd")]
	private valueControl _Spd;
	[SerializeField]
	[SetComponent("Background/Panel/Wis")]
	private valueControl _Wis;
	[SerializeField]
	[SetComponent("Background/Panel/Life")]
	private valueControl _Life;
	[SerializeField]
	[SetComponent("Background/Panel/GaugeSp")]
	private valueControl _GaugeSp;
	[SerializeField]
	[SetComponent("Background/Panel/APar")]
	private valueControl _APar;
	[SerializeField]
	[SetComponent("Background/Panel/UnitIcon/icon_leader")]
	private RectTransform _LeaderImage;
	private int            _Leader;
	[SerializeField]
	[SetComponent("Background/Panel/TCost")]
	private CoreSystem.valueControl _TCost;
	[SerializeField]
	[SetComponent("Lock")]
	private GameObject _Lock;
	/// <summary>ユニットアイコン格納.</summary>
	[SerializeField]
	[SetComponent("Background/Panel/UnitIcon/icon_unit{0}", 6)]
	private GameObject[] _Icons;

	[CheckComponent("Background")]
	[SerializeField]
	private RectTransform _Background;
	[SerializeField, SetComponent("this")]
	private SideSelectorButton _sideSelectorButton;

	/// <summary>組み換え用ボタン.</summary>
	[SerializeField]
	[SetComponent("Background/Panel/Button")]
	private coreButtonExpander _shiftButton;
	[SerializeField]
	[SetComponent("Background/Panel/Number")]
	private coreButtonExpander _Number;
	[SerializeField]
	[SetComponent("Background/Panel/Toggle")]
	private Toggle _ToggleSkill;
	[SerializeField]
	[SetComponent("Background/Panel/Toggle/Label")]
	private Text _LabelSkill;
	[SerializeField, SetComponent("this")]
	private coreToggleExpander _coreToggleExpander;

	[SerializeField][SetComponent("Background/Panel")] GameObject _Panel;
	[SerializeField] GameObject _showInfo;

	[SerializeField] viewCallbackEvent _viewCallback;

	/// <summary>
	/// When set, the leader marker is mirrored and defeated units are greyed out.
	/// </summary>
	[SerializeField] bool _revLeader;

	public DivisionData data { get { return _data; } }

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Reads exactly six slots, so u needs at least six entries. A null slot clears the sprite but
	/// keeps the previous colour. The sprite name comes from image1[4] in the "ics" set.
	/// </summary>
	public void SetIcons(UnitData[] u){
		for(int i = 0; i < 6; i++) {
			var im = _Icons[i].GetComponent<Image>();
			if (u[i] != null) {
				im.overrideSprite = BinaryLoad.LoadSpriteMultiple("ics", u[i].image1[4]);
				if(_revLeader) {
					if (u[i].hp.now <= 0) {
						im.color = Color.gray;
					} else {
						im.color = Color.white;
					}
				} else {
					im.color = Color.white;
				}
			} else {
				im.overrideSprite = null;
			}
		}
	}

	/// <summary>
	/// -1 hides the marker without moving it. For n = 2 the marker sits at x = 60, or at 150 − 60 =
	/// 90 when _revLeader is set.
	/// </summary>
	public void SetLeader(int n) {
		if (n != -1) {
			Vector2 pos = _LeaderImage.localPosition;
			if (_revLeader) {
				pos.x = 30 * 5 - n * 30;
			} else {
				pos.x = n * 30;
			}
			_LeaderImage.localPosition = pos;
		}
		_LeaderImage.gameObject.SetActive(n != -1);
	}
	
	/// <summary>
	/// Overwrites every icon colour, including the grey set by SetIcons for defeated units. The
	/// same flag also enables or disables the shift button.
	/// </summary>
	public void SetBlockLock(bool b) {
		if(b) {
			for (int i = 0; i < 6; i++) {
				var im = _Icons[i].GetComponent<Image>();
				im.color = Color.white;
			}
		} else {
			for (int i = 0; i < 6; i++) {
				var im = _Icons[i].GetComponent<Image>();
				im.color = new Color(0.4f,0.4f,0.4f,1);
			}
		}
		
		if (_shiftButton != null) {
			_shiftButton.ButtonTarget.interactable = b;
			_shiftButton.enableClick = b;
		}
	}

	/// <summary>
	/// 値の反映.
	/// </summary>
	/// <param name="d">ステータス計算するデータ</param>
	public void Set(DataSet.DivisionData d)
	{
		// データに値が入っていなかったら通す
		if (d != null) {
			// A null argument keeps the previous division and just redraws it.
			_data = d;
		}

		DataDaraw();
	}

	public void DataDaraw()
	{
		// Nothing is drawn until a division has been set.
		if( _data == null )
			return;

		if (_Panel != null) {
			_Panel.SetActive(_data.leader != -1);
		}

		if (_uniName != null) {
			_uniName.text = _data.unique;
		}
		
		// Indices used below: 0 power, 1 defence, 2 speed, 3 wisdom, 4 max life, 5 current life.
		// The list must have at least six entries.
		int[] ret = _data.GetStatusAll().ToArray();
		_Life.value1	 = ret[5];
		_Life.max1 = ret[4];
		// Life turns green only at full health, for example 80/80.
		_Life.color = ret[4] == ret[5] ? Color.green : Color.white;
		if(_Pow != null) {
			_Pow.Set(ret[0]);
		}
		if (_Def != null) {
			_Def.Set(ret[1]);
		}
		if (_Spd != null) {
			_Spd.Set(ret[2]);
		}
		if (_Wis != null) {
			_Wis.Set(ret[3]);
		}
		if (_GaugeSp != null) {
			// Force is scaled down by 100, so a force of 250 becomes 2.5.
			_GaugeSp.Set((float)_data.force / 100.0f, 5);
		}
		if (_APar != null) {
			_APar.Check(_data.progress);
		}
		if (_TCost != null) {
			_TCost.value1 = _data.GetHealthCost(TreatmentControl.HealthPer);
		}
		SetLeader(_data.leader);


		if (_ToggleSkill != null) {
			// State 2 turns the toggle on and colours the skill label red.
			_ToggleSkill.isOn = _data.state == 2;
			coreToggleExpander cte = _ToggleSkill.GetComponent<coreToggleExpander>();
			if(cte != null) {
				// Tags the toggle with the division index so its events identify this division.
				cte.buttonIndex = _data.index;
			}
		}
		if(_LabelSkill != null) {
			SkillData sd = _data.GetTrick();
			string color = _data.state == 2 ? "red" : "white";
			if (sd != null) {
				_LabelSkill.text = string.Format("<color={0}>{1}</color>",color, sd.name);
			} else {
				// With no skill the label is blanked.
				_LabelSkill.text = "";
			}
		}
		SetIcons(_data.unit);
		if (_Lock != null) {
			_Lock.SetActive(_data.IsStandby());
		}
		
		// A division on standby shows the lock and ignores toggle clicks.
		_coreToggleExpander.enableClick = !_data.IsStandby();
	}

	public void SetSildRight(bool b) {
		if(b) {
			// 待機の時はアニメーションしない
			if (_data.IsStandby())
				return;
			// Slides 25 units right over 0.3 s. A standby division returns early and stays put.
			_Background.DOAnchorPosX(25, 0.3f).SetEase(Ease.OutCubic);
		} else {
			// Kills any running slide first, so it cannot overwrite the reset to x = 0.
			_Background.DOKill();
			var sd = _Background.anchoredPosition;
			sd.x = 0;
			_Background.anchoredPosition = sd;
		}
	}

	public void SetSildLeft(bool b) {
		if (b) {
			// 待機の時はアニメーションしない
			if (_data.IsStandby())
				return;
			// Mirrors SetSildRight with a 25-unit slide to the left.
			_Background.DOAnchorPosX(-25, 0.3f).SetEase(Ease.OutCubic);
		} else {
			_Background.DOKill();
			var sd = _Background.anchoredPosition;
			sd.x = 0;
			_Background.anchoredPosition = sd;
		}
	}

	/// <summary>
	/// GameObjectのクリックイベントに設定を行う。
	/// </summary>
	public void OnClickThrow()
	{
		// Passes the click on to CoreModalControl, using this card's GameObject.
		CoreModalControl.ExecuteEventClick(base.gameObject);
	}

	public void OnViewCallback(int n) {
		_viewCallback.Invoke(n);
	}

	public void OnViewCallback(coreButtonEventData e) {
		// Passes on the button's index, not the event object itself.
		_viewCallback.Invoke(e.buttonIndex);
	}

	public void OnUnitInfoView(coreButtonEventData e) {
		// The button index selects a unit slot, and an empty slot does nothing. _showInfo must
		// carry an IShowInfo component.
		UnitData d = _data.unit[e.buttonIndex];

		if (d != null) {
			var o = _showInfo.GetComponent<IShowInfo>();
			o.InfomationDrawData(d);
		     
		}
	}


}
