/*
 * Scatters count instances of the particle prefab as children, at random x across this object's
 * width and random y in a 220-unit band shifted down by yoffset.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace BattleSystem
{
	public class CutinParticle : MonoBehaviour
	{
		public GameObject particle;
		public GameObject cutinBG;
		public int count = 10;

		private List<GameObject> sparks;

		void Start()
		{
		}

		public void Play(int yoffset)
		{
			sparks = new List<GameObject>();
			float x = gameObject.GetComponent<RectTransform>().sizeDelta.x;
			float y = gameObject.GetComponent<RectTransform>().sizeDelta.y;
			for (int i = 0; i < count; i++)
			{
				sparks.Add(Instantiate(particle));
				sparks[i].transform.SetParent(gameObject.transform);
				// For yoffset 50 the y range is -160 to 60.
				sparks[i].transform.localPosition = new Vector3(Random.Range(-x / 2, x / 2), Random.Range(-110 - yoffset, 110 - yoffset), 0);
			}
		}
	}
}
