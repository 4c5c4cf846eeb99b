/*
 * Holds the effect prefabs and unit transforms, plus a level table that repeats the values 2, 7
 * and 12 over twelve slots.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	public class EffectData : MonoBehaviour
	{
		public List<Transform> unit;
		public List<GameObject> effects;
		public List<int> level;

		public static int LevelOrder(int u)
		{
			switch(u){
				//Effect1
			case 0:case 3:case 6:case 9:
				return 2;
				//Effect2
			case 1:case 4:case 7:case 10:
				return 7;
				//Else
			default:
				return 12;
			}
		}

		/// <summary>
		/// Fills level so that level[u] equals LevelOrder(u) for every u from 0 to 11.
		/// </summary>
		public EffectData()
		{
			var y = new List<int>();
			y.Add (2);
			y.Add (7);
			y.Add (12);
			y.Add (2);
			y.Add (7);
			y.Add (12);
			y.Add (2);
			y.Add (7);
			y.Add (12);
			y.Add (2);
			y.Add (7);
			y.Add (12);
			level = y;
		}
	}
}
