using UnityEngine;
using DG.Tweening;

/// <summary>
/// Используется при переходе из одной сцены в другую. 
/// Содержит в себе альфа-канал, позволяющий плавно затемнять экран.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Плавно скрывает экран
    /// </summary>
    /// <param name="callback">Метод с дальнейшими действиями</param>
    public void FadeOut(System.Action callback = null)
    {
        // Fading alpha to 0 over 1 s; the callback runs only when the tween completes, and may be
        // null.
        _canvasGroup.DOFade(0, 1.0f).OnComplete(()=> 
        {
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Плавно показывает экран
    /// </summary>
    /// <param name="callback">Метод с дальнейшими действиями</param>
    public void FadeIn(System.Action callback = null)
    {
        // Fading alpha to 1 over 1 s, with the same callback rule as FadeOut.
        _canvasGroup.DOFade(1, 1.0f).OnComplete(() =>
        {
            if (callback != null)
                callback(); 
        });
    }

}
