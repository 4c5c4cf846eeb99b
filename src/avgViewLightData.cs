/*
 * Serializable light setup for four lights (directional, point, left and right spot). Each light's
 * ValueData holds an enable flag, intensity, range, angle, position, rotation, colour and an
 * optional MoveData with target values and timing. The constructors build each light from a
 * scratch ValueData and pass it through the copy constructor, so every light ends up with its own
 * objects. Copying is deep throughout: the vector and colour holders are rebuilt, and a missing
 * MoveData is replaced by a default one.
 */
using System;
using UnityEngine;

/// <summary>
/// ライトエフェクト
/// </summary>
[Serializable]
public class avgViewLightData
{
    /// <summary>
    /// Settings for one light; move stays null until a copy is made or it is assigned.
    /// </summary>
    [Serializable]
    public class ValueData
    {
        public bool enable;

        /// <summary>ライト強度
        /// </summary>
        public float intensity;

        /// <summary>
        /// Range and angle default to 100 and 50 in both Clear and the three-argument constructor.
        /// </summary>
        public float range;
        public float angle;

        /// <summary>位置
        /// </summary>
        public Vector3Serializer position;

        /// <summary>角度(Euler)
        /// </summary>
        public Vector3Serializer rotation;

        /// <summary>カラー
        /// </summary>
        public ColorSerializer color;

        /// <summary>移動設定
        /// </summary>
        public MoveData move;

        /// <summary>コンストラクタ
        /// </summary>
        public ValueData()
        {
            this.Clear();
        }

        /// <summary>コンストラクタ
        /// </summary>
        /// <param name="i">強度</param>
        /// <param name="v">ポジション</param>
        /// <param name="r">角度</param>
        public ValueData(float i, Vector3Serializer v, Vector3Serializer r)
        {
            // The light starts disabled with no MoveData; position and rotation are rebuilt from v
            // and r, so later changes to the arguments do not reach this light.
            enable = false;
            this.intensity = i;
            this.range = 100.0f;
            this.angle = 50.0f;
            this.position = new Vector3Serializer(v);
            this.rotation = new Vector3Serializer(r);
            this.color = new ColorSerializer();
            this.move = null;
        }

        /// <summary>コピーコンストラクタ
        /// </summary>
        /// <param name="d">対象データ</param>
        public ValueData(ValueData d)
        {
            // d must not be null; enable and the numbers are copied, and every holder object is
            // rebuilt.
            enable = d.enable;
            this.intensity = d.intensity;
            this.range = d.range;
            this.angle = d.angle;
            this.position = new Vector3Serializer(d.position);
            this.rotation = new Vector3Serializer(d.rotation);
            this.color = new ColorSerializer(d.color);
            // A copied light always has a MoveData: a null d.move turns into a fresh default
            // MoveData, so code reading move after a copy finds it set.
            this.move = new MoveData(d.move != null ? d.move : new MoveData());
        }

        /// <summary>全リセット
        /// </summary>
        public void Clear()
        {
            // This intensity default of 5 differs from MoveData.Clear, which uses 0, and the
            // per-light values that avgViewLightData's constructor sets later.
            this.enable = false;
            this.intensity = 5.0f;
            this.range = 100.0f;
            this.angle = 50.0f;
            this.position = new Vector3Serializer();
            this.rotation = new Vector3Serializer();
            this.color = new ColorSerializer();
            this.move = null;
        }
    }

    /// <summary>効果の移動用索引
    /// </summary>
    [Serializable]
    public class MoveData
    {
        /// <summary>位置
        /// </summary>
        public Vector3Serializer position;

        /// <summary>角度(Euler)
        /// </summary>
        public Vector3Serializer rotation;

        /// <summary>カラー
        /// </summary>
        public ColorSerializer color;

        /// <summary>ライト強度
        /// </summary>
        public float intensity;

        public float range;

        public float angle;

        public int moveMode;

        public float moveTime;

        public float moveDelay;

        public int moveLoop;

        public bool moveNext;

        /// <summary>コンストラクタ
        /// </summary>
        public MoveData()
        {
            // Starts from the Clear defaults, which are zero intensity, range 100, angle 50, and
            // zero mode, time, delay and loop.
            this.Clear();
        }

        /// <summary>コピーコンストラクタ
        /// </summary>
        /// <param name="d">対象データ</param>
        public MoveData(MoveData d)
        {
            // d must not be null; position, rotation and colour are rebuilt, so the copy shares no
            // holder objects with d.
            this.position = new Vector3Serializer(d.position);
            this.rotation = new Vector3Serializer(d.rotation);
            this.color = new ColorSerializer(d.color);
            this.intensity = d.intensity;
            this.range = d.range;
            this.angle = d.angle;
            this.moveMode = d.moveMode;
            this.moveTime = d.moveTime;
            this.moveDelay = d.moveDelay;
            this.moveLoop = d.moveLoop;
            this.moveNext = d.moveNext;
        }

        /// <summary>全リセット
        /// </summary>
        public void Clear()
        {
            this.position = new Vector3Serializer();
            this.rotation = new Vector3Serializer();
            this.color = new ColorSerializer();
            this.intensity = 0.0f;
            this.range = 100.0f;
            this.angle = 50.0f;
            this.moveMode = 0;
            this.moveTime = 0.0f;
            this.moveDelay = 0.0f;
            this.moveLoop = 0;
            this.moveNext = false;
        }
    }

    /// <summary>平行光源
    /// </summary>
    public ValueData direct;

    /// <summary>点光源
    /// </summary>
    public ValueData point;

    /// <summary>スポットライト左
    /// </summary>
    public ValueData spotL;

    /// <summary>スポットライト右
    /// </summary>
    public ValueData spotR;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewLightData()
    {
        // v is a scratch value; each light below is a copy of it, so each light gets its own
        // holders and a default MoveData from the copy constructor.
        ValueData v = new ValueData();

        // The directional light differs from the ValueData defaults only in intensity, 0.35
        // instead of 5.
        v.intensity = 0.35f;
        direct = new ValueData(v);

        v = new ValueData();
        // The point light uses intensity 0.5 and range 50 instead of 100.
        v.intensity = 0.5f;
        v.range = 50f;
        point = new ValueData(v);

        v = new ValueData();
        v.intensity = 0.5f;
        v.range = 100f;
        v.angle = 40f;
        // The left spot sits at x = -5 and the right one at x = 5 with the same height, and their
        // y rotations are 2.9 and -2.9, so the pair mirror each other across x = 0.
        v.position = new Vector3Serializer(-5f, 4f, 0f);
        v.rotation = new Vector3Serializer(2.3f, 2.9f, 0f);
        spotL = new ValueData(v);

        v = new ValueData();
        v.intensity = 0.5f;
        v.range = 100f;
        v.angle = 40f;
        v.position = new Vector3Serializer(5f, 4f, 0f);
        v.rotation = new Vector3Serializer(2.3f, -2.9f, 0f);
        spotR = new ValueData(v);
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewLightData(avgViewLightData d)
    {
        // Each light goes through the deep copy constructor, so the new set shares no objects with
        // d.
        direct = new ValueData(d.direct);
        point = new ValueData(d.point);
        spotL = new ValueData(d.spotL);
        spotR = new ValueData(d.spotR);
    }
}
