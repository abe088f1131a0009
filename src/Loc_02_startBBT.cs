/*
 * On Start, passes a literal sentence to ShowBBT instead of a key.
 */
using UnityEngine;

public class Loc_02_startBBT : MonoBehaviour {
    
    void Start()
    {
        UIController.Instance.UIBBTController.ShowBBT("It’s Grimsdale, good. But what the hell happened here? Where are the people?");
    }
}
