/*
 * Shows short localized messages in a CanvasGroup bubble. The helper methods pick a localization
 * key, some at random, and pass it to ShowBBT. ShowBBT sets the text, restarts the bubble, fades
 * it in over 0.5 s and, once faded in, sets a timer that calls HideBBT to fade it out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIBBTController : MonoBehaviourEx
{
    public CanvasGroup bbt;
    [SerializeField] private Text _bbtText;

    /// <summary>
    /// Seconds of display per character for longer messages.
    /// </summary>
    private float _bbtShowTime = 0.12f;

    public void ShowItemNotFullBBT()
    {
        ShowBBT("id_NotFullItem");
    }

    public void ShowWrongItemBBT()
    {
        // Integer Random.Range excludes its upper bound, so this returns 0 to 4, one value per key
        // below.
        var rolledText = UnityEngine.Random.Range(0, 5);

        switch (rolledText)
        {
            case 0:
                ShowBBT("id_ShowWrongItemBBT_1");
                break;
            
            case 1:
                ShowBBT("id_ShowWrongItemBBT_2");
                break;
            
            case 2:
                ShowBBT("id_ShowWrongItemBBT_3");
                break;
            
            case 3:
                ShowBBT("id_ShowWrongItemBBT_4");
                break;
            
            case 4:
                ShowBBT("id_ShowWrongItemBBT_5");
                break;
        }
    }

    public void ShowDisabledZoneBBT()
    {
        // Returns 0, 1 or 2, so each of the three keys can be chosen.
        var rolledText = UnityEngine.Random.Range(0, 3);

        switch (rolledText)
        {
            case 0:
                ShowBBT("id_ShowDisabledZoneBBT_1");
                break;

            case 1:
                ShowBBT("id_ShowDisabledZoneBBT_2");
                break;

            case 2:
                ShowBBT("id_ShowDisabledZoneBBT_3");
                break;
        }
    }

    public void ShowBBT(string text)
    {
        _bbtText.text = SmartLocalization.LocalizationManager.languageManager.GetTextValue(text);

        // Turning the object off and on restarts it when a message is already showing; the earlier
        // message's hide timer is cancelled so it cannot hide this one.
        StopAllCoroutines();
        bbt.gameObject.SetActive(false);
        bbt.gameObject.SetActive(true);

        bbt.interactable = true;

        // Under 20 characters the bubble stays 2 s after fading in. Otherwise the time grows with
        // length: 30 characters give 30 × 0.12 = 3.6 s.
        if (_bbtText.text.Length < 20)
            bbt.DOFade(1, 0.5f).OnComplete(() =>
            {
                AddTimer(2, () =>
                {
                    HideBBT();
                });
            });
        else
            bbt.DOFade(1, 0.5f).OnComplete(() =>
            {
                AddTimer((_bbtText.text.Length * _bbtShowTime), () =>
                {
                    HideBBT();
                });
            });
    }

    /// <summary>
    /// Keeps the object active and only fades it to transparent, so ShowBBT can bring it back with
    /// a new fade-in.
    /// </summary>
    public void HideBBT()
    {
        bbt.interactable = false;
        bbt.DOFade(0, 0.5f);
    }
}
