/*
 * Copies game data to and from input fields for editing: resources, phase and turn, medals, and
 * the standby value of a player division's units. Each Get method writes values into the fields.
 * Each Set method parses the fields back into GameDatas with int.Parse, which throws on
 * non-numeric text and leaves any earlier assignments in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugGameDataHander : MonoBehaviour
{
    /// <summary>
    /// Field layout: 0 to 5 hold resource values, 6 holds the phase and 7 holds the turn.
    /// </summary>
    [SerializeField]
    InputField[] _resource;

    /// <summary>
    /// Expects 41 fields, one per medal index.
    /// </summary>
    [SerializeField]
    InputField[] _medals;

    [SerializeField]
    InputField[] _div;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnGetResource()
    {
        for (int i = 0; i < 6; i++)
        {
            _resource[i].text = GameDatas.Instance.userData.forceData.resource[i].now.ToString();
        }
        _resource[6].text = GameDatas.Instance.userData.gameData.phase.now.ToString();
        _resource[7].text = GameDatas.Instance.userData.gameData.turn.ToString();
    }

    public void OnSetResource()
    {
        for (int i = 0; i < 5; i++)
        {
            GameDatas.Instance.userData.forceData.resource[i].now = int.Parse(_resource[i].text);
        }
        GameDatas.Instance.userData.gameData.phase.now = int.Parse(_resource[6].text);
        GameDatas.Instance.userData.gameData.turn = int.Parse(_resource[7].text);
    }

    public void OnGetMedal()
    {
        for (int i = 0; i < 41; i++)
            _medals[i].text = GameDatas.Instance.userData.forceData.medals[i].ToString();
    }

    public void OnSetMedal()
    {
        for (int i = 0; i < 41; i++)
            GameDatas.Instance.userData.forceData.medals[i] = int.Parse(_medals[i].text);
    }

    /// <summary>
    /// _div[0] picks the player division by list position; _div[1] is the standby value given to
    /// each non-null unit in its six slots.
    /// </summary>
    public void OnSetDiv()
    {
        var p = int.Parse(_div[0].text);

        for (int i = 0; i < 6; i++)
        {
            var u = GameDatas.Instance.userData.Divisions.player[p].unit[i];
            if (u != null)
            {
                u.standby = int.Parse(_div[1].text);
            }
        }
    }
}
