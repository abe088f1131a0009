/*
 * While skipPressed is false, Skip fades the screen in and then loads the Menu scene.
 */
using UnityEngine;

public class intro_0 : MonoBehaviour
{
    public bool skipPressed = false;

    public void Skip()
    {
        if (!skipPressed)
        {
            UIController.Instance.ScreenFader.FadeIn(() =>
            {
                Application.LoadLevel("Menu");
            });
        }
    }
}
