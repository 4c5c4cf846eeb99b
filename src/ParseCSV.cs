/*
 * Splits one comma-separated line into a fixed 20-slot array of trimmed fields. The constructor
 * that takes a string parses at once; the default constructor leaves the slots null until
 * txtProcess is called.
 */
using UnityEngine;

public class ParseCsv
{
    /// <summary>コマンドのパラメタ
    /// </summary>
    public string[] value = new string[20];

    /// <summary>デフォルトコンストラクタ
    /// </summary>
    public ParseCsv() { }

    /// <summary>コンストラクタ
    /// </summary>
    /// <param name="str">ストリング</param>
    public ParseCsv(string str)
    {
        this.txtProcess(str);
    }

    /// <summary>CVSデータの解析
    /// </summary>
    /// <param name="str">対象ストリング</param>
    public void txtProcess(string str)
    {
        // "a, b" gives value[0]="a", value[1]="b" and value[2..19]=null; fields past the twentieth
        // are dropped.
        string[] str2 = str.Split(new char[] { ',' });

        for (int i = 0; i < 20; i++)
        {
            if (i < str2.Length)
            {
                // The existing array is overwritten in place, so a reference to value taken
                // earlier sees the new fields.
                value[i] = str2[i].Trim();
            }
            else
            {
                value[i] = null;
            }
        }
    }
}
