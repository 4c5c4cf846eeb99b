/*
 * Drives one unit's status card in the battle screen. Init stores the formation data, collapses
 * the card and loads its sprites with zeroed numbers. Show then unfolds the card with a DOTween
 * sequence whose last step, CreateAnims, tweens HP, the four stats and the HP gauge up to the
 * stored values. During battle, Anims, Recovery, Death and Revive restyle the same card. HPG, POW,
 * DEF, SPD and WIS write their backing field and its Text together, so each tween step updates the
 * display. Pointer and click handlers pass make's powered and unit indices on to the unit viewer
 * and the battle UI handler.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using BattleSystem;

namespace BattleSystem
{
	public class StatusControl : MonoBehaviour
	{
		public GameObject backs;				//ランクフレーム
		public GameObject image;				//ユニット画像

		public GameObject button;				//ボタン
		public GameObject job;					//兵種
		public GameObject leader;				//隊長
		public GameObject target;				//ターゲット表示
		public GameObject BattleCursor;			//戦闘カーソル
		public List<GameObject> divine;			//神属性

		public GameObject gaugeHP;		//HPゲージ
		public GameObject textHP;			//HPゲージ数値
		public List<GameObject> status;	//各種ステータス数値
		public Material grayscale;		//死亡画像
		public Sprite attacker;			//攻撃側
		public Sprite damager;			//防御側
		public GameObject deathPanel;		//死亡画像
		public GameObject cancel;			//キャンセルボタン

		private GameObject unitViewer;

		private BattleUiHandler m_battleUiHandler;

		private BattleCalc bc;					//バトル計算用クラス
		private BattleView BV;					//バトルビュー
		private BattleControl btlctl;			//バトルコントロール

		private Material normal;				//通常時のマテリアル
		private List<Color> statusColor;	//減少時の表示色

		private MakeCode make;				//編成データ
		private Vector3 pos;
		/// <summary>
		/// Flat index handed to the unit viewer, set in Init as powered * 6 + unit.
		/// </summary>
		private int uo;

		private int _HP;
		private int _pow;
		private int _def;
		private int _spd;
		private int _wis;

		private static Dictionary<string, int> amu;

		/*Awakeで初期化*/
		void Awake()
		{
			// unitViewer may be missing; OnEnter and OnExit check it for null, while the three
			// CanvasUi lookups and UiPanel assume their objects exist.
			unitViewer = GameObject.Find ("CanvasUnitViewer");
			m_battleUiHandler = GameObject.Find("UiPanel").GetComponent<BattleUiHandler>();
			bc = GameObject.Find ("CanvasUi").GetComponent<BattleCalc>();
			BV = GameObject.Find ("CanvasUi").GetComponent<BattleView>();
			btlctl = GameObject.Find ("CanvasUi").GetComponent<BattleControl>();
		}

		/*開始時のみ1回実行*/
		void Start()
		{
			// Revive colours status[n] with statusColor[n], so status must not hold more than
			// these four entries.
			statusColor = new List<Color>();
			statusColor.Add(new Color (1.0f, 0f, 0f));
			statusColor.Add(new Color (0.968627450f, 0.58823529f, 0.129411760f));
			statusColor.Add(new Color (0.192156870f, 1.0f, 0.062745100f));
			statusColor.Add(new Color (0f, 0.92156863f, 1f));
		}

		/*ステータス設定*/
		public void Init(MakeCode _mk,Vector3 pos)
		{
			make = _mk;
			// For example, powered 1 and unit 2 give uo = 8.
			uo = make.powered * 6 + make.unit;

			this.transform.localPosition = Vector3.zero;
			GetComponent<RectTransform> ().anchoredPosition = pos;
			// A Y scale of 0 keeps the card invisible until Show tweens it back to 1.
			GetComponent<RectTransform> ().localScale = new Vector3(1,0,1);
			// The marker is only shown when the formation flags this unit and a target object is
			// assigned.
			if(_mk.target && target!=null){OnTarget();}

			// SetStatus needs make, so it must come after make is stored.
			SetStatus();
		}

		public void OnEnter(coreButtonEventData b){
			// The viewer only opens while BattleControl accepts input, but OnExit hides it
			// regardless, so a panel opened earlier still closes.
			if (unitViewer != null && btlctl.inputMode) {
				unitViewer.GetComponent<UnitViewerControl> ().ShowPanel(uo);
			}
		}
		public void OnExit(coreButtonEventData b){
			if (unitViewer != null) {
				unitViewer.GetComponent<UnitViewerControl> ().HidePanel();
			}
		}
			

		public void OnSelected(coreButtonEventData b){
			Debug.Log("フォーカス移動");
			CoreModalControl.Instance.SetSelect(cancel);
		}

		/*自軍側ユニットの決定動作*/
		public void OnClickPlayer(coreButtonEventData b){
			Debug.Log("決定(OnClickPlayer)したよ。[" + make.powered+ "組" + make.unit + "番]");
			// -1 means no target is set when a player-side card is chosen.
			m_battleUiHandler.target = -1;
		}

		/*敵軍側ユニットの決定動作*/
		public void OnClickEnemys(coreButtonEventData b){
			Debug.Log("決定(OnClickEnemys)したよ。[" + make.powered+ "組" + make.unit + "番]");
			// Dead enemies cannot be chosen; only the unit index is handed over, not powered.
			if (bc.battleDivision [make.powered].unit [make.unit].DEATH == false) {
				m_battleUiHandler.target = make.unit;
				m_battleUiHandler.SetTarget ();
				}
		}

		/*ターゲット時に表示*/
		public void OnTarget(){
			target.SetActive(true);
		}

		/*ターゲット解除*/
		public void OffTarget(){
			target.SetActive(false);
		}

		/*バトルカーソル表示*/
		public void SetBattleCursor(int n){
			// 0 shows the attacker sprite, 1 shows the defender sprite with a shake, and any other
			// value hides the cursor, which is how Show clears it with -1.
			switch(n){
			case 0:
				BattleCursor.SetActive (true);
				BattleCursor.GetComponent<Image> ().sprite = attacker;
				break;
			case 1:
				BattleCursor.SetActive (true);
				BattleCursor.GetComponent<Image> ().sprite = damager;
				// The shake only plays when the battle view has a positive move time; its length
				// comes from BV.SetMove(0.5f).
				if (BV.moveTime > 0) {
					BattleCursor.transform.DOShakePosition (BV.SetMove(0.5f), new Vector3 (15, 15, 15), 60, 60f).SetEase(Ease.Linear);
				}
				break;
			default:
				BattleCursor.SetActive (false);
				break;
			}
		}

		/*ユニットステータス表示*/
		public void Show(){
			SetBattleCursor (-1);
			gameObject.SetActive (true);

			// After a wait, the card flickers open with seven 0.05 s yoyo loops. Because 7 is odd,
			// the last loop ends at scale 1. The flicker is delayed by unit index times
			// SetMove(0.1f, false), so unit 3 starts three steps after unit 0. It settles with
			// OutExpo, waits again, then calls CreateAnims.
			var sq = DOTween.Sequence ();
			sq
				.AppendInterval(BV.SetWait(1.0f)) // 1秒待つ
				.Append(GetComponent<RectTransform>().DOScaleY(1.0f, 0.05f).SetLoops(7, LoopType.Yoyo)
					.SetDelay(make.unit * BV.SetMove(0.1f, false))) //ユニット順序に応じたディレイをセット
				.Append (GetComponent<RectTransform> ().DOScaleY (1.0f, BV.SetMove(0.5f)).SetEase (Ease.OutExpo))
				.AppendInterval (BV.SetWait(1.0f))
				.AppendCallback (CreateAnims); // 上記アニメーション後に実行される
		}

		/*ユニットステータス破棄*/
		public void Hide(){
			gameObject.SetActive (false);
		}

		/*HP用Getter/Setter*/
		public int HPG
		{
			// Each write also rewrites the Text, which is why DOTween.To through this property
			// animates the number on screen.
			set {
				_HP = value;
				textHP.GetComponent<Text>().text = _HP.ToString();
			}
			get {return _HP;}
		}
		/*攻撃力*/
		public int POW
		{
			set {
				_pow = value;
				status [0].GetComponent<Text>().text = _pow.ToString();
			}
			get {return _pow;}
		}
		/*防御力*/
		public int DEF
		{
			set {
				_def = value;
				status [1].GetComponent<Text>().text = _def.ToString();
			}
			get {return _def;}
		}
		/*速度*/
		public int SPD
		{
			set {
				_spd = value;
				status [2].GetComponent<Text>().text = _spd.ToString();
			}
			get {return _spd;}
		}
		/*霊力*/
		public int WIS
		{
			set {
				_wis = value;
				status [3].GetComponent<Text>().text = _wis.ToString();
			}
			get {return _wis;}
		}

		/*アニメーションでステータス更新*/
		void CreateAnims()
		{
			//HPを取得値まで動かす
			DOTween.To(() => HPG, n => HPG = n, make.status[0], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//攻撃力を取得値まで動かす
			DOTween.To(() => POW, n => POW = n, make.status[1], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//防御力を取得値まで動かす
			DOTween.To(() => DEF, n => DEF = n, make.status[2], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//速度を取得値まで動かす
			DOTween.To(() => SPD, n => SPD = n, make.status[3], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//霊気を取得値まで動かす
			DOTween.To(() => WIS, n => WIS = n, make.status[4], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);

			//HPゲージを取得値まで動かす
			if(make.status[0]>0){
				// The gauge goes to full only when the starting HP is positive; a unit that starts
				// dead keeps an empty gauge.
				gaugeHP.GetComponent<Image> ().DOFillAmount (1.0f, BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			}
		}

		/*戦力計算*/
		public void Anims(List<int> s,List<int> d = null,int b = 0)
		{
			//攻撃力を取得値まで動かす
			DOTween.To(() => POW, n => POW = n, s[2], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//防御力を取得値まで動かす
			DOTween.To(() => DEF, n => DEF = n, s[3], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//速度を取得値まで動かす
			DOTween.To(() => SPD, n => SPD = n, s[4], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			//霊気を取得値まで動かす
			DOTween.To(() => WIS, n => WIS = n, s[5], BV.SetMove(1.0f, false)).SetEase(Ease.OutExpo);
			// Without a damage list only the four stats animate; HP and the gauge stay as they
			// are.
			if(d==null){return;}
			// s[0] is current HP and s[1] maximum HP. The damage entries are summed and b is
			// subtracted from that sum.
			var value = d.Sum() - b;
			// The result is clamped to 0..s[1]. For example, s[0]=80, s[1]=100, d={30,15} and b=5
			// give value 40 and hp 40. A b larger than the sum raises HP, still capped at s[1].
			var hp = s[0] - value > s[1]?s [1]:s [0] - value<0 ? 0: s [0] - value;

			// The HP and gauge tweens last base time times (1 - a), so a=0.4 runs 0.6 of it and
			// full HP finishes at once.
			var a = (float)hp/s[1];
			//取得値まで動かす
			DOTween.To(() => HPG, n => HPG = n, hp, BV.SetMove(1.0f, false) * (1f - a)).SetEase(Ease.OutExpo);
			 gaugeHP.GetComponent<Image>().DOFillAmount(a, BV.SetMove(1.0f, false) * (1f - a)).SetEase(Ease.OutExpo).WaitForCompletion();
		}
		/*ステータスセット*/
		void SetStatus()
		{
			deathPanel.SetActive(false);
			//未配置の場合、ステータス表示枠のみ表示とする
			if (make.file == "none") {
				var all = GetAllChildren.GetAll(this.gameObject);
				foreach (var c in all) {
					if (c.name != "backs") {
						c.SetActive (false);
					}
				}
				backs.GetComponent<Image>().sprite = Resources.Load<Sprite>("unit/statusBlank");
				return;
			}
			//ランクセット
			backs.GetComponent<Image>().sprite = Resources.Load<Sprite>(make.rank);
			//ユニット画像セット
			image.GetComponent<Image>().sprite = Resources.Load<Sprite>(make.image);
			//兵種セット
			job.GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/job0"+make.job);
			//神属性セット
			SetDivine();
			//隊長表示
			if(make.leader){leader.SetActive(true);}else{leader.SetActive(false);}
			//HPゲージ、ステータスの0設定
			gaugeHP.GetComponent<Image>().fillAmount = 0;
			// Only the Text is reset to "0"; the backing fields keep their values, and
			// CreateAnims' tweens start from those fields.
			textHP.GetComponent<Text>().text = "0";
			for (int n = 0; n < status.Count; n++) {
				status[n].GetComponent<Text> ().text = "0";
			}

			// HP below 1 puts the card straight into its dead look.
			if (make.status [0] < 1) {Death();}
		}

		/*ユニットの戦死*/
		public void Death(){
			Debug.Log("<b>ステータス死亡処理</b>");
			deathPanel.SetActive(true);
			// Revive undoes these swaps by setting each material back to null.
			image.GetComponent<Image>().material = grayscale;
			job.GetComponent<Image>().material = grayscale;
			leader.GetComponent<Image>().material = grayscale;
			// Only divine icons active at this moment are greyed; Revive likewise restores only
			// the icons active when it runs.
			foreach (var d in divine) {
				if (d.activeSelf) {
					d.GetComponent<Image> ().material = grayscale;
				}
			}
			foreach (var s in status) {
				s.GetComponent<Text> ().color = new Color(0.5f,0.5f,0.5f);
			}
		}

		/*蘇生*/
		public void Revive(){
		Debug.Log("<b>ステータス蘇生処理</b>");
			deathPanel.SetActive(false);
			image.GetComponent<Image>().material = null;
			job.GetComponent<Image>().material = null;
			leader.GetComponent<Image>().material = null;
			foreach (var d in divine) {
				if (d.activeSelf) {
					d.GetComponent<Image> ().material = null;
				}
			}
			for (int n = 0; n < status.Count; n++){
				// Restores the colour matching each stat's position, replacing the grey set by
				// Death.
				status [n].GetComponent<Text> ().color = statusColor[n];
				Debug.Log(n + ".Txt=" + status [n].GetComponent<Text> ().color + " /statusColor=" + statusColor[n]);
			}
		}

		//回復処理
		public void Recovery(List<int> s,int heal){
			// Revive runs first, so a healed dead unit loses its grey look before HP climbs.
			Revive();

			// heal is the resulting HP, not an increment. It is capped at maximum HP: with
			// s[1]=100, heal 150 becomes 100.
			heal = heal > s[1] ? s [1] : heal;
			// Unlike Anims, the duration scales with a itself, so a larger heal animates longer;
			// a=0.5 takes half the base time.
			var a = (float)heal/s[1];
			//取得値まで動かす
			DOTween.To(() => HPG, n => HPG = n, heal, BV.SetMove(1.0f) * a).SetEase(Ease.OutExpo);
			gaugeHP.GetComponent<Image>().DOFillAmount(a, BV.SetMove(1.0f) * a).SetEase(Ease.OutExpo).WaitForCompletion();
		}

		void Update()
		{
		}

		//ボタンの入力設定
		public void ButtonInteractive(bool sw){
			// Toggles whether the card's button accepts clicks.
			button.GetComponent<Button> ().interactable = sw;
		}

		//神属性の設定
		private string ConvertDivine(string d){
			// Turns an element name into the digit used in the sprite path; unknown names fall
			// back to the same digit as the first case.
			switch (d) {
			case "火":return "0";
			case "水":return "1";
			case "風":return "2";
			case "土":return "3";
			case "光":return "4";
			case "闇":return "5";			
			default:return "0";				
			}
		}

		private void SetDivine()
		{
			// The first icon is always set, so make.divine needs at least one entry. The second
			// appears only with two or more entries, and any beyond the second are ignored.
			divine [0].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/divine0"+ConvertDivine(make.divine[0]));
			if (make.divine.Count > 1) {
				divine [1].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("battles/divine0" + ConvertDivine (make.divine [1]));
				divine [1].SetActive (true);
			} else {
				divine [1].SetActive (false);
			}
		}
	}
}
