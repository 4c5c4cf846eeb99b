using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// DivisionText
	/// </summary>
	public class DivisionText : MonoBehaviour
	{
		//隊の名前
		public Text pdiviNameText;
		public Text ediviNameText;
		public Text pdiviTacticsText;
		public Text ediviTacticsText;
		public BattleCalc bc;
		public GameObject tacticsPlayer;
		public GameObject tacticsEnemys;
		public GameObject config;
		public Button winSkip;
		public Button enemySkill;
		public Button divData;
		public List<GameObject> plate;
		
		/// <summary>
		/// 隊の名前をセットする
		/// </summary>
		/// <param name="reg">Reg.</param>
		public void SetDivisionName(RegistCode reg)
		{
			pdiviNameText.text = reg.name.pDivi;
			ediviNameText.text = reg.name.eDivi;
			
			Debug.Log("P="+pdiviNameText.text);
			Debug.Log("E="+ediviNameText.text);
		}

		/// <summary>
		/// Tacticses the enemy button active.
		/// </summary>
		/// <param name="sw">If set to <c>true</c> sw.</param>
		public void TacticsEnemyButtonActive(bool sw)
		{
			tacticsEnemys.SetActive (sw);
		}

		/// <summary>
		/// 隊の作戦をセットする
		/// </summary>
		/// <param name="tac">Tac.</param>
		public void SetDivisionTacticsName(TacticsCode tac)
		{
			// A powered value of 0 selects the player side; any other value selects the enemy
			// side.
			if (tac.powered == 0) {
				pdiviTacticsText.text = "Lv." + tac.level + " " + tac.skill;
				// plate 0 belongs to the player and plate 1 to the enemy, so the list needs both.
				plate [0].SetActive (true);
			} else {
				ediviTacticsText.text = "Lv." + tac.level + " " + tac.skill;
				plate [1].SetActive (true);
			}
			// Rebuilt after every change so right-navigation from config never points at a hidden
			// button.
			SetNavigation();
		}
		
		/// <summary>
		/// 隊の作戦を削除する
		/// </summary>
		/// <param name="d">d</param>
		public void DelDivisionTacticsName(int d)
		{
			// Only the player side also clears its stored tactics; the enemy side is just hidden.
			if(d==0){tacticsPlayer.SetActive(false);bc.battleDivision[0].tactics.Init();}
			else{tacticsEnemys.SetActive(false);}
			
			SetNavigation();
			// Focus returns to config because the button just hidden may have held the selection.
			CoreModalControl.Instance.SetSelect(config);
		}

		/// <summary>
		/// Sets the navigation.
		/// </summary>
		public void SetNavigation()
		{
			UnityEngine.UI.Navigation nav;
			// Right from config goes to the player tactics button while it is shown, otherwise to
			// the enemy skill button.
			if(tacticsPlayer.activeSelf){
				nav = config.GetComponent <UnityEngine.UI.Button> ().navigation;
				nav.selectOnRight = tacticsPlayer.GetComponent <UnityEngine.UI.Button> ();
				config.GetComponent <UnityEngine.UI.Button> ().navigation = nav;
			}else{
				nav = config.GetComponent <UnityEngine.UI.Button> ().navigation;
				nav.selectOnRight = enemySkill.GetComponent <UnityEngine.UI.Button> ();
				config.GetComponent <UnityEngine.UI.Button> ().navigation = nav;
			}
		}
		
		/// <summary>
		/// Hide this instance.
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Show this instance.
		/// </summary>
		public void Show()
		{
			gameObject.SetActive(true);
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
