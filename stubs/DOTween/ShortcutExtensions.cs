// Stand-in for DOTween (DG.Tweening): the tween shortcuts on Transform and DOKill on any Component.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds each Transform shortcut as a ValueTweener over a getter and setter for one property,
    /// and DOKill passes the target on to TweenManager.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, this method, the other move shortcuts and DOPunchPosition take no
        /// snapping argument.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.x,
                x => { Vector3 p = target.position; target.position = new Vector3(x, p.y, p.z); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.y,
                y => { Vector3 p = target.position; target.position = new Vector3(p.x, y, p.z); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.z,
                z => { Vector3 p = target.position; target.position = new Vector3(p.x, p.y, z); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = v,
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            ValueTweener<Vector3> t = new ValueTweener<Vector3>(target, () => target.eulerAngles,
                v => target.eulerAngles = v, endValue, duration, Values.Lerp, Values.Add);
            // FastBeyond360 turns the whole way to the end value, Fast the shortest way
            if (mode == RotateMode.Fast) t.adjustEnd = Values.ShortestAngles;
            // Only Fast changes anything here; unlike DOTween, WorldAxisAdd and LocalAxisAdd get
            // no axis-add handling.
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            ValueTweener<Vector3> t = new ValueTweener<Vector3>(target, () => target.localEulerAngles,
                v => target.localEulerAngles = v, endValue, duration, Values.Lerp, Values.Add);
            // Unlike DOTween, there is no RotateMode argument, so the shortest way is always
            // taken.
            t.adjustEnd = Values.ShortestAngles;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale,
                v => target.localScale = v, endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.x,
                x => { Vector3 s = target.localScale; target.localScale = new Vector3(x, s.y, s.z); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.y,
                y => { Vector3 s = target.localScale; target.localScale = new Vector3(s.x, y, s.z); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        // Shakes the world position around where it was, vibrato shakes a second, back in place at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Offsets.Shake shake = new Offsets.Shake(duration, strength, vibrato, randomness, fadeOut);
            return new ValueTweener<Vector3>(target, () => target.position,
                v => target.position = Values.Snap(v, snapping), Vector3.zero, duration,
                (start, end, p) => Values.Add(start, shake.At(p)), Values.Add);
        }

        // Punches the local position towards punch and lets it swing back to where it was.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = v, punch, duration,
                (start, end, p) => Values.Add(start, Offsets.Punch(punch, p, vibrato, elasticity)), Values.Add);
        }

        // Kills the tweens whose target is this component, completing them first if complete is true.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }
    }
}
