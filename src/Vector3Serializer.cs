/*
 * Holds x, y and z as public floats, built as zero, from three given values, or copied from
 * another instance.
 */
using System;

/// <summary>
/// シリアライズ可能な Vector3
/// </summary>
[Serializable]
public class Vector3Serializer
{
    public float x;
    public float y;
    public float z;

    public Vector3Serializer()
    {
        this.x = 0.0f;
        this.y = 0.0f;
        this.z = 0.0f;
    }

    public Vector3Serializer(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    public Vector3Serializer(Vector3Serializer d)
    {
        // Copies the fields one by one; a null d throws NullReferenceException before any field is
        // set.
        this.x = d.x;
        this.y = d.y;
        this.z = d.z;
    }
}
