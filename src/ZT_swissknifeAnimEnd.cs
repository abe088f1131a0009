/*
 * Relays EndAnim calls to the listeners set up in _endMethod in the inspector. It uses Button's
 * click event type as a serializable list of callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZT_swissknifeAnimEnd : MonoBehaviour
{
    [SerializeField]
    protected Button.ButtonClickedEvent _endMethod;

    public void EndAnim()
    {
        _endMethod.Invoke();
    }
}
