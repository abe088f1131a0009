// Stand-in for DOTween (Demigiant): a small working replacement written from the project's
// callers, not the original library. The tweener of one value (DG.Tweening.Core) and the option
// types that name its kinds (DG.Tweening.Plugins.Options).
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Reads the start value with the getter when it first plays, then writes values between it
    /// and the end with the setter, eased with OutQuad (DOTween's default ease).
    /// </summary>
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tween where TPlugOptions : struct
    {
        readonly DOGetter<T1> m_Getter;
        readonly DOSetter<T1> m_Setter;
        readonly T2 m_EndValue;
        readonly Func<T1, T2, bool, T1> m_ResolveEnd;
        readonly Func<T1, T1, float, T1> m_Lerp;
        T1 m_From, m_To;

        /// <param name="resolveEnd">Gives the end to reach from the start, the end value and whether it is relative.</param>
        /// <param name="lerp">Gives the value between two, at t (1 must give the second exactly).</param>
        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2, bool, T1> resolveEnd, Func<T1, T1, float, T1> lerp)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Duration = duration;
            m_ResolveEnd = resolveEnd;
            m_Lerp = lerp;
        }

        internal override void Startup()
        {
            m_From = m_Getter();
            m_To = m_ResolveEnd(m_From, m_EndValue, m_IsRelative);
        }

        internal override void Apply(float t) { m_Setter(m_Lerp(m_From, m_To, t * (2f - t))); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }

    public struct VectorOptions { }

    public struct ColorOptions { }
}
