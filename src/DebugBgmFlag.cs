/*
 * Mirrors in a Toggle whether this GameObject's name is recorded in the BGM log; OnSet adds or
 * removes the name and then re-reads it into the toggle.
 */
using AvgSystem;
using UnityEngine;
using UnityEngine.UI;

public class DebugBgmFlag : MonoBehaviour
{
    [SerializeField]
    Toggle _toggle;

    // Use this for initialization
    void Start()
    {

        OnChange();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnChange()
    {
        _toggle.isOn = GameDatas.Instance.systemData.avgDataControl.CheckBgmLog(gameObject.name);
    }

    public void OnSet(bool b)
    {
        var ctrl = GameDatas.Instance.systemData.avgDataControl;
        if (b) ctrl.SetBgmLog(gameObject.name);
        else ctrl.RemoveBgmLog(gameObject.name);
        OnChange();
    }
}
