/*
 * Binds a UI GameObject to its RectTransform, CanvasGroup and component T; Set fills these, adds a
 * CanvasGroup if none exists, and records startPos.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class ObjectViewDatasT<T> : ViewObjectDatas where T : MonoBehaviour
{
	public T obj;

	public ObjectViewDatasT()
	{
		gameObject = null;
		rectTransform = null;
		canvasGroup = null;
		obj = null;
	}

	public void Set(GameObject g)
	{
		gameObject = g;
		// A null g clears only gameObject and keeps the other fields.
		if (gameObject != null) {
			rectTransform = g.GetComponent<RectTransform>();
			obj = g.GetComponent<T>();
			canvasGroup = g.GetComponent<CanvasGroup>();
			if (canvasGroup == null) {
				canvasGroup = g.AddComponent<CanvasGroup>();
			}
			startPos = rectTransform.anchoredPosition;
		}
	}
}
