// Stand-in for DOTween (DG.Tweening): the list of live tweens, advanced once per engine frame.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            DOTweenComponent.Ensure();
            tweens.Add(t);
        }

        // A new runner after the old one was destroyed: the old tweens went with it.
        internal static void Clear()
        {
            foreach (Tween t in tweens) t.KillTween();
            tweens.Clear();
        }

        // The live top-level tweens (a Sequence's tweens are driven by the Sequence).
        internal static Tween[] Live()
        {
            tweens.RemoveAll(t => !t.active || t.sequenced);
            return tweens.ToArray();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in Live())
            {
                if (!t.active || t.sequenced) continue;
                if (t.TargetDestroyed())
                {
                    t.KillTween();
                    continue;
                }
                t.Goto(t.time + deltaTime, true);
                if (t.completed) t.KillTween();
            }
            tweens.RemoveAll(t => !t.active || t.sequenced);
        }

        internal static int CompleteAll()
        {
            int n = 0;
            foreach (Tween t in Live())
            {
                if (!t.active || t.sequenced || t.loops < 0) continue;
                t.Complete();
                n++;
            }
            return n;
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in Live())
            {
                if (!t.active || t.sequenced || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.Complete();
                t.KillTween();
                n++;
            }
            return n;
        }
    }
}
