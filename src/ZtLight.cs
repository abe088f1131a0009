/*
 * Shows this light over ztobject while that item's zoom tool is active, following it at scale 1.2
 * and spinning around z. Otherwise the light shrinks to scale zero.
 */
using UnityEngine;

public class ZtLight : MonoBehaviour
{
    public GameObject ztobject;

    /// <summary>
    /// Speed in degrees per second, because Rotate is scaled by deltaTime. At 5, a full turn takes
    /// 72 seconds.
    /// </summary>
    public float speed = 5f;

    void Update()
    {
        if (ztobject != null && ztobject.GetComponent<UIInventoryItem>().isZoomToolActive == true)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            transform.position = ztobject.transform.position;
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
        else
        {
            transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }
}
