/*
 * Holds one tile's serialized target coordinates, its public current coordinates starting at 0,0,
 * and a read-only movable flag; nothing here compares the current position with the target.
 */
using UnityEngine;

public class SafeMGTile : MonoBehaviour
{
    [SerializeField]
    private int targetX;
    [SerializeField]
    private int targetY;
    [SerializeField]
    private bool isMovable;
    public int currentX = 0;
    public int currentY = 0;

    public bool IsMovable
    {
        get { return isMovable; }
    }

    public int TargetX
    {
        get { return targetX; }
        set { targetX = value; }
    }

    public int TargetY
    {
        get { return targetY; }
        set { targetY = value; }
    }
}
