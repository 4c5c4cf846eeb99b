/*
 * Holds serializable display data for one character image (sprite name, transform, color, pivot,
 * flip, extra image names) and its list of movement steps. avgViewImageMoveData stores one step: a
 * target transform and color plus timing fields. The two types convert into each other through
 * constructors that copy only transform and color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターイメージデータ
/// </summary>
[Serializable]
public class avgViewImageData
{
    public int id;
    public string image;
    public TransformSerializer transform;
    public bool enable;
    public bool bill;
    public ColorSerializer color;
    public string[] addimage;
    public int abs;
    public Vector2Serializer pivot;
    public bool flip;
    /// <summary>
    /// None of the constructors except the copy constructor assigns it, so new instances start at
    /// 0.
    /// </summary>
    public int efx;

    /// <summary>移動効果データ配列
    /// </summary>
    public List<avgViewImageMoveData> moveData;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewImageData()
    {
        this.id = 0;
        this.image = string.Empty;
        this.transform = new TransformSerializer();
        this.enable = false;
        this.color = new ColorSerializer();
        this.bill = false;
        this.abs = 0;
        this.addimage = new string[2] { string.Empty, string.Empty };
        // The default pivot is centered (0.5, 0.5), while the string constructor uses (0, 0.5).
        this.pivot = new Vector2Serializer(0.5f, 0.5f);
        this.flip = false;
        this.moveData = new List<avgViewImageMoveData>();
    }

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewImageData(string s)
    {
        this.id = 0;
        this.image = s;
        this.transform = new TransformSerializer();
        this.enable = false;
        this.color = new ColorSerializer();
        this.bill = false;
        this.abs = 0;
        this.addimage = new string[2] { string.Empty, string.Empty };
        this.pivot = new Vector2Serializer(0.0f, 0.5f);
        this.flip = false;
        this.moveData = new List<avgViewImageMoveData>();
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewImageData(avgViewImageData d)
    {
        id = d.id;
        this.image = d.image;
        this.transform = new TransformSerializer(d.transform);
        this.enable = d.enable;
        this.color = new ColorSerializer(d.color);
        this.bill = d.bill;
        this.abs = d.abs;
        // Only entries 0 and 1 are copied, so the source's addimage must have at least two
        // elements.
        this.addimage = new string[2];
        this.addimage[0] = d.addimage[0];
        this.addimage[1] = d.addimage[1];
        this.pivot = new Vector2Serializer(d.pivot);
        this.flip = d.flip;
        this.efx = d.efx;
        this.moveData = new List<avgViewImageMoveData>();
        // The list is new, but AddRange adds the same avgViewImageMoveData objects, so a step
        // edited through the copy also changes in the source.
        this.moveData.AddRange(d.moveData);
    }

    /// <summary>移動データのクリア
    /// </summary>
    public void clearMove()
    {
        // Replaces the list instead of clearing it, so any other holder of the old list keeps its
        // entries.
        this.moveData = new List<avgViewImageMoveData>();
    }
}

/// <summary>
/// キャラクターアニメ
/// </summary>
[Serializable]
public class avgViewImageMoveData
{
    public TransformSerializer transform;

    public ColorSerializer color;

    public int moveMode;

    public float moveTime;

    public float moveDelay;

    public int moveLoop;

    public bool moveNext;

    public avgViewImageMoveData()
    {
        this.transform = new TransformSerializer();
        this.color = new ColorSerializer();
        this.moveMode = 0;
        this.moveTime = 0.0f;
        this.moveDelay = 0.0f;
        this.moveLoop = 0;
        this.moveNext = false;
    }

    public avgViewImageMoveData(avgViewImageMoveData d)
    {
        this.transform = new TransformSerializer(d.transform);
        this.color = new ColorSerializer(d.color);
        this.moveMode = d.moveMode;
        this.moveTime = d.moveTime;
        this.moveDelay = d.moveDelay;
        this.moveLoop = d.moveLoop;
        this.moveNext = d.moveNext;
    }

    /// <summary>
    /// Takes only the image's transform and color as the step's target; the timing fields start at
    /// zero.
    /// </summary>
    public avgViewImageMoveData(avgViewImageData d)
    {
        this.transform = new TransformSerializer(d.transform);
        this.color = new ColorSerializer(d.color);
        this.moveMode = 0;
        this.moveTime = 0.0f;
        this.moveDelay = 0.0f;
        this.moveLoop = 0;
        this.moveNext = false;
    }

    /// <summary>データ型を置き換えて返す
    /// </summary>
    /// <returns>キャラクターデータ</returns>
    public avgViewImageData getAvgViewImageData()
    {
        // Every other field keeps the parameterless defaults: empty image, disabled, centered
        // pivot and an empty move list.
        return new avgViewImageData() {
            transform = new TransformSerializer(this.transform),
            color = new ColorSerializer(this.color)
        };
    }
}
