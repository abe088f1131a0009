using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridge puzzle: a button moves every plate that stands on one of its positions to the next
/// position of its list, the plate on the last one going to the first. A plate is lit while it
/// stands on a target slot of its own shape, and the puzzle is solved when every target slot holds
/// a plate of its shape. The end checks loc03_mg02_win and goes back to Loc_03.
/// </summary>
public class LoveringBridgeMGController : BaseMGController
{
    /// <summary>
    /// Where a plate of the given shape must stand for the bridge to come down.
    /// </summary>
    [Serializable]
    public class PlateSlot
    {
        public Vector2 position;
        public LoveringBridgeMGPlate.PlateShape shape;
    }

    public static LoveringBridgeMGController Instance { get; private set; }

    [SerializeField]
    private List<LoveringBridgeMGPlate> plates;

    [SerializeField]
    private List<PlateSlot> targetSlots;

    /// <summary>
    /// Positions are anchored positions; a plate stands on a position within this distance of it.
    /// </summary>
    private const float PositionTolerance = 1f;

    private bool isEnded;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (MinigameBase.Instance != null)
        {
            MinigameBase.Instance.OnReset += ResetPlates;
        }
        StartMG();
    }

    private void OnDestroy()
    {
        if (MinigameBase.Instance != null)
        {
            MinigameBase.Instance.OnReset -= ResetPlates;
        }
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Lights the plates that already stand on their slots.
    /// </summary>
    public override void StartMG()
    {
        UpdatePlates();
    }

    /// <summary>
    /// Moves the plates on the button's positions one place on, then tests for the win.
    /// </summary>
    public void ButtonHandler(LoveringBridgeMGButton button)
    {
        if (isEnded)
        {
            return;
        }
        Vector2[] positions = button.RotatePlates;
        // Every move is found before any is made, so a moved plate is not found again on its new
        // position.
        var moves = new List<KeyValuePair<LoveringBridgeMGPlate, Vector2>>();
        for (int i = 0; i < positions.Length; i++)
        {
            LoveringBridgeMGPlate plate = PlateAt(positions[i]);
            if (plate != null)
            {
                moves.Add(new KeyValuePair<LoveringBridgeMGPlate, Vector2>(plate, positions[(i + 1) % positions.Length]));
            }
        }
        foreach (var move in moves)
        {
            move.Key.GetComponent<RectTransform>().anchoredPosition = move.Value;
        }
        UpdatePlates();
        EndCheck();
    }

    /// <summary>
    /// Puts every plate back where it stood at the start.
    /// </summary>
    public void ResetPlates()
    {
        if (isEnded)
        {
            return;
        }
        foreach (LoveringBridgeMGPlate plate in plates)
        {
            plate.ResetToInitPos();
        }
        UpdatePlates();
    }

    /// <summary>
    /// Ends the puzzle when every target slot holds a plate of its shape; no slots never solve.
    /// </summary>
    public void EndCheck()
    {
        if (isEnded || targetSlots.Count == 0)
        {
            return;
        }
        foreach (PlateSlot slot in targetSlots)
        {
            LoveringBridgeMGPlate plate = PlateAt(slot.position);
            if (plate == null || plate.shape != slot.shape)
            {
                return;
            }
        }
        EndMG();
    }

    /// <summary>
    /// Checks the win gamepoint, leaves the minigame screen and returns to Loc_03 after 0.5 s; later
    /// calls do nothing.
    /// </summary>
    public override void EndMG()
    {
        if (isEnded)
        {
            return;
        }
        isEnded = true;
        GamepointManager.Instance.Check("loc03_mg02_win");
        UIController.Instance.UIMGController.MinigameExit();
        AddTimer(0.5f, () =>
        {
            UIController.Instance.GoTo("Loc_03");
        });
    }

    private LoveringBridgeMGPlate PlateAt(Vector2 position)
    {
        foreach (LoveringBridgeMGPlate plate in plates)
        {
            if (Vector2.Distance(plate.GetComponent<RectTransform>().anchoredPosition, position) < PositionTolerance)
            {
                return plate;
            }
        }
        return null;
    }

    private void UpdatePlates()
    {
        foreach (LoveringBridgeMGPlate plate in plates)
        {
            plate.IsActive = IsInPlace(plate);
        }
    }

    private bool IsInPlace(LoveringBridgeMGPlate plate)
    {
        Vector2 position = plate.GetComponent<RectTransform>().anchoredPosition;
        foreach (PlateSlot slot in targetSlots)
        {
            if (slot.shape == plate.shape && Vector2.Distance(slot.position, position) < PositionTolerance)
            {
                return true;
            }
        }
        return false;
    }
}
