/*
 * Runs a queue of text cues for a UI view, one pass at a time. AddCue enqueues strings, and
 * ExecCue starts ExecCueUpdateLoop. Each frame that loop waits while subclass actions are pending
 * or a wait runs, then dequeues cues through ExecTagPrimitive until a built-in wait or stop tag
 * ends the pass. Unknown tags go to OnExecCue and raise m_callCounter, which EndSynchronized
 * lowers. When the queue is empty, ExecCueStopEnd resets state and invokes the callback.
 */
#pragma warning disable 0108,0168

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using DG.Tweening;

public abstract class ViewBase : ComponentsBase
{
	private ViewStatus m_isState;
	private Queue<string> m_cueList;
	private bool m_isCueExec;
	/// <summary>
	/// Seconds left before the next pass; -1 holds the queue until WaitReleaser clears it.
	/// </summary>
	private float m_waitCounter;
	/// <summary>
	/// Counts the OnExecCue actions started in the current pass that have not yet called
	/// EndSynchronized or OnSubCounter; any value above zero holds the next pass.
	/// </summary>
	private int m_callCounter;

	public UnityAction callback;
	protected IEnumerator nowCoroutine;

	public enum ViewStatus
	{
		StandBy,
		Processing,
		Wait,
	}

	public ViewStatus isState { get { return m_isState; } }
	public Queue<string> cueList 
	{
		get {
			if (m_cueList == null) {
				m_cueList = new Queue<string>();
			}
			return m_cueList;
		} 
	} 
	public bool isCueExec { get { return m_isCueExec; } }

	/// <summary>
	/// Name a view answers to when several share one object (InformationCutinControl picks its
	/// banner by Token), and the character that splits a cue into its tag and arguments.
	/// </summary>
	protected string _Token;
	public string Token { get { return _Token; } }
	protected char SplitToken = ' ';


	private bool m_isStandBy = true;

	public bool isStandBy
	{ 
		get 
		{
			return m_isStandBy;
		}
		set 
		{
			m_isStandBy = value;
		}
	}


	void Awake ()
	{
	}

	void Start ()
	{

	}

	void Update ()
	{
		if (m_isCueExec && m_isStandBy && !startExecCueUpdateLoop) {
			ExecCueUpdate();
		}
	}

	void FixedUpdate ()
	{
	}


	[System.Obsolete("Update()を使ってください")]
	protected virtual void UpdateView ()
	{
	}

	public void SetInitialize()
	{
		SetInitialize(null);
	}


	/// <summary>
	/// CUEの初期化.
	/// </summary>
	public void ResetCue()
	{
		Debug.Log("ViewBase.ResetCue");
		cueList.Clear();
		m_isCueExec = false;
		m_waitCounter = 0;
		m_callCounter = 0;
	}

	public void AddCue(string s)
	{
		Debug.Log("ViewBase.AddCue= "+s);
		cueList.Enqueue(s);
	}
	public void AddCue(string[] str)
	{
		foreach (string s in str) {
			AddCue(s);
		}
	}
	public void ExecCue(UnityAction cb)
	{
		Debug.Log("ViewBase.ExecCue= "+cb);
		callback = cb;
		m_isCueExec = true;
		// A view that declares its own Update hides the one above, so the queue runs on
		// ExecCueUpdateLoop; Update stands in only for a view that was inactive here.
		StopCoroutine("ExecCueUpdateLoop");
		startExecCueUpdateLoop = false;
		if (gameObject.activeInHierarchy) {
			StartCoroutine("ExecCueUpdateLoop");
		}
	}
	public void ExecCue()
	{
		ExecCue(null);
	}


	protected List<Coroutine> CoroutineList = new List<Coroutine>();

	/// <summary>
	/// Runs at the start of every pass, so coroutines registered through AddCoroutineList in one
	/// pass are stopped when the next pass begins.
	/// </summary>
	public void ResetCoroutineList()
	{
		foreach (Coroutine c in CoroutineList) {
			StopCoroutine(c);
		}
		CoroutineList.Clear();
	}

	public void AddCoroutineList(IEnumerator c)
	{
		CoroutineList.Add(StartCoroutine(c));
	}

	public void ExecCueStop ()
	{
		// Completes every DOTween tween, not only this view's, and never invokes the callback.
		StopAllCoroutines();
		DOTween.CompleteAll();
		CoroutineList.Clear();
		ResetCue();
	}

	protected void ExecCueStopEnd()
	{
		Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate.End= "+callback);
		m_isCueExec = false;
		ResetCue();
		m_isState = ViewStatus.StandBy;
		// The queue and counters are cleared before the callback runs, so cues the callback adds
		// are not discarded.
		if (callback != null) {
			callback();
		}
	}

	public void ExecStop ()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// SetText.Cueを解析して送る.
	/// </summary>
	protected string[] GetParse(string s)
	{
		// With SplitToken ' ', "wait 0.5" gives ["wait","0.5",null,...]. Unused slots stay null,
		// so tags test tag[1] with IsNullOrEmpty. Two spaces in a row give an empty slot, and more
		// than 20 pieces throws IndexOutOfRangeException.
		string[] tb = s.Split(SplitToken);
		string[] t = new string[20];

		for (int i = 0; i < tb.Length;i++) {
			if (tb[i] != null) {
				t[i] = tb[i].Trim();
			}
		}
		return t;
	}

	protected bool TagCheck(string[] s, string d)
	{
		return s[0].Equals(d);
	}

	/// <summary>
	/// 完了したとき呼び出す
	/// </summary>
	/// <returns>The counter.</returns>
	protected int OnSubCounter()
	{
		return m_callCounter--;		
	}

	private bool m_isWait;
	protected int EndSynchronized()
	{
		Debug.Log("EndSynchronized= "+m_callCounter);
		return m_callCounter--;
	}

	public void WaitReleaser()
	{
		// Acts only on a wait set by waitunlock. It also zeroes m_callCounter, so actions still
		// pending no longer hold the queue.
		if (m_isState == ViewStatus.Wait && m_isWait) {
			m_isWait = false;
			m_waitCounter = 0;
			m_callCounter = 0;
		}
	}

	private bool startExecCueUpdateLoop;
	IEnumerator ExecCueUpdateLoop ()
	{
		if (m_isCueExec && m_isStandBy) {
			ExecCueUpdate();
		}
		startExecCueUpdateLoop = true;

		while(startExecCueUpdateLoop)
		{

			if (m_isCueExec && m_isStandBy) {
				if (m_callCounter > 0) {
					yield return null;
					continue;
				}
				if (m_waitCounter == -1) {
					yield return null;
					continue;
				}
				if (m_waitCounter > 0) {
					// After this yield the pass below runs even if the queue is empty; the next
					// frame then reaches ExecCueStopEnd.
					yield return new WaitForSeconds(m_waitCounter);
				}
				else if (cueList.Count == 0) {
					ExecCueStopEnd();
					yield return null;
					continue;
				}
				Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate= "+cueList.Count);
				m_isState = ViewStatus.Processing;
				ResetCoroutineList ();
				m_callCounter = 0;
				m_waitCounter = 0F;
				// Dequeues until a built-in tag returns true, so consecutive subclass cues start
				// in the same frame and the next pass waits for all of them.
				while (cueList.Count > 0) {
					if (ExecTagPrimitive(cueList)) break;
				}
			}

			yield return null;
		}
		yield break;
	}


	protected void ExecCueUpdate ()
	{
		if (m_callCounter > 0) {
			return;
		}
		if (m_waitCounter == -1) {
			return;
		}
		if (m_waitCounter > 0) {
			m_waitCounter -= Time.deltaTime;
			if (m_waitCounter < 0) {
				m_waitCounter = 0;
			}
			return;
		}

		if (cueList.Count == 0) {
			ExecCueStopEnd();
			return;
		}

		Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate= "+cueList.Count);
		m_isState = ViewStatus.Processing;
		ResetCoroutineList ();
		m_callCounter = 0;
		m_waitCounter = 0F;
		while (cueList.Count > 0) {
			if (ExecTagPrimitive(cueList)) return;
		}
	}

	protected virtual bool ExecTagPrimitive (Queue<string> cl)
	{
		string[] tag = GetParse(cl.Dequeue());
		Debug.Log("ViewBase."+gameObject.name+".ExecCueUpdate.tag= "+tag[0]);

		// タグの実行.
		switch (tag[0]) {
		case "stop":
			ExecCueStopEnd();
			return true;

		case "wait":
			// With no argument the counter stays at the 0 set for this pass, so wait only ends the
			// pass and holds the queue for pending actions.
			if (!string.IsNullOrEmpty(tag[1])) {
				m_waitCounter = float.Parse(tag[1]);
			}
			m_isState = ViewStatus.Wait;
			Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
			return true;
		// Works like wait, but WaitReleaser can cut it short; "pause" holds until it is released.
		case "waitunlock":				
			if (!string.IsNullOrEmpty(tag[1])) {
				if (tag[1] == "pause") {
					m_waitCounter = -1;
				}
				else {
					m_waitCounter = float.Parse(tag[1]);
				}
			}
			m_isWait = true;
			m_isState = ViewStatus.Wait;
			Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
			return true;
		case "waitTime":
			// Unlike wait, the argument is required: float.Parse throws on a missing or
			// non-numeric value.
			float time = float.Parse(tag[1]);
			m_waitCounter = time;
			m_isState = ViewStatus.Wait;
			Debug.Log("ViewBase.waitTime= "+m_callCounter+" time= "+m_waitCounter);
			return true;
		case "Lock":
			CoreModalControl.Instance.setLock(false);
			return true;
		case "unLock":
			CoreModalControl.Instance.setLock(true, tag[1]);
			return true;
		}

		/// 共通外の処置
		OnExecCue(tag);
		// Example: cues "a", "b", "wait 1" start a and b, leave m_callCounter at 2 and end the
		// pass. After both call EndSynchronized, the runner waits one second.
		m_callCounter++;
		return false;
	}

	public abstract void OnExecCue(string[] tag);

	/// <summary>
	/// 初期化(SetParam)処理.
	/// </summary>
	public abstract void SetInitialize (object obj);
	/// <summary>
	/// 描画アップデート.
	/// </summary>
	public abstract void DrawUpdate ();

	static Dictionary<string, int> vs;
}
