using UnityEngine;

/// <summary>
/// Base of the minigame controllers: StartMG sets the puzzle up, EndMG ends it as won. A solve, the
/// skip button and the hint all end it through EndMG.
/// </summary>
public class BaseMGController : MonoBehaviourEx
{
    /// <summary>
    /// Sets the puzzle up for play.
    /// </summary>
    public virtual void StartMG()
    {
    }

    /// <summary>
    /// Ends the puzzle as won.
    /// </summary>
    public virtual void EndMG()
    {
    }
}
