/*
 * Fills a panel of labels that describe one medallion and the valor cost of a title set; both
 * MedallionBuyControl and MedallionControl drive it.
 */
using UnityEngine;
using CoreSystem;

public class MedallionBuyInfoHandler : ComponentsBase {
    [SerializeField]
    MedallionListHandler _MedallionListHandler;
    [SerializeField, SetComponent("back/name")]
    valueControl _name;
    [SerializeField, SetComponent("back/comment")]
    valueControl _comment;
    [SerializeField, SetComponent("back/cost")]
    valueControl _cost;
    [SerializeField, SetComponent("back/medal")]
    valueControl _medal;
    [SerializeField, SetComponent("back/upcost")]
    valueControl _upcost;
    [SerializeField, SetComponent("back/downcost")]
    valueControl _downcost;
    [SerializeField, SetComponent("back/totalcost")]
    valueControl _totalcost;
    void Start()
    {

    }


    void Update()
    {
    }

    /// <summary>
    /// m holds the two slot costs and the unit's valor, laid out as in MedallionControl._titleCost.
    /// Example: [3, 8, 20] shows 3 and 8, with a total of 11 against 20. A null array leaves the
    /// labels as they are.
    /// </summary>
    public void DrawDataCost(int[] m)
    {
        if (m == null) return;
        if (_upcost != null) _upcost.value1 = m[0];
        if (_downcost != null) _downcost.value1 = m[1];
        if (_totalcost != null)
        {
            _totalcost.value1 = m[0] + m[1];
            _totalcost.value2 = m[2];
        }


    }

    /// <summary>
    /// The cost reads MedallionBuyControl.CountPer, so it is current only after a redraw that
    /// follows a batch-size change. Null clears the labels.
    /// </summary>
    public void DrawData(DataSet.MedalDataSet m)
    {
        if (m != null)
        {
            _name.text = m.name + "のメダリオン";
            _comment.text = m.comment;
            if (_cost != null)
            {
                _cost.value1 = m.price * MedallionBuyControl.CountPer;
            }
            if (_medal != null)
            {
                _medal.value1 = MedallionBuyControl.CountPer;
            }
        }
        else
        {
            _name.text = string.Empty;
            _comment.text = string.Empty;
            if (_cost != null)
            {
                _cost.value1 = 0;
            }
            if (_medal != null)
            {
                _medal.value1 = 0;
            }
        }

    }
}
