using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Safe puzzle on a grid of tiles, cell (0, 0) at the top left: a button shifts the column (Up, Down)
/// or the row (Left, Right) of its index one cell, the tile pushed off one end coming back in at the
/// other. A line that holds a tile that is not movable does not shift. Solved when every tile sits
/// on its target cell; the end raises OnEndMg, to which the Loc_07_MG scene subscribes.
/// </summary>
public class SafeMGController : BaseMGController
{
    public static SafeMGController Instance { get; private set; }

    /// <summary>
    /// Raised once, when the puzzle is solved, skipped or ended by a hint.
    /// </summary>
    public event Action OnEndMg = delegate { };

    [SerializeField]
    private List<SafeMGTile> tiles;

    [SerializeField]
    private int columns = 3;
    [SerializeField]
    private int rows = 3;

    /// <summary>
    /// Anchored position of cell (0, 0).
    /// </summary>
    [SerializeField]
    private Vector2 firstCellPosition;

    /// <summary>
    /// Distance between neighbouring cells; row y sits y * cellSize.y below row 0.
    /// </summary>
    [SerializeField]
    private Vector2 cellSize = new Vector2(100f, 100f);

    private bool isEnded;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        StartMG();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Puts every tile on the cell its currentX and currentY name.
    /// </summary>
    public override void StartMG()
    {
        foreach (SafeMGTile tile in tiles)
        {
            PlaceTile(tile);
        }
    }

    /// <summary>
    /// Up and Down shift column Index, Left and Right shift row Index, then the win is tested.
    /// </summary>
    public void ButtonHandler(SafeMGButton button)
    {
        if (isEnded)
        {
            return;
        }
        bool isColumn = button.State == SafeMGButton.PressedButtonState.Up || button.State == SafeMGButton.PressedButtonState.Down;
        int step = button.State == SafeMGButton.PressedButtonState.Down || button.State == SafeMGButton.PressedButtonState.Right ? 1 : -1;

        var line = new List<SafeMGTile>();
        foreach (SafeMGTile tile in tiles)
        {
            if ((isColumn ? tile.currentX : tile.currentY) == button.Index)
            {
                // One fixed tile holds its whole line.
                if (!tile.IsMovable)
                {
                    return;
                }
                line.Add(tile);
            }
        }

        foreach (SafeMGTile tile in line)
        {
            // Wraps around, e.g. with 3 rows Up takes row 0 to row 2.
            if (isColumn)
            {
                tile.currentY = (tile.currentY + step + rows) % rows;
            }
            else
            {
                tile.currentX = (tile.currentX + step + columns) % columns;
            }
            PlaceTile(tile);
        }
        EndCheck();
    }

    /// <summary>
    /// Ends the puzzle when every tile is on its target cell.
    /// </summary>
    public void EndCheck()
    {
        if (isEnded || tiles.Count == 0)
        {
            return;
        }
        foreach (SafeMGTile tile in tiles)
        {
            if (tile.currentX != tile.TargetX || tile.currentY != tile.TargetY)
            {
                return;
            }
        }
        EndMG();
    }

    /// <summary>
    /// Puts every tile on its target cell, so a skip shows the solved picture too, locks the grid
    /// and raises OnEndMg; later calls do nothing.
    /// </summary>
    public override void EndMG()
    {
        if (isEnded)
        {
            return;
        }
        isEnded = true;
        foreach (SafeMGTile tile in tiles)
        {
            tile.currentX = tile.TargetX;
            tile.currentY = tile.TargetY;
            PlaceTile(tile);
        }
        OnEndMg();
    }

    private void PlaceTile(SafeMGTile tile)
    {
        tile.GetComponent<RectTransform>().anchoredPosition = new Vector2(firstCellPosition.x + tile.currentX * cellSize.x, firstCellPosition.y - tile.currentY * cellSize.y);
    }
}
