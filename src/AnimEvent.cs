/*
 * Records the latest animation event id in a shared static field.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour
{

    public static int _IventAnimEnd;
    
	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void EndAnim(int eventId)
    {
        _IventAnimEnd = eventId;
    }
}
