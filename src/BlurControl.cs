/*
 * Lets the player change a blur strength with the Up and Down buttons, pushes it to the material's
 * _blurSizeXY and shows the value on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour
{
    private float blurSize;
    // Use this for initialization
    void Start()
    {
        blurSize = 0;
        GetComponent<Renderer>().material.SetFloat("_blurSizeXY", blurSize);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Up"))
        {
            // Grows by one unit per second held, e.g. about 2 after two seconds, capped at 20; Up
            // wins if both buttons are held.
            blurSize += Time.deltaTime;
            if (blurSize > 20)
            {
                blurSize = 20;
            }
            GetComponent<Renderer>().material.SetFloat("_blurSizeXY", blurSize);
        }
        else if (Input.GetButton("Down"))
        {
            blurSize -= Time.deltaTime;
            blurSize = blurSize % 20;
            if (blurSize < 0)
            {
                blurSize = 0;
            }
            GetComponent<Renderer>().material.SetFloat("_blurSizeXY", blurSize);
        }
    }

    void OnGUI()
    {
        GUI.TextArea(new Rect(10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + blurSize);

    }
}
