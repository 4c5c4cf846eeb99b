/*
 * Controls the research screen. On its first open it marks row-0 entries as open, restores the
 * last page and plays the open cue. Page buttons and arrows change the static page and rebuild the
 * grid through ResearchListHandler. To level up, OnLevelUp shows the unit and either opens the
 * ResearchConform modal, when the quitDialog option is set, or calls OnLevelUpS. OnLevelUpS runs
 * CheckLevelUp and, on success, OnLevelUpExec. That step deducts medals and resource, applies the
 * level through SetLevelUp and requests a redraw. Medal requirements travel as a flat list of
 * (medal index, count) pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchControl : ControlBaseT<ResearchView> {

	// 専用クラス
	public class matrixDatas {
		// 右ののマトリックス番号
		public int right;
		// 下の方向のマトリックス番号
		public int down;
		// 情報
		public DataSet.ResearchMatrixSet data;

		public matrixDatas () {
			right = -1;
			down = -1;
			data = null;
		}
	}

	[SetComponent ("RawImage")]
	[SerializeField]
	private UnityEngine.UI.RawImage _RawImage;
	[SerializeField]
	[SetComponent ("Stage/Research")]
	private ResearchListHandler _researchListHandler;
	[SetComponent ("Stage/Research/count")]
	[SerializeField]
	private SideSelectorButton _sideSelectorButton;
	[SetComponent ("./MedallionBuy")]
	[SerializeField]
	private MedallionBuyControl _MedallionBuyControl;
	[SerializeField]
	[SetComponent ("Stage/InfoUnitPrefab")]
	private UnitInfoHandler _InfoUnitPrefab;

	// サウンド初期設定
	[SerializeField]
	private AudioClip _soundSetCheck = null;
	[SerializeField]
	private AudioClip _soundSetClick = null;

	// マトリックスのデータをセット
	private List<matrixDatas> _datas;

	// 画面ページ遷移状態記憶用
	private static int _page = 0;

	// Use this for initialization
	void Start () {
		// The background texture is chosen by the current mission id and left unset when there is
		// no mission.
		if (_userData.gameData.missionData != null) {
			_RawImage.texture = BinaryLoad.LoadResources<Texture2D> (ExValue.GetBackImage (_userData.gameData.missionData.id));
		}
		_sideSelectorButton.SetSelect (_userData.defaultScreenSet.toBarrack);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnOpen () {
		StatusHandler.memoText = "コスト消費してユニットを新規雇用します。また、拠点投資で収益強化が可能です。";
		// When already shown, only a redraw and input unlock happen; the page is not rebuilt.
		if (isShow) {
			CoreModalControl.Instance.CallUpdateDrawEvent ();
			OnUnlockInput ();
			EndModelEvent ();
		} else {
			MatrixOpen ();
			SetPage (_page);
			isShow = true;
			m_ViewBase.ResetCue ();
			m_ViewBase.AddCue ("open");  // 拡大
			m_ViewBase.AddCue ("wait");  // 待ち
			m_ViewBase.ExecCue (delegate () {
				OnUnlockInputFirst ();
				EndModelEvent ();
				// The first time a screen with this object's name finishes opening, its flag is
				// recorded and the help button is clicked once.
				if (!_systemData.defaultScreenSet.IsScreenFlag (gameObject.name)) {
					_systemData.defaultScreenSet.AddScreenFlag (gameObject.name);
					CoreModalControl.ExecuteEventClick ("uiInfo_bt_que");
				}
			});
		}
	}

	public override void OnClose () {
		isShow = false;
		OnlockInput (); // ロックをする
		m_ViewBase.ResetCue ();
		m_ViewBase.AddCue ("close");
		m_ViewBase.AddCue ("wait");  // 待ち
		m_ViewBase.ExecCue (EndModelEvent);
	}

	public override void OnKeyUpdate () {
		if (Input.GetButtonDown ("Task")) {
			var a = GameObject.Find ("MenuPanelPrefab");
			if (a != null) {
				a.GetComponent <MenuHandler> ().CallMainMenu ();
			}
		} else if (Input.GetButtonDown ("HelpMode")) {
			CoreModalControl.ExecuteEventClick ("MenuPanelPrefab/uiInfo_bt_que");
		}
	}

	public override void OnRightClick () {
		CoreModalControl.ExecuteEventClick ("MenuPanelPrefab/Toggle_map");
	}

	public override void OnClick () {

	}

	// モーダル状態になったとき
	public override void OnAddModal () {
		CoreModalControl.Instance.activeModal (gameObject);
	}

	public void MatrixOpen () {
		// The position in ResearchMatrixData doubles as the index into labOpens; entries in row 0,
		// the top-left grid cell, are opened unconditionally.
		for (int ii = 0; ii < _userData.ResearchMatrixData.Count; ii++) {
			DataSet.ResearchMatrixSet data = _userData.ResearchMatrixData [ii];

			if (data.row == 0) {
				_userData.forceData.labOpens [ii] = true;
			}
		}
	}

	// 開発表示
	public void OnSelectMatrix (CoreSystem.coreButtonEventData ev) {
		// -1 is the index ResUnitHandler gives a hidden cell.
		if (ev.buttonIndex == -1) {
			return;
		}
		DataSet.ResearchMatrixSet rms = _researchListHandler.GetData (ev.buttonIndex);
		// GetUnit at the current level gives the unit that the next level-up would bring.
		DataSet.UnitData uds = rms.GetUnit (rms.level);
		if (uds != null && rms.open) {
			_InfoUnitPrefab.DrawData (uds, null);
		}
	}

	public void SeetToBarrack (string s, float n) {
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetCheck);
		// The selector's float value is truncated to an int setting.
		_userData.defaultScreenSet.toBarrack = (int)n;
	}

	private void SetPage (int n) {
		_page = n;
		_researchListHandler.SetupMatrixData (_page);
		CoreModalControl.Instance.CallUpdateDrawEvent ();
	}

	// ボタンのページをセット
	// ev : イベントデータ
	public void OnSetPage (CoreSystem.coreButtonEventData ev) {
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		SetPage (ev.buttonIndex);
	}

	// ボタンのモードを逆方向に切り替える
	// ev : イベントデータ
	public void SetModeTypeR (CoreSystem.coreButtonEventData ev) {
		// Steps backwards with wrap-around: from page 0 it goes to 6.
		_page--;
		_page = _page < 0 ? 6 : _page;
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		SetPage (_page);
	}

	// ボタンのモードを順方向に切り替える
	// ev : イベントデータ
	public void SetModeTypeL (CoreSystem.coreButtonEventData ev) {
		// Steps forwards with wrap-around: from page 6 it goes back to 0.
		_page++;
		_page = _page > 6 ? 0 : _page;
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		SetPage (_page);
	}

	// 発展実行する！
	// ev : イベントデータ
	public void OnLevelUp (CoreSystem.coreButtonEventData ev) {
		
		if (ev.buttonIndex == -1) {
			return;
		}
		DataSet.ResearchMatrixSet rms = _researchListHandler.GetData (ev.buttonIndex);
		// A completed entry returns before any sound or dialog.
		if (rms.IsComp) {
			return;
		}
		DataSet.UnitData uds = rms.GetUnit (rms.level);
		if (uds != null && rms.open) {
			_InfoUnitPrefab.DrawData (uds, null);
		}
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		// With the quitDialog option set, the ResearchConform modal receives the index, the unit
		// and infotext for the current level instead of running the level-up; if that modal is not
		// found, nothing happens.
		if (GameDatas.Instance.optoinData.defaultOption.quitDialog) {
			GameObject s = CoreModalControl.Instance.GetModal ("ResearchConform");
			if (s != null) {
				s.GetComponent<ResearchConformtControl> ().SetData (ev.buttonIndex, rms.GetUnit (rms.level), rms.infotext [rms.level]);
				CoreModalControl.Instance.activeModal (s);
			}
		} else {
			OnLevelUpS (ev);
		}
	}

	// 発展実行する！
	// ev : イベントデータ
	public void OnLevelUpS (CoreSystem.coreButtonEventData ev) {

		if (ev.buttonIndex == -1) {
			return;
		}
		// Checked again because this public method can be reached without passing through
		// OnLevelUp.
		if (_researchListHandler.GetData (ev.buttonIndex).IsComp || !_researchListHandler.GetData (ev.buttonIndex).open) {
			return;
		}

		// ダイアログチェックメソッドを呼び出す
		string check = CheckLevelUp (ev.buttonIndex);
		// An empty string means every check passed; otherwise the message is queued as a Check
		// dialog and nothing is deducted.
		if (check == string.Empty) {
			// チェックに問題が無ければダイアログは表示させない
			OnLevelUpExec (ev.buttonIndex);
		} else {
			// ダイアログを表示
			dialogcontrol.QueueDialog (check, null, DialogControl.Mode.Check);
		}
	}

	// 発展実行実行！
	private void OnLevelUpExec (int n) {

		// 情報取得
		DataSet.ResearchMatrixSet md = _researchListHandler.GetData (n);

		// 研究に必要なメダルを取得
		List<int> a = GetMedalSetting (md);

		// With auto-buy, the list is replaced by the one returned from OnCreateAutoMedalExec,
		// which the loop below reads with the same pair layout.
		if (_userData.defaultScreenSet.toAutoMedalBuy) {
			a = _MedallionBuyControl.OnCreateAutoMedalExec (a);
		}

		// コストと数値を減らす
		for (int ii = 0; ii < a.Count; ii += 2) {
			_userData.forceData.medals [a [ii]] -= a [ii + 1];
		}
		// The resource named by pay is charged the amount from GetPay after the medals.
		_userData.forceData.resource [md.pay].now -= md.GetPay ();

		// 情報をアップデートする
		_researchListHandler.SetLevelUp (n);

		CoreModalControl.Instance.CallUpdateDrawEvent ();
	}

	// 研究に必要なメダルを取得 ={IN MedSet1[0] MedSet1[1] MedSet2[0] MedSet2[1] MedSet3[0] MedSet3[1]}
	// m   : 研究
	private List<int> GetMedalSetting (DataSet.ResearchMatrixSet m) {
		// Skips slots with medalion -1 or a required count of 0; e.g. medalions {4,-1,9} with
		// counts 2 and 0 give [4,2].
		List<int> res = new List<int> ();
		// 取得モデルを全検索する
		for (int ii = 0; ii < 3; ii++) {
			if (m.medalions [ii] != -1) {
				int a = m.GetMedal (ii);
				if (a > 0) {
					res.Add (m.medalions [ii]);
					res.Add (a);
				}
			}
		}
		return res;
	}
		
	// 発展チェック
	// n : ボタンインデクス
	// return : 問題があれば文字列を戻し、無ければ空白を戻す
	private string CheckLevelUp (int n) {

		// 研究技術取得
		DataSet.ResearchMatrixSet md = _researchListHandler.GetData (n);

		if (_userData.defaultScreenSet.toAutoMedalBuy) {

			// A null result from the auto-buy check means the medals could not be generated, which
			// ends the check with a message.
			List<object> a = _MedallionBuyControl.CheckOnCreateAutoMedal (GetMedalSetting (md));
			if (a == null) {
				return "メダリオンが生成できませんでした。";
			}

			// When pay equals 2, the first element of the check result is added to the cost, e.g.
			// GetPay 100 plus 30 requires 130 of that resource.
			int z = md.pay == 2 ? (int)a [0] + md.GetPay () : md.GetPay ();
			if (_userData.forceData.resource [md.pay].now < z) {
				return "コストが足りません。";
			}
		} else {
			// 取得モデルを全検索する
			for (int ii = 0; ii < 3; ii++) {
				// Without auto-buy, every required medal must already be held in full; the first
				// shortfall returns its message.
				if (md.medalions [ii] != -1) {
					int reqMeda = md.GetMedal (ii);
					if (reqMeda > 0) {
						// 手持ち検索
						int hand = _userData.forceData.medals [md.medalions [ii]];
						if (hand < reqMeda) {
							return "メダリオンが足りません。";
						}
					}
				}
			}

			// The cost is checked only after all medals, so a medal shortage is reported first.
			if (_userData.forceData.resource [md.pay].now < md.GetPay ()) {
				return "コストが足りません。";
			}
		}

		return string.Empty;
	}

	public void OnInvestmentShow (CoreSystem.coreButtonEventData ev) {
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		CoreModalControl.Instance.activeModal ("Investment");
	}

	public void OnMedallionShow (CoreSystem.coreButtonEventData ev) {
		CoreSystem.SoundManager5.Instance.PlaySystem (_soundSetClick);
		CoreModalControl.Instance.activeModal ("MedallionBuy");
	}
}
