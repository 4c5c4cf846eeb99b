/*
 * Operation panel view: the "open" and "close" tags start the standard slide-in and slide-out
 * coroutines, other tags are ignored, and the setup and redraw overrides do nothing.
 */
using CoreSystem;
using UnityEngine;
using DG.Tweening;
using System.Xml.Serialization;


public class OperationView : ViewStandardBase {
	[SerializeField][SetComponent("Panel")]
	private ViewObjectDatas _Panel = null;
	public OperationView() : base() {}
	public override void OnExecCue(string[] tag) {
		switch(tag[0]){
		case "open":
			StartCoroutine(ShowSlideMotionStandard());
			break;
		case "close":
			StartCoroutine(CloseSlideMotionStandard());
			break;	
		}
	}

	public override void SetInitialize(object obj) {
	}

	public override void DrawUpdate() {
	}
}
