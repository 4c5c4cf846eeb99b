using UnityEngine;

/// <summary>
/// View of the research screen: ResearchControl queues "open" and "close", which run the shared
/// slide motions as on the other standard screens.
/// </summary>
public class ResearchView : ViewStandardBase {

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
