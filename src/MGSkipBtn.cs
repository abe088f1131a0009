using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Для МиниИгры - зарядка кнопки пропуска загадки
/// </summary>
public class MGSkipBtn : MonoBehaviour
{
    private Image slider;

    /// <summary>
    /// Выставляет значение зарядки кнопки
    /// </summary>
    /// <param name="percent">Значение зарядки кнопки</param>
    public void SetSkipProgress(float percent)
    {
        // fillAmount uses 0 to 1, so the value is a fraction rather than 0 to 100.
        slider.fillAmount = percent;
    }

    private void Awake()
    {
        slider = GetComponent<Image>();
    }

    private void Update()
    {
        // The fill is read every frame from the hint controller's recharge value.
        SetSkipProgress(UIHintController.Instance._skipRechargePercentage);
    }
}
