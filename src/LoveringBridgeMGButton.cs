using UnityEngine;

/// <summary>
/// Holds a list of plate positions set in the inspector.
/// </summary>
public class LoveringBridgeMGButton : MonoBehaviour
{
    /// <summary>
    /// Stored positions
    /// </summary>
    [SerializeField]
    private Vector2[] rotatePlates;

    /// <summary>
    /// Get position of plates
    /// </summary>
    public Vector2[] RotatePlates
    {
        get { return rotatePlates; }
    }
}
