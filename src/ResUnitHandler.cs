/*
 * Draws one cell of the research grid. The cell shows up to five unit icons, lit up to the reached
 * level, plus a completion badge, the cost with its resource image and up to three medal
 * requirements. A block overlay hides the inner panel until the cell is open. Set stores the data
 * and calls DataDaraw, which reads that data together with the shared user data. SetActive shows
 * or hides the panel and hands the click expander this cell's index, or -1 when hidden. SetEnable
 * swaps the block overlay against the click expander.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResUnitHandler : ComponentsBase {

	[System.NonSerialized]
	public DataSet.ResearchMatrixSet data = null;
	[SerializeField]
	[SetComponent ("panel/back/icons/icon{0}", 5)]
	private Image[] _icon = null;
	[SetComponent ("panel/back/icons/icon{0}/job", 5)]
	[SerializeField]
	private Image[] _Jobicon = null;
	[SetComponent ("panel/back/comment")]
	[SerializeField]
	private CoreSystem.valueControl _comment;
	[SerializeField]
	[SetComponent ("panel/back/comp")]
	private GameObject _comp = null;
	[SetComponent ("panel/back/etc/costimage")]
	[SerializeField]
	private CoreSystem.valueControl _cost;
	[SetComponent ("panel/back/etc/level")]
	[SerializeField]
	private CoreSystem.valueControl _level;
	[SerializeField]
	[SetComponent ("panel/back/costs/cost{0}", 3)]
	private CoreSystem.valueControl[] _status = null;
	[SetComponent ("panel/back/costs/cost{0}/Text", 3)]
	[SerializeField]
	private CoreSystem.valueControl[] _costtext = null;
	[SetComponent ("block")]
	[SerializeField]
	private Image _block = null;
	[SetComponent ("this")]
	[SerializeField]
	private Button _button = null;
	[SetComponent ("panel")]
	[SerializeField]
	private GameObject _panel = null;
	[SerializeField]
	[SetComponent ("panel/back")]
	private GameObject _back = null;
	[SetComponent ("this")]
	[SerializeField]
	private CoreSystem.coreButtonExpander _coreButtonExpander;

	// 情報ウインドウ用
	public GameObject ShowInfo;
	// 準備完了開放フラグ
	private int _standby = 0;

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// A null argument is ignored, so the previous data and drawing stay as they were.
	/// </summary>
	public void Set (DataSet.ResearchMatrixSet d) {
		if (d != null) {
			data = d;
			DataDaraw ();
		}
	}

	public void DataDaraw () {

		// The overlay colour is reset before the null check, so a redraw without data still
		// returns it to half-transparent white; completed cells re-tint it blue further down.
		_block.color = new Color (1.0F, 1F, 1f, 0.5F);

		if (data == null) {
			return;
		}

		for (int ii = 0; ii < 5; ii++) {
			if (ii < data.levelmax) {
				// The icon's GameObject name serves as a cache key, so sprites load only when the
				// expected image name changes; the job icon is set only if GetUnit returns a unit.
				if(_icon [ii].name != GetImageName (data, ii)) {
					_icon [ii].sprite = GetImageFile (data, ii);
					_icon [ii].name = GetImageName (data, ii);
					DataSet.UnitData ud = data.GetUnit (ii);
					if (ud != null) {
						_Jobicon [ii].sprite = BinaryLoad.Load<Sprite> (ExValue.jobImage [ud.job]);
					}
				}
				_icon [ii].gameObject.SetActive (true);
				// Example: with levelmax 4 and level 2, slots 0–1 are full colour, slots 2–3 are
				// greyed and slot 4 is hidden.
				if (ii < data.level) {
					_icon [ii].color = new Color(1.0f, 1F, 1f, 1F);
				} else {
					_icon [ii].color = new Color(0.5f, 0.5F, 0.5f, 1F);
				}
			} else {
				_icon [ii].gameObject.SetActive (false);
			}
		}
		
		_level.value1 = data.level;
		_comp.SetActive (data.IsComp);
		if (data.IsComp) {
			_comment.text = string.Empty;
			_cost.value1 = 0;
			_cost.SetImage(ExValue.resourceImage [data.pay]);
			for (int i = 0; i < 3; i++) {
				_status [i].gameObject.SetActive (false);
			}
		} else {
			_comment.text = data.comment;
			_cost.value1 = data.GetPay();
			_cost.SetImage(ExValue.resourceImage [data.pay]);
			for (int i = 0; i < 3; i++) {
				// A medalion of -1 marks an unused requirement slot, which stays hidden.
				if (data.medalions [i] != -1) {
					int iii = data.GetMedal (i);
					if (iii > 0) {
						_status [i].value1 = iii;
						_costtext [i].text = _userData.medalData [data.medalions [i]].symbol;
						// With auto-buy on, the threshold drops to 0 and the count turns red only
						// when the held amount is negative. Otherwise it turns red when holdings
						// fall short, e.g. holding 2 against a requirement of 3.
						int medalImageTargetColor = _userData.defaultScreenSet.toAutoMedalBuy ? 0 : iii;
						_status [i].targetImage.color = _userData.forceData.medals [data.medalions[i]] < medalImageTargetColor ? Color.red : Color.white;
					}
					_status [i].gameObject.SetActive (iii > 0);
				} else {
					_status [i].gameObject.SetActive (false);
				}
			}
		}
		
		// A closed cell keeps the overlay on, hides its contents and cannot be clicked.
		_block.enabled = !data.open;
		_back.SetActive (data.open);
		if (data.IsComp) {
			_block.color = new Color (0f, 0.5f, 1f, 0.5F);
		}
		_coreButtonExpander.enableClick = data.open;
	}

	public void SetActive (bool b, int n) {
		_panel.SetActive (b);
		if (b) {
			_coreButtonExpander.buttonIndex = n;
		} else {
			_coreButtonExpander.buttonIndex = -1;
		}
	}

	/// <summary>
	/// Takes the same branch as GetImageFile, so the name cached in DataDaraw matches the sprite
	/// actually loaded; slots with opendata of -1 use openimage[1].
	/// </summary>
	public string GetImageName (DataSet.ResearchMatrixSet d, int i) {
		if (d.opendata [i] != -1) {
			DataSet.UnitData ud = d.GetUnit (i);
			return ud.image1 [4];
		}
		return d.openimage [1];
	}

	/// <summary>
	/// Unit portraits come from the "ics" multi-sprite sheet by image1[4]; other slots load
	/// openimage[1] as a single sprite.
	/// </summary>
	public Sprite GetImageFile (DataSet.ResearchMatrixSet d, int i) {
		if (d.opendata [i] != -1) {
			DataSet.UnitData ud = d.GetUnit (i);
			return BinaryLoad.LoadSpriteMultiple ("ics", ud.image1 [4]);
		}
		return BinaryLoad.Load<Sprite> (d.openimage [1]);
	}

	/// <summary>
	/// The event's button index goes straight to GetUnit; nothing happens without data or an info
	/// window.
	/// </summary>
	public void OnShowInfo (CoreSystem.coreButtonEventData e) {
		if (data != null && ShowInfo != null) {
			ShowInfo.GetComponent <IShowInfo> ().InfomationDrawData (data.GetUnit (e.buttonIndex));
		}
	}

	public void ReSet () {
		
	}

	/// <summary>
	/// Passing true shows the overlay and disables the click expander component; false does the
	/// reverse.
	/// </summary>
	public void SetEnable (bool b) {
		_block.enabled = b;
		_coreButtonExpander.enabled = !b;
	}
}
