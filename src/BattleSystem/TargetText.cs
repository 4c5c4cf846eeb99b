/*
 * Loops forever on its object, restarting each cycle: a linear spin of two full turns per second
 * and a 2-second shrink to zero X and Y scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BattleSystem
{
	public class TargetText : MonoBehaviour {
		void Start()
		{
			//ターゲットテキストアニメーション設定
			this.gameObject.transform.DORotate (new Vector3 (0, 0, -720f), 1f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
			this.gameObject.transform.DOScale (new Vector3 (0, 0, 1), 2f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
		}
	}
}
