/*
 * Drives the equipment screen's open and close animations in response to cues from its controller,
 * and signals completion so the next cue can run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EquipmentView : ViewStandardBase {

	/// <summary>
	/// Offsets the parts sideways (index 3 to the opposite side), slides them to x = 0 over 0.3 s
	/// while fading the front cover out, then reports completion.
	/// </summary>
	private IEnumerator ShowMotion()
	{
		isShow=true;
		SetAnchoredPositionZero();
		_Datas[0].SetAnchoredPosition(100f, 0f);
		_Datas[1].SetAnchoredPosition(100f, 0f);
		_Datas[2].SetAnchoredPosition(100f, 0f);
		_Datas[3].SetAnchoredPosition(-100f, 0f);
		_Datas[4].SetAnchoredPosition(100f, 0f);
		
		DOAnchorPosXViewObject(0.3f, 0f);
		_Front.DOFade(0f, 0.2f).SetEase(Ease.Linear);

		yield return new WaitForSeconds(0.3f);
		EndSynchronized();
	}
	
	private IEnumerator CloseMotion()
	{
		isShow = false;
		_Front.DOFade(1f, 0.2f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(0.2f);
		EndSynchronized();
	}
	
	/// <summary>
	/// Only "open" and "close" start motions; other tags such as "wait" are ignored here.
	/// </summary>
	public override void OnExecCue(string[] tag)
	{
		switch (tag[0])
		{
			case "open":
				StartCoroutine(ShowMotion());
			break;
			
			case "close":
			StartCoroutine(CloseMotion());
			break;
			
			
		}
	}
	
	public override void SetInitialize(object obj)
	{
		
	}
	public override void DrawUpdate()
	{

	}
	
	
}
