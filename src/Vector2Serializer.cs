/*
 * Holds x and y as public floats; with no parameterless constructor, each instance is built from
 * two values or copied from another.
 */
using System;

/// <summary>
/// シリアライズ可能な Vector2
/// </summary>
[Serializable]
public class Vector2Serializer
{
    public float x;
    public float y;

    public Vector2Serializer(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    public Vector2Serializer(Vector2Serializer d)
    {
        this.x = d.x;
        this.y = d.y;
    }
}
