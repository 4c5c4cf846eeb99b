using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using DataSet;

namespace BattleSystem
{
	public class EncountControl : MonoBehaviour 
	{
		public GameObject window;
		public List<GameObject> flags;
		public List<GameObject> views;
		public List<GameObject> units;
		public GameObject textImage;
		public GameObject fontPrefab;
		public GameObject result;
		public List<GameObject> player;
		public List<GameObject> enemy;
		//monumentアタッチ先指定用座標：x軸
		private float _R;
		//monumentアタッチ先指定用座標：y軸
		private float _G;
		//monumentアタッチ先指定用座標：z軸
		private float _B;

		/// <summary>
		/// Rプロパティ
		/// </summary>
		/// <value>The r.</value>
		public float R
		{
			get
			{
				return _R;
			}
			set
			{
				_R = value;
			}
		}

		/// <summary>
		/// Gプロパティ
		/// </summary>
		/// <value>The g.</value>
		public float G
		{
			get
			{
				return _G;
			}
			set
			{
				_G = value;
			}
		}

		/// <summary>
		/// Bプロパティ
		/// </summary>
		/// <value>The b.</value>
		public float B
		{
			get
			{
				return _B;
			}
			set
			{
				_B = value;
			}
		}

		/// <summary>
		/// Shows the encount.
		/// 対戦カードを表示する
		/// </summary>
		/// <param name="f">F.</param>
		public void ShowEncount(string[] f)
		{
			// Bars start empty so ViewStatus can animate them up from zero.
			for (int effc = 0; effc < 4; ++effc) 
			{
				player [effc].GetComponent<Image> ().fillAmount = 0f;
				enemy [effc].GetComponent<Image> ().fillAmount = 0f;
			}
			gameObject.SetActive (true);

			for(int id = 0; id < 2; ++id){
				// f needs two entries, the flag sprite names for the two sides, loaded from
				// Resources/battles.
				flags[id].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/"+f[id]);
			}
		}

		/// <summary>
		/// 対戦カードにステータスを表示する
		/// </summary>
		/// <param name="pl">Player</param>
		/// <param name="en">Enemy</param>
		public void ViewStatus(List<int> pl, List<int> en)
		{
			for (int effc = 0; effc < 4; ++effc) 
			{
				// Values are scaled to 999, e.g. 500 fills about half; values above 999 fill the
				// bar completely.
				player [effc].GetComponent<Image> ().DOFillAmount (pl[effc]/999f, 1f);
				enemy [effc].GetComponent<Image> ().DOFillAmount (en[effc]/999f, 1f);
			}
		}

		/// <summary>
		/// Hides the encount.
		/// 対戦カードを非表示にする
		/// </summary>
		public void HideEncount()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Dels the units.
		/// 戦場から兵を除去する
		/// </summary>
		/// <param name="del">Del.</param>
		public void DelUnits(List<int> del)
		{
			for (int effc = 0; effc < del.Count; ++effc) 
			{
				// Numbers above 9 are moved down by 4, e.g. 10 maps to units[6], so units must
				// hold at least 6 entries plus those offsets.
				int num = del [effc] > 9 ? del [effc]-4: del [effc];
				units [num].GetComponent<UnitControl> ().Death ();
			}
		}

		/// <summary>
		/// 戦いの結果を表示する
		/// </summary>
		/// <param name="r">R.</param>
		public void ViewResult(int r)
		{
			string zen;
			// Negative codes show the two win images, 1 shows annihilation, every other value
			// shows defeat.
			switch (r) {
			case -1: //戦場制圧
				zen = "victory";
				break;
			case -2: //部隊全滅
				zen = "win";
				break;
			case 1: //玉砕
				zen = "annihilation";
				break;
			default: //あぼーん
				zen = "defeat";
				break;
			}
			result.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("battles/enc_" + zen);
		}

		/// <summary>
		/// 得たダメージをテキストで表示する
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="font">Font.</param>
		/// <param name="cam">Cam.</param>
		/// <param name="obj">Object.</param>
		public void ViewDamage(int value, string font, Camera cam, GameObject obj, int divi)
		{
			Debug.Log("ダメージ数値表示:"+value+" font="+font);
			// Kept inactive while set up so it does not appear before its font and value are set.
			var fo = Instantiate (fontPrefab);
			fo.gameObject.SetActive (false);
			var dmg = fo.GetComponent<DamageView> ();
			// Text is placed 10 units above obj, under the view for this side.
			dmg.Init(cam,obj,views[divi].transform,new Vector2(0f,10f));
			dmg.name = string.Format("{2}.Encount{0} [{1}]",font,value,divi);
			dmg.SetFont(font);
			dmg.SetDamage(value);
			fo.gameObject.SetActive (true);
			dmg.Play(2.5f, true, 0, divi);
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
		}
	}
}
