/*
 * Animates a map-selection overlay in and out. OnExecCue starts ShowMotion on the "open" tag and
 * CloseMotion on the "close" tag. Opening saves the look target's position, centres the panel and
 * slides the player and enemy windows in while darkening the screen edges through the main
 * camera's vignette. Closing reverses these steps, returns the look target to the saved position
 * and restores the panel's stored position. The close relies on an earlier open, because
 * storPosition is only written in ShowMotion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets;
using UnityStandardAssets.ImageEffects;

public class MapSelectorView : ViewBase
{
    static Dictionary<string, int> aru;

    [SetComponent("Panel")]
    [SerializeField] RectTransform m_Panel;
    [SetComponent("Panel/InfoUnitMini")]
    [SerializeField] RectTransform m_Info;
    [SerializeField, SetComponent("Panel/Enemy")] RectTransform m_Enemy;
    [SerializeField, SetComponent("Panel/Player")] RectTransform m_Player;
    [SerializeField, SetComponent("Panel/Command")] RectTransform m_Command;
    [SetComponent("Panel/BaseInfo")]
    [SerializeField] RectTransform m_BaseInfo;

    /// <summary>
    /// Found by name in Start, so it is null until Start has run. Both coroutines dereference it.
    /// </summary>
    public GameObject LookTarget;

    public VignetteAndChromaticAberration Vaca
    {
        get
        {
            // Looked up on every access and not cached, so each tween step on blurCorner or
            // intensity repeats the GetComponent call.
            return Camera.main.GetComponent<VignetteAndChromaticAberration>();
        }
    }

    /// <summary>
    /// Getter and setter wrappers let DOTween.To tween the vignette blur like a plain float.
    /// </summary>
    public float blurCorner {
        set { Vaca.blur = value; }
        get { return Vaca.blur; }
    }

    public float intensity {
        set { Vaca.intensity = value; }
        get { return Vaca.intensity; }
    }

    /// <summary>
    /// Keeps the panel and info hidden until an "open" cue arrives.
    /// </summary>
    void Start() {
        m_Panel.gameObject.SetActive(false);
        m_Info.gameObject.SetActive(false);
        LookTarget = GameObject.Find("lookObject");

    }

    void Update()
    {
        
    }

	// ゲームウィンドウの表示　出てくるように表示
	IEnumerator ShowMotion()
    {
        // カメラの移動用
        isShow = true;

        // The current look position is saved before showing, so CloseMotion can tween the look
        // target back to it.
        _userData.gameData.SetMapViewPosision(LookTarget.transform.localPosition);

        // 各ウィンドウの表示
        m_Panel.gameObject.SetActive(true);
        m_Info.gameObject.SetActive(false);

        // The panel's own position is saved here and restored in CloseMotion just before it is
        // deactivated.
        storPosition = m_Panel.anchoredPosition;
        m_Panel.anchoredPosition = Vector2.zero;

        // 位置を調整
        m_Player.anchoredPosition = new Vector2(100f, 0);
        // The player window starts 100 units right and invisible, and the enemy window 100 units
        // left. The tweens below bring both to x = 0.
        m_Player.GetComponent<CanvasGroup>().alpha = 0f;
        m_Enemy.anchoredPosition = new Vector2(-100f, 0);
        m_Enemy.GetComponent<CanvasGroup>().alpha = 0f;
        m_Command.GetComponent<CanvasGroup>().alpha = 0f;
        m_Info.GetComponent<CanvasGroup>().alpha = 1f;

        // 周りのみ
        blurCorner = 0.3f;
        // The vignette starts light at 0.3 blur and 0.1 intensity, then tweens to 0.6 and 0.3 over
        // 0.5 s.
        intensity = 0.1f;

        var va = Camera.main.GetComponent<VignetteAndChromaticAberration>();

        yield return new WaitForSeconds(0.1f);

        // 周りを画面を暗くする
        DOTween.To(() => blurCorner, x => blurCorner = x, 0.6f, 0.5f);
        DOTween.To(() => intensity, x => intensity = x, 0.3f, 0.5f);

        // ウィンドウを出現させる
        m_Player.DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutQuint);
        m_Player.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.Linear);

        m_Enemy.DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutQuint);
        m_Enemy.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.Linear);

        m_Command.GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetEase(Ease.Linear);


        // Waits for the longest 0.5 s tween before EndSynchronized, so an open takes about 0.6 s
        // in total.
        yield return new WaitForSeconds(0.5f);

        EndSynchronized();
    }

    IEnumerator CloseMotion()
    {
        isShow = false;

        // 位置を調整　ウィンドウ用
        m_Player.anchoredPosition = Vector2.zero;
        // Windows snap to the centre first, so the 0.2 s slide out to ±100 always starts from x =
        // 0.
        m_Enemy.anchoredPosition = Vector2.zero;

        // 周りを画面を出現させる
        blurCorner = 0.6f;
        intensity = 0.3f;

        // 周りを明るくする
        DOTween.To(() => blurCorner, x => blurCorner = x, 0.3f, 0.2f);
        DOTween.To(() => intensity, x => intensity = x, 0.1f, 0.2f);

        // 各ウィンドウを消す
        m_Player.DOAnchorPosX(100, 0.2f).SetEase(Ease.Linear);
        m_Player.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetEase(Ease.Linear);

        m_Enemy.DOAnchorPosX(-100, 0.2f).SetEase(Ease.Linear);
        m_Enemy.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetEase(Ease.Linear);

        m_Info.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetEase(Ease.Linear);

        m_Command.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetEase(Ease.Linear);

        // 地図をズームする

        LookTarget.transform.DOLocalMove(_userData.gameData.GetMapViewPosision(), 0.3f).SetEase(Ease.OutCubic);
        // The look target returns to the saved position with a fixed 65° tilt on X.
        LookTarget.transform.DOLocalRotate(new Vector3(65f, 0f, 0f), 0.3f).SetEase(Ease.OutCubic);

        // Matches the longest close tween, 0.3 s, so nothing is hidden mid-fade.
        yield return new WaitForSeconds(0.3f);

        m_Panel.anchoredPosition = storPosition;
        // 各ウィンドウの消去
        m_Panel.gameObject.SetActive(false);
        m_Info.gameObject.SetActive(false);

        EndSynchronized();
    }


	/// <summary>
	/// ビューのコールバック.
	/// </summary>
	public override void OnExecCue(string[] tag)
	{
        // Only the first tag is read, and any other value is ignored. An empty array throws
        // IndexOutOfRangeException.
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

	/// <summary>
	/// ビューを初期化する時に通知送る.
	/// </summary>
	/// <param name="obj">Object.</param>
	public override void SetInitialize(object obj)
	{
	}

	/// <summary>
	/// ビューを表示している時に呼ばれる.
	/// </summary>
	public override void DrawUpdate()
	{
		
	}
}
