/*
 * Blocks player control and plays the spell sound when switched on; switching off restores control
 * and disables the Animator.
 */
using UnityEngine;

public class MagicAnimator : MonoBehaviour
{
    public Animator anim;

    public void AnimatorOn()
    {
        UIController.Instance.controlEnabled = false;
        AudioManager.Instance.CreateSoundAudioSource("audio/spell_appear", 0.8f, false);
    }

    public void AnimatorOff()
    {
        UIController.Instance.controlEnabled = true;
        anim.enabled = false;
    }

}
