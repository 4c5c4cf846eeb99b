/*
 * Plays the result screen's open and close animations when the control's cue queue asks for them,
 * and reports each finished animation through EndSynchronized.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using CoreSystem;
using System.Collections.Generic;
using RootManagers;
using UnityEngine.UI;
using DataSet;

public class MissionClearView : ViewStandardBase {

	[HideInInspector]
	public bool isStart;
	[SerializeField]
	GameObject _mainPanel;

	void Aweke ()
	{
	}

	void Start ()
	{
	}

	/// <summary>
	/// Fades the front cover out, then polls each frame until the control sets isStart. The panel
	/// slide lasts 1.5 seconds, but the cue ends after 1 second, late in its ease-out.
	/// </summary>
	IEnumerator ShowMotion ()
	{
		isShow = true;
		_Front.DOFade (0, 0.5f).SetEase (Ease.Linear);
		while (!isStart) {
			yield return 0;
		}
		yield return new WaitForSeconds (0.5f);
		_mainPanel.GetComponent<RectTransform> ().DOAnchorPosY (0, 1.5f).SetEase (Ease.OutExpo);
		yield return new WaitForSeconds (1.0f);
		isShow = false;
		EndSynchronized ();
		yield break;
	}

	/// <summary>
	/// Slides the panel up to y 720, fades the cover back in and stops the music before reporting
	/// the cue finished.
	/// </summary>
	IEnumerator CloseMotion ()
	{
		isShow = true;
		_mainPanel.GetComponent<RectTransform> ().DOAnchorPosY (720, 1.0f).SetEase (Ease.InExpo);
		yield return new WaitForSeconds (1.0f);
		_Front.DOFade (1, 0.3f).SetEase (Ease.Linear);
		yield return new WaitForSeconds (0.5f);
		CoreSystem.SoundManager5.Instance.StopBgm ();	

		isShow = false;
		EndSynchronized ();
		yield break;
	}

	public override void OnExecCue (string[] tag)
	{
		
		// Only the first tag is read; other tags, such as wait, are not handled here.
		switch (tag [0]) {
		case "open":
			StartCoroutine (ShowMotion ());
			break;
		case "close":
			StartCoroutine (CloseMotion ());
			break;
		}
	}

	// Viewを初期化する
	public override void SetInitialize (object obj)
	{
	}

	// 描画
	public override void DrawUpdate ()
	{
	}
}
