using UnityEngine;

/// <summary>
/// A bridge plate of one shape that can be highlighted and moved back to where it started.
/// </summary>
public class LoveringBridgeMGPlate : MonoBehaviourEx {

    /// <summary>
    /// Shape anumearator
    /// </summary>
    [SerializeField]
    public PlateShape shape = PlateShape.circle;

    /// <summary>
    /// Initial position
    /// </summary>
    private Vector3 initPosition;

    /// <summary>
    /// Flag for active state
    /// </summary>
    private bool isActive;

    /// <summary>
    /// Get or set state active 
    /// </summary>
    public bool IsActive
    {
        get { return isActive; }
        // Exactly one of the normal or active visuals is shown, matching the flag.
        set
        {
            isActive = value;
            if (isActive)
            {
                normalState.SetActive(false);
                activeState.SetActive(true);
            }
            else
            {
                normalState.SetActive(true);
                activeState.SetActive(false);
            }
        }
    }
    [SerializeField]
    private GameObject normalState;
    [SerializeField]
    private GameObject activeState;

    private void Start()
    {
        // Recorded in Start, so ResetToInitPos returns to the position at scene start, not a later
        // one.
        initPosition = GetComponent<RectTransform>().anchoredPosition;
        Debug.Log(initPosition);
        Debug.Log(GetComponent<RectTransform>().anchoredPosition);
    }

    /// <summary>
    /// Reset position in inspector to intiposition from start
    /// </summary>
    public void ResetToInitPos()
    {
        Debug.Log(initPosition);
        GetComponent<RectTransform>().anchoredPosition = initPosition;
    }

    /// <summary>
    /// Numerator for type shape
    /// </summary>
    public enum PlateShape
    {
        circle,
        square,
        triangle
    }
}
