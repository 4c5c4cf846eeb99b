/*
 * Shows a unit's details in a panel that resizes to its content. With a unit it fills a
 * loyalty-dependent line, the name, the comment, the portrait, up to two divine icons and the job
 * icon, and sets the height to 600. With null it hides the unit panel and shrinks to 150. The
 * message text is set in both cases. The overload without parameters redraws the last unit and
 * message stored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CoreSystem;

public class ResearchUnitInfoHandler : ComponentsBase {

	// グラフィックスリソース
	[SerializeField]
	[SetComponent ("unitpanel/Text/Script")]
	private CoreSystem.valueControl _spri;
	[SerializeField]
	[SetComponent ("unitpanel/Text/Comment")]
	private CoreSystem.valueControl _com;
	[SerializeField]
	[SetComponent ("unitpanel/Mask/Image")]
	private Image _unitImage;
	[SerializeField]
	[SetComponent ("unitpanel/Name/Divine{0}", 2)]
	private Image[] _divine;
	[SetComponent ("unitpanel/Name/Job")]
	[SerializeField]
	private Image _job;
	[SerializeField]
	[SetComponent ("unitpanel/Name")]
	private CoreSystem.valueControl _Name;
	[SetComponent ("Text2")]
	[SerializeField]
	private CoreSystem.valueControl _Text2;
	[SerializeField]
	[SetComponent ("unitpanel")]
	private GameObject _unitpanel = null;

	// データ記憶用
	private DataSet.UnitData _data;
	private string _mes;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DrawData () {
		DrawData (_data, _mes);
	}

	public void DrawData (DataSet.UnitData u, string s) {
		_data = u;
		_mes = s;

		if (_data != null) {
			List<int> ss = _data.GetStatus ();

			// Loyalty bands choose the line: below 150 uses script[0], each further 200 moves up
			// one, and 750 or more uses script[4]; e.g. 400 picks script[2].
			if (_data.loyalty < 150) {
				_spri.text = _data.script [0];
			} else if (_data.loyalty < 350) {
				_spri.text = _data.script [1];
			} else if (_data.loyalty < 550) {
				_spri.text = _data.script [2];
			} else if (_data.loyalty < 750) {
				_spri.text = _data.script [3];
			} else {
				_spri.text = _data.script [4];
			}

			_Name.text = _data.unique;
			// Semicolons are stripped from the comment before display.
			_com.text = _data.comment.Replace (";", string.Empty);
			_unitImage.sprite = BinaryLoad.Load<Sprite> (_data.image1 [0]);
			for (int ii = 0; ii < 2; ii++) {
				// A divine value of -1 hides that icon slot.
				if (_data.divine [ii] != -1) {
					_divine [ii].sprite = BinaryLoad.Load<Sprite> (ExValue.divineImage [_data.divine [ii]]);
					_divine [ii].gameObject.SetActive (true);
				} else {
					_divine [ii].gameObject.SetActive (false);
				}
			}

			_job.sprite = BinaryLoad.Load<Sprite> (ExValue.jobImage [_data.job]);

			Vector2 sss = GetComponent <RectTransform> ().sizeDelta;
			sss.y = 600;
			GetComponent <RectTransform> ().sizeDelta = sss;
			_unitpanel.SetActive (true);
		} else {
			Vector2 sss = GetComponent <RectTransform> ().sizeDelta;
			sss.y = 150;
			GetComponent <RectTransform> ().sizeDelta = sss;
			_unitpanel.SetActive (false);
		}

		_Text2.text = _mes;
	}
}
