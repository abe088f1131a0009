/*
 * While skipPressed is false, Skip fades the screen in and afterwards loads the LivingRoom scene.
 */
using UnityEngine;

public class intro_1 : MonoBehaviour
{
    public bool skipPressed = false;

    public void Skip()
    {
        if (!skipPressed)
        {
            UIController.Instance.ScreenFader.FadeIn(() =>
            {
                Application.LoadLevel("LivingRoom");
            });
        }
    }
}
