using System;
using System.Collections.Generic;

/// <summary>
/// シナリオファイル1本分（本全体）：カットの並び
/// </summary>
[Serializable]
public class avgViewControlRoot
{
    /// <summary>カット配列
    /// </summary>
    public List<avgViewControlData> cuts;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewControlRoot()
    {
        this.cuts = new List<avgViewControlData>();
    }
}
