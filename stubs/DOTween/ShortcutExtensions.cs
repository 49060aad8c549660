// Stand-in for DOTween's shortcut extensions (DG.Tweening): tweens of a Transform's local position and an Image's alpha.

using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // With snapping, positions are rounded to whole units.
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = (from, to, factor) =>
            {
                Vector3 v = factor >= 1f ? to : from + (to - from) * factor;
                return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
            };
            // Once the transform is destroyed, this tween still runs out its time and fires
            // OnComplete; DOTween's safe mode kills such a tween instead.
            return DOTween.Add(new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = v,
                endValue, duration, lerp, target));
        }

        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            DOSetter<float> setter = a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            };
            return DOTween.Add(new ValueTweener<float>(() => target.color.a, setter, endValue, duration,
                DOTween.LerpFloat, target));
        }
    }
}
