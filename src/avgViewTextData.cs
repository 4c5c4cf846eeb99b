/*
 * Serializable text-window state: up to three text strings, a speaker name, size, speed, colours,
 * three image names each with an enable flag, and extra effect text. The copy constructor rebuilds
 * the colour holders and the string array so the copy can be edited alone.
 */
using System;

/// <summary>テキスト用データ
/// </summary>
[Serializable]
public class avgViewTextData
{
    /// <summary>テキスト
    /// </summary>
    public string[] str;

    /// <summary>名前
    /// </summary>
    public string name;

    /// <summary>テキストサイズ
    /// </summary>
    public int textsize;

    /// <summary>テキスト速度
    /// </summary>
    public float textspeed;

    /// <summary>テキストカラー
    /// </summary>
    public ColorSerializer textcolor;

    /// <summary>名前カラー
    /// </summary>
    public ColorSerializer namecolor;

    /// <summary>派手イメージ
    /// </summary>
    public string faceimage;

    /// <summary>固定イメージ
    /// </summary>
    public string fiximage;

    /// <summary>ウィンドウイメージ
    /// </summary>
    public string windowimage;

    /// <summary>派手イメージ
    /// </summary>
    public bool faceimage_enable;

    /// <summary>固定イメージ
    /// </summary>
    public bool fiximage_enable;

    /// <summary>ウィンドウイメージ
    /// </summary>
    public bool windowimage_enable;

    /// <summary>テキストエフェクトユーザーデータ
    /// </summary>
    public string text = String.Empty;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewTextData()
    {
        this.name = string.Empty;
        this.namecolor = new ColorSerializer();
        this.text = string.Empty;
        // str always starts with three empty entries; the copy constructor reads exactly these
        // three slots.
        this.str = new string[3] { string.Empty, string.Empty, string.Empty };
        // The defaults are size 24 and speed 1.03 with all images off.
        this.textsize = 24;
        this.textspeed = 1.03f;
        this.textcolor = new ColorSerializer();
        this.faceimage = string.Empty;
        this.faceimage_enable = false;
        this.fiximage = string.Empty;
        this.fiximage_enable = false;
        this.windowimage = string.Empty;
        this.windowimage_enable = false;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewTextData(avgViewTextData d)
    {
        // A null source gives the same result as the parameterless constructor.
        if (d == null)
        {
            d = new avgViewTextData();
        }
        this.name = d.name;
        this.namecolor = new ColorSerializer(d.namecolor);
        this.text = d.text;
        // Only indices 0 to 2 are copied, so d.str must have at least three entries; any extra
        // entries are dropped.
        this.str = new string[3];
        this.str[0] = d.str[0];
        this.str[1] = d.str[1];
        this.str[2] = d.str[2];
        this.textsize = d.textsize;
        this.textspeed = d.textspeed;
        // The colour holders are rebuilt, so changing this copy's colours leaves d's unchanged.
        this.textcolor = new ColorSerializer(d.textcolor);
        this.faceimage = d.faceimage;
        this.faceimage_enable = d.faceimage_enable;
        this.fiximage = d.fiximage;
        this.fiximage_enable = d.fiximage_enable;
        this.windowimage = d.windowimage;
        this.windowimage_enable = d.windowimage_enable;
    }
}
