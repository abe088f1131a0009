using UnityEngine;

/// <summary>
/// One plank slot of the Loc_01 minigame: a click with empty hands, while the puzzle runs, passes
/// the slot's id and row ("big" or "small") to loc_01_Minigame.SlotClick.
/// </summary>
public class loc_01_mg_slot : MinigameElementBase
{
    /// <summary>
    /// The names are the row strings SlotClick takes.
    /// </summary>
    public enum SlotType
    {
        big,
        small
    }

    [SerializeField]
    private int _slotId;

    [SerializeField]
    private SlotType _slotType = SlotType.big;

    [SerializeField]
    private loc_01_Minigame _curMinigame;

    public override void OnLeftPointerClick()
    {
        // Read before the base handler, which drops a held item.
        bool emptyHands = UIController.Instance.UIInventoryController.CurrentPickedObject == null;

        base.OnLeftPointerClick();

        // The planks move only between the crystal's use and the win.
        if (!Active || !emptyHands || !GamepointManager.Instance.Checked("loc01_minigameStart") || GamepointManager.Instance.Checked("loc01_minigame_finish"))
        {
            return;
        }
        _curMinigame.SlotClick(_slotId, _slotType.ToString());
    }
}
