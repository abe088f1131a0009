/*
 * Rotates the object about its forward axis at speed degrees per second and pulses the image
 * alpha, rising 25 per frame to 255, then falling 2 per frame to 105, repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinMagic : MonoBehaviour {
    public Image img;
    public float speed = 10f;
    private int alpha;
    private bool up;
    private float r, g, b;
	void Start () {
        // Channels are kept on a 0 to 255 scale for the Color32 byte casts below.
        r = img.color.r * 255;
        g = img.color.g * 255;
        b = img.color.b * 255;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        if (!up) {
            if (alpha < 255)
                alpha = Mathf.Min(alpha + 25, 255);
            else
                up = true;

            img.color = new Color32((byte)r, (byte)g, (byte)b, (byte)alpha);
        } else {
            if (alpha > 105)
                alpha -= 2;
            else
                up = false;

            img.color = new Color32((byte)r, (byte)g, (byte)b, (byte)alpha);
        }
	}
}
