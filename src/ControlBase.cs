/*
 * Abstract base for a Canvas screen run by the modal system. Subclasses implement OnOpen, OnClose
 * and OnKeyUpdate, and inherit helpers that pass lock changes to CoreModalControl, find the shared
 * dialog modal, and run actions behind yes/no or check dialogs. findSelectable collects the
 * ICallUpdareDraw components of all children, and CallUpdateDrawEvent later notifies each one, so
 * findSelectable must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using CoreSystem;

/// <summary>
/// Unity adds both components when this script is attached, and SetQualityPixel's
/// GetComponent&lt;Canvas&gt;() depends on that.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Canvas))]
public abstract class ControlBase : ComponentsBase
{
    public GameObject firstSelected;
    public bool focusActive = false;

    // Canvasのセレクタブルオブジェクト
    public List<Selectable> selectableList;
    public List<ICallUpdareDraw> callUpdareDrawList;

    DialogControl m_dialogControl = null;
    int pixelQuality = 4;

    public abstract void OnOpen();
    public abstract void OnClose();
    public abstract void OnKeyUpdate();

    public virtual void OnAddModal() { }

    /// <summary>
    /// キャンセル押したよ
    /// </summary>
    public virtual void OnRightClick()
    {

    }

    /// <summary>
    /// ボタン押したよ
    /// </summary>
    public virtual void OnClick()
    {

    }

    protected void EndModelEvent()
    {
        modalControl.SetStandby();
    }

    /// <summary>
    /// Fetched lazily from the modal named Dialog; while that modal is missing, the value stays
    /// null and the lookup repeats on every access.
    /// </summary>
    public DialogControl dialogcontrol
    {
        get
        {
            if (!m_dialogControl)
            {
                GameObject obj = CoreModalControl.Instance.GetModal("Dialog");

                if (obj)
                {
                    m_dialogControl = obj.GetComponent<DialogControl>();
                }
            }
            return m_dialogControl;
        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// UIの表示状態によって、ピクセル解像度をした表示するかどうか
    /// </summary>
    public void SetQualityPixel(int n)
    {
        // Values 0–5 turn pixelPerfect off, 6–8 turn it on, and any other value leaves the Canvas
        // unchanged.
        switch (n)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:

                GetComponent<Canvas>().pixelPerfect = false;
                break;

            case 6:
            case 7:
            case 8:

                GetComponent<Canvas>().pixelPerfect = true;
                break;

        }



    }

    /// <summary>
    /// Each call rebuilds both lists from scratch.
    /// </summary>
    public void findSelectable()
    {
        List<GameObject> allObjects = BattleSystem.GetAllChildren.GetAll(gameObject);

        selectableList = new List<Selectable>();

        callUpdareDrawList = new List<ICallUpdareDraw>();

        foreach(GameObject l1 in allObjects)
        {
            ICallUpdareDraw icud = l1.GetComponent<ICallUpdareDraw>();

            if(icud != null)
            {
                callUpdareDrawList.Add(icud);
            }
            
        }

    }

    /// <summary>
    /// findSelectable must run first; before that callUpdareDrawList is null and the foreach
    /// throws.
    /// </summary>
    public void CallUpdateDrawEvent()
    {
        foreach (ICallUpdareDraw x in callUpdareDrawList)
        {
            x.OnCallUpdareDraw();
        }
    }

    protected void OnUnlockInputFirst()
    {   
        OnUnlockInputFirst(firstSelected);
    }

    /// <summary>
    /// Passes true and g to setLock, and records g as backupSelectTarget only when g is not null,
    /// so a null g keeps the previous target.
    /// </summary>
    protected void OnUnlockInputFirst(GameObject g)
    {
        modalControl.setLock(true, g);

        if (g)
        {
            CoreSystem.coreExpanderEventBase.backupSelectTarget = g;
        }
    }

    protected void OnUnlockInput()
    {
        modalControl.setLock(true);
    }

    protected void OnlockInput()
    {
        modalControl.setLock(false);
    }

    /// <summary>
    /// Shows a yes/no dialog with txt. On yes, an empty chk runs ac(obj), while a non-empty chk is
    /// shown as a Check dialog and ac is not called; on no, nothing runs.
    /// </summary>
    public void DialogFunction(string chk, object obj,System.Action<object> ac, string txt, bool flg, ControlBase cb)
    {
        dialogcontrol.QueueDialogSwitch(txt, (b) =>
        {

            if (b)
            {
                if (chk == string.Empty)
                {
                    ac(obj);
                }
                else
                {
                    dialogcontrol.QueueDialog(chk, null, DialogControl.Mode.Check);
                }
            }

        }, DialogControl.Mode.YesNo, flg, cb);
    }


    public void DialogFunction(System.Action ac, string txt, bool flg, ControlBase cb)
    {
        dialogcontrol.QueueDialogSwitch(txt, (b) =>
        {

            if (b)
            {
                ac();
            }

        }, DialogControl.Mode.YesNo, flg, cb);
    }

    /// <summary>
    /// Runs with no prompt: an empty chk runs ac(obj) and then calls cb.OnOpen() when cb is given;
    /// otherwise only the Check dialog with chk is queued.
    /// </summary>
    public void DialogFunction(string chk, object obj, System.Action<object> ac, ControlBase cb)
    {
        if (chk == string.Empty)
        {
            ac(obj);

            if (cb != null)
            {
                cb.OnOpen();
            }
        }
        else
        {
            dialogcontrol.QueueDialog(chk, null, DialogControl.Mode.Check);
        }
    }
}
