/*
 * Animates the main screen. The open cue slides the menu up and the info panel in from the right,
 * while a front image holding the map screenshot fades to half opacity. The close cue reverses
 * these motions. Each coroutine waits for its motion to finish and then calls OnSubCounter.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using CoreSystem;

public class MainView : ViewBase {
	[SerializeField]
	private MenuHandler m_menuPanel;

	[SerializeField]
	private ViewInfoHandler m_viewInfoHandler;

	[SerializeField]
	private StatusHandler m_statusHandler;

	[SerializeField]
	private RawImage m_Front;

	
	public override void ResetControlComponents() {
		SetControlComponents();
	}


	public override void SetControlComponents() {
	}



	// Use this for initialization
	void Start () {
	}


	
	// Update is called once per frame
	void Update() {
	
	}

	private IEnumerator ShowMotion() {
		isShow = true;
		float start = -5f;
		float end = 25f;
		// The position is set before the tween, so every open starts from y -5 whatever the
		// current position is.
		m_menuPanel.rectTransform.anchoredPosition = new Vector2(0.0f, start);
		m_menuPanel.rectTransform.DOAnchorPos(new Vector2(0f, end), 1f).SetEase(Ease.OutQuint);

		m_viewInfoHandler.rectTransform.anchoredPosition = new Vector2(350, 0f);
		m_viewInfoHandler.rectTransform.DOAnchorPos(new Vector2(0, 0f), 1f).SetEase(Ease.OutQuint);

		// MapView.shot is shown at full opacity and then faded to 0.5 over half a second.
		m_Front.texture = MapView.shot;
		m_Front.color = new Color(1, 1, 1, 1);
		m_Front.DOFade(0.5f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(1f);
		OnSubCounter();
		yield break;
	}

	private IEnumerator CloseMotion() {
		isShow = false;
		float start = 25f;
		float end = -5f;
		m_menuPanel.rectTransform.anchoredPosition = new Vector2(0.0f, start);
		m_menuPanel.rectTransform.DOAnchorPos(new Vector2(0f, end), 0.5f).SetEase(Ease.OutQuint);

		m_viewInfoHandler.rectTransform.anchoredPosition = new Vector2(0, 0f);
		m_viewInfoHandler.rectTransform.DOAnchorPos(new Vector2(350, 0f), 1f).SetEase(Ease.OutQuint);

		m_Front.texture = MapView.shot;
		m_Front.color = new Color(1, 1, 1, 0.5f);
		// The fade back to opaque starts after 0.2 s and ends at 0.5 s, which lines up with the
		// wait below.
		m_Front.DOFade(1, 0.3f).SetDelay(0.2f).SetEase(Ease.Linear);

		yield return new WaitForSeconds(0.5f);
		OnSubCounter();
		yield break;
	}



	override public void OnExecCue(string[] tag) {
		switch (tag[0]) {
			case "open":
				StartCoroutine(ShowMotion());
				break;

			case "close":
				StartCoroutine(CloseMotion());
				break;
		}
	}





	override public void SetInitialize(object obj) {
	}

	override public void DrawUpdate() {
	}

}
