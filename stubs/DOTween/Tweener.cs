// Stand-in for the DOTween tween library: a tween of a value over a duration, advanced each frame
// by a hidden runner object, calling OnComplete at its end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public class Tweener
    {
        float elapsed;
        readonly float duration;
        readonly Action<float> apply;
        TweenCallback onComplete;
        bool isKilled;
        bool isComplete;

        internal Tweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public void Kill()
        {
            isKilled = true;
        }

        public bool IsComplete()
        {
            return isComplete;
        }

        // Moves the tween on by dt; false once it has ended or was killed.
        internal bool Advance(float dt)
        {
            if (isKilled)
            {
                return false;
            }
            elapsed += dt;
            // Progress is linear in time here; DOTween eases with OutQuad unless another ease is
            // set.
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(t);
            if (t < 1)
            {
                return true;
            }
            isComplete = true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // The start value is read when the tween is made; DOTween reads it when the tween
            // starts, on a later update.
            float start = getter();
            return new Tweener(duration, t => setter(start + (endValue - start) * t));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(duration, t => target.localScale = start + (Vector3.one * endValue - start) * t);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tweener)
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tweener);
        }

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (!tweener.Advance(Time.deltaTime))
                {
                    tweens.Remove(tweener);
                }
            }
        }
    }
}
