/*
 * A button component that holds a serialized direction and index, exposed through read-only
 * properties for other scripts to read.
 */
using UnityEngine;

public class SafeMGButton : MonoBehaviour
{
    public enum PressedButtonState
    {
        Up,
        Down,
        Left,
        Right
    }

    [SerializeField]
    private PressedButtonState state;
    public PressedButtonState State
    {
        get
        {
            return state;
        }
    }

    /// <summary>
    /// The index is set in the inspector and never changes at runtime.
    /// </summary>
    [SerializeField]
    private int index;
    public int Index
    {
        get
        {
            return index;
        }
    }

}
