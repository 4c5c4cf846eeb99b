// Stand-in for DOTween (DG.Tweening): the static entry points the game's scripts call.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(null, getter, setter, endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(null, getter, setter, endValue, duration, Values.Lerp, Values.Add);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Sends every running tween to its end (tweens with infinite loops are left alone).
        public static int CompleteAll()
        {
            return TweenManager.CompleteAll();
        }
    }
}
