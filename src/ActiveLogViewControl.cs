using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Activity log panel (the "ViewLog" modal that StatusHandler.OnViewLog opens): lists the user
/// data's activity log, newest first; right click or the close button closes it.
/// </summary>
public class ActiveLogViewControl : ControlBase
{
    [SerializeField]
    [SetComponent("Panel")]
    GameObject _Panel;

    [SerializeField]
    [SetComponent("Panel/Text")]
    Text _Text;

    void Start()
    {
        _Panel.SetActive(false);
        CoreModalControl.Instance.addModal(gameObject);
    }

    public void OnCloseDone(coreButtonEventData b)
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public override void OnOpen()
    {
        isShow = true;
        _Text.text = string.Join("\n", _userData.activeLogControl.ActiveLog.ToArray());
        _Panel.SetActive(true);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    public override void OnClose()
    {
        isShow = false;
        _Panel.SetActive(false);
        EndModelEvent();
    }

    public override void OnKeyUpdate()
    {
    }

    public override void OnRightClick()
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }
}
