/*
 * Animates the setup screen. Open starts the background track, fades the front cover out, waits
 * until other code sets isStart, and then slides the main panel into place. Close slides the panel
 * up off screen, fades the cover back in and stops the music. Both end by clearing isShow and
 * calling EndSynchronized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CoreSystem;

public class SetupView : ViewStandardBase {
	[HideInInspector]
	public bool isStart;

	[SerializeField]
	private GameObject _mainPanel;

	// Use this for initialization
	private void Aweke() {
	}

	void Start () {
	}
	
	private IEnumerator ShowMotion() {
		Debug.Log("表示");
		isShow = true;
		CoreSystem.SoundManager5.Instance.PlayBgm("bgm/td13_bgm02");
		_Front.DOFade(0.0f, 0.5f).SetEase(Ease.Linear);
		// Polls once per frame, so the panel never appears until isStart becomes true.
		while(!isStart) {
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);

		_mainPanel.GetComponent<RectTransform>().DOAnchorPosY(0f, 1.5f).SetEase(Ease.OutExpo);
		yield return new WaitForSeconds(1.0f);
		isShow = false;
		EndSynchronized();
		yield break;
	}

	private IEnumerator CloseMotion() {
		Debug.Log("非表示");
		isShow = true;
		_mainPanel.GetComponent<RectTransform>().DOAnchorPosY(720f, 1.0f).SetEase(Ease.InExpo);
		yield return new WaitForSeconds(1.0f);
		_Front.DOFade(1, 0.3f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(0.5f);
		CoreSystem.SoundManager5.Instance.StopBgm();
		isShow = false;
		EndSynchronized();
		yield break;
	}

	override public void OnExecCue(string[] tag) {
		switch(tag[0]) {
		case "open":
			StartCoroutine(ShowMotion());
			break;
		case "close":
			StartCoroutine(CloseMotion());
			break;
		}
	}

	override public void SetInitialize(object obj) {
	}

	override public void DrawUpdate() {
	}
}
