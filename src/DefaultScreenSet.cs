/*
 * Per-screen default settings, plus a list of screen names marked as already opened. AddScreenFlag
 * stores each name at most once, and IsScreenFlag checks for it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 画面ごとの既定値と、一度開いた画面の記録
/// </summary>
[Serializable]
public class DefaultScreenSet
{
    /// <summary>メダリオンが足りないとき自動で買う</summary>
    public bool toAutoMedalBuy;
    /// <summary>研究所から兵舎へ送る既定の選択</summary>
    public int toBarrack;
    List<string> _screenFlags = new List<string>();

    public bool IsScreenFlag(string name) { return _screenFlags.Contains(name); }
    public void AddScreenFlag(string name) { if (!_screenFlags.Contains(name)) _screenFlags.Add(name); }
}
