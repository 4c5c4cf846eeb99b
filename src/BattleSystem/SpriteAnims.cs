/*
 * Shows a label on the child TextAB, then flips this Image between image[0] for 0.25 s and
 * image[1] for 0.5 s until Stop deactivates the object. image needs at least two sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

namespace BattleSystem
{
	/// <summary>
	/// 簡易スプライトアニメ管理
	/// </summary>
	public class SpriteAnims : MonoBehaviour
	{
		public	List<Sprite>			image;
		public System.Collections.IEnumerator Play( string txt, int val = 0 )
		{
			gameObject.SetActive( true );
			transform.FindChild("TextAB").GetComponent<UnityEngine.UI.Text>().text = txt;
			// val is appended only when it is positive; for example, "HP" with 5 shows "HP5", and
			// with 0 it shows "HP".
			if( val > 0 ) transform.FindChild("TextAB").GetComponent<UnityEngine.UI.Text>().text += val.ToString();
			while( true )
			{
				gameObject.GetComponent<UnityEngine.UI.Image>().sprite = image[0];
				yield return new WaitForSeconds(0.25f);
				gameObject.GetComponent<UnityEngine.UI.Image>().sprite = image[1];
				yield return new WaitForSeconds(0.5f);
				// Deactivation is only checked after a full two-frame cycle.
				if( gameObject.activeSelf != true )
					yield break;
			}
		}

		/// <summary>
		/// 再生停止
		/// </summary>
		public void Stop()
		{
			gameObject.SetActive( false );
		}
	}
}
