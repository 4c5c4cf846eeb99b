/*
 * Serializable set of screen effect settings: a band image name, a camera removal time with an
 * on/off flag, and on/off switches for camera blur, gray, sepia and glow. The copy constructor
 * copies every field one by one.
 */
using System;
using UnityEngine;

/// <summary>
/// 各種効果データ
/// </summary>
[Serializable]
public class avgViewEffectsData
{
    /// <summary>帯画像
    /// </summary>
    public string fixeffect;

    public bool cam_efx_enable;

    /// <summary>カメラ消去時間
    /// </summary>
    public float fixdis_time;

    /// <summary>カメラ消去の有効
    /// </summary>
    public bool fixdis_enabled;

    /// <summary>カメラブラー
    /// </summary>
    public bool cam_efx_blur;

    /// <summary>カメラグレー
    /// </summary>
    public bool cam_efx_gray;

    /// <summary>カメラセピア
    /// </summary>
    public bool cam_efx_sepia;

    /// <summary>カメラグロー
    /// </summary>
    public bool cam_efx_glow;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewEffectsData()
    {
        this.fixeffect = string.Empty;
        this.fixdis_enabled = false;
        // The time is preset to 0.5 even though fixdis_enabled starts false, so switching it on
        // alone gives a 0.5 duration.
        this.fixdis_time = 0.5f;
        this.cam_efx_enable = false;
        this.cam_efx_blur = false;
        this.cam_efx_gray = false;
        this.cam_efx_sepia = false;
        this.cam_efx_glow = false;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewEffectsData(avgViewEffectsData d)
    {
        // Every field is a string, bool or float, so the copy shares nothing that can change with
        // d.
        this.fixeffect = d.fixeffect;
        this.fixdis_enabled = d.fixdis_enabled;
        this.fixdis_time = d.fixdis_time;
        this.cam_efx_enable = d.cam_efx_enable;
        this.cam_efx_blur = d.cam_efx_blur;
        this.cam_efx_gray = d.cam_efx_gray;
        this.cam_efx_sepia = d.cam_efx_sepia;
        this.cam_efx_glow = d.cam_efx_glow;
    }
}
