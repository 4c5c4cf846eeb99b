/*
 * Destroys its particle object and then its own game object.
 */
using UnityEngine;
using UnityEngine.UI;
using DataSet;

namespace BattleSystem
{
	public class FieldIconControl : MonoBehaviour
	{
		public Text text;
		public GameObject particle;

		/// <summary>
		/// 自己消滅
		/// </summary>
		public void Death()
		{
			Destroy (particle);
			Destroy (gameObject);
		}
	}
}
