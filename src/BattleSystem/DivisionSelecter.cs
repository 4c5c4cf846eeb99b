/*
 * Fills a Dropdown with the divisions for the current difficulty and shows the chosen division's
 * six unit slots as text. Init copies BS.D1 into the saved difficulty, loads the division and unit
 * data sets into BS, and lists the divisions from index 10 on. OnValueChanged stores the choice in
 * BS.enemys and redraws the text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// DivisionSelecter
	/// </summary>
	public class DivisionSelecter : MonoBehaviour
	{
		public UnityEngine.UI.Text diviText;
		public BattleSelecter BS;
		
		/// <summary>
		/// Start
		/// </summary>
		void Start()
		{
			Init();
		}
		
		/// <summary>
		/// Init
		/// </summary>
		public void Init()
		{
			GameDatas.Instance.userData.gameData.difficulty = BS.D1;
			GetComponent<UnityEngine.UI.Dropdown>().options.Clear();
			
			BS.divisionDataSet = BinaryLoad.ReadDataSet<DataSet.DivisionDataSet>("DivisionDataSet_"+GameDatas.Instance.userData.gameData.difficulty);
			BS.unitDataSet = BinaryLoad.ReadDataSet<DataSet.UnitDataSet>();
			Debug.Log("難易度："+GameDatas.Instance.userData.gameData.difficulty);
			// Entries 0 to 9 are left out of the list, so option n is division n+10; for example,
			// option 0 shows entry 10.
			for(int i = 10;i < BS.divisionDataSet.Count; ++i){
				GetComponent<UnityEngine.UI.Dropdown>().options.Add(new UnityEngine.UI.Dropdown.OptionData(string.Format ("[{0:000}]{1}", BS.divisionDataSet[i].index, BS.divisionDataSet[i].unique)));
			}
			GetComponent<UnityEngine.UI.Dropdown>().RefreshShownValue ();
			diviText.GetComponent<UnityEngine.UI.Text>().text = GetDivisionUnitList(10);
		}
		
		/// <summary>
		/// On the value changed.
		/// </summary>
		/// <param name="result">Result.</param>
		public void OnValueChanged(int result)
		{
			// BS.enemys keeps the option index, not the data index, and the +10 offset is added
			// only for the text.
			BS.enemys = result;
			diviText.GetComponent<UnityEngine.UI.Text> ().text = GetDivisionUnitList(result + 10);
		}
		
		/// <summary>
		/// Gets the division unit list.
		/// </summary>
		/// <returns>The division unit list.</returns>
		/// <param name="no">No.</param>
		private string GetDivisionUnitList(int no)
		{
			Debug.Log("no="+no);
			string msg = string.Empty + "[" + no.ToString("000") + "] " + BS.divisionDataSet[no].unique +
				"(" + BS.divisionDataSet[no].name + ")\n";
			List<string> div = new List<string>();
			for (int effer = 0; effer < 6; ++effer) {
				// An empty id marks an empty slot, which shows only its number followed by a blank
				// line, so each slot takes two lines.
				if (BS.divisionDataSet [no].divs [effer].id == string.Empty) {
					div.Add (string.Format ("　{0:00}.\n\n", effer));
				} else {
					// Stats come from the unit data whose id matches the slot, while the name and
					// level come from the slot itself.
					DataSet.UnitDataSet us = BS.unitDataSet.Find(a => a.id == BS.divisionDataSet[no].divs[effer].id);
					Debug.Log("us="+us);
					div.Add(string.Format("　{0:00}.{1}(ID:{2})\n", effer, BS.divisionDataSet[no].divs[effer].name, BS.divisionDataSet[no].divs[effer].id ));
					div.Add(string.Format("　　Lv.{0} HP:{1}  {2}/{3}/{4}/{5}\n", BS.divisionDataSet[no].divs[effer].level, us.basic.hp, us.basic.pow, us.basic.def, us.basic.spd, us.basic.wis ));
				}
			}
			return msg + string.Join (string.Empty, div.ToArray ());
		}
	}
}
