// A small replacement of the DOTween tweening library: only what the game's scripts call.
// A hidden runner object, kept across scene loads, advances every tween each frame by
// Time.deltaTime * DOTween.timeScale (unscaled time for delayed calls that ignore the time scale).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, OutBack, InOutBack }

    public enum LoopType { Restart }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal bool ignoreTimeScale;
        internal Func<Action<float>> setup;
        Action<float> apply;
        TweenCallback onComplete;
        /// <summary>
        /// A tween with no SetEase call runs linearly in this stub, while DOTween's own default
        /// ease is OutQuad, so motion timing differs unless an ease is set.
        /// </summary>
        Ease ease = Ease.Linear;
        float delay, elapsed;
        int loops = 1, loopsDone;
        bool paused;
        internal bool killed;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetTarget(object target) { this.target = target; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Kill() { killed = true; }
        public void Pause() { paused = true; }
        public void Play() { paused = false; }
        public bool IsPlaying() { return !paused && !killed; }

        internal void Update(float dt)
        {
            if (paused || killed) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (apply == null && setup != null) apply = setup();
            elapsed += dt;
            while (elapsed >= duration)
            {
                apply?.Invoke(1);
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    killed = true;
                    if (onComplete != null) onComplete();
                    return;
                }
                if (duration <= 0) return;
                elapsed -= duration;
            }
            apply?.Invoke(Evaluate(ease, elapsed / duration));
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default:
                    return t;
            }
        }
    }

    public static class DOTween
    {
        public static float timeScale = 1;
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        internal static Tween Add(object target, float duration, Func<Action<float>> setup)
        {
            if (runner == null)
            {
                // a new game (or an engine reset): tweens of the old objects are gone
                tweens.Clear();
                timeScale = 1;
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            Tween t = new Tween { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (t.target == target && !t.killed) { t.Kill(); n++; }
            }
            return n;
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                int from = getter();
                return f => setter((int)Math.Round(from + (endValue - from) * f));
            });
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                float scaled = Time.deltaTime * timeScale, unscaled = Time.unscaledDeltaTime * timeScale;
                foreach (Tween t in tweens.ToArray())
                {
                    try
                    {
                        t.Update(t.ignoreTimeScale ? unscaled : scaled);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                tweens.RemoveAll(t => t.killed);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = DOTween.Add(null, delay, null).OnComplete(callback);
            t.ignoreTimeScale = ignoreTimeScale;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.position;
                return f => target.position = Lerp(from, endValue, f);
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Lerp(from, endValue, f);
            });
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                // the shortest way round to each end angle
                Vector3 to = from + new Vector3(Turn(from.x, endValue.x), Turn(from.y, endValue.y), Turn(from.z, endValue.z));
                return f => target.eulerAngles = Lerp(from, to, f);
            });
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return f => target.anchoredPosition = Lerp(from, endValue, f);
            });
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return f => target.anchoredPosition = new Vector2(from + (endValue - from) * f, target.anchoredPosition.y);
            });
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return f => target.anchoredPosition = new Vector2(target.anchoredPosition.x, from + (endValue - from) * f);
            });
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color from = target.color;
                return f => target.color = new Color(from.r + (endValue.r - from.r) * f, from.g + (endValue.g - from.g) * f, from.b + (endValue.b - from.b) * f, from.a + (endValue.a - from.a) * f);
            });
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return a + (b - a) * f;
        }

        static float Turn(float from, float to)
        {
            return ((to - from) % 360 + 540) % 360 - 180;
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }
}
