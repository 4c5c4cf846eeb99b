/*
 * Runs the end-of-battle result screen. Init picks the music and blanks the labels. ViewDiviList
 * slides both panels in and builds one row per division, and each row fills itself in its own
 * coroutine. ViewReward counts the reward and total labels up through their properties, while
 * GetItemView and ResultLog build rich-text strings and animate them. HideResult slides the panels
 * out and destroys the rows once the log panel arrives, and isStart tracks whether the panels are
 * in.
 */
using System.Collections.Generic;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using DataSet;
using DG.Tweening;
using Debug = UnityEngine.Debug;

namespace BattleSystem
{
	public class FinalResultControl:MonoBehaviour {
		public GameObject paramsPanel;
		public GameObject logPanel;
		public List<Text> reward;
		public List<Text> totals;
		public GameObject diviPrefab;
		public GameObject diviListParent;
		public GameObject getItemText;
		public GameObject resultLog;

		private List<GameObject> division;
		public bool isStart;
		/// <summary>
		/// Holds one flag per division row, all set to false when ViewDiviList builds the list.
		/// </summary>
		public List<bool> isEnd;
		private bool isClick;
		private static Dictionary<string,int> ajj;

		private int[] _reward = new int[4];
		private int[] _totals = new int[2];

		/// <summary>
		/// Each setter stores the number and writes it to its label, so DOTween can animate the
		/// labels by tweening the property.
		/// </summary>
		public int food {
			get { return _reward [0]; }
			set {
				_reward [0] = value;
				reward[0].GetComponent<Text>().text = _reward[0].ToString();
			}
		}

		public int magic {
			get { return _reward [1]; }
			set {
				_reward [1] = value;
				reward[1].GetComponent<Text>().text = _reward[1].ToString();
			}
		}

		public int material {
			get { return _reward [2]; }
			set {
				_reward [2] = value;
				reward[2].GetComponent<Text>().text = _reward[2].ToString();
			}
		}

		public int gold {
			get { return _reward [3]; }
			set {
				_reward [3] = value;
				reward[3].GetComponent<Text>().text = _reward[3].ToString();
			}
		}

		public int TDM0 {
			get { return _totals [0]; }
			set {
				_totals [0] = value;
				totals[0].GetComponent<Text>().text = _totals[0].ToString();
			}
		}

		public int TDM1 {
			get { return _totals [1]; }
			set {
				_totals [1] = value;
				totals[1].GetComponent<Text>().text = _totals[1].ToString();
			}
		}

		public void Init(){
			// Uses the same map check as the closing victory line of ResultLog to choose the
			// track.
			if (GameDatas.Instance.userData.fieldMap.IsEnamyToBaseHq()) {
					SoundManager5.Instance.PlayBgm ("bgm/td13_bgm42");
			} else {
				SoundManager5.Instance.PlayBgm ("bgm/td13_bgm11");
			}
			// Only the labels are reset; the backing arrays keep their numbers, and later tweens
			// start from those numbers.
			for (int i = 0; i < 4; i++) {
				reward[i].GetComponent<Text>().text = "0";
				if(i<2) totals[i].GetComponent<Text>().text = "0";
			}
			getItemText.GetComponent<Text>().text = string.Empty;
			resultLog.GetComponent<Text>().text = string.Empty;
				
		}
		public void ViewDiviList(List<ResultDivisionListCode> _div){
			isStart = false;
			isEnd = new List<bool>();
			paramsPanel.GetComponent<RectTransform>().DOAnchorPosX (-268f, 1f); //値
			// isStart is set by the log panel's slide finishing, not the params panel's; both
			// slides take one second.
			logPanel.GetComponent<RectTransform>().DOAnchorPosX (373f, 1f).OnComplete (()=>isStart = true); //ログ
			// Clear only empties the list; earlier row objects are destroyed when HideResult's
			// slide calls the private Clear.
			division.Clear();
			for (int i = 0; i < _div.Count; i++) {
				isEnd.Add(false);
				division.Add(GameObject.Instantiate (diviPrefab));
				division[i].transform.SetParent (diviListParent.transform);
				division[i].name = string.Format("Divi{0:00}",i);
				division[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
				// Rows are stacked 35 units apart, starting at y 145, so row 0 sits at 145 and row
				// 3 at 40. Scale is reset to 1 after reparenting.
				division[i].GetComponent<RectTransform>().localPosition = new Vector3(0,145-35*i,0f);
				Debug.Log("division["+i+"]=" + division[i].name);
				division[i].GetComponent<UnitListControl>().Init();
				// Each row's coroutine runs on this component, so all rows fill in at the same
				// time.
				StartCoroutine(division[i].GetComponent<UnitListControl>().ShowList(_div[i],i));
			}
		}
		//報酬の加算
		public void ViewReward(FinalResultCode _fin){
			// All six counters run for one second with ease-out and start 0.1 s apart, so the last
			// one begins at 0.5 s.
			DOTween.To (() => food, n => food = n, _fin.reward [0], 1f).SetEase (Ease.OutExpo);
			DOTween.To (() => magic, n => magic = n, _fin.reward [1], 1f).SetEase (Ease.OutExpo).SetDelay (0.1f);
			DOTween.To (() => material, n => material = n, _fin.reward [2], 1f).SetEase (Ease.OutExpo).SetDelay (0.2f);
			DOTween.To (() => gold, n => gold = n, _fin.reward [3], 1f).SetEase (Ease.OutExpo).SetDelay (0.3f);
			DOTween.To (() => TDM0, n => TDM0 = n, _fin.totals [0], 1f).SetEase (Ease.OutExpo).SetDelay (0.4f);
			DOTween.To (() => TDM1, n => TDM1 = n, _fin.totals [1], 1f).SetEase (Ease.OutExpo).SetDelay (0.5f);
		}
		//アイテム取得
		public void GetItemView(GetItemCode _get){
			if (_get.gets.Count > 0) {
				List<string> str = new List<string> ();
				foreach (var i in _get.gets) {
						// Skips null or empty keys. Each key loses its first two characters before
						// the medal lookup, a count appears only when it isn't 1, and entries are
						// joined with an ideographic space.
						if(i.Key == null || i.Key == string.Empty) continue;
						str.Add (MakeMedallion(i.Key.Substring(2)) + ((i.Value == 1) ? string.Empty : "x" + i.Value.ToString()));
				}
				getItemText.GetComponent<Text> ().text = string.Join ("　", str.ToArray ());
				getItemText.GetComponent<TypefaceAnimator> ().Play ();
			}
		}
		//もうメダルを取ったかどうか
		private string MakeMedallion(string s){
			// Adds a medallion suffix only when the user's medal data already holds an entry with
			// exactly this name.
			if (GameDatas.Instance.userData.medalData.Find (a => a.name == s) != null) {
				s += "のメダリオン";
			}
			return s;
		}
		//戦果ログ
		public void ResultLog(List<ResultDivisionListCode> _div){
			List<string> logs = new List<string>();
			string turn = string.Empty;
			// The turn number turns red once missionData.goal is at least missions, and the kill
			// count turns red once it reaches missionData.attacks. The color tag opened in turn is
			// closed inside the header line, and the kill note is added only when killing is above
			// zero.
			if (GameDatas.Instance.userData.gameData.missionData.goal >= GameDatas.Instance.userData.gameData.missions) {
				turn = "<color=red>" + GameDatas.Instance.userData.gameData.missions.ToString ();
			} else {
				turn = "<color=white>" + GameDatas.Instance.userData.gameData.missions.ToString ();
			}
            string killings = string.Empty;
			if (GameDatas.Instance.userData.gameData.missionData.attacks <= GameDatas.Instance.userData.forceData.killing) {
				killings = "敵 <color=red>" + GameDatas.Instance.userData.forceData.killing + "</color> 師団撃破中!!";
			} else {
				killings = "敵 <color=white>" + GameDatas.Instance.userData.forceData.killing + "</color> 師団撃破中!!";
			}
			logs.Add("\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000第 " + turn + "</color> ターンの戦闘記録 \u3000" + ((GameDatas.Instance.userData.forceData.killing > 0) ? killings : string.Empty) + "\n\n");

			foreach (ResultDivisionListCode _f in _div) {
				string addStr = string.Empty;
                // resultLog entries are used by index: 2 in orange opens the line, followed by 0
                // in cyan and 1 in magenta.
                string strBaseColor = string.Format("<color=orange>{0}</color>", _f.resultLog[2]);
                string strDevision = string.Format("<color=cyan>{0}</color>", _f.resultLog[0]);
                string strCombat = string.Format("<color=magenta>{0}</color>", _f.resultLog[1]);
                // Two of the listed outcomes share one follow-up form and the third uses a red
                // form; any other value adds no follow-up line.
                switch (_f.basesResult){
					case "占領":
					case "防衛":
                        addStr = "\u3000⇨" + strBaseColor + "を<color=lightblue>" + _f.basesResult + "</color>した！\n";
						break;
					case "陥落":
                        addStr = "\u3000⇨" + strBaseColor + "が<color=red>" + _f.basesResult + "した...</color>\n";
						break;
				}
                logs.Add(strBaseColor + "で、\n\u3000" + strDevision + "が" + strCombat + "と交戦！！\n" + addStr);
			}
			if (GameDatas.Instance.userData.fieldMap.IsEnamyToBaseHq ()) {
				logs.Add("\n\u3000\u3000\u3000\u3000<b>作戦目標を達成！\u3000我が軍の勝利です！</b>\n");
			}
			// Each entry carries its own line breaks, so the entries are joined with nothing
			// between them.
			resultLog.GetComponent<Text> ().text = string.Join (string.Empty, logs.ToArray ());
			resultLog.GetComponent<TypefaceAnimator> ().Play ();
		}

		//戦闘シーン終了後の戦果画面撤収
		public void HideResult(){
			paramsPanel.GetComponent<RectTransform>().DOAnchorPosX (-1012f, 1f).OnComplete (()=>isStart = false); //値
			// Rows are destroyed only after the log panel finishes leaving; isStart clears when
			// the params panel finishes.
			logPanel.GetComponent<RectTransform>().DOAnchorPosX (908f,1f).OnComplete (()=>Clear()); //ログ
		}

		private void Clear(){
			foreach (GameObject g in division) {
				Destroy (g);
			}
		}

		// Use this for initialization
		private void Start()
		{
			// Must run before ViewDiviList, whose Clear call needs this list.
			division = new List<GameObject>();
		}

		// Update is called once per frame
		private void Update()
		{
			
		}
	}
}
