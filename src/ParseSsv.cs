/*
 * Splits one space-separated command line into a leading token and up to 20 trimmed parameters.
 */
using UnityEngine;

public class ParseSsv
{
    /// <summary>判定トークン
    /// </summary>
    public string token;
    /// <summary>コマンドのパラメタ
    /// </summary>
    public string[] value = new string[20];

    /// <summary>デフォルトコンストラクタ
    /// </summary>
    public ParseSsv() { }

    /// <summary>コンストラクタ
    /// </summary>
    /// <param name="str">ストリング</param>
    public ParseSsv(string str)
    {
        this.txtProcess(str);
    }

    /// <summary>CVSデータの解析
    /// </summary>
    /// <param name="str">対象ストリング</param>
    public void txtProcess(string str)
    {
        // Each single space is a separator, so two spaces in a row produce an empty parameter.
        string[] str2 = str.Split(new char[] { ' ' });

        token = str2[0].Trim();
        // A new array is made on every call, so an array taken from value before this call keeps
        // the old parameters.
        value = new string[20];

        for (int i = 0; i < 20; i++)
        {
            // "move 1 2" gives token "move", value[0]="1", value[1]="2" and nulls after that;
            // words past the twenty-first are dropped.
            if (i < str2.Length - 1)
            {
                value[i] = str2[i+1].Trim();
            }
            else
            {
                value[i] = null;
            }
        }
    }
}
