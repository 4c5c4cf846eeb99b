/*
 * Shows and animates each side's field values for a battle: barrier, wall and force numbers, the
 * force gauge, floating damage numbers and plates. Each int property stores its value and writes
 * it to its Text at once, so DOTween can drive the labels by tweening the property. Each Set
 * overload takes a start value in value[0] and a target in value[1]. For force, Set splits the
 * change into steps of up to 100 that a coroutine plays one at a time, and CheckGauge1 or
 * CheckGauge2 moves the hundreds digit at each rollover. Start creates the lists that ViewPlate
 * and ViewDamage append to, so it must run before either is called.
 */
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DataSet;
using Debug = UnityEngine.Debug;

namespace BattleSystem
{
	public class FieldValueControl : MonoBehaviour
	{
		/// <summary>
		/// Each UI list is indexed by side: 0 goes with the P properties and powered == 0, and 1
		/// goes with the E properties, so every list needs at least two entries.
		/// </summary>
		public List<Text> barrier;
		public List<Text> wall;
		/// <summary>
		/// force shows the hundreds digit, which is the count of full gauges, forceValue shows the
		/// remainder below 100, and forceSkill shows the skill modifier.
		/// </summary>
		public List<Text> force;
		public List<Text> forceValue;
		public List<Text> forceSkill;
		public List<Image> gauge;
		public GameObject basePanel;
		public GameObject fontPrefab;
		public GameObject MainCamera;
		public BattleView BV;

		private List<GameObject> damages;

		private List<int> _barrier = new List <int> {0,0};
		private List<int> _wall = new List <int> {0,0};
		private List<int> _force = new List <int> {0,0};

		public int BarrierP {
			get { return _barrier[0]; }
			set {
				_barrier[0] = value;
				barrier[0].GetComponent<Text>().text = _barrier[0].ToString();
			}
		}

		public int BarrierE {
			get { return _barrier[1]; }
			set {
				_barrier[1] = value;
				barrier[1].GetComponent<Text>().text = _barrier[1].ToString();
			}
		}

		public int WallP {
			get { return _wall[0]; }
			set {
				_wall[0] = value;
				wall[0].GetComponent<Text>().text = _wall[0].ToString();
			}
		}

		public int WallE {
			get { return _wall[1]; }
			set {
				_wall[1] = value;
				wall[1].GetComponent<Text>().text = _wall[1].ToString();
			}
		}

		/// <summary>
		/// Stores only the remainder, so 250 becomes 50 and a tween that reaches 100 lands on 0;
		/// the whole hundreds live in the force label instead.
		/// </summary>
		public int ForceP {
			get { return _force[0]; }
			set {
				_force[0] = value % 100;
				forceValue[0].GetComponent<Text>().text = _force[0].ToString();
			}
		}

		public int ForceE {
			get { return _force[1]; }
			set {
				_force[1] = value % 100;
				forceValue[1].GetComponent<Text>().text = _force[1].ToString();
			}
		}

		// Use this for initialization
		void Start ()
		{
			damages = new List<GameObject>();
			BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
			plates = new List<GameObject>();
		}

		private List<GameObject> plates;
		public GameObject platePrefab;
		public GameObject guideBeacon;
		/// <summary>
		/// Builds the plate while it is inactive, so Init and SetPlate finish before it appears,
		/// then plays it and returns its list index for DelPlate. Indexes stay valid because plates
		/// are only ever appended.
		/// </summary>
		public int ViewPlate(string plate,Camera cam, GameObject obj, int viewMode, int side){
			var plateobj = GameObject.Instantiate(platePrefab);
			plateobj.gameObject.SetActive (false);
			PlateView p = plateobj.GetComponent<PlateView>();
			p.Init (cam, obj, guideBeacon.transform, Vector2.zero);
			p.name = string.Format ("type:{0}", viewMode);
			p.SetPlate (plate);
			plateobj.gameObject.SetActive(true);
			int i = plates.Count;
			p.Play (BV.SetMove (2.5f, true), side, -1,i,viewMode);
			plates.Add (plateobj);
			return i;
		}

		public void DelPlate(int i){
			if (plates == null)return;
			plates [i].GetComponent<PlateView> ().Delete (i);
		}

		/// <summary>
		/// Snaps the side's label to value[0], then eases it to value[1]; powered picks P for 0 and
		/// E for any other value.
		/// </summary>
		public void Set(BarrierValueCode _b)
		{
			if (_b.powered == 0) {
				BarrierP = _b.value [0];
				DOTween.To (() => BarrierP, n => BarrierP = n, _b.value [1], BV.SetMove (2f)).SetEase (Ease.OutExpo);
			} else {
				BarrierE = _b.value [0];
				DOTween.To (() => BarrierE, n => BarrierE = n, _b.value [1], BV.SetMove (2f)).SetEase (Ease.OutExpo);
			}
		}

		public void Set(WallsValueCode _b)
		{
			
			if (_b.powered == 0) {
				WallP = _b.value [0];
				DOTween.To (() => WallP, n => WallP = n, _b.value [1], BV.SetMove (2f)).SetEase (Ease.OutExpo);
			} else {
				WallE = _b.value [0];
				DOTween.To (() => WallE, n => WallE = n, _b.value [1], BV.SetMove (2f)).SetEase (Ease.OutExpo);
			}
		}

		public void Set(ForceValueCode _b)
		{
			// value[0] is the start and value[1] the target, so the tobe values describe the start
			// and the asis values the target. For a start from 0 to 999, vtobe is its hundreds
			// digit.
			string asis = string.Format("{0:000}",_b.value[1]);
			string tobe = string.Format("{0:000}",_b.value[0]);
			string vasis = asis.Substring(0,1);
			string vtobe = tobe.Substring(0,1);
			int casis = _b.value[1] % 100;
			int ctobe = _b.value[0] % 100;
			int yasis = _b.value[1] / 100;
			int ytobe = _b.value[0] / 100;
			int hasis = _b.value[1];
			int htobe = _b.value[0];
			int iv1 = int.Parse(vtobe);
			int _hv = _b.value[1] - _b.value[0];

			if (_b.powered == 0) {
				ForceP = _b.value [0];
			} else {
				ForceE = _b.value [0];
			}

			// A zero skill clears the label, a negative one is wrapped in a color tag, and a
			// positive one is shown in parentheses; forceSkill is indexed by powered directly, so
			// powered must be 0 or 1.
			string prefix = (_b.skill == 0) ? string.Empty : (_b.skill < 0) ? "<color=#F8ABA6>(" + _b.skill + ")</color>" : "(" + _b.skill + ")";
			forceSkill [_b.powered].GetComponent<Text> ().text = prefix;

			//ゲージ増減による世代交代
			List<int> il = new List<int>();
			// Rise example: going from 150 to 320 crosses two hundreds, so il is {100, 100, 20},
			// and the gauge starts at 0.5 with digit 1.
			if (_hv > 0) { //増加時
				int loop1 = yasis - ytobe;
				for (int i = 0; i < loop1; i++) {
					il.Add (100);
				}
				il.Add (casis);
				gauge[_b.powered].GetComponent<Image>().fillAmount = (float)ctobe/100f;
				force [_b.powered].text = vtobe;
				StartCoroutine(AddDrawGauge (_b.powered,iv1,il,_hv));
				
			} else { //減少時
				// Fall example: going from 250 to 130 gives il {0, 30}. A zero target remainder is
				// not added, so 250 to 200 gives an empty list. A start on an exact hundred is
				// drawn as a full bar.
				int loop1 = ytobe - yasis;
				for (int i = 0; i < loop1; i++) {
					il.Add (0);
				}
				if (casis > 0) il.Add (casis);
				gauge[_b.powered].GetComponent<Image>().fillAmount = (ctobe==0) ? 1f : (float)ctobe/100f;
				force [_b.powered].text = vtobe;
				StartCoroutine (SubDrawGauge (_b.powered,iv1,il,-_hv,casis));
			}
		}

		//増幅
		private IEnumerator AddDrawGauge(int d, int p, List<int> co,int v)
		{
			// The duration factor is the change divided by 100, capped at 1, so a change of 40
			// uses 0.4.
			float wt = ((float)v > 100) ? 1f : (float)v / 100f;
			for (int i = 0; i < co.Count; i++) {
				if (d == 0) {
					DOTween.To (() => ForceP, n => ForceP = n, co [i], BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				} else {
					DOTween.To (() => ForceE, n => ForceE = n, co [i], BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				}
				// The completion handler gets this step's target and the coroutine's running digit
				// p by reference, so rollovers carry over to later steps; a pause follows each
				// step.
				yield return gauge [d].GetComponent<Image> ().DOFillAmount ((float)co [i] / 100f, BV.SetMove (wt))
					.SetEase (Ease.OutExpo).OnComplete (()=>CheckGauge1(d,ref p,co[i])).WaitForCompletion();
				yield return new WaitForSeconds (BV.SetWait(1f));
			}
		}
		//減衰
		private IEnumerator SubDrawGauge(int d, int p, List<int> co,int v,int f1)
		{
			// Runs only with no steps, then just drains to the remainder.
			if (co.Count == 0) { //全体減少（ラストに増殖のない減少だけの場合）
				float wt = ((float)v > 100) ? 1f : (float)v / 100f;
				if (d == 0) {
					DOTween.To (() => ForceP, n => ForceP = n, f1, BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				} else {
					DOTween.To (() => ForceE, n => ForceE = n, f1, BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				}
				yield return gauge [d].GetComponent<Image> ().DOFillAmount ((float)f1 / 100f, BV.SetMove (wt))
					.SetEase (Ease.OutExpo).OnComplete (()=>CheckGauge2(d,ref p,f1,true)).WaitForCompletion();
				yield return new WaitForSeconds (BV.SetWait(1f));
			}

			// A loss with steps whose final remainder is 0 drops one stock before the steps begin.
			if (f1 == 0 && p > 0 && co.Count > 0) { //内包ゲージだけ増殖のないゲージ減少の場合
				// The final step never decrements because endflg is true, so when the list ends on
				// a 0 step, that drop is taken here first. For example, 250 to 100 gives il {0}:
				// the digit goes from 2 to 1 now, and the single step just drains the bar.
				p--;
				force [d].text = p.ToString();
			}
			// Example for 250 to 130: step 0 drains to 0, and CheckGauge2 drops the digit to 1 and
			// refills the bar to 99; step 1 eases down to 30 and, being last, changes nothing.
			for (int i = 0; i < co.Count; i++) {
				Debug.Log ("p=" + p + " co[" + i + "]=" + co [i]);
				Debug.Log ("ForceP=" + ForceP + " ForceE=" + ForceE);
				float wt = ((float)v > 100) ? 1f : (float)v / 100f;
				Debug.Log("v=" + v + " wt=" + wt);
				if (d == 0) {
					DOTween.To (() => ForceP, n => ForceP = n, co [i], BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				} else {
					DOTween.To (() => ForceE, n => ForceE = n, co [i], BV.SetMove (wt > 1f ? 1f : wt)).SetEase (Ease.OutExpo);
				}
				yield return gauge [d].GetComponent<Image> ().DOFillAmount ((float)co [i] / 100f, BV.SetMove(wt))
					.SetEase (Ease.OutExpo).OnComplete (()=>CheckGauge2(d,ref p,co[i], (i == co.Count-1) ? true : false)).WaitForCompletion();
				yield return new WaitForSeconds (BV.SetWait(1f));
			}
		}

		/// <summary>
		/// Only a full step of 100 rolls over: the digit rises by one, and the bar and remainder
		/// reset to 0 for the next step.
		/// </summary>
		private void CheckGauge1(int d,ref int p,int co){
			if (co==100) {
				p++;
				force [d].text = p.ToString ();
				gauge [d].GetComponent<Image> ().fillAmount = 0f;
				if (d == 0) {
					ForceP = 0;
				} else {
					ForceE = 0;
				}
			} 
		}
		/// <summary>
		/// Rolls the digit down when a non-final step empties the bar and a stock remains, then
		/// refills the bar and sets the remainder to 99 so the next step drains from the top.
		/// </summary>
		private void CheckGauge2(int d,ref int p,int co,bool endflg){
			Debug.Log ("後2 d=" + d + "    co=" + co + "    fillAmount = " + gauge [d].GetComponent<Image> ().fillAmount);
			if (!endflg && co == 0 && p >0) {
				p--;
				force [d].text = p.ToString ();
				gauge [d].GetComponent<Image> ().fillAmount = 1f;
				if (d == 0) {
					ForceP = 99;
				} else {
					ForceE = 99;
				}
			}
		}

		public void ViewDamage(int value,string font,int d)
		{
			Debug.Log ("<color=red><b>バリアダメージ[" + d + "]：" + value + "</b></color>");
			var damageobj = GameObject.Instantiate (fontPrefab);
			damageobj.gameObject.SetActive (false);
			damageobj.transform.SetParent (basePanel.transform);
			damageobj.GetComponent<DamageView>().name = string.Format("FieldDamageView:" + value);
			damageobj.GetComponent<DamageView> ().SetFont (font);
			damageobj.GetComponent<DamageView> ().SetDamage (value);
			// Places the number on one side of basePanel: x is 90 when d is 0 and -90 otherwise,
			// at the same height.
			damageobj.GetComponent<RectTransform>().anchoredPosition = (d == 0) ? new Vector2(90f, -277f) : new Vector2(-90f, -277f);
			damageobj.gameObject.SetActive (true);
			damageobj.GetComponent<DamageView> ().Play (BV.SetMove (2.5f),false,1,d);
			damages.Add (damageobj);
		}

		public void DelDamage(){
			for (int i = 0; i < damages.Count; i++) {
				// Unity's overloaded null check skips entries whose objects were already
				// destroyed.
				if (damages [i] != null) {
					damages [i].GetComponent<DamageView> ().Delete ();
				}
			}
		}

		// Update is called once per frame
		void Update()
		{
			
		}

	}
}
