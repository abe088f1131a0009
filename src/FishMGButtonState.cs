/*
 * Two-look toggle for a fish puzzle button: each call plays the click sound, then shows exactly
 * one of its two child objects.
 */
using UnityEngine;

public class FishMGButtonState : MonoBehaviour
{
    [SerializeField]
    private GameObject normalState;
    [SerializeField]
    private GameObject activeState;


    public void SetState(bool isStateActive)
    {
        AudioManager.Instance.CreateSoundAudioSource("audio/MG_Fish_Fountain_click");
        if (isStateActive)
        {
            activeState.SetActive(true);
            normalState.SetActive(false);
        }
        else
        {
            normalState.SetActive(true);
            activeState.SetActive(false);
        }
    }
}
