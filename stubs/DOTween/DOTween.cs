// Stands in for DOTween (DG.Tweening): a small tween engine driven by the stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBack, OutElastic, InElastic, OutBounce, OutFlash, OutExpo }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onStepComplete;
        internal TweenCallback onStart, onPlay, onPause, onRewind;

        internal object target;
        internal Sequence parent;
        internal float duration, delay, delayLeft;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, killed, isPlaying = true, isBackwards;
        internal bool started, startFired, playFired;
        internal float fp;          // position over all loops
        internal int completedLoops;

        internal const float Epsilon = 1e-5f; // absorbs float drift of summed frame times

        internal float Total => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool IsCompleteState => loops >= 0 && completedLoops >= loops;

        // Captures the start values (once in the tween's life).
        protected virtual void Startup() { }
        // Applies the eased progress of the current loop.
        protected abstract void Apply(float eased, bool innerCallbacks);
        // Puts everything back to the start values.
        protected virtual void ApplyRewound() { Apply(0f, false); }
        protected virtual void OnLoopRestart() { }

        internal bool TargetGone() => target is UnityEngine.Object o && o == null;

        internal void EnsureStarted(bool fireStart)
        {
            if (!started) { started = true; Startup(); }
            if (fireStart && !startFired) { startFired = true; DOTween.Fire(onStart); }
        }

        float Progress()
        {
            if (duration <= 0f) return completedLoops > 0 ? 1f : 0f;
            int loop = completedLoops;
            float local = fp - loop * duration;
            if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
            float p = Math.Clamp(local / duration, 0f, 1f);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            return p;
        }

        void ApplyNow(bool innerCallbacks) => Apply(DOTween.Evaluate(ease, Progress()), innerCallbacks);

        internal void MoveForward(float to, bool innerCallbacks, bool stepCallbacks, bool completeCallbacks)
        {
            if (IsCompleteState) return;
            if (duration <= 0f)
            {
                completedLoops = Math.Max(loops, 1);
                fp = 0f;
                ApplyNow(innerCallbacks);
                if (killed) return;
                if (stepCallbacks) DOTween.Fire(onStepComplete);
                Finish(completeCallbacks);
                return;
            }
            to = Math.Min(to, Total);
            while (to + Epsilon >= (completedLoops + 1) * duration)
            {
                fp = (completedLoops + 1) * duration;
                ApplyNow(innerCallbacks);
                if (killed) return;
                completedLoops++;
                if (stepCallbacks) DOTween.Fire(onStepComplete);
                if (killed) return;
                if (IsCompleteState) { Finish(completeCallbacks); return; }
                if (loopType == LoopType.Restart) OnLoopRestart();
            }
            fp = to;
            ApplyNow(innerCallbacks);
        }

        internal void MoveBackward(float to)
        {
            if (to < Epsilon) to = 0f;
            while (completedLoops > 0 && to < completedLoops * duration) completedLoops--;
            if (duration <= 0f) completedLoops = 0;
            fp = to;
            ApplyNow(false);
        }

        void Finish(bool fireComplete)
        {
            if (parent != null) { if (fireComplete) DOTween.Fire(onComplete); return; }
            isPlaying = false;
            if (fireComplete) DOTween.Fire(onComplete);
            if (autoKill && !killed && IsCompleteState) Kill();
        }

        void RewindState()
        {
            fp = 0f;
            completedLoops = 0;
            if (started) ApplyRewound();
        }

        // One frame of a top-level tween.
        internal void Tick(float dt)
        {
            if (killed || parent != null) return;
            if (TargetGone()) { Kill(); return; }
            if (!isPlaying) return;
            if (!isBackwards)
            {
                if (IsCompleteState) { isPlaying = false; return; }
                if (delayLeft > 0f)
                {
                    delayLeft -= dt;
                    if (delayLeft > Epsilon) return;
                    dt = -delayLeft;
                    delayLeft = 0f;
                }
                EnsureStarted(true);
                if (killed) return;
                if (!playFired) { playFired = true; DOTween.Fire(onPlay); if (killed) return; }
                MoveForward(fp + dt, true, true, true);
            }
            else
            {
                EnsureStarted(false);
                if (!playFired) { playFired = true; DOTween.Fire(onPlay); if (killed) return; }
                MoveBackward(fp - dt);
                if (fp <= 0f && completedLoops == 0) { isPlaying = false; DOTween.Fire(onRewind); }
            }
        }

        internal void DoPlay()
        {
            if (killed || isPlaying) return;
            if (!isBackwards && IsCompleteState) return;
            if (isBackwards && fp <= 0f && completedLoops == 0) return;
            isPlaying = true;
            playFired = false;
        }

        internal void DoPause()
        {
            if (killed || !isPlaying) return;
            isPlaying = false;
            DOTween.Fire(onPause);
        }

        public void PlayForward() { if (killed) return; isBackwards = false; DoPlay(); }

        public void PlayBackwards() { if (killed) return; isBackwards = true; DoPlay(); }

        public bool IsPlaying() => !killed && isPlaying;

        public void Restart(bool includeDelay = true)
        {
            if (killed || parent != null) return;
            RewindState();
            delayLeft = includeDelay ? delay : 0f;
            isBackwards = false;
            startFired = playFired = false;
            isPlaying = true;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (killed || parent != null) return;
            bool moved = fp > 0f || completedLoops > 0;
            RewindState();
            delayLeft = includeDelay ? delay : 0f;
            isBackwards = false;
            startFired = playFired = false;
            isPlaying = false;
            if (moved) DOTween.Fire(onRewind);
        }

        public void Complete(bool withCallbacks = false)
        {
            if (killed || parent != null || loops < 0 || IsCompleteState) return;
            EnsureStarted(false);
            delayLeft = 0f;
            isBackwards = false;
            MoveForward(Total, withCallbacks, false, true);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
            isPlaying = false;
            DOTween.active.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        protected override void Startup() { if (!TargetGone()) apply = setup(); }

        protected override void Apply(float eased, bool innerCallbacks)
        {
            if (apply != null && !TargetGone()) apply(eased);
        }
    }

    public class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        float lastTime = -1f;

        internal Sequence() { ease = Ease.Linear; }

        void Add(float at, Tween t, TweenCallback cb)
        {
            if (started) return;
            if (t != null)
            {
                if (t.parent != null || t.killed) return;
                DOTween.active.Remove(t);
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, at + t.delay + t.Total);
            }
            else duration = Math.Max(duration, at);
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = cb });
        }

        public Sequence Append(Tween t) { Add(duration, t, null); return this; }
        public Sequence Insert(float atPosition, Tween t) { Add(atPosition, t, null); return this; }
        public Sequence AppendInterval(float interval) { if (!started) duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { Add(duration, null, callback); return this; }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { Add(atPosition, null, callback); return this; }

        protected override void Apply(float eased, bool innerCallbacks)
        {
            float time = Math.Clamp(eased, 0f, 1f) * duration;
            if (time > lastTime)
            {
                float from = lastTime;
                lastTime = time;
                foreach (Item it in items.ToArray())
                {
                    if (it.callback != null)
                    {
                        if (innerCallbacks && it.at > from + Epsilon && it.at <= time + Epsilon) DOTween.Fire(it.callback);
                    }
                    else
                    {
                        Tween t = it.tween;
                        float local = time - it.at - t.delay;
                        if (t.killed || local < -Epsilon) continue;
                        float to = Math.Clamp(local, 0f, t.Total);
                        if (t.started && to == t.fp && (to > 0f || t.IsCompleteState)) continue;
                        t.EnsureStarted(innerCallbacks);
                        if (t.killed) continue;
                        if (to < t.fp) t.MoveBackward(to);
                        else t.MoveForward(to, innerCallbacks, innerCallbacks, innerCallbacks);
                    }
                    if (killed) return;
                }
            }
            else if (time < lastTime)
            {
                lastTime = time <= 0f ? -1f : time;
                MoveChildrenBack(time);
            }
        }

        void MoveChildrenBack(float time)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween t = items[i].tween;
                if (t == null || t.killed || !t.started) continue;
                float to = Math.Clamp(time - items[i].at - t.delay, 0f, t.Total);
                if (to != t.fp || t.IsCompleteState) t.MoveBackward(to);
            }
        }

        protected override void ApplyRewound() { MoveChildrenBack(0f); lastTime = -1f; }

        protected override void OnLoopRestart() => ApplyRewound();
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener(target, duration, setup);
            active.Add(t);
            return t;
        }

        // Called by the stand-in's frame loop once per frame with the scaled delta time.
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray()) t.Tick(deltaTime);
        }

        internal static void ForTarget(object target, Action<Tween> action)
        {
            foreach (Tween t in active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) action(t);
        }

        // Like DOTween's safe mode: an exception in a callback is reported, not thrown into the frame loop.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float p = 0.3f, s = p / 4f, twoPi = MathF.PI * 2f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: { float u = t - 1f; return u * u * (2.70158f * u + 1.70158f) + 1f; }
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - s) * twoPi / p) + 1f;
                case Ease.InElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    { float u = t - 1f; return -(MathF.Pow(2f, 10f * u) * MathF.Sin((u - s) * twoPi / p)); }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                default: return t * (2f - t); // OutQuad, and OutFlash without flashes
            }
        }
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = t.delayLeft = delay;
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.DoPause(); return t; }
        public static T Play<T>(this T t) where T : Tween { t.DoPlay(); return t; }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e) => a + (b - a) * e;

        // Graphic, Image, Text

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            DOTween.To(g, duration, () =>
            {
                float a0 = g.color.a;
                return e => { Color c = g.color; g.color = new Color(c.r, c.g, c.b, Lerp(a0, endValue, e)); };
            });

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.To(g, duration, () =>
            {
                Color c0 = g.color;
                return e => g.color = Color.LerpUnclamped(c0, endValue, e);
            });

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            DOTween.To(image, duration, () =>
            {
                float f0 = image.fillAmount;
                return e => image.fillAmount = Lerp(f0, endValue, e);
            });

        const string ScrambleChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
            DOTween.To(text, duration, () =>
            {
                string s0 = text.text ?? "";
                string end = endValue ?? "";
                string chars = string.IsNullOrEmpty(scrambleChars) ? ScrambleChars : scrambleChars;
                return e =>
                {
                    // richTextEnabled is ignored in this stub, unlike DOTween, which with it set
                    // keeps rich text tags whole instead of revealing them character by character.
                    int n = (int)MathF.Round(Math.Clamp(e, 0f, 1f) * end.Length);
                    string rest;
                    if (n >= end.Length) rest = "";
                    else if (scrambleMode == ScrambleMode.None) rest = s0.Length > n ? s0.Substring(n) : "";
                    else
                    {
                        var buf = new char[end.Length - n];
                        for (int i = 0; i < buf.Length; i++)
                            buf[i] = chars[Math.Min(chars.Length - 1, (int)UnityEngine.Random.Range(0f, chars.Length))];
                        rest = new string(buf);
                    }
                    text.text = end.Substring(0, n) + rest;
                };
            });

        // Transform

        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration) =>
            DOTween.To(tr, duration, () =>
            {
                Vector3 p0 = tr.position;
                return e => tr.position = Vector3.LerpUnclamped(p0, endValue, e);
            });

        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration) =>
            DOTween.To(tr, duration, () =>
            {
                float y0 = tr.localPosition.y;
                return e => { Vector3 p = tr.localPosition; tr.localPosition = new Vector3(p.x, Lerp(y0, endValue, e), p.z); };
            });

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) =>
            DOTween.To(tr, duration, () =>
            {
                Vector3 s0 = tr.localScale;
                return e => tr.localScale = Vector3.LerpUnclamped(s0, endValue, e);
            });

        static float ShortestDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(tr, duration, () =>
            {
                // In this stub, WorldAxisAdd and LocalAxisAdd just add endValue to the world or
                // local Euler angles. DOTween instead rotates around the world or local axes.
                bool local = mode == RotateMode.LocalAxisAdd;
                Vector3 r0 = local ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 delta;
                if (mode == RotateMode.Fast)
                    delta = new Vector3(ShortestDelta(r0.x, endValue.x), ShortestDelta(r0.y, endValue.y), ShortestDelta(r0.z, endValue.z));
                else if (mode == RotateMode.FastBeyond360) delta = endValue - r0;
                else delta = endValue;
                return e =>
                {
                    Vector3 r = r0 + delta * e;
                    if (local) tr.localEulerAngles = r; else tr.eulerAngles = r;
                };
            });

        public static Tweener DOShakeRotation(this Transform tr, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true) =>
            DOTween.To(tr, duration, () =>
            {
                Vector3 r0 = tr.localEulerAngles;
                // randomness is ignored in this stub, unlike DOTween, which uses it to vary the
                // direction of each shake. Here every axis only alternates its sign and is scaled
                // by a random factor between 0.5 and 1.
                Vector3[] keys = ShakeKeys(duration, vibrato, fadeOut, (i, f) =>
                {
                    float sign = i % 2 == 0 ? 1f : -1f;
                    return new Vector3(strength.x * f * sign * UnityEngine.Random.Range(0.5f, 1f),
                        strength.y * f * sign * UnityEngine.Random.Range(0.5f, 1f),
                        strength.z * f * sign * UnityEngine.Random.Range(0.5f, 1f));
                });
                return e => tr.localEulerAngles = r0 + SampleKeys(keys, e);
            }).SetEase(Ease.Linear);

        // Offsets through the shake: zero at both ends, random in between, optionally fading.
        static Vector3[] ShakeKeys(float duration, int vibrato, bool fadeOut, Func<int, float, Vector3> make)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var keys = new Vector3[n + 1];
            keys[0] = Vector3.zero;
            keys[n] = Vector3.zero;
            for (int i = 1; i < n; i++) keys[i] = make(i, fadeOut ? 1f - (float)i / n : 1f);
            return keys;
        }

        static Vector3 SampleKeys(Vector3[] keys, float e)
        {
            float f = Math.Clamp(e, 0f, 1f) * (keys.Length - 1);
            int i = Math.Min((int)f, keys.Length - 2);
            return Vector3.LerpUnclamped(keys[i], keys[i + 1], f - i);
        }

        // RectTransform

        public static Tweener DOAnchorPos(this RectTransform rt, Vector2 endValue, float duration) =>
            DOTween.To(rt, duration, () =>
            {
                Vector2 p0 = rt.anchoredPosition;
                return e => rt.anchoredPosition = Vector2.LerpUnclamped(p0, endValue, e);
            });

        public static Tweener DOAnchorPosX(this RectTransform rt, float endValue, float duration) =>
            DOTween.To(rt, duration, () =>
            {
                float x0 = rt.anchoredPosition.x;
                return e => rt.anchoredPosition = new Vector2(Lerp(x0, endValue, e), rt.anchoredPosition.y);
            });

        public static Tweener DOAnchorPosY(this RectTransform rt, float endValue, float duration) =>
            DOTween.To(rt, duration, () =>
            {
                float y0 = rt.anchoredPosition.y;
                return e => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, Lerp(y0, endValue, e));
            });

        public static Sequence DOJumpAnchorPos(this RectTransform rt, Vector2 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = Math.Max(1, numJumps);
            Tweener jump = DOTween.To(rt, duration, () =>
            {
                Vector2 p0 = rt.anchoredPosition;
                return e =>
                {
                    float f = e * jumps - MathF.Floor(e * jumps);
                    if (e >= 1f) f = 0f;
                    Vector2 p = Vector2.LerpUnclamped(p0, endValue, e);
                    rt.anchoredPosition = new Vector2(p.x, p.y + jumpPower * 4f * f * (1f - f));
                };
            }).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(jump);
            s.target = rt;
            return s;
        }

        public static Tweener DOShakeAnchorPos(this RectTransform rt, float duration, float strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            DOTween.To(rt, duration, () =>
            {
                Vector2 p0 = rt.anchoredPosition;
                float angle = UnityEngine.Random.Range(0f, 360f);
                Vector3[] keys = ShakeKeys(duration, vibrato, fadeOut, (i, f) =>
                {
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                    float rad = angle * MathF.PI / 180f;
                    return new Vector3(MathF.Cos(rad), MathF.Sin(rad), 0f) * (strength * f);
                });
                return e =>
                {
                    Vector2 p = p0 + (Vector2)SampleKeys(keys, e);
                    rt.anchoredPosition = snapping ? new Vector2(MathF.Round(p.x), MathF.Round(p.y)) : p;
                };
            }).SetEase(Ease.Linear);

        // Controls by target: they act on every running tween whose target is this component.

        public static void DOKill(this Component target, bool complete = false) => DOTween.ForTarget(target, t => t.Kill(complete));
        public static void DOComplete(this Component target, bool withCallbacks = false) => DOTween.ForTarget(target, t => t.Complete(withCallbacks));
        public static void DORestart(this Component target, bool includeDelay = true) => DOTween.ForTarget(target, t => t.Restart(includeDelay));
        public static void DORewind(this Component target, bool includeDelay = true) => DOTween.ForTarget(target, t => t.Rewind(includeDelay));
        public static void DOPlay(this Component target) => DOTween.ForTarget(target, t => t.DoPlay());
        public static void DOPause(this Component target) => DOTween.ForTarget(target, t => t.DoPause());
    }
}
