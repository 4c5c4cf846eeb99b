using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アドベンチャーのウィンドウ（名前・テキスト・選択肢）
/// </summary>
public class AvgUiControl : MonoBehaviour
{
    /// <summary>ウィンドウの透明度を設定する
    /// </summary>
    public void SetWindowAlpha(float alpha)
    {
    }
}
