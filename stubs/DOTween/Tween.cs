// Stand-in for DOTween (DG.Tweening): tweens and sequences that move over the engine's simulated time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;              // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;   // the library's default ease
        internal bool isRelative;
        internal TweenCallback onComplete;
        internal bool active = true;         // false once killed
        internal bool sequenced;             // owned by a Sequence, which drives it
        internal bool started;
        internal bool completed;
        internal float time;                 // seconds since creation, delay included

        internal abstract float Duration { get; }    // one loop
        internal abstract void Startup();
        internal abstract void Render(float loopPosition, int loopIndex, bool internalCallbacks);

        internal float EndTime { get { return delay + Duration * loops; } }

        // Moves the tween to newTime (delay included). The start values are taken when the delay is over;
        // the tween's own OnComplete fires when it reaches its end.
        internal void Goto(float newTime, bool internalCallbacks)
        {
            if (completed || !active) return;
            time = newTime;
            if (time < delay) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float pos = time - delay;
            float d = Duration;
            if (loops >= 0 && pos >= d * loops)
            {
                completed = true;
                Render(d, loops - 1, internalCallbacks);
                Fire(onComplete);
                return;
            }
            if (d <= 0f)
            {
                Render(d, 0, internalCallbacks);
                return;
            }
            int loop = (int)(pos / d);
            Render(pos - loop * d, loop, internalCallbacks);
        }

        // Sends the tween to its end (no effect with infinite loops), then kills it.
        internal void Complete()
        {
            if (!active || sequenced || loops < 0) return;
            if (!completed) Goto(EndTime, false);
            KillTween();
        }

        internal virtual void KillTween()
        {
            active = false;
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // As the library's safe mode does: an error in a callback is logged, the tweens go on.
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float Duration { get { return duration; } }

        internal abstract void Apply(float easedPosition);
        internal abstract void MakeFrom();

        internal override void Render(float loopPosition, int loopIndex, bool internalCallbacks)
        {
            float p = duration > 0f ? loopPosition / duration : 1f;
            if (p > 1f) p = 1f;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) p = 1f - p;
            Apply(EaseCurves.Evaluate(ease, p));
        }
    }

    // A tweener over a value read and written through a getter and a setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;   // (start, end, eased position)
        readonly Func<T, T, T> add;            // start + relative end
        internal Func<T, T, T> adjustEnd;      // (start, end) -> end actually used, e.g. the short way round
        T start, end;
        bool isFrom;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            if (isFrom) return;
            start = getter();
            if (isRelative) end = add(start, end);
            else if (adjustEnd != null) end = adjustEnd(start, end);
        }

        internal override void Apply(float easedPosition)
        {
            if (TargetDestroyed()) return;
            setter(lerp(start, end, easedPosition));
        }

        // The given end becomes the start: the target jumps there now and tweens back to where it was.
        internal override void MakeFrom()
        {
            isFrom = true;
            T current = getter();
            start = isRelative ? add(current, end) : end;
            end = current;
            setter(start);
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal float position;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastInsert;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        internal override float Duration { get { return duration; } }

        internal override void Startup()
        {
        }

        internal void InsertTween(float position, Tween t)
        {
            if (t == null || !t.active || t.sequenced) return;
            t.sequenced = true;
            if (t.loops < 0) t.loops = 1;   // infinite loops are not allowed inside a Sequence
            lastInsert = position;
            Add(new Item { position = position, tween = t });
            duration = Math.Max(duration, position + t.EndTime);
        }

        internal void AppendTween(Tween t)
        {
            InsertTween(duration, t);
        }

        internal void JoinTween(Tween t)
        {
            InsertTween(lastInsert, t);
        }

        internal void AppendIntervalTime(float interval)
        {
            lastInsert = duration;
            duration += interval;
        }

        internal void InsertCallbackAt(float position, TweenCallback callback)
        {
            Add(new Item { position = position, callback = callback });
            duration = Math.Max(duration, position);
        }

        internal void AppendCallbackAt(TweenCallback callback)
        {
            InsertCallbackAt(duration, callback);
        }

        // Items stay ordered by their place in time; items at the same place keep the order they were added.
        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].position > item.position) i--;
            items.Insert(i, item);
        }

        internal override void Render(float loopPosition, int loopIndex, bool internalCallbacks)
        {
            foreach (Item item in items.ToArray())
            {
                if (!active) return;
                if (item.position > loopPosition) break;
                if (item.tween != null)
                {
                    item.tween.Goto(loopPosition - item.position, internalCallbacks);
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    if (internalCallbacks) Fire(item.callback);
                }
            }
        }

        internal override void KillTween()
        {
            base.KillTween();
            foreach (Item item in items)
            {
                if (item.tween != null) item.tween.KillTween();
            }
        }
    }
}
