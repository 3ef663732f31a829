// Stand-in for DOTween's Tweener and TweenCallback (DOTween not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // A tween: takes its start value when it first runs, then moves toward the end value with the
    // engine's scaled time and runs OnComplete at the end. It stops when its target is destroyed.
    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed;
        bool started;
        TweenCallback onPlay;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            running.Add(this);
            // Subscribing again after removing keeps one handler even if the loop's event was reset.
            EngineLoop.LateFrame -= Step;
            EngineLoop.LateFrame += Step;
        }

        public Tweener OnPlay(TweenCallback action)
        {
            onPlay = action;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Returns false when the tween is over.
        bool Advance()
        {
            if (target == null)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                if (begin != null)
                {
                    begin();
                }
                if (onPlay != null)
                {
                    onPlay();
                }
            }
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
            apply(t);
            if (t < 1)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }

        static void Step()
        {
            // Tweens made by callbacks during this step start on the next frame.
            foreach (Tweener tween in running.ToArray())
            {
                bool alive = false;
                try
                {
                    alive = tween.Advance();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                if (!alive)
                {
                    running.Remove(tween);
                }
            }
        }
    }
}
