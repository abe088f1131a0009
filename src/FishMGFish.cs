/*
 * Models one fountain fish that tilts through five positions. ButtonHandler moves the state one
 * step left or right, and the private CurrentFishState setter applies each new state by rotating
 * the object about Z and switching the nearby direction buttons between their looks through
 * FishMGButtonState.SetState, which also plays a click on every call.
 */
using UnityEngine;

public class FishMGFish : MonoBehaviour
{
    //Fish state
    [SerializeField]
    private FishState currentFishState;

    //State buttons array
    [SerializeField]
    private FishMGButtonState llState;
    [SerializeField]
    private FishMGButtonState lState;
    [SerializeField]
    private FishMGButtonState rState;
    [SerializeField]
    private FishMGButtonState rrState;

    [SerializeField]
    private int fishIndex;

    /// <summary>
    /// Get or set curent state of fish
    /// </summary>
    public FishState CurrentFishState
    {
        get { return currentFishState; }
        private set
        {
            currentFishState = value;

            // Each state has a fixed Z angle, positive for the left states and negative for the
            // right ones; for example Right gives -3.5 degrees and RightRight gives -7.5. Only the
            // buttons next to the new state are touched here.
            switch (value)
            {
                case FishState.LeftLeft:
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, 7.5f);
                    llState.SetState(true);
                    break;
                case FishState.Left:
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, 3.5f);
                    llState.SetState(false);
                    lState.SetState(true);
                    break;
                case FishState.Mid:
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, 0f);
                    lState.SetState(false);
                    rState.SetState(false);
                    break;
                case FishState.Right:
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, -3.5f);
                    rState.SetState(true);
                    rrState.SetState(false);
                    break;
                case FishState.RightRight:
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, -7.5f);
                    rrState.SetState(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Get index of fish
    /// </summary>
    public int FishIndex { get { return fishIndex; } }

    

    /// <summary>
    /// Handle button on fish
    /// </summary>
    /// <param name="isRight"></param>
    public void ButtonHandler( bool isRight)
    {
        Debug.Log("Click");
        FishState state;
        if (isRight)
        {
            // The ends of the range are hard stops: a right press at RightRight or a left press at
            // LeftLeft leaves the state, rotation and buttons unchanged.
            if (CurrentFishState == FishState.RightRight)
            {
                return;
            }
            // Enum arithmetic relies on declaration order; for example Mid (2) plus one is Right
            // (3), so a right press from Mid ends at -3.5 degrees.
            state = CurrentFishState + 1;
            CurrentFishState = (FishState)((int)CurrentFishState + 1);
            CurrentFishState = state;
            return;
        }
        else
        {
            if (CurrentFishState == FishState.LeftLeft)
            {
                return;
            }
            state = CurrentFishState - 1;
            CurrentFishState = (FishState)((int)CurrentFishState - 1);
            CurrentFishState = state;
            return;
        }
    }

    /// <summary>
    /// Numerator for fish state
    /// </summary>
    public enum FishState
    {
        /// <summary>
        /// ButtonHandler steps through these by adding or subtracting one, so the members must stay
        /// ordered from left to right.
        /// </summary>
        LeftLeft,
        Left,
        Mid,
        Right,
        RightRight
    }
}
