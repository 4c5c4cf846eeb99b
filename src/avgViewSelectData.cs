/*
 * Serializable record for one choice entry: an id, its text, the label to jump to and an enable
 * flag, with a copy constructor that copies all four fields.
 */
using System;

/// <summary>
/// 選択肢データ
/// </summary>
[Serializable]
public class avgViewSelectData
{
    public int id;
    public string text;
    public string jumplabel;
    public bool enable;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public avgViewSelectData()
    {
        this.text = string.Empty;
        // A fresh entry has id -1, empty text and label, and is disabled.
        this.id = -1;
        this.jumplabel = string.Empty;
        this.enable = false;
    }

    /// <summary>
    /// コピーコンストラクタ
    /// </summary>
    public avgViewSelectData(avgViewSelectData d)
    {
        this.id = d.id;
        this.text = d.text;
        this.jumplabel = d.jumplabel;
        this.enable = d.enable;
    }
}
