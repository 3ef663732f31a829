// Stand-in for DOTween's shortcut extensions on Transform and Material (DOTween not available here).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            // Progress t grows linearly here, unlike DOTween, whose tweens use the default ease
            // (OutQuad) unless SetEase is called.
            return new Tweener(target, duration, () => from = target.position,
                t => target.position = from + (endValue - from) * t);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * t;
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => from = target.localScale,
                t => target.localScale = from + (to - from) * t);
        }

        // Turns the transform so that its forward axis points at towards (no roll).
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                Vector3 d = towards - target.position;
                float rad2Deg = 180f / MathF.PI;
                to = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * rad2Deg,
                    MathF.Atan2(d.x, d.z) * rad2Deg, 0);
            }, t => target.eulerAngles = new Vector3(TurnAngle(from.x, to.x, t),
                TurnAngle(from.y, to.y, t), TurnAngle(from.z, to.z, t)));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1,
            int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato,
                randomness, snapping, fadeOut);
        }

        // Adds a new random offset within strength each frame (shrinking when fadeOut) and removes
        // it at the end, so the transform ends where it would be without the shake.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength,
            int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 offset = Vector3.zero;
            // The vibrato, randomness and snapping arguments are ignored in this stub. DOTween
            // uses them to set the shake's frequency, direction spread and integer snapping.
            return new Tweener(target, duration, null, t =>
            {
                Vector3 next = Vector3.zero;
                if (t < 1)
                {
                    float k = fadeOut ? 1 - t : 1;
                    next = new Vector3(strength.x * Jitter(), strength.y * Jitter(), strength.z * Jitter()) * k;
                }
                target.localPosition = target.localPosition + next - offset;
                offset = next;
            });
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color from = endValue;
            return new Tweener(target, duration, () => from = target.color,
                t => target.color = LerpColor(from, endValue, t));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * t;
                target.color = c;
            });
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t,
                a.a + (b.a - a.a) * t);
        }

        static float TurnAngle(float from, float to, float t)
        {
            float d = (to - from) % 360;
            if (d > 180)
            {
                d -= 360;
            }
            else if (d < -180)
            {
                d += 360;
            }
            return from + d * t;
        }

        static float Jitter()
        {
            return (float)(random.NextDouble() * 2 - 1);
        }
    }
}
