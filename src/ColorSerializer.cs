/*
 * Keeps a color as four float channels that BinaryFormatter can store; a new one is opaque white,
 * and the copy constructor copies all four channels.
 */
using System;

/// <summary>
/// シリアライズ可能なカラー（BinaryFormatter 用に UnityEngine.Color を置き換える）
/// </summary>
[Serializable]
public class ColorSerializer
{
    public float r;
    public float g;
    public float b;
    public float a;

    /// <summary>コンストラクタ（白）
    /// </summary>
    public ColorSerializer()
    {
        this.r = 1.0f;
        this.g = 1.0f;
        this.b = 1.0f;
        this.a = 1.0f;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    public ColorSerializer(ColorSerializer d)
    {
        this.r = d.r;
        this.g = d.g;
        this.b = d.b;
        this.a = d.a;
    }
}
