/*
 * Tactics selection window for battleDivision[1]. OnOpen calls Init, which labels a 6×5 button
 * grid, one group of five per division slot, with each unit's tactics and then fades the window in
 * via ShowMotion. Hovering a button calls OnEnter with slot*10+index to fill the explanation text
 * and icon, and OnExit clears them. isMove blocks hover and right-click while either show or hide
 * coroutine runs. TagExec locks input and runs tags as cues on the battle view, with OnCallback
 * unlocking input afterwards. Closing saves system data and hands the modal back via HideMotion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DataSet;

namespace BattleSystem
{
	public class TacticsControl : ControlBase
	{
		/// <summary>
		/// バトルビュー
		/// </summary>
		[SerializeField]
		private BattleView m_ViewBase;

		/// <summary>
		/// バトル計算クラス
		/// </summary>
		[SerializeField]
		private BattleCalc bc;

		/// <summary>
		/// バトル操作クラス
		/// </summary>
		[SerializeField]
		private BattleControl m_battleControl;

		/// <summary>
		/// ボタンオブジェクト一覧
		/// </summary>
		[SerializeField]
		private List<GameObject> button;

		/// <summary>
		/// 解説文
		/// </summary>
		[SerializeField]
		private GameObject comment;

		/// <summary>
		/// 選択アイコン
		/// </summary>
		[SerializeField]
		private GameObject icon;

		/// <summary>
		/// 解説文背景パネル
		/// </summary>
		[SerializeField]
		private GameObject panel;

		/// <summary>
		/// 班
		/// </summary>
		DataSet.DivisionData dv = null;
		/// <summary>
		/// True while ShowMotion or HideMotion is animating; hover, exit and right-click do nothing
		/// then.
		/// </summary>
		bool isMove;

		public override void ResetControlComponents()
		{
			SetControlComponents();
		}

		public override void OnAddModal()
		{
		}
		/*開始時に行う初期化処理*/
		void Start()
		{
			comment.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;

			//ボタン調整値算出
			SetNavigation();
		}

		//ボタンナビゲーション用のカーソルセット
		private void SetNavigation(){
			// Button index is n*5+k: up and down move within a group of five, and left and right
			// move between groups. Vertical moves wrap across paired groups 0↔3, 1↔4 and 2↔5.
			// Sideways moves cycle through groups 0,1,2 and 3,4,5. For example, button 7 (n=1,
			// k=2) goes down to 8, up to 6, left to 2 and right to 12. At least 30 buttons are
			// required.
			for(int n=0;n < 6;n ++){
				for(int k=0;k < 5;k ++){
					var nav = button [n * 5 + k] .GetComponent<Button> ().navigation;

					//上下
					if (k == 4) {
						if(n == 0){nav.selectOnDown = button [15] .GetComponent<Button> ();}
						if(n == 1){nav.selectOnDown = button [20] .GetComponent<Button> ();}
						if(n == 2){nav.selectOnDown = button [25] .GetComponent<Button> ();}
						if(n == 3){nav.selectOnDown = button [0] .GetComponent<Button> ();}
						if(n == 4){nav.selectOnDown = button [5] .GetComponent<Button> ();}
						if(n == 5){nav.selectOnDown = button [10] .GetComponent<Button> ();}
					} else {
						nav.selectOnDown = button [n * 5 + k + 1] .GetComponent<Button> ();
					}
					if (k == 0) {
						if(n == 0){nav.selectOnUp = button [19] .GetComponent<Button> ();}
						if(n == 1){nav.selectOnUp = button [24] .GetComponent<Button> ();}
						if(n == 2){nav.selectOnUp = button [29] .GetComponent<Button> ();}
						if(n == 3){nav.selectOnUp = button [4] .GetComponent<Button> ();}
						if(n == 4){nav.selectOnUp = button [9] .GetComponent<Button> ();}
						if(n == 5){nav.selectOnUp = button [14] .GetComponent<Button> ();}
					} else {
						nav.selectOnUp = button [n * 5 + k - 1] .GetComponent<Button> ();
					}
					//左右
					if (n == 0) {
						nav.selectOnLeft = button [ 10 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 5 + k] .GetComponent<Button> ();
					}
					if (n == 1) {
						nav.selectOnLeft = button [ 0 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 10 + k] .GetComponent<Button> ();
					}
					if (n == 2) {
						nav.selectOnLeft = button [ 5 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 0 + k] .GetComponent<Button> ();
					}
					if (n == 3) {
						nav.selectOnLeft = button [ 25 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 20 + k] .GetComponent<Button> ();
					}
					if (n == 4) {
						nav.selectOnLeft = button [ 15 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 25 + k] .GetComponent<Button> ();
					}
					if (n == 5) {
						nav.selectOnLeft = button [ 20 + k] .GetComponent<Button> ();
						nav.selectOnRight = button [ 15 + k] .GetComponent<Button> ();
					}
					// Navigation is a struct, so the edited copy only takes effect once written
					// back.
					button [n * 5 + k] .GetComponent<Button> ().navigation = nav;
				}
			}
		}

		//戦術ボタン作成用
		private void MakeButton(int i,int k,TacticsDataSet tds){
			// A null entry leaves the button blank.
			if (tds == null) {
				button [i * 5 + k].transform.FindChild ("Text").GetComponent<Text> ().text = string.Empty;
				return;
			}
			var col = "<color=white>";
			// The tactic currently set for the division is starred in magenta, but only on the
			// slot recorded as its user.
			if (tds.id == dv.tactics.id && dv.tactics.user == i) {
				col = "<color=magenta>★";
			}
			// The shown level is cost/100 in integer division, so cost 350 reads Lv.3.
			button [i * 5 + k].transform.FindChild ("Text").GetComponent<Text> ().text = col+" Lv." + tds.cost/100 + " " + tds.name+"</color>";
		}

		/*初期化*/
		public void Init()
		{
			// Always works on the division at index 1.
			dv = bc.battleDivision[1];

			//画面にセットする値を表示値に送る
			//班の部隊数分ループ
			for (int n = 0; n < dv.divs.Length; n++) {
				//配置済か色々チェックして調べる
				if (dv.CheckUnit(n) == true) {
					//ユニットデータを取得
					var ud = dv.unit [n];
					//戦術数だけループ
					for (int k = 0; k < ud.tactics.Count; k++){
						//ユニット戦術戦術リストにあって、ユニットレベル以下のレベルの戦術を探す
						DataSet.TacticsDataSet tds = GameDatas.Instance.userData.tacticsDatas.Find (a => a.id == ud.tactics [k].id && a.level <= ud.level);
						// tds is null when the tactic is not in user data or its level exceeds the
						// unit's, and that button is then blanked.
						MakeButton (n, k, tds);
					}
				} else {
					//ダミー戦術を発生させる
					for (int k = 0; k < 5; k++){
						// A slot that fails CheckUnit gets all five labels cleared.
						MakeButton (n, k, null);
					}
				}
			}
			//トーンを上げながら表示
			StartCoroutine (ShowMotion());
		}

		/*コールバック時の実行動作*/
		public void OnCallback()
		{
			//戦術設定終了後の動作設定
			OnUnlockInput();
		}

		/// <summary>
		/// コントロールがカーソル上にある時
		/// </summary>
		/// <param name="i">部隊番号×10＋戦術番号</param>
		public void OnEnter(int i)
		{
			if (isMove) { return;}
			// The argument packs slot and tactic, e.g. 23 gives slot 2 and tactic 3.
			var m = i / 10;
			var skill = i % 10;
			if (dv.divs [m] == -1) {return;}
			//ユニットデータを取得
			var ud = dv.unit [m];
			if (skill >= ud.tactics.Count) {OnExit ();
				return;}
			//ユニット戦術戦術リストにあって、ユニットレベル以下のレベルの戦術を探す
			DataSet.TacticsDataSet tds = GameDatas.Instance.userData.tacticsDatas.Find (a => a.id == ud.tactics [skill].id && a.level <= ud.level);
			// The icon is loaded before the tds check, but OnExit resets it to blank when no
			// tactic is found.
			icon.GetComponent<Image> ().sprite = Resources.Load<Sprite> (ud.image1[4]);
			if (tds == null) {OnExit ();
				return;}
			string com = "";
			//名称、必要霊力
			com += "Lv."+tds.cost/100 + " " + tds.name + "\n";
			//解説文
			com += tds.comment.Replace(';', '\n');
			comment.transform.FindChild("Text").GetComponent<Text>().text = com;
		}

		/// <summary>
		/// カーソルが離れた時
		/// </summary>
		public void OnExit()
		{
			if (isMove) { return;}
			comment.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
			icon.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("battles/icblank");
		}

		/// <summary>
		/// 表示する
		/// </summary>
		public IEnumerator ShowMotion()
		{
			// StartCoroutine runs this part at once, so isMove is already true when OnOpen
			// continues.
			isShow = true;
			isMove = true;
			gameObject.SetActive (true);
			// Pixel-perfect is off while the panel moves and back on after 0.5 s.
			GetComponent<Canvas>().pixelPerfect = false;
			canvasGroup.alpha = 0.0f;
			// The panel slides to y=100, while HideMotion sends it to 620.
			panel.GetComponent<RectTransform> ().DOAnchorPosY (100f, 0.5f).SetEase (Ease.OutElastic);
			canvasGroup.DOFade(1, 0.2f).SetEase (Ease.Linear);
			yield return new WaitForSeconds(0.5f);
			GetComponent<Canvas>().pixelPerfect = true;
			CoreModalControl.Instance.setLock(true);
			Debug.Log("+++戦術設定表示+++");
			isMove = false;
			yield break;
		}

		/// <summary>
		/// 表示を隠す
		/// </summary>
		public IEnumerator HideMotion()
		{
			isMove = true;
			// System data is saved before the close animation starts.
			GameDatas.Instance.saveSystemDatas();
			GetComponent<Canvas>().pixelPerfect = false;
			panel.GetComponent<RectTransform> ().DOAnchorPosY (620f, 0.5f).SetEase (Ease.OutCubic);
			canvasGroup.DOFade (0, 0.2f).SetEase (Ease.Linear);
			// Waits 1 s even though the slide and fade finish by 0.5 s.
			yield return new WaitForSeconds(1f);
			GetComponent<Canvas>().pixelPerfect = true;
			isShow = false;
			// The modal is restored before endTacticsShow is cleared on BattleControl.
			CoreModalControl.Instance.restorModal(gameObject);
			isMove = false;
			m_battleControl.endTacticsShow = false;
			Debug.Log("---戦術設定消去---");
			yield break;
		}

		/// <summary>
		/// 表示を隠す
		/// </summary>
		public void OnWindowHide()
		{
			StartCoroutine (HideMotion ());
		}

		/// <summary>
		/// 最初の表示演出
		/// </summary>
		public override void OnOpen()
		{
			// Init starts ShowMotion, and the input and modal-event calls follow it.
			isShow = true;

			Debug.Log("<color=red><b>TacticsControl.OnOpen()</b></color>");

			panel.SetActive(true);

			Init();

			OnUnlockInputFirst();
			EndModelEvent();
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public override void OnClose()
		{


			Debug.Log("OnClose()");
			// isShow is cleared here immediately, and again by HideMotion after its wait.
			OnWindowHide();

			isShow = false;
			EndModelEvent();
		}

		public void TagExec(List<string> tags)
		{
			Debug.Log("<color=red><b>　->TagExec() tags.Count="+tags.Count+"</b></color>");

			// The timing covers locking input, queuing, and the ExecCue call up to its return.
			var sw1 = Time.realtimeSinceStartup;
		    // クリックを受け付けない
		    OnlockInput();

			// CUEクリアー
			m_ViewBase.ResetCue();
			// CUE追加
			foreach (var  tag in tags)
			{
				 // Cues run in the order of tags, after ResetCue has emptied the queue.
				 m_ViewBase.AddCue(tag);
			}
		    // CUE実行
		   	m_ViewBase.ExecCue(OnCallback);

			sw1 = Time.realtimeSinceStartup - sw1;
            Debug.Log("<b>タグ実行処理時間 : " + sw1.ToString("0.00000") + "</b>");
		}

		public override void OnKeyUpdate()
		{
		}

		/// <summary>
		/// 右クリックされた時の動作設定
		/// </summary>
		public override void OnRightClick()
		{
			// Right-click only works outside animations and triggers the "Panel/Return" button.
			if(isMove == false){
				Debug.Log("右くりっく");
				CoreModalControl.ExecuteEventClick("Panel/Return");
			}
		}

		/// <summary>
		/// マウスのクリックを検知
		/// </summary>
		public override void OnClick()
		{
		}
	}
}
