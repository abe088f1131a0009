/*
 * Animation-end hook that re-enables UI control, then invokes the inspector-assigned click event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimEndMethod : MonoBehaviour {
    [SerializeField]
    private Button.ButtonClickedEvent _endMethod;


    public void EndAnim()
    {
        UIController.Instance.controlEnabled = true;
        _endMethod.Invoke();
    }
}
