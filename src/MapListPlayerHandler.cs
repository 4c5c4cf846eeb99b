using System;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using System.Collections.Generic;
using DataSet;

/// <summary>
/// 部隊リストハンドラ
/// </summary>
/// <remarks>
/// 部隊リストハンドラ.
/// </remarks>
public class MapListPlayerHandler : ComponentsBase , ICallUpdareDraw
{
    /// <summary>
    /// 部隊リストのグループ.
    /// </summary>
    /// <remarks>
    /// 部隊リストのグループ参照.
    /// </remarks>
    [SerializeField, SetComponent("List")]
    ToggleGroup _Lists;

    /// <summary>
    /// 部隊リストのテンプレート.
    /// </summary>
    /// <remarks>
    /// 部隊リストのテンプレート参照.
    /// </remarks>
    [SerializeField, SetComponent("List/Group{0}", 10)]
    GameObject[] _List;

    /// <summary>
    /// Starts empty so DrawList can run before SetList and simply hide every row.
    /// </summary>
    private List<DataSet.DivisionData> _Data = new List<DataSet.DivisionData>();

    /// <summary>
    /// 部隊リスト.
    /// </summary>
    /// <remarks>
    /// 部隊リストを取得する.
    /// </remarks>
    public GameObject[] List
    {
        get
        {
            return (this._List);
        }
    }

    // Use this for initialization.
    /// <summary>
    /// Start.
    /// </summary>
    /// <remarks>
    /// Start.
    /// </remarks>
    void Start()
    {
        return ;
    }

    // Update is called once per frame.
    /// <summary>
    /// Update.
    /// </summary>
    /// <remarks>
    /// Update.
    /// </remarks>
    void Update()
    {
        return ;
    }

    /// <summary>
    /// リスト設定.
    /// </summary>
    /// <remarks>
    /// リスト設定.
    /// </remarks>
    public void SetList(List<DataSet.DivisionData> d)
    {
        // A null list keeps the previous data instead of clearing it.
        if (d != null)
        {
            this._Data = d;
        }
    }

    public List<GameObject> DrawList()
    {
        // Ten rows are fixed; divisions beyond the tenth are never shown.
        for (int i = 0; i < 10; i++)
        {
            if (i < this._Data.Count)
            {
                // Standby divisions are left out of the toggle group, so they do not take part in
                // the group's exclusive selection.
                if (this._Data[i].IsStandby())
                {
                    this._List[i].GetComponent<Toggle>().group = null;
                }
                else
                {
                    this._List[i].GetComponent<Toggle>().group = this._Lists;
                }
                // The button index is the division's own index, not the row number, and handlers
                // use it to look up the division.
                this._List[i].GetComponent<coreToggleExpander>().buttonIndex = this._Data[i].index;
                this._List[i].GetComponent<UnitGroupHandler>().Set(this._Data[i]);
                this._List[i].GetComponent<UnitGroupHandler>().Set(this._Data[i]);
            }

            // Rows past the data count are hidden but keep whatever they showed before.
            this._List[i].SetActive(i < this._Data.Count);

        }

        // Returns a copy of the row array, so callers can change the list without affecting _List.
        return (new List<GameObject>(this._List));
    }

    public void OnCallUpdareDraw()
    {
        for (int i = 0; i < 10; i ++)
        {
            this._List[i].GetComponent<UnitGroupHandler>().DataDaraw();
        }
    }

    /// <summary>
    /// Turns every toggle off and closes each row's side panel, including hidden rows.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < 10; i++)
        {
            this._List[i].GetComponent<coreToggleExpander>().isOn = false;
            this._List[i].GetComponent<UnitGroupHandler>().SetSildRight(false);
        }
    }

}
