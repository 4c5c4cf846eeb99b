// Stand-in for DOTween (DG.Tweening): the tween shortcuts on UI objects (RectTransform, CanvasGroup, Graphic, Image).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a,
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a,
                a => { Color c = target.color; target.color = new Color(c.r, c.g, c.b, a); },
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            return new ValueTweener<float>(target, () => target.fillAmount, f => target.fillAmount = f,
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = v,
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(Values.Snap(x, snapping), target.anchoredPosition.y),
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Values.Snap(y, snapping)),
                endValue, duration, Values.Lerp, Values.Add);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.sizeDelta,
                v => target.sizeDelta = v,
                endValue, duration, Values.Lerp, Values.Add);
        }

        // Shakes the anchored position around where it was and puts it back at the end.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Offsets.Shake shake = new Offsets.Shake(duration, new Vector3(strength, strength, 0f), vibrato, randomness, fadeOut);
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = Values.Snap(v, snapping), Vector2.zero, duration,
                (start, end, p) => { Vector3 o = shake.At(p); return new Vector2(start.x + o.x, start.y + o.y); }, Values.Add);
        }
    }
}
