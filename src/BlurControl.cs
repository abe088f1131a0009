using UnityEngine;

public class BlurControl : MonoBehaviour
{
    private float value;
    // Use this for initialization
    void Start()
    {
        // The blur starts at zero on every load and rises or falls at one unit per second while
        // "Up" or "Down" is held.
        value = 0;
        GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Up"))
        {
            value += Time.deltaTime;
            if (value > 20)
            {
                // Clamped to the range 0 to 20.
                value = 20;
            }
            GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
        }
        else if (Input.GetButton("Down"))
        {
            value -= Time.deltaTime;
            // The value is already at or below 20, so the modulo keeps it unchanged; the zero
            // clamp below sets the floor.
            value = value % 20;
            if (value < 0)
            {
                value = 0;
            }
            GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
        }
    }

    void OnGUI()
    {
        GUI.TextArea(new Rect(10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);

    }
}
