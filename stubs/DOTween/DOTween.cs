// Stand-in for DOTween (Demigiant): a small working replacement written from the project's
// callers, not the original library. The tween manager, tweens and sequences; the Unity shortcuts
// (DOFade, DOMove, ...) are in ShortcutExtensions.cs. The engine's player loop calls
// DOTween.ManualUpdate once a frame, after the scripts' LateUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        /// <summary>Accepted and ignored: there is no recycling, and safe mode is always on.</summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration,
                (s, e, relative) => relative ? s + e : e, (a, b, t) => a * (1f - t) + b * t));
        }

        /// <summary>Tweens only the alpha of the color, keeping the other channels as they are.</summary>
        public static TweenerCore<float, float, FloatOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return ToFloat(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static void Clear() { s_Tweens.Clear(); }

        /// <summary>
        /// Advances every playing tween by deltaTime (scaled: nothing here uses unscaled updates).
        /// Tweens created during this call start on the next one.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.m_Playing) continue;
                if (tween.IsTargetDestroyed) { Kill(tween); continue; }
                bool ended;
                try { ended = tween.Advance(deltaTime); }
                catch (Exception e) { Kill(tween); Debug.LogException(e); continue; }
                if (ended)
                {
                    Kill(tween);
                    Fire(tween.m_OnComplete);
                }
            }
        }

        internal static TweenerCore<float, float, FloatOptions> ToFloat(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                (s, e, relative) => relative ? s + e : e, (a, b, t) => a * (1f - t) + b * t));
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> ToVector2(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration,
                (s, e, relative) => relative ? s + e : e, (a, b, t) => a * (1f - t) + b * t));
        }

        internal static TweenerCore<Color, Color, ColorOptions> ToColor(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
                (s, e, relative) => relative ? s + e : e, (a, b, t) => a * (1f - t) + b * t));
        }

        /// <summary>Tweens euler angles; each axis takes the shorter way round (RotateMode.Fast).</summary>
        internal static TweenerCore<Vector3, Vector3, VectorOptions> ToRotation(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration,
                (s, e, relative) => relative ? s + e : s + new Vector3(DeltaAngle(s.x, e.x), DeltaAngle(s.y, e.y), DeltaAngle(s.z, e.z)),
                (a, b, t) => a * (1f - t) + b * t));
        }

        /// <summary>Takes a tween out of the manager when a sequence adopts it.</summary>
        internal static void Adopt(Tween tween)
        {
            tween.m_Playing = false;
            s_Tweens.Remove(tween);
        }

        internal static void Fire(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static T Add<T>(T tween) where T : Tween
        {
            tween.m_Playing = true;
            s_Tweens.Add(tween);
            return tween;
        }

        static void Kill(Tween tween)
        {
            tween.m_Playing = false;
            s_Tweens.Remove(tween);
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d < 0f) d += 360f;
            return d > 180f ? d - 360f : d;
        }
    }

    /// <summary>
    /// Base of tweeners and sequences: a duration played a number of times (-1: forever), forward
    /// each time (Restart) or forward then back (Yoyo).
    /// </summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal bool m_IsRelative;
        internal TweenCallback m_OnComplete;
        internal bool m_Playing, m_Started, m_AtEnd;
        float m_Elapsed;

        /// <summary>The full duration, loops included (infinity when it loops forever).</summary>
        public float Duration() { return m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops; }

        internal bool IsTargetDestroyed { get { return m_Target is UnityEngine.Object o && o == null; } }

        internal bool Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            return Goto(m_Elapsed);
        }

        /// <summary>Shows the tween at the given time (loops included); true once it is at its end.</summary>
        internal bool Goto(float time)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            bool ended = m_Duration <= 0f || m_Loops >= 0 && time >= m_Duration * m_Loops;
            int loop = ended ? Math.Max(m_Loops, 1) - 1 : (int)(time / m_Duration);
            float t = ended ? 1f : Math.Min(time / m_Duration - loop, 1f);
            Apply(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            return ended;
        }

        /// <summary>Called once, when the tween first plays.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at t (0 = start, 1 = end) of one loop, before easing.</summary>
        internal abstract void Apply(float t);
    }

    /// <summary>
    /// Plays tweens on a timeline: each at its own position, eased its own way; the sequence itself
    /// moves linearly.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        float m_LastPosition;

        internal Sequence() { }

        public Sequence Append(Tween t) { return Insert(m_Duration, t); }

        /// <summary>Adds the tween at the position of the one appended, joined or inserted last.</summary>
        public Sequence Join(Tween t) { return Insert(m_LastPosition, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Adopt(t);
            int index = m_Items.FindLastIndex(item => item.Key <= atPosition) + 1;
            m_Items.Insert(index, new KeyValuePair<float, Tween>(atPosition, t));
            m_LastPosition = atPosition;
            m_Duration = Math.Max(m_Duration, atPosition + t.Duration());
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float t)
        {
            float position = t * m_Duration;
            // Tweens not reached yet go back to their start first (latest first), so that those at or
            // past the position, applied after them in timeline order, win on shared values.
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Tween tween = m_Items[i].Value;
                if (position < m_Items[i].Key && tween.m_Started)
                {
                    tween.Goto(0f);
                    tween.m_AtEnd = false;
                }
            }
            foreach (KeyValuePair<float, Tween> item in m_Items)
            {
                if (position < item.Key) continue;
                Tween tween = item.Value;
                bool ended = tween.Goto(Math.Min(position - item.Key, tween.Duration()));
                if (ended && !tween.m_AtEnd) DOTween.Fire(tween.m_OnComplete);
                tween.m_AtEnd = ended;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Called once the tween has ended, after its final value is set.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        /// <summary>Plays the tween loops times (-1: forever).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        /// <summary>Makes the end value an offset from the start value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_IsRelative = true;
            return t;
        }

        /// <summary>The object whose destruction kills the tween.</summary>
        internal static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.m_Target = target;
            return t;
        }
    }
}
