// Stand-in for DOTween's UI shortcut extensions (Outline, Image) (DOTween not available here).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Outline target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.effectColor.a, t =>
            {
                Color c = target.effectColor;
                c.a = from + (endValue - from) * t;
                target.effectColor = c;
            });
        }

        // Blendable: adds this frame's change to the current color instead of setting it, so
        // other changes of the color made meanwhile stay.
        public static Tweener DOBlendableColor(this Image target, Color endValue, float duration)
        {
            Color from = endValue;
            Color last = endValue;
            return new Tweener(target, duration, () => { from = target.color; last = from; }, t =>
            {
                Color now = ShortcutExtensions.LerpColor(from, endValue, t);
                Color c = target.color;
                target.color = new Color(c.r + now.r - last.r, c.g + now.g - last.g, c.b + now.b - last.b,
                    c.a + now.a - last.a);
                last = now;
            });
        }
    }
}
