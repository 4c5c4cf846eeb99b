/*
 * Animates the event-battle screen for its control. OnExecCue maps cue tags to coroutines. "open"
 * moves the camera from z 1 to 0 and fades the front image out. "close" moves the camera to z 0.5
 * and fades it back in, and "closemenu" finishes at once. Each coroutine sets isShow and ends with
 * EndSynchronized after its wait. The remaining helpers turn a 0 to 1 parameter into a camera
 * offset or angle, and load a background sprite by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using CoreSystem;
using DataSet;

using DG.Tweening;

//******************************************************************************
//
public class EventBattleView : ViewBase
{
	//******************************************************************************
	//
	[SetComponent("./backSprite")] [SerializeField] SpriteRenderer _backSprite;
	[SerializeField] MenuHandler		m_menuPanel;

	[SerializeField] Image _Front;


	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
	}

	//******************************************************************************
	//
	void Awake()
	{
	}

	//******************************************************************************
	//
	// Use this for initialization
	void Start()
	{
	}

	//******************************************************************************
	//
	// Update is called once per frame
	void Update()
	{
	}

	//******************************************************************************
	//
	IEnumerator ShowMotion()
	{
		Debug.Log("------------------------>ShowMotion");

		isShow = true;
		Camera.main.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
		// The move lasts 1 second and the fade 0.5 seconds. The 1-second wait below lets both
		// finish before EndSynchronized.
		Camera.main.transform.DOLocalMove(new Vector3(0.0f, 0.0f, 0.0f), 1.000f).SetEase(Ease.OutQuint);
		_Front.DOFade(0.0f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(1.000f);

		EndSynchronized();

		yield break;
	}

	//******************************************************************************
	// 
	IEnumerator CloseMotion()
	{
		isShow = false;

		Camera.main.transform.DOLocalMove(new Vector3(0.0f, 0.0f, 0.500f), 0.500f)
			.SetEase(Ease.InQuint);
		// The fade starts after 0.2 seconds and lasts 0.3, so it ends with the 0.5-second camera
		// move and the wait that follows.
		_Front.DOFade(1.0f, 0.3f).SetDelay(0.2f).SetEase(Ease.Linear);

		yield return new WaitForSeconds(0.500f);

		EndSynchronized();
	}

	//******************************************************************************
	// 
	IEnumerator CloseMenuMotion()
	{
		isShow = false;

		// No animation runs; the cue completes right away.
		EndSynchronized();
		yield break;
	}

	//******************************************************************************
	//
	public override void OnExecCue(string[] tag)
	{
		// Only the first tag is read, and unknown tags start no coroutine.
		switch (tag[0])
		{
		case "open":
			StartCoroutine(ShowMotion());
			break;
		case "close":
			StartCoroutine(CloseMotion());
			break;
		case "closemenu":
			StartCoroutine(CloseMenuMotion());
			break;
		}
	}

	//******************************************************************************
	//
	public override void SetInitialize(object obj)
	{
	}

	//******************************************************************************
	//
	public override void DrawUpdate()
	{
	}

	//******************************************************************************
	//
	public Vector3 SetCameraPotion(Vector3 v, float p)
	{
		// p of 0 pulls z back by 100, p of 1 leaves it unchanged, and p of 0.5 subtracts 50.
		// Mathf.Lerp clamps p to 0 to 1.
		float f = Mathf.Lerp(100.0f, 0.0f, p);

		return new Vector3(v.x, v.y, v.z - f);
	}

	//******************************************************************************
	//
	public Vector3 SetAnglePar(float p)
	{
		// The angle runs from 50 at p of 0 to 55 at p of 1, for example 52.5 at p of 0.5, and is
		// applied only on the x axis.
		var f = Mathf.Lerp(50.0f, 55.0f, p);

		return new Vector3(f, 0.0f, 0.0f);
	}

	//******************************************************************************
	//
	public void SetBackImage(string s)
	{
		// The sprite path is built as "advBgs/" followed by the given name.
		_backSprite.sprite = BinaryLoad.LoadSprite("advBgs/" + s, 0.5f, 0.5f, BinaryLoad.LoadType.Auto, 100.0f);
	}
}
