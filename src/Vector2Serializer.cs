using System;
using UnityEngine;

/// <summary>
/// シリアライズ可能な Vector2
/// </summary>
[Serializable]
public class Vector2Serializer
{
    public float x;
    public float y;

    public Vector2Serializer()
    {
        this.x = 0.0f;
        this.y = 0.0f;
    }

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

    public Vector2Serializer(Vector2 v)
    {
        this.x = v.x;
        this.y = v.y;
    }

    public Vector2 Get()
    {
        return new Vector2(x, y);
    }
}
