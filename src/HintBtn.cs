/*
 * Animates a hint button whose fill and level marker follow UIHintController's recharge percentage
 * every frame. Separate tweens play when a hint is used or becomes charged. isSkip cross-fades
 * between the hint and skip icons and resets the controller's last hint time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintBtn : MonoBehaviour
{
    [SerializeField]
    private Image color;
    [SerializeField]
    private Image level;
    [SerializeField]
    private Image shine;
    [SerializeField]
    private Image particle;
    [SerializeField]
    private Image hint;
    [SerializeField]
    private Image skip;

    private bool _isSkip;

    /// <summary>
    /// Both branches reset _lastHintTime to the current UTC time; switching back to hint mode also
    /// marks the hint as not ready.
    /// </summary>
    public bool isSkip
    {
        get
        {
            return _isSkip;
        }
        set
        {
            _isSkip = value;
            if (_isSkip)
            {
                hint.DOFade(0, 0.2f);
                skip.DOFade(1, 0.2f);
            }
            else
            {
                hint.DOFade(1, 0.2f);
                skip.DOFade(0, 0.2f);
                UIHintController.Instance._hintReady = false;
            }
            UIHintController.Instance._lastHintTime = System.DateTime.UtcNow;
        }
    }

    public void UseHint()
    {
        color.DOFade(0, 0.5f);
        particle.rectTransform.localScale = Vector3.one;
        particle.rectTransform.DOScale(new Vector3(2,2,2), 0.4f).OnComplete(() =>
        {
            particle.rectTransform.localScale = Vector3.one;
            color.DOFade(1, 0.1f);
            color.fillAmount = 0;
        });

        // Alpha is zeroed first so each fade starts from transparent, even when called
        // mid-animation.
        particle.color = new Color(particle.color.r, particle.color.g, particle.color.b, 0);
        particle.DOFade(1, 0.2f).OnComplete(() =>
        {
            particle.DOFade(0, 0.2f);
        });
        // Rotation is reset because DOLocalRotate targets an absolute angle of 100 degrees.
        shine.rectTransform.localRotation = Quaternion.Euler(0,0,0);
        shine.rectTransform.DOLocalRotate(new Vector3(0,0,100),2f);

        shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, 0);
        shine.DOFade(1, 1f).OnComplete(() =>
        {
            shine.DOFade(0, 1f);
        });
    }

    private void Update()
    {
        SetHintProgress(UIHintController.Instance._hintRechargePercentage);
    }

    /// <summary>
    /// percent runs from 0 to 1, and the marker's y is -41 + 81 × percent, so 0 gives -41, 0.5
    /// gives -0.5 and 1 gives 40.
    /// </summary>
    public void SetHintProgress(float percent)
    {
        level.rectTransform.anchoredPosition = new Vector2(0, -41 + 0.81f * percent * 100);
        color.fillAmount = percent;
    }

    public void OnChargedHint()
    {
        shine.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
        particle.rectTransform.localScale = Vector3.one;
        particle.rectTransform.DOScale(new Vector3(2, 2, 2), 0.4f).OnComplete(() =>
        {
            particle.rectTransform.localScale = Vector3.one;
        });

        particle.color = new Color(particle.color.r, particle.color.g, particle.color.b, 0);
        particle.DOFade(1, 0.2f).OnComplete(() =>
        {
            particle.DOFade(0, 0.2f);
        });
        shine.rectTransform.DOLocalRotate(new Vector3(0, 0, 100), 2f);

        shine.color = new Color(shine.color.r, shine.color.g, shine.color.b, 0);
        shine.DOFade(1, 1f).OnComplete(() =>
        {
            shine.DOFade(0, 1f);
        });
    }

    public void OnNotReadyHint()
    {
    }

    public void DeactivateButton(bool value)
    {
        shine.gameObject.SetActive(value);
    }

    public void DeactivateButtonSkip(bool value)
    {
        skip.gameObject.SetActive(value);
    }
}
