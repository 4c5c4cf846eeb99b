/*
 * MonoBehaviour that moves, fades and shows a UI element through the RectTransform and CanvasGroup
 * assigned to its fields, measuring offsets from startPos.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[AddComponentMenu("Core/ViewObjectData")]
[DisallowMultipleComponent]
[RequireComponent(typeof(CanvasGroup))]
public class ViewObjectData : MonoBehaviour 
{
	/// <summary>
	/// Base for GetPostion and ResetAnchoredPosition; this class never fills it, so it must be set
	/// from outside.
	/// </summary>
	public Vector2 startPos;
	public RectTransform rectTransform;
	public CanvasGroup canvasGroup;

	public Vector2 anchoredPosition {
		get {
			return rectTransform.anchoredPosition;
		}
		set {
			rectTransform.anchoredPosition = value;
		}
	}
	public Vector3 localScale {
		get {
			return rectTransform.localScale;
		}
		set {
			rectTransform.localScale = value;
		}
	}
	public Vector3 localEulerAngles {
		get {
			return rectTransform.localEulerAngles;
		}
		set {
			rectTransform.localEulerAngles = value;
		}
	}
	


	public Vector2 GetPostion(float x, float y)
	{
		// Y is subtracted, so a positive y moves down: startPos (100, 50) with (10, 20) gives
		// (110, 30).
		return new Vector2(startPos.x + x, startPos.y - y);
	}

	public void SetAnchoredPositionX(float n)
	{
		Vector2 pos = rectTransform.anchoredPosition;
		pos.x = n;
		rectTransform.anchoredPosition = pos;
	}

	public void SetAnchoredPositionY(float n)
	{
		Vector2 pos = rectTransform.anchoredPosition;
		pos.y = n;
		rectTransform.anchoredPosition = pos;
	}

	public void SetAnchoredPositionBase(float x, float y)
	{
		rectTransform.anchoredPosition = new Vector2(x, y);
	}
	
	public void SetAnchoredPosition(float x, float y)
	{
		rectTransform.anchoredPosition = GetPostion(x, y);
	}

	public void ResetAnchoredPosition()
	{
		rectTransform.anchoredPosition = startPos;
	}
	public void SetAnchoredPositionZero()
	{
		rectTransform.anchoredPosition = Vector2.zero;
	}

	public float alpha {
		get {
			return canvasGroup.alpha;
		}
		set {
			canvasGroup.alpha = value;
		}
	}


	public void SetAlpha(float n)
	{
		canvasGroup.alpha = n;
	}
	
	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
	
	
	public void FrontFadeIn(float tm)
	{
		FrontFadeIn(tm, 0);
	}
	
	public void FrontFadeIn(float tm, float dy)
	{
		// Shows the element at the anchor origin fully opaque and fades it to clear after dy
		// seconds; when the fade completes it returns to startPos and deactivates.
		SetAnchoredPositionZero();
		alpha = 1;
		SetActive(true);
		canvasGroup.DOFade(0, tm).SetDelay(dy).SetEase(Ease.Linear).OnComplete<Tweener> (() => {
			ResetAnchoredPosition();
			SetActive(false);
		});
	}
	public void FadeIn(float tm)
	{
		// Alpha is forced to 0 first, so the fade always starts from clear whatever the current
		// value.
		alpha = 0;
		canvasGroup.DOFade(1, tm).SetEase(Ease.Linear);
	}

	public void FrontFadeOut(float tm)
	{
		FrontFadeOut(tm, 0);
	}

	public void FrontFadeOut(float tm, float dy)
	{
		// Shows the element at the origin fully clear and fades it in after dy seconds, leaving it
		// active and at the origin.
		SetAnchoredPositionZero();
		alpha = 0;
		SetActive(true);
		canvasGroup.DOFade(1, tm).SetDelay(dy).SetEase(Ease.Linear);
	}

	public void FadeOut(float tm)
	{
		alpha = 1;
		canvasGroup.DOFade(0, tm).SetEase(Ease.Linear);
	}

}
