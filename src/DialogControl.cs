/*
 * Queues message boxes and shows them one at a time, each in one of five button layouts, and
 * delivers the user's answer to a callback. Each QueueDialog overload enqueues a DialogQueueData
 * and raises the static isDialog flag. LateUpdate dequeues the next entry only while
 * CoreModalControl reports standby and no dialog is showing. ShowDialog then lays out buttons and
 * text, binds the entry's callback to the callback event and activates this modal. OnOpen or the
 * show coroutines set focus, and Info entries auto-close through infoCallback. Button presses go
 * through onButtonEvent, and OnClose clears the current entry so the next can be dequeued.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
public class DialogControl : ControlBase
{
    public enum Mode
    {
        YesNo,
        Check,
		Quit,
        Info,
		Yes
	};
	/// <summary>
	/// One pending dialog; time is read only by infoCallback as seconds to stay open, and back is
	/// handed to CoreModalControl.activeModal when the entry is shown.
	/// </summary>
	public class DialogQueueData
	{
		public string text;
		public UnityAction<bool> callback;
		public Mode mode;
		public float time;
		public GameObject back;

		public DialogQueueData(string t,UnityAction<bool> c,Mode m,float o,GameObject b)
		{
			this.text = t;
			callback=c;
			mode=m;
			time=o;
			this.back = b;
		}
	}

    [CheckComponent("Panel")]
	[SerializeField]
    private GameObject m_Panel;
    [CheckComponent("Back")]
    [SerializeField]
    private GameObject m_Back;
    [CheckComponent("Back/Panel/Text")]
    [SerializeField]
    private Text m_Text;
    [CheckComponent("Back/Panel/Text2")]
    [SerializeField]
	private Text m_Text2;
	[CheckComponent("Back/Panel/yesButton")]
    [SerializeField]
	private Button m_yesButton;
	[CheckComponent("Back/Panel/noButton")]
    [SerializeField]
	private Button m_noButton;
	[CheckComponent("Back/Panel/okButton")]
    [SerializeField]
	private Button m_okButton;


	/// <summary>
	/// Its listeners are replaced on every ShowDialog and cleared in OnClose, so an invoke reaches
	/// only the current entry's callback.
	/// </summary>
	public UnityEventDialog callback;
    /// <summary>
    /// The entry on screen; OnClose sets it to null, so setFoucs, onButtonEvent, ShowEnd and OnOpen
    /// all read execQueue.mode only while a dialog is shown.
    /// </summary>
    public DialogQueueData execQueue;
    /// <summary>
    /// Raised on every enqueue and lowered in OnClose only when the queue is empty, so it stays
    /// true through a chain of queued dialogs.
    /// </summary>
    public static bool isDialog = false;
    Queue<DialogQueueData> DialogQueue = new Queue<DialogQueueData>();
	void Awake(){
		m_Back.SetActive (false);
		m_Panel.SetActive (false);
        m_Panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_Back.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        isShow = false;
        isDialog = false;
    }
    public override void OnAddModal()
    {

    }
    void OnDestroy()
    {
    }
    void Start()
    {
        CoreModalControl.Instance.addModal(gameObject);
    }

    /// <summary>
    /// Set true only when the quit dialog is confirmed in onEndExec; every ShowDialog resets it to
    /// false.
    /// </summary>
    public static bool Quiting = false;
    //コールバックは、どんな状態でも発火する。
    //コール出来る状態ではない時は、キューに貯める。

    public bool CheckDialog()
    {
        // True while an entry waits in the queue or one is on screen.
        return DialogQueue.Count>0 || isShow;
    }
	/// <summary>
	/// When b is false no dialog is queued: c is invoked at once with true and cb, if given, gets
	/// OnOpen.
	/// </summary>
	public void QueueDialogSwitch(string t,UnityAction<bool> c,Mode m,bool b,ControlBase cb = null){
		if (b) {
			DialogControl.isDialog = true;
			DialogQueue.Enqueue (new DialogQueueData (t, c, m,0,null));
			Debug.Log("QueueDialog( "+ isShow +"," + t+ "," + c+ "," +m+" )= "+DialogQueue.Count);
		} else {
			c.Invoke(true);
			if(cb!=null){
				cb.OnOpen();
			}
		}
	}

	public void QueueDialog(string t,UnityAction<bool> c,Mode m){
		DialogControl.isDialog = true;
		DialogQueue.Enqueue (new DialogQueueData (t, c, m,0,null));
		Debug.Log("QueueDialog( "+ isShow +"," + t+ "," + c+ "," +m+" )= "+DialogQueue.Count);
	}
	public void QueueDialog(string t,UnityAction<bool> c,Mode m,GameObject b){
		DialogControl.isDialog = true;
		DialogQueue.Enqueue (new DialogQueueData (t, c, m,0,b));
		Debug.Log("QueueDialog( "+ isShow +"," + t+ "," + c+ "," +m+" )= "+DialogQueue.Count);
	}
    /// <summary>
    /// Always queues an Info box; o is the number of seconds it stays up before hiding itself.
    /// </summary>
    public void QueueDialog(string t, UnityAction<bool> c, float o)
    {
        DialogControl.isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(t, c,Mode.Info,o, null));
        Debug.Log("QueueDialog( " + isShow + "," + t + "," + c + "," + o + " )= " + DialogQueue.Count);
    }
	// A literal 0 fits both Mode and float; this overload takes it as the Info box's time.
	public void QueueDialog(string t, UnityAction<bool> c, int o) { QueueDialog(t, c, (float)o); }
	public void QueueDialog(string t, UnityAction<bool> c, float o,GameObject b)
	{
		DialogControl.isDialog = true;
		DialogQueue.Enqueue(new DialogQueueData(t, c,Mode.Info,o, b));
		Debug.Log("QueueDialog( " + isShow + "," + t + "," + c + "," + o + " )= " + DialogQueue.Count);
	}
    public void ShowDialog(string txt, UnityAction<bool> cb,Mode m)
    {
        ShowDialog(new DialogQueueData(txt, cb, m,0,null));
    }
    /// <summary>
    /// Setting isShow here keeps LateUpdate from dequeuing a second entry before this one closes.
    /// Yes and YesNo show the same two buttons; they differ in focus and in how a "no" press is
    /// handled.
    /// </summary>
    public void ShowDialog(DialogQueueData eq)
    {
		 
        m_Panel.SetActive(true);
        execQueue = eq;
        isShow=true;
		m_yesButton.image.overrideSprite=null;
		m_noButton.image.overrideSprite=null;
		m_okButton.image.overrideSprite=null;
        Quiting = false;
        UnityAction<bool> endexec = execQueue.callback;
        switch (execQueue.mode)
        {
            case Mode.Yes:
                m_yesButton.gameObject.SetActive(true);
                m_noButton.gameObject.SetActive(true);
                m_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;
			case Mode.YesNo:
				m_yesButton.gameObject.SetActive(true);
				m_noButton.gameObject.SetActive(true);
                m_okButton.gameObject.SetActive(false);
				showTextSetter(execQueue.text);
				break;
			case Mode.Check:
				m_yesButton.gameObject.SetActive(false);
				m_noButton.gameObject.SetActive(false);
                m_okButton.gameObject.SetActive(true);
				showTextSetter(execQueue.text);
				break;
			case Mode.Info:
				m_yesButton.gameObject.SetActive(false);
				m_noButton.gameObject.SetActive(false);
                m_okButton.gameObject.SetActive(false);
				showTextSetter(execQueue.text);
				break;
			case Mode.Quit:
				m_yesButton.gameObject.SetActive(true);
				m_noButton.gameObject.SetActive(true);
				m_okButton.gameObject.SetActive(false);
				// The queued callback is discarded in favour of onEndExec, and the fixed texts
				// below are used instead of the entry's text.
				execQueue.callback=onEndExec;
				m_Text.text ="ゲームを終了しますか？";
				m_Text2.text ="保存されてないデータは破棄されます";
				break;
        }
        // Clearing first stops an earlier entry's callback from also firing; a null callback
        // leaves the event empty.
        callback.RemoveAllListeners();
        if (execQueue.callback != null)
        {
            callback.AddListener(execQueue.callback);
        }
        Debug.Log("showDialog( " + execQueue.text + "," + execQueue.callback + "," + execQueue.mode + " )");
        CoreModalControl.Instance.activeModal(gameObject,eq.back);
	}
	/// <summary>
	/// Picks the button that gets initial focus: no for YesNo and Quit, yes for Yes, ok for Check;
	/// Info leaves g null before it is passed to setLock.
	/// </summary>
	private void setFoucs(){
		GameObject g = null;
		switch (execQueue.mode)
		{
			case Mode.Yes:
				g = m_yesButton.gameObject;
				break;
			case Mode.YesNo:
				g = m_noButton.gameObject;
				break;
			case Mode.Check:
				g = m_okButton.gameObject;
				break;
			case Mode.Info:
				break;
			case Mode.Quit:
				g = m_noButton.gameObject;
				break;
		}
		CoreModalControl.Instance.setLock(true,g);
	}
    public void Show()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }
    protected void ShowEnd()
    {
        if (execQueue.mode == Mode.Info)
        {
			StartCoroutine (infoCallback());
        }
    }
	/// <summary>
	/// Waits one frame, then fires the callback with true before the wait, so an Info callback runs
	/// on display, not on close. With time 2 the box hides two seconds later; with time 0 it hides
	/// at once.
	/// </summary>
	private IEnumerator infoCallback(){
		yield return null;
		callback.Invoke(true);
		if(execQueue.time > 0)
		{
            yield return new WaitForSeconds(execQueue.time);
		}
        Hide();
		yield return null;
	}

    public void Hide()
    {
        // Tells restorModal whether more entries are still queued.
        CoreModalControl.Instance.restorModal(gameObject,DialogQueue.Count>0);
    }

    public void testshow()
    {
        ShowDialog(string.Empty, null, Mode.Quit);
    }
	public void quitDialog(){
		// Blocks only while a dialog is on screen; entries already queued do not stop another quit
		// dialog being added.
		if(isShow==false)
		{
        QueueDialog(string.Empty, null, Mode.Quit);
		}
	}
	void showTextSetter(string txt)
	{
        // Text before the first ';' goes to m_Text, and each later part goes to m_Text2 followed
        // by a newline. "Save?;Slot 1;Overwrite" gives "Save?" and "Slot 1\nOverwrite\n". Text
        // without ';' leaves m_Text2 empty.
        string[] s = txt.Split(';');
        m_Text.text = s[0];
        string p = string.Empty;
        for (int i = 1; i < s.Length; ++i)
        {
            p += s[i] + "\n";
        }
        m_Text2.text = p;
	}

	public void onEndExec(bool b)
	{
		if(b)
		{
			Quiting=true;
			Application.Quit();
		}else
		{
			Quiting=false;
		}
	}

	/// <summary>
	/// In Yes mode a false press fires no callback and only closes; every other mode passes b
	/// through. Hide runs in every case.
	/// </summary>
	public void onButtonEvent(bool b)
	{
		switch(execQueue.mode)
		{
			case Mode.Yes:
			if(b)
			{
				callback.Invoke(true);
			}
			break;
			default:
			callback.Invoke(b);
			break;
		}
        Hide();
	}

    void Update()
    {
    }

    /// <summary>
    /// m_Back is shown whenever entries wait and the modal system is on standby. It is hidden again
    /// only when nothing is showing and that condition no longer holds.
    /// </summary>
    void LateUpdate()
    {
        if (DialogQueue.Count > 0 && CoreModalControl.Instance.IsStandby == true)
        {
            if (m_Back.activeSelf == false)
            {
                m_Back.SetActive(true);
            }
            if (isShow == false)
            {
                isShow = true;

                DialogQueueData eq = DialogQueue.Dequeue();

                ShowDialog(eq);
            }
        }else
        {
            if (isShow == false)
            {
                if (m_Back.activeSelf == true)
                {
                    m_Back.SetActive(false);
                }
            }
        }
    }

    void FixedUpdate()
    {
       
    }
    /// <summary>
    /// Info entries start their timer here as well as in ShowEnd and the show coroutines, so only
    /// one of these paths should run per entry.
    /// </summary>
    public override void OnOpen()
    {
        isShow = true;
        GetComponent<CanvasGroup>().alpha = 1f;
        if (execQueue.mode == Mode.Info)
        {
            StartCoroutine(infoCallback());
        }
        setFoucs();
        EndModelEvent();
    }
    IEnumerator ShowMotionNone()
    {
        isShow = true;
        m_Panel.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        m_Back.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GetComponent<CanvasGroup>().alpha = 1f;
        yield return 0;
        setFoucs();
        EndModelEvent();
        if (execQueue.mode == Mode.Info)
        {
            StartCoroutine(infoCallback());
        }
    }
    /// <summary>
    /// Scales the panel from 0.8×0.5 to full size while fading it in, with both tweens joined to
    /// run together over 0.1 s. Focus waits 0.2 s so the tweens finish first.
    /// </summary>
    IEnumerator ShowMotion()
    {
        isShow = true;
        m_Panel.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.5f, 1f);
        m_Back.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GetComponent<CanvasGroup>().alpha = 0f;
        var seq = DOTween.Sequence();
        Tweener t = DOTween.To(() => m_Panel.GetComponent<RectTransform>().localScale, x => m_Panel.GetComponent<RectTransform>().localScale = x, new Vector3(1F, 1F, 1f), 0.1f).SetEase(Ease.OutCubic);
        seq.Append(t);
        Tweener t1 = DOTween.To(() => GetComponent<CanvasGroup>().alpha, x => GetComponent<CanvasGroup>().alpha = x, 1f, 0.1f).SetEase(Ease.Linear);
        seq.Join(t1);
        yield return new WaitForSeconds(0.2f);
        if (execQueue.mode == Mode.Info)
        {
            StartCoroutine(infoCallback());
        }
        setFoucs();
        EndModelEvent();
    }
    /// <summary>
    /// Clears the listeners, the current entry and isShow; the next LateUpdate can then dequeue
    /// another entry.
    /// </summary>
    public override void OnClose()
    {
        callback.RemoveAllListeners();
		execQueue = null;
        m_Panel.SetActive(false);
        if (DialogQueue.Count == 0)
        {
            isDialog = false;
        }
		isShow = false;
        EndModelEvent();
    }

    public override void OnKeyUpdate()
    {
    }
    public override void OnRightClick()
    {
        // Clicks are sent to both buttons, but Unity's event system only delivers to active
        // components, so the press reaches whichever of no or ok the mode shows.
        ExecuteEvents.Execute<IPointerClickHandler>(m_noButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute<IPointerClickHandler>(m_okButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    public override void OnClick()
    {
    }
}
