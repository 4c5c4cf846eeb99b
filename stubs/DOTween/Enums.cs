// Stand-in for DOTween (DG.Tweening): the enums and the callback delegate that the game's scripts name.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        InQuint,
        OutQuint,
        InExpo,
        OutExpo,
        OutElastic,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
