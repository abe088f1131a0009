// Stand-in for DOTween (Demigiant): a small working replacement written from the project's
// callers, not the original library. The shortcuts that tween Unity components; each tween's
// target is the component, so destroying it kills the tween.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens Unity component values. Each shortcut reads the value through a getter lambda and
    /// writes it through a setter lambda, and the single-axis and alpha forms change only one
    /// field. Each tween's target is set to the component, so the manager kills the tween once that
    /// component is destroyed.
    /// </summary>
    public enum RotateMode { Fast }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; },
                endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; },
                endValue, duration).SetTarget(target);
        }

        /// <summary>
        /// This stub has only RotateMode.Fast and ignores the mode argument, unlike DOTween, which
        /// also offers FastBeyond360, WorldAxisAdd and LocalAxisAdd.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.ToRotation(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.ToRotation(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; },
                endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; },
                endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.ToVector2(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.alpha, a => target.alpha = a, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.ToColor(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.ToFloat(() => target.volume, v => target.volume = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float, float, FloatOptions> DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
        {
            return DOTween.ToFloat(() => { target.GetFloat(floatName, out float v); return v; }, v => target.SetFloat(floatName, v),
                endValue, duration).SetTarget(target);
        }
    }
}
