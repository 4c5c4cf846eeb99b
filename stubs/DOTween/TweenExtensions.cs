// Stand-in for DOTween (DG.Tweening): controlling a tween once it runs.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenced) return;
            if (complete) t.Complete();
            t.KillTween();
        }

        // tweens play from their creation on (nothing pauses them), so this only hands the tween back
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && !t.completed;
        }

        // Waits in a coroutine until the tween has completed or has been killed.
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            if (t == null) return null;
            return DOTweenComponent.WaitFor(t);
        }
    }
}
