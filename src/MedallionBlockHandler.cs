/*
 * Draws a single medal entry: panel visibility, count, image, and a white or gray tint. It also
 * stores the medal data and records the entry's index on its toggle. OnInfoShow later hands that
 * stored data to the IShowInfo component on _infoCallback, so DrawData must have run first. An
 * event whose index is -1 is ignored, and DrawData gives a hidden entry the index -1. The left and
 * right handlers stamp the event with this object's button index before forwarding it to the wired
 * events.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

public class MedallionBlockHandler : ComponentsBase
{
    [SerializeField, SetComponent("this")] valueControl _count;
    [SerializeField, SetComponent("panel")] GameObject _panel;
    [SerializeField, SetComponent("this")] coreToggleExpander _toggle;
    [SerializeField, SetComponent("panel/ButtonL")] Toggle _ButtonL;
    [SerializeField, SetComponent("panel/ButtonR")] Toggle _ButtonR;
    [SerializeField] GameObject _infoCallback;
    DataSet.MedalDataSet _data;
    [SerializeField] coreButtonEvent _leftButton;
    [SerializeField] coreButtonEvent _rightButton;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool isActive()
    {
        return _panel.activeSelf;
    }

    public void SetActive(bool b)
    {
        _panel.SetActive(b);
    }

    /// <summary>
    /// Visibility is applied before the null check, so a null d still shows or hides the panel but
    /// leaves the previous _data, count and image untouched.
    /// </summary>
    public void DrawData(int n, DataSet.MedalDataSet d, int c, bool b, bool co)
    {
        SetActive(b);
        if (d == null)
        {
            return;
        }
        _data = d;
        _count.value1 = c;
        _count.SetImage("mdr", d.image);
        if (_count.targetImage != null)
        {
            // co chooses the tint: true keeps the image white, false dims it to gray.
            _count.targetImage.color = co ? Color.white : Color.gray;
        }
        if (_toggle != null)
        {
            if (b)
            {
                _toggle.buttonIndex = n;
            }
            else 
            {
                // A hidden entry gets index -1, the value OnInfoShow treats as having nothing to
                // show.
                _toggle.buttonIndex = -1; 
            }
        }
    }

    public void OnInfoShow(coreButtonEventData ev)
    {
        if (ev.buttonIndex == -1)
        {
            return;
        }
        // When _infoCallback carries no IShowInfo component, GetComponent yields null and the
        // click does nothing.
        var c = _infoCallback.GetComponent<IShowInfo>();
        if (c != null)
        {
            c.InfomationDrawData(_data);
        }
    }

    public void OnLeftButton(coreButtonEventData ev)
    {
        // The incoming index is replaced with the one on this object's coreButtonExpander, so
        // _leftButton listeners always receive the index assigned to this block.
        ev.buttonIndex = GetComponent<coreButtonExpander>().buttonIndex;
        _leftButton.Invoke(ev);
    }

    public void OnRightButton(coreButtonEventData ev)
    {
        ev.buttonIndex = GetComponent<coreButtonExpander>().buttonIndex;
        _rightButton.Invoke(ev);
    }

    public void SetLRReset()
    {
        // Both side toggles are switched off together.
        _ButtonL.isOn = false;
        _ButtonR.isOn = false;
    }
}
