/*
 * Fills the 41 medal slots from the user's force data whenever a redraw is requested: each slot
 * gets a count and a symbol, and is hidden when IsMedals reports false for it.
 */
using UnityEngine;

public class MedalionListUseHandler : ComponentsBase, ICallUpdareDraw
{
    [SerializeField, SetComponent("meda{0}", 41)] CoreSystem.valueControl[] _meda;
    public GameObject ShowInfo;
    int _standby;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DataDaraw()
    {
        // The bound 41 matches the count given to SetComponent on _meda, so slot i always shows
        // medal i.
        for (int i = 0; i < 41; i++)
        {
            _meda[i].value1 = _userData.forceData.medals[i];
            _meda[i].text2 = _userData.medalData[i].symbol;
            _meda[i].gameObject.SetActive(_userData.forceData.IsMedals(i));
        }
    }

    public void OnCallUpdareDraw()
    {
        DataDaraw();
    }
}
