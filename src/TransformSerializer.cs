/*
 * Holds position, Euler rotation and scale as three Vector3Serializer values, starting at no
 * offset, no rotation and unit scale.
 */
using System;

/// <summary>
/// シリアライズ可能なトランスフォーム（位置・角度(Euler)・スケール）
/// </summary>
[Serializable]
public class TransformSerializer
{
    public Vector3Serializer position;
    public Vector3Serializer rotation;
    public Vector3Serializer scale;

    public TransformSerializer()
    {
        this.position = new Vector3Serializer();
        this.rotation = new Vector3Serializer();
        this.scale = new Vector3Serializer(1.0f, 1.0f, 1.0f);
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    public TransformSerializer(TransformSerializer d)
    {
        // Each vector is rebuilt, so the copy shares none with d; a null d or a null vector in it
        // throws NullReferenceException.
        this.position = new Vector3Serializer(d.position);
        this.rotation = new Vector3Serializer(d.rotation);
        this.scale = new Vector3Serializer(d.scale);
    }
}
