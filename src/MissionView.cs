/*
 * Mission screen view driven by cue tags. "open" slides two data panels in from opposite sides
 * while fading out the front cover, and "close" fades the cover back in. Each motion coroutine
 * waits a fixed time and then calls EndSynchronized, presumably so the cue sequence can continue.
 */
using CoreSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Xml.Serialization;


public class MissionView : ViewStandardBase {
	public class SelectData {
		public string image = string.Empty;
		public string text = string.Empty;
		public SelectData(string i,string t){image = i;text = t;}
		}
	public MissionView() : base() {
	}

	void Aweke() {
	}

	// Use this for initialization
	void Start () {
	}

	IEnumerator ShowMotion() {
		isShow = true;

		SetAnchoredPositionZero();
		// The panels start 100 units left and right of their stored start position and ease back
		// to it over one second, which matches the wait below.
		_Datas[0].SetAnchoredPosition(-100f, 0f);
		_Datas[1].SetAnchoredPosition( 100f, 0f);
		_Datas[0].rectTransform.DOAnchorPosX(_Datas[0].startPos.x,1f,false).SetEase(Ease.OutQuint);
		_Datas[1].rectTransform.DOAnchorPosX(_Datas[1].startPos.x,1f,false).SetEase(Ease.OutQuint);
		_Front.DOFade(0f, 0.3f).SetEase(Ease.Linear);
		
		yield return new WaitForSeconds(1f);
		EndSynchronized();
		yield break;
	}

	IEnumerator CloseMotion() {
		isShow = true;

		_Front.DOFade(1f, 0.3f).SetEase(Ease.Linear);

		yield return new WaitForSeconds(0.5f);
		EndSynchronized();
		yield break;
	}

	public override void OnExecCue(string[] tag) {
		switch(tag[0]){
		case "open":
		StartCoroutine(ShowMotion());
		break;
		
		case "close":
		StartCoroutine(CloseMotion());
		break;
		
		}
	}

	public override void SetInitialize(object obj) {
	}

	public override void DrawUpdate() {
	}
}
