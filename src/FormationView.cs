using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The view of the screens of a division list beside the picked division (formation, treatment).
/// </summary>
public class FormationView : ViewStandardBase {
	/// <summary>
	/// The list slides in from the left and the division from the right while the cover fades.
	/// </summary>
	IEnumerator ShowMotion() {
		isShow = true;
		SetAnchoredPositionZero();
		_Datas[0].SetAnchoredPosition(-100, 0);
		_Datas[1].SetAnchoredPosition(100, 0);
		DOAnchorPosXViewObject(0.3f, 0);
		_Front.DOFade(0f, 0.2f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(0.3f);
		EndSynchronized();
	}

	IEnumerator CloseMotion() {
		isShow = false;
		_Front.DOFade(1f, 0.2f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(0.2f);
		EndSynchronized();
	}

	public override void OnExecCue(string[] tag) {
		switch (tag[0]) {
		case "open":
			StartCoroutine(ShowMotion());
			break;
		case "close":
			StartCoroutine(CloseMotion());
			break;
		}
	}
}
