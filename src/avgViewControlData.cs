/*
 * Describes one cut of a scenario: its jump label, text window, character and background images,
 * choices with an on/off flag, a wait in seconds before showing, audio, animation, effects, light
 * and callback events. The constructor gives every reference field a new object, an empty list or
 * an empty string, so none starts out null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// シナリオのカット1つ分（本の一部）
/// </summary>
[Serializable]
public class avgViewControlData
{
    /// <summary>ジャンプ先ラベル（選択肢・コールバックの飛び先）
    /// </summary>
    public string label;

    /// <summary>ウィンドウ（テキスト）
    /// </summary>
    public avgViewTextData window;

    /// <summary>キャラクターイメージ
    /// </summary>
    public List<avgViewImageData> mainimage;

    /// <summary>背景イメージ
    /// </summary>
    public List<avgViewImageData> bgimage;

    /// <summary>選択肢
    /// </summary>
    public List<avgViewSelectData> select;

    /// <summary>選択肢の有効
    /// </summary>
    public bool select_enable;

    /// <summary>表示前の待ち時間（秒）
    /// </summary>
    public float preWait;

    /// <summary>
    /// Audio, animation, effects and light settings of the cut; the constructor creates a fresh
    /// instance of each of these four.
    /// </summary>
    public avgViewAudioData audio;
    public avgViewAnimeData anime;
    public avgViewEffectsData effects;
    public avgViewLightData light;

    /// <summary>コールバックイベント
    /// </summary>
    public List<avgViewCallbackEventData> callback;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewControlData()
    {
        this.label = string.Empty;
        this.window = new avgViewTextData();
        this.mainimage = new List<avgViewImageData>();
        this.bgimage = new List<avgViewImageData>();
        this.select = new List<avgViewSelectData>();
        // A new cut has its choices turned off and no wait before it is shown.
        this.select_enable = false;
        this.preWait = 0.0f;
        this.audio = new avgViewAudioData();
        this.anime = new avgViewAnimeData();
        this.effects = new avgViewEffectsData();
        this.light = new avgViewLightData();
        this.callback = new List<avgViewCallbackEventData>();
    }
}
