/*
 * Holds a private control-block flag and an empty Start, so it does nothing at runtime.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private bool blockedControl = false;

    void Start()
    {
    }
}
