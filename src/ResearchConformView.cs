/*
 * Runs the standard slide-in or slide-out motion for the "open" and "close" cues; any other cue is
 * ignored here.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchConformView : ViewStandardBase {

	static Dictionary<string, int> aux;
	// Use this for initialization
	void Start () {
	
	}

	public override void OnExecCue (string[] tag) {
		switch (tag[0]) {
		case "open":
			StartCoroutine (ShowSlideMotionStandard ());
			break;
		case "close":
			StartCoroutine (CloseSlideMotionStandard ());
			break;
		}
	}
}
