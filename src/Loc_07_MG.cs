/*
 * Runs the location 7 safe minigame scene. On first entry it registers the standard minigame UI
 * and waits for the safe controller's end event. Once the win gamepoint is set, whether just now
 * or on an earlier visit, it plays the win fade and drains the lock image. After that it opens the
 * safe and disables the puzzle buttons. The items shown inside the safe are collected through
 * gamepoint checks, and the hint handler either finishes the puzzle or points at the rune page.
 */
using DG.Tweening;
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loc_07_MG : MinigameBase
{
    [SerializeField]
    private CanvasGroup winAnim = null;

    [SerializeField]
    private CanvasGroup safeOpen = null;

    [SerializeField]
    private Image lockImage = null;

    [SerializeField]
    private CanvasGroup buttons = null;

    [SerializeField]
    private string _HelpText;

    [SerializeField]
    private SafeMGController _curMG;

    private const float duration = 0.5f;

    [SerializeField]
    private GameObject _belt;

    [SerializeField]
    private GameObject _shadow;

    protected void Start()
    {
        base.Start();

        // The win gamepoint persists, so reopening an already solved safe skips the puzzle and
        // goes straight to the unlock sequence.
        if (!Gamepoint.Checked("loc07_Win_MG"))
        {
            UIController.Instance.UIMGController.IsStandartMG = true;
            // The handler is attached to the shared controller instance before the minigame opens,
            // so an end event raised during play reaches EndMG.
            SafeMGController.Instance.OnEndMg += EndMG;
            // The delegate given to the minigame UI finishes the puzzle through the serialized
            // controller.
            UIController.Instance.UIMGController.MinigameEnter(_HelpText, delegate
            {
                _curMG.EndMG();
            },4);

        }
        else
        {

            winAnim.DOFade(1, duration);
            StartCoroutine(UnlockSafe());
        }
    }

    public void ItemRunePage()
    {
        Gamepoint.Check("loc07_MG_item_paper_rune_5");
        // Leaving the scene waits the same half second as the fades before returning to the Loc_07
        // scene.
        AddTimer(duration, delegate
        {
            UIController.Instance.GoTo("Loc_07");
        });
    }
    public void ItemBelt()
    {
        Gamepoint.Check("loc07_MG_item_belt");
    }

    /// <summary>
    /// Sets the win gamepoint first so a later Start or Hint sees the safe as solved, then plays
    /// the unlock and closes the minigame UI.
    /// </summary>
    public void EndMG()
    {
        Gamepoint.Check("loc07_Win_MG");

        winAnim.DOFade(1, duration);
        StartCoroutine(UnlockSafe());

        // Detaching the handler keeps a later end event from the shared instance from rerunning
        // this method after the scene is done.
        SafeMGController.Instance.OnEndMg -= EndMG;
        UIController.Instance.UIMGController.MinigameExit();
    }

    /// <summary>
    /// Drains the lock image in fixed steps, then waits one more duration before opening. For
    /// example, with a step of 0.02 the fill after the first step is 1 - 0.02/0.5 = 0.96, and it
    /// nears zero after about 25 steps.
    /// </summary>
    private IEnumerator UnlockSafe()
    {
        var counter = 0f;
        while (counter < duration)
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            counter += Time.fixedDeltaTime;
            lockImage.fillAmount = 1 - counter / duration;
        }
        yield return new WaitForSeconds(duration);
        OpenSafe();
    }

    public void OpenSafe()
    {
        safeOpen.DOFade(1, duration);
        // Turning off interaction and raycasts on the button group stops further input to the
        // solved puzzle while the open safe fades in.
        buttons.interactable = false;
        buttons.blocksRaycasts = false;
        // The belt and its shadow are hidden once the belt has been collected, so they do not
        // reappear on a later visit.
        if (Gamepoint.Checked("loc07_MG_item_belt"))
        {
            _belt.SetActive(false);
            _shadow.SetActive(false);
        }
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        // In the unsolved minigame scene the hint completes the puzzle outright. Once it is
        // solved, the hint points at the rune page.
        if(Application.loadedLevelName == "Loc_07_MG" && !Gamepoint.Checked("loc07_Win_MG"))
        {
            _curMG.EndMG();
        }else
        if (Gamepoint.Checked("loc07_Win_MG"))
        {
            UIHintController.Instance.Hint("ITEM_rune_page");
        }
    }
    public void ExitMG()
    {
        UIController.Instance.UIMGController.MinigameExit();
    }
}
