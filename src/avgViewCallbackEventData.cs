/*
 * Serializable description of a deferred client call: a function name, its string arguments, a
 * return flag, branch labels and a testMode value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// クライアント遅延実行データ
/// </summary>
[Serializable]
public class avgViewCallbackEventData
{
    /// <summary>実行する関数名
    /// </summary>
    public string func;

    /// <summary>引数
    /// </summary>
    public List<string> option;

    /// <summary>戻り値
    /// </summary>
    public bool returnType;

    /// <summary>条件分岐 
    /// </summary>
    public List<string> label;

    /// <summary>
    /// Defaults to -1 in the parameterless constructor.
    /// </summary>
    public int testMode;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewCallbackEventData()
    {
        this.func = string.Empty;
        this.option = new List<string>();
        this.returnType = false;
        this.label = new List<string>();
        this.testMode = -1;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewCallbackEventData(avgViewCallbackEventData d)
    {
        this.func = d.func;
        // New lists are made, so adding or removing items on either copy leaves the other
        // untouched; the strings inside are shared.
        this.option = new List<string>(d.option);
        this.returnType = d.returnType;
        this.label = new List<string>(d.label);
        this.testMode = d.testMode;
    }
}
