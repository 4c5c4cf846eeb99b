/*
 * Plays queued information cut-ins one at a time. QueueInfo adds an entry (text, log line, view
 * token) to the queue kept in user data and raises isDialog. LateUpdate dequeues an entry only
 * when nothing is loading, the modal controller is on standby and no cut-in is showing. ShowDialog
 * finds the stage view with the matching token and activates this modal. OnOpen logs the line and
 * runs an "open" cue then "wait" on that view; when the cues end it moves the stage off screen and
 * restores the modal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CoreSystem;
using DataSet;

public class InformationCutinControl : ControlBase
{
    [System.Serializable]
    public class CutinQueueData
    {
        public string text;
        public string log;
        public string className;

        public CutinQueueData(string t,string l,string c)
        {
            text = t;
            log = l;
            className = c;
        }
    }

    [SerializeField]
    [SetComponent("Stage")]
    RectTransform _Stage;

    [SerializeField]
    List<ViewBase> _cutins;

    ViewBase _ViewBase;

    /// <summary>
    /// Entry being shown; it is cleared when its cues finish.
    /// </summary>
    public CutinQueueData execQueue;

    public static bool Quiting = false;

    public static bool isDialog;

    static Queue<CutinQueueData> DialogQueue
    {
        get { return GameDatas.Instance.userData.DialogQueue; }
    }

    public override void ResetControlComponents()
    {
        // Collects every ViewBase on the stage object so ShowDialog can find views by token.
        ViewBase[] arr = _Stage.GetComponents<ViewBase>();
        _cutins = new List<ViewBase>(arr);
    }
    public override void SetControlComponents()
    {
        ViewBase[] arr = _Stage.GetComponents<ViewBase>();
        _cutins = new List<ViewBase>(arr);
    }
    // Use this for initialization
    void Awake()
    {
        isShow = false;
        isDialog = false;
    }

    public override void OnAddModal()
    {
    }

    void OnDestroy()
    {

    }

    // Use this for initialization
    void Start()
    {
        execQueue = null;
        isDialog = false;
        CoreModalControl.Instance.addModal(gameObject);
    }

    public bool CheckDialog()
    {
        // True while any entry waits or a cut-in is showing.
        return (DialogQueue.Count > 0 || isShow);
    }

    public static void QueueInfo(string t,string l,string c)
    {
        // isDialog must be true for LateUpdate to start dequeuing; ClearQueue turns it off.
        isDialog = true;
        DialogQueue.Enqueue(new CutinQueueData(t,l,c));
        Debug.Log("QueueDialog( " + isDialog + "," + t  + "," + l +"," + c  + " )= " + DialogQueue.Count);
    }

    public static void ClearQueue()
    {
        DialogQueue.Clear();
        isDialog = false;
    }

    public  void ShowDialog(CutinQueueData eq)
    {
        execQueue = eq;
        Debug.Log("ShowDialog= " + execQueue.text);
        // If no view has the token, the modal is not activated.
        _ViewBase = _cutins.Find(a => (a.Token == execQueue.className));
        Debug.Log("ShowDialog.tr= " + _ViewBase);
        if (_ViewBase != null)
        {
            CoreModalControl.Instance.activeModal(gameObject);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
 
    void LateUpdate()
    {
        if (DialogQueue.Count > 0 && isDialog && !SaveLoadControl.enableLoading && CoreModalControl.Instance.IsStandby && !isShow)
        {
            // isShow is set before ShowDialog so a later frame cannot dequeue a second entry while
            // this one runs.
            isShow = true;
            CutinQueueData d = DialogQueue.Dequeue();
            ShowDialog(d);
        }
        
    }

    public override void OnOpen()
    {
        isShow = true;
        // An empty log string adds nothing to the active log.
        if (!string.IsNullOrEmpty(execQueue.log))
        {
            _userData.activeLogControl.AddActiveLog(execQueue.log);
        }
        _Stage.anchoredPosition = Vector2.zero;
        _ViewBase.ResetCue();
        // The text is appended after "open,", so it must hold the view's remaining comma fields,
        // e.g. "Hello,1.5," for the cut1 banner.
        _ViewBase.AddCue("open," + execQueue.text);
        _ViewBase.AddCue("wait");
        _ViewBase.ExecCue(() =>
        {
            execQueue = null;
            // Parks the stage 1000 px below while idle.
            _Stage.anchoredPosition = new Vector2(0, -1000);
            // Passes whether more entries are still queued.
            CoreModalControl.Instance.restorModal(gameObject, (DialogQueue.Count > 0));
            EndModelEvent(); ;
        });
    }


    public override void OnClose()
    {
        isShow = false;
        EndModelEvent();
    }

    public override void OnKeyUpdate()
    {

    }

    public override void OnRightClick()
    {
        
    }

    public override void OnClick()
    {
    }
}
