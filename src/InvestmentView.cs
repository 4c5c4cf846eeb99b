/*
 * Maps the open and close cues to the standard slide-in and slide-out coroutines; other tags do
 * nothing.
 */
using UnityEngine;
using DG.Tweening;
using CoreSystem;

public class InvestmentView : ViewStandardBase {
	
	void Start () {
	}

	override public void OnExecCue(string[] tag) {
		switch(tag[0]) {
		case "open":
			StartCoroutine(ShowSlideMotionStandard());
			break;
		case "close":
			StartCoroutine(CloseSlideMotionStandard());
			break;
		}
	}
}
