using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// The round display: rounds left, day of the week and time of day, and the plate shown when
	/// a round begins.
	/// </summary>
	public class RoundControl : MonoBehaviour
	{
		public Text roundText;
		public Text weekText;
		public Text timeText;
		public GameObject platePrefab;
		public GameObject guideBeacon;

		private List<GameObject> plates = new List<GameObject>();
		private BattleView BV;

		// Same order as RoundCode: week is an index 0 to 5.
		private static readonly string[] W = { "火", "水", "風", "土", "光", "闇" };

		void Start()
		{
			BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
		}

		public void RoundInit(RoundCode code)
		{
			roundText.text = code.value.ToString();
			weekText.text = W[code.week];
			// 0 is day, any other value night.
			timeText.text = code.time == 0 ? "昼" : "夜";
		}

		/// <summary>
		/// Shows a plate (PlateView kind viewMode) above the round display for one side.
		/// </summary>
		public void ViewPlate(string plate, Camera cam, GameObject obj, int viewMode, int side)
		{
			var plateobj = GameObject.Instantiate(platePrefab);
			plateobj.SetActive(false);
			PlateView p = plateobj.GetComponent<PlateView>();
			p.Init(cam, obj, guideBeacon.transform, Vector2.zero);
			p.name = string.Format("type:{0}", viewMode);
			p.SetPlate(plate);
			plateobj.SetActive(true);
			int i = plates.Count;
			p.Play(BV.SetMove(2.5f, true), side, -1, i, viewMode);
			plates.Add(plateobj);
		}
	}
}
