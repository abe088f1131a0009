using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fountain puzzle: each button press tilts one fish a notch to its side, and the puzzle is solved
/// when every fish shows the tilt that targetStates gives for its FishIndex. The end raises OnEndMg,
/// to which the Loc_03_MG_01 scene subscribes.
/// </summary>
public class FishMGController : BaseMGController
{
    public static FishMGController Instance { get; private set; }

    /// <summary>
    /// Raised once, when the puzzle is solved, skipped or ended by a hint.
    /// </summary>
    public event Action OnEndMg = delegate { };

    [SerializeField]
    private List<FishMGFish> fishes;

    /// <summary>
    /// Winning tilt of each fish, indexed by FishIndex.
    /// </summary>
    [SerializeField]
    private List<FishMGFish.FishState> targetStates;

    private bool isEnded;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Left button of a fish: tilts it one notch to the left, then tests for the win.
    /// </summary>
    public void LeftButtonHandler(FishMGFish fish)
    {
        Move(fish, false);
    }

    /// <summary>
    /// Right button of a fish: tilts it one notch to the right, then tests for the win.
    /// </summary>
    public void RightButtonHandler(FishMGFish fish)
    {
        Move(fish, true);
    }

    private void Move(FishMGFish fish, bool isRight)
    {
        // Once ended, the fish stay as they are.
        if (isEnded)
        {
            return;
        }
        fish.ButtonHandler(isRight);
        EndCheck();
    }

    /// <summary>
    /// Ends the puzzle when every fish has its target tilt; a fish with no target never matches.
    /// </summary>
    public void EndCheck()
    {
        if (isEnded || fishes.Count == 0)
        {
            return;
        }
        foreach (FishMGFish fish in fishes)
        {
            if (fish.FishIndex < 0 || fish.FishIndex >= targetStates.Count || fish.CurrentFishState != targetStates[fish.FishIndex])
            {
                return;
            }
        }
        EndMG();
    }

    /// <summary>
    /// Locks the fish and raises OnEndMg; later calls do nothing.
    /// </summary>
    public override void EndMG()
    {
        if (isEnded)
        {
            return;
        }
        isEnded = true;
        OnEndMg();
    }
}
