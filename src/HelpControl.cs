/*
 * Help pager modal. SetData splits a ';'-separated string into resource names, and OnOpen shows
 * the first one as the stage sprite with a one-based page counter. The next and previous handlers
 * step within bounds. Closing hides the stage and resets its position; the HelpMode button or a
 * right click closes it, through the cancel button or a modal restore. SetData must run before the
 * first open.
 */
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public class HelpControl :ControlBase
{
    [SerializeField]
    [SetComponent("Stage")]
    Image _Panel;

    [SerializeField]
    [SetComponent("Stage")]
    ViewObjectData _Target;

    [SerializeField]
    [SetComponent("Stage/panel/Text")]
    valueControl _Text;

    string[] _files;
    int _counts;

    void Start()
    {
        // Registers with the modal controller at start so the help can be opened later.
        CoreModalControl.Instance.addModal(gameObject);
    }

    public void OnCloseDone(coreButtonEventData b)
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public void OnNextDone(coreButtonEventData b)
    {
        // Stops at the last page, with no wrap-around.
        if (_counts < _files.Length-1)
        {
            _counts++;
            _Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
            // The counter is one-based, e.g. index 2 of 5 files shows 3 of 5.
            _Text.value1 = _counts + 1;
            _Text.max1 = _files.Length;
        }
    }

    public void OnRevDone(coreButtonEventData b)
    {
        // Stops at the first page.
        if (_counts > 0)
        {
            _counts--;
            _Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
            _Text.value1 = _counts + 1;
            _Text.max1 = _files.Length;
        }
    }

    void Update()
    {
    }

    public override void OnOpen()
    {
        isShow = true;
        _counts = 0;
        // Every open restarts at the first file.
        _Panel.sprite = BinaryLoad.LoadResources<Sprite>(_files[_counts]);
        _Text.value1 = _counts + 1;
        _Text.max1 = _files.Length;
        _Target.SetActive(true);
        _Target.SetAnchoredPositionZero();
        OnUnlockInputFirst();
        EndModelEvent();
    }

    public override void OnClose()
    {
        OnlockInput();
        isShow = false;
        _Target.SetActive(false);
        _Target.ResetAnchoredPosition();
        EndModelEvent();
    }

    public override void OnKeyUpdate()
    {
        if (Input.GetButtonDown("HelpMode"))
        {
            CoreModalControl.ExecuteEventClick("HelpCancelButton");
        }
    }

    public override void OnRightClick()
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public override void OnClick()
    {

    }

    public override void OnAddModal()
    {

    }

    public void SetData(string s)
    {
        // Removes the trailing separator so the split yields no empty last name; "a;b;" gives two
        // files.
        s=s.TrimEnd(';');
        _files = s.Split(';');
    }
}
