// Stand-in for DOTween (DG.Tweening): the tween shortcut on SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                endValue, duration, Values.Lerp, Values.Add);
        }
    }
}
