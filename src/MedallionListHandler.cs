/*
 * Draws the medal stock: slot 0 in its own block and slots 1 to 40 in a fixed list, greyed out
 * where a unit cannot use them. The unit passed to DrawData is kept so the update-draw callback
 * can repeat the same draw.
 */
using UnityEngine;
using CoreSystem;
public class MedallionListHandler : ComponentsBase,ICallUpdareDraw {
    [SerializeField, SetComponent("buttom/back/Medallionz")]
    MedallionBlockHandler _Medallionz;

    [SerializeField, SetComponent("List/Medallion{0}", 40)]
    MedallionBlockHandler[] _medals;

	DataSet.UnitData _UnitData;
    void Start () {
}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DrawDataReset()
    {
        var idx = 0;
        var val = 1;
        // Clears the left/right selection on all 40 blocks.
        for (; idx < 40; idx++,val++)
        {
            _medals[idx].SetLRReset();
        }
    }

    public void DrawData(DataSet.UnitData u)
    {

        _UnitData = u;

        if (_Medallionz != null)
        { 
            _Medallionz.DrawData(0,_userData.medalData[0],_userData.forceData.medals[0], true, true);
        }


        var idx = 0;
        var val = 1;
        // Block idx shows medal slot idx+1. With a unit, a medal is disabled when its rank limit
        // exceeds the unit's rank or the unit is a hero; with null, every medal is enabled.
        for(; idx < 40; idx++,val++)
        {
            var able = true;
            if (u != null)
            {
                able = !(_userData.medalData[val].limit > u.rank || u.type == "英雄");
            }

            _medals[idx].DrawData(val,_userData.forceData.IsMedals(val) ?_userData.medalData[val] :null,_userData.forceData.medals[val],_userData.forceData.IsMedals(val),able);
        }
    }


    // ICallUpdareDraw
    public void OnCallUpdareDraw()
    {
        DrawData(_UnitData);
    }
}
