// Stands in for the DOTween tween library: scale tweens on a Transform, advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Func<float, Vector3> scaleAt; // the scale at progress 0..1
        TweenCallback onComplete;
        bool complete, killed;

        public bool IsComplete() { return complete; }

        // A tween is active until it completes or is killed.
        internal bool IsActive() { return !complete && !killed; }

        // Kill(false) leaves the target where it is; Kill(true) first jumps to the end and completes.
        public void Kill(bool complete = false)
        {
            if (complete && IsActive()) Finish();
            killed = true;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Returns false once the tween is done, killed or its target is destroyed.
        internal bool Step(float dt)
        {
            if (!IsActive()) return false;
            if (!target) { killed = true; return false; }
            elapsed += dt;
            if (elapsed >= duration) { Finish(); return false; }
            target.localScale = scaleAt(elapsed / duration);
            return true;
        }

        void Finish()
        {
            target.localScale = scaleAt(1f);
            complete = true;
            if (onComplete != null) onComplete();
        }
    }

    // Steps every live tween once a frame from a hidden "[DOTween]" object kept across scenes.
    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Transform target, float duration, Func<float, Vector3> scaleAt)
        {
            if (!instance)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            Tweener t = new Tweener { target = target, duration = duration, scaleAt = scaleAt };
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            // Tweens added by an OnComplete during this loop wait for the next frame.
            foreach (Tweener t in tweens.ToArray())
            {
                if (!t.Step(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            // Ease-out quad.
            return DOTweenComponent.Add(target, duration, p => start + (endValue - start) * (p * (2f - p)));
        }

        // Shakes vibrato times a second around the start scale; randomness (0..180) shrinks each
        // shake by up to that share of the strength, fadeOut dies the shakes down, and the last
        // point is the start scale itself.
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = target.localScale;
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            for (int i = 0; i <= n; i++) points[i] = start;
            for (int i = 1; i < n; i++)
            {
                float f = (i % 2 == 0 ? 1f : -1f) * (fadeOut ? 1f - (float)i / n : 1f);
                Vector3 r = new Vector3(Shake(randomness), Shake(randomness), Shake(randomness));
                points[i] = start + new Vector3(strength.x * r.x, strength.y * r.y, strength.z * r.z) * f;
            }
            return DOTweenComponent.Add(target, duration, p =>
            {
                float x = p * n;
                int i = Math.Min((int)x, n - 1);
                return points[i] + (points[i + 1] - points[i]) * (x - i);
            });
        }

        static float Shake(float randomness)
        {
            return 1f - (float)random.NextDouble() * Math.Clamp(randomness, 0f, 180f) / 180f;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct ColorOptions
    {
        public bool alphaOnly;

        public void Reset() { alphaOnly = false; }
    }
}
