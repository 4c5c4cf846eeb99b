/*
 * Fills a Dropdown with named battlefields from one block of 100 geography entries, chosen by
 * BS.time. On selection it stores the data index in BS.fields and loads the background sprite.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// FieldSelecter
	/// 戦場選択
	/// </summary>
	/// 対象スクリプト:[Dropdown]
	public class FieldSelecter : MonoBehaviour
	{
		public BattleSelecter BS;
		public UnityEngine.UI.Image backs;
		private List<DataSet.GeographDataSet> geographDataSet = new List<DataSet.GeographDataSet>();
		private List<int> optionIndexes = new List<int>();

		void Start()
		{
			Init();
		}

		public void Init()
		{
			GetComponent<UnityEngine.UI.Dropdown>().options.Clear();
			optionIndexes.Clear();
			geographDataSet = BinaryLoad.ReadDataSet<DataSet.GeographDataSet>();
			// If BS.time is true, entries 100 to 199 are read; otherwise entries 0 to 99 are read.
			int time = BS.time ? 100 : 0;
			for(int counter = time;counter < time+100; ++counter){
				// Unnamed entries are skipped, so option positions can differ from data indexes;
				// for example, if entry 3 is empty, option 3 is entry 4.
				if (geographDataSet [counter].name != string.Empty) {
					GetComponent<UnityEngine.UI.Dropdown> ().options.Add (new UnityEngine.UI.Dropdown.OptionData (string.Format ("[{0:000}]{1}", counter, geographDataSet [counter].name)));
					optionIndexes.Add (counter);
				}
			}
			GetComponent<UnityEngine.UI.Dropdown>().RefreshShownValue ();
		}

		public void OnValueChanged(int result)
		{
			// Maps the option index to the data index recorded when the options were built.
			result = optionIndexes [result];
			Debug.Log("戦場選択結果("+geographDataSet[result].image[0]+")："+result);
			BS.fields = result;
			backs.sprite = BinaryLoad.LoadSprite ("advBgs/" + geographDataSet [result].image [0]);
		}
	}
}
