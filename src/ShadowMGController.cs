using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shadow puzzle in phases of runes, played in order: only the runes of the current phase can be
/// clicked. The correct rune ends its phase and opens the next; a wrong one locks the phase for a
/// moment and moves the correct rune to another place. Winning the last phase checks loc08_win_mg
/// and goes back to Loc_08.
/// </summary>
public class ShadowMGController : BaseMGController
{
    [SerializeField]
    private List<ShadowMGRunePhase> phases;

    /// <summary>
    /// How long a wrong click locks the phase before its correct rune moves.
    /// </summary>
    private const float SwapDelay = 0.5f;

    private int currentPhase;

    private bool isEnded;

    /// <summary>
    /// True while a wrong click's lock runs; clicks are ignored then.
    /// </summary>
    private bool isSwapping;

    private void Start()
    {
        StartMG();
    }

    /// <summary>
    /// Starts at the first phase; every phase's correct rune is moved to a random place first.
    /// </summary>
    public override void StartMG()
    {
        currentPhase = 0;
        for (int i = 0; i < phases.Count; i++)
        {
            phases[i].Swap();
            phases[i].SetRunesActive(i == currentPhase);
        }
    }

    /// <summary>
    /// Click on a rune of the current phase.
    /// </summary>
    public void RuneHandler(ShadowMGRune rune)
    {
        if (isEnded || isSwapping || currentPhase >= phases.Count)
        {
            return;
        }
        ShadowMGRunePhase phase = phases[currentPhase];
        phase.SetRunesActive(false);
        if (!rune.IsCorrect)
        {
            isSwapping = true;
            AddTimer(SwapDelay, () =>
            {
                isSwapping = false;
                if (isEnded)
                {
                    return;
                }
                phase.Swap();
                phase.SetRunesActive(true);
            });
            return;
        }
        currentPhase++;
        EndCheck();
    }

    /// <summary>
    /// Opens the next phase, or ends the puzzle once every phase is won.
    /// </summary>
    public void EndCheck()
    {
        if (isEnded)
        {
            return;
        }
        if (currentPhase < phases.Count)
        {
            phases[currentPhase].SetRunesActive(true);
            return;
        }
        EndMG();
    }

    /// <summary>
    /// Locks every rune, checks the win gamepoint, leaves the minigame screen and returns to Loc_08
    /// after 0.5 s; later calls do nothing.
    /// </summary>
    public override void EndMG()
    {
        if (isEnded)
        {
            return;
        }
        isEnded = true;
        foreach (ShadowMGRunePhase phase in phases)
        {
            phase.SetRunesActive(false);
        }
        GamepointManager.Instance.Check("loc08_win_mg");
        UIController.Instance.UIMGController.MinigameExit();
        AddTimer(0.5f, () =>
        {
            UIController.Instance.GoTo("Loc_08");
        });
    }
}
