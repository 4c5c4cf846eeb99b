using UnityEngine;

public class InfoSubView : ViewStandardBase {
	public override void OnExecCue(string[] tag) {
		switch (tag[0]) {
		case "open":
			StartCoroutine(ShowSlideMotionStandard());
			break;
		case "close":
			StartCoroutine(CloseSlideMotionStandard());
			break;
		}
	}
}
