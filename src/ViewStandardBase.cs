/*
 * View that shows and hides one stage object, _Target, with an optional _Back image, and also
 * drives a set of child objects in bulk. SetControlComponents wraps _Objects into _Datas, which
 * the bulk alpha, fade and slide methods walk. The Show and Close coroutines move the stage to the
 * origin and back, then end with EndSynchronized. When started for a cue that ViewBase counted,
 * they release the cue runner once their animation time has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 代表的な画面形態へ対応したビュークラス.
/// </summary>
public class ViewStandardBase : ViewBase
{
	[SerializeField]
	[SetComponent("Stage")]
	protected ViewObjectData _Target;
	protected Vector2 _storTargetPosition;
	[SerializeField]
	protected GameObject[] _Objects;
	[SerializeField]
	protected ViewObjectDatas[] _Datas;
	[SerializeField]
	[SetComponent("Back")]
	protected Image _Back;
	[SerializeField]
	[SetComponent("Front")]
	protected Image _Front;

	/// <summary>
	/// コントロールコンポーネントを再設定する
	/// </summary>
	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	/// <summary>
	/// コントロールコンポーネントを設定.
	/// </summary>
	public override void SetControlComponents()
	{
		// The bulk methods below iterate _Datas without a null check, so they need a non-empty
		// _Objects here.
		_Datas = GetInstance(_Objects);
	}
	
	public ViewObjectDatas[] GetInstance(GameObject[] obj)
	{
		if (obj != null && obj.Length > 0) {
			ViewObjectDatas[] objs = new ViewObjectDatas[obj.Length];
			for (int i = 0; i < obj.Length; i++) {
				objs[i] = new ViewObjectDatas(obj[i]);
			}
			return objs;
		}
		return null;
	}

	public ViewObjectDatas GetInstance(GameObject obj)
	{
		return new ViewObjectDatas(obj);
	}
	
	public ViewObjectDatas GetInstance(MonoBehaviour obj)
	{
		return new ViewObjectDatas(obj.gameObject);
	}

	/// <summary>
	/// 拡張Cueを実行する.
	/// </summary>
	/// <param name="tag">Tag.</param>
	public override void OnExecCue (string[] tag)
	{
	}
	
	/// <summary>
	/// 初期化(SetParam)処理.
	/// </summary>
	public override void SetInitialize (object obj)
	{
	}
	
	/// <summary>
	/// 描画アップデート.
	/// </summary>
	public override void DrawUpdate ()
	{
	}
	
	public void SetAlphaViewObject(float n)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.canvasGroup.alpha = n;
			}
		}
	}
	
	public void FadeInViewObject(float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.canvasGroup.alpha = 0;
				data.canvasGroup.DOFade(1, tm).SetDelay(dy).SetEase(Ease.Linear);
			}
		}
	}
	
	public void FadeOutViewObject(float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.canvasGroup.alpha = 1;
				data.canvasGroup.DOFade(0, tm).SetDelay(dy).SetEase(Ease.Linear);
			}
		}
	}
	
	public void DOAnchorPosXViewObject(float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				// Tweens each object back to its own recorded startPos.x; the overload below sends
				// all of them to the same xx.
				data.rectTransform.DOAnchorPosX(data.startPos.x, tm, false).SetDelay(dy).SetEase(Ease.OutQuint);
			}
		}
	}
	
	public void DOAnchorPosXViewObject(float xx, float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.rectTransform.DOAnchorPosX(xx, tm, false).SetDelay(dy).SetEase(Ease.OutQuint);
			}
		}
	}
	
	public void DOAnchorPosYViewObject(float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.rectTransform.DOAnchorPosY(data.startPos.y, tm, false).SetDelay(dy).SetEase(Ease.OutQuint);
			}
		}
	}
	
	public void DOAnchorPosYViewObject(float xx, float tm, float dy)
	{
		foreach (ViewObjectDatas data in _Datas) {
			if (data != null) {
				data.rectTransform.DOAnchorPosY(xx, tm, false).SetDelay(dy).SetEase(Ease.OutQuint);
			}
		}
	}
	
	
	public void SetActive(bool b)
	{
		_Target.SetActive(b);
	}
	public void RestorTargetPosition()
	{
		// Relies on SetTargetPositionZero having stored the position first; _Back returns to the
		// stage's stored position, not its own.
		_Target.rectTransform.anchoredPosition = _storTargetPosition;
		if (_Back != null) {
			_Back.rectTransform.anchoredPosition = _storTargetPosition;
		}
	}
	public void SetTargetPositionZero()
	{
		// Saves the current stage position before zeroing it. A second call without a restore
		// overwrites the saved value with the zeroed position.
		_storTargetPosition = _Target.rectTransform.anchoredPosition;
		_Target.rectTransform.anchoredPosition = Vector2.zero;
		if (_Back != null) {
			_Back.rectTransform.anchoredPosition = Vector2.zero;
		}
	}

	protected IEnumerator ShowStageMotionStandard()
	{
		isShow = true;
		_Target.SetActive(true);
		SetTargetPositionZero();
		_Target.FadeIn(0.3F);
		yield return new WaitForSeconds(0.3F);
		// Lowers the ViewBase action counter once the 0.3 s fade time has passed, letting the next
		// cue pass run.
		EndSynchronized();
	}
	
	
	protected IEnumerator CloseStageMotionStandard()
	{
		isShow = false;
		_Target.FadeOut(0.2F);
		yield return new WaitForSeconds(0.2F);
		RestorTargetPosition();
		_Target.SetActive(false);
		EndSynchronized();
	}
	
	
	protected IEnumerator ShowSlideMotionStandard()
	{
		isShow = true;
		_Target.SetActive(true);

		SetTargetPositionZero();
		// Starts 100 units left of the origin and clear, then slides to x 0 and fades in over 0.3
		// s.
		_Target.SetAnchoredPositionBase(-100, 0);
		_Target.SetAlpha(0);
		_Target.rectTransform.DOAnchorPosX(0, 0.3F, false).SetEase(Ease.OutQuint);
		_Target.canvasGroup.DOFade(1, 0.3F).SetEase(Ease.Linear);
		if (_Back != null) {
			// Resets _Back to white at alpha 0 so that it fades in with the stage.
			_Back.color = new Color(1,1,1, 0);
			_Back.DOFade(1, 0.3F).SetEase(Ease.Linear);
		}
		
		yield return new WaitForSeconds(0.3F);
		EndSynchronized();
	}


	protected IEnumerator CloseSlideMotionStandard()
	{
		isShow = false;
		// Mirrors the show: slides 100 units right with InQuint while fading, and restores the
		// position only after the 0.2 s wait.
		_Target.rectTransform.DOAnchorPosX(100, 0.2F, false).SetEase(Ease.InQuint);
		_Target.canvasGroup.DOFade(0, 0.2F).SetEase(Ease.Linear);
		if (_Back != null) {
			_Back.DOFade(0, 0.2F).SetEase(Ease.Linear);
		}

		yield return new WaitForSeconds(0.2F);
		RestorTargetPosition();
		_Target.SetActive(false);
		EndSynchronized();
	}

}
