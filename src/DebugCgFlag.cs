/*
 * Binds a Toggle to one entry of the image log or the BGM log, keyed by this GameObject's name,
 * with _flagType choosing the log. SetInit names the object and its label. OnChange copies the
 * stored flag into the toggle, and OnSet writes the toggle's value back into the matching log.
 */
using AvgSystem;
using UnityEngine;
using UnityEngine.UI;

public class DebugCgFlag : MonoBehaviour,IDebugFlagSet
{
    public enum FlagType
    {
        image,
        bgm
    }

    [SerializeField]
    Toggle _toggle;

    [SerializeField]
    FlagType _flagType;

    // Use this for initialization
    void Start()
    {
        _toggle = GetComponent<Toggle>();
        OnChange();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fetches the Toggle here as well as in Start, so OnChange has it when SetInit runs before
    /// Start.
    /// </summary>
    public void SetInit(string s)
    {
        gameObject.name = s;
        transform.Find("Label").GetComponent<Text>().text = s;
        _toggle = GetComponent<Toggle>();
        OnChange();
    }

    public void OnChange()
    {
        switch (_flagType)
        {
            case FlagType.image:
                _toggle.isOn = GameDatas.Instance.systemData.avgDataControl.CheckImageLog2(gameObject.name);
                break;
            case FlagType.bgm:
                _toggle.isOn = GameDatas.Instance.systemData.avgDataControl.CheckBgmLog(gameObject.name);
                break;
        }
    }

    /// <summary>
    /// Adds the name to the selected log when b is true and removes it otherwise.
    /// </summary>
    public void OnSet(bool b)
    {
        var ctrl = GameDatas.Instance.systemData.avgDataControl;
        switch (_flagType)
        {
            case FlagType.image:
                if (b) ctrl.SetImageLog(gameObject.name);
                else ctrl.RemoveImageLog(gameObject.name);
                break;
            case FlagType.bgm:
                if (b) ctrl.SetBgmLog(gameObject.name);
                else ctrl.RemoveBgmLog(gameObject.name);
                break;
        }
    }
}
