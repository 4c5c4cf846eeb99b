/*
 * Plain serializable holder for a UI GameObject's RectTransform and CanvasGroup, with helpers that
 * place the object relative to its recorded start position and fade it.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class ViewObjectDatas
{
	public GameObject gameObject;
	public Vector2 startPos;
	public RectTransform rectTransform;
	public CanvasGroup canvasGroup;

	/// <summary>
	/// Leaves every reference null and startPos at zero; the helpers need the GameObject
	/// constructor, or fields set afterwards.
	/// </summary>
	public ViewObjectDatas()
	{
		gameObject = null;
		rectTransform = null;
		canvasGroup = null;
	}

	public ViewObjectDatas(GameObject g)	  
	{
		gameObject = g;
		if (gameObject != null) {
			rectTransform = g.GetComponent<RectTransform>();
			canvasGroup = g.GetComponent<CanvasGroup>();
			// g needs a RectTransform. The CanvasGroup is added when absent, so fades always have
			// a target.
			startPos = rectTransform.anchoredPosition;
			if (canvasGroup == null) {
				canvasGroup = g.AddComponent<CanvasGroup>();
			}
		}
	}

	public Vector2 GetPostion(float x, float y)
	{
		// Same offset rule as ViewObjectData, where x adds and y subtracts: startPos (0, 0) with
		// (5, 5) gives (5, -5).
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
	
	
	public void SetAlpha(float n)
	{
		canvasGroup.alpha = n;
	}
	
	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}


	public void FadeIn(float tm)
	{
		canvasGroup.alpha = 0;
		canvasGroup.DOFade(1, tm).SetEase(Ease.Linear);
	}
	public void FadeOut(float tm)
	{
		canvasGroup.alpha = 1;
		canvasGroup.DOFade(0, tm).SetEase(Ease.Linear);
	}
}
