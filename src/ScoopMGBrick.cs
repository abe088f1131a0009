/*
 * One tile of the scoop minigame. A click cycles its color Red, Green, Violet and back to Red and
 * plays the matching rotate animation, and EndCheck forwards to the controller's check. The
 * controller calls SetPosAndState on swaps and shuffles. It resets the animator, shows the sprite
 * for the new color and tweens the tile to its slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ScoopMGBrick : MonoBehaviour {
    public enum BrickState {
        Red = 0,
        Green = 1,
        Violet = 2
    }
	[SerializeField]
	List<Sprite> sprites;

    [SerializeField]
    BrickState currentState;
    public BrickState CurrentState {
        get {
            return currentState;
        }
    }

	public void ButtonHandler() {
        AudioManager.Instance.CreateSoundAudioSource("audio/MG_Scoop_Control_rotate");

        // Violet is the last value, so it wraps to Red instead of incrementing past the enum.
        if (currentState != BrickState.Violet)
        {
            currentState++;
        }
        else {
            currentState = BrickState.Red;
        }
        // Needed because SetPosAndState leaves the Animator disabled.
        GetComponent<Animator>().enabled = true;
        switch (CurrentState)
        {
            case BrickState.Red:
                GetComponent<Animator>().Play("RotateToRed");
                break;
            case BrickState.Green:
                GetComponent<Animator>().Play("RotateToGreen");
                break;
            case BrickState.Violet:
                GetComponent<Animator>().Play("RotateToViolet");
                break;
        }
	}

	public void EndCheck(){
        ScoopMGController.Instance.EndCheck();
	}

    public void SetPosAndState(Vector3 pos, BrickState newState) {
        GetComponent<Animator>().Play("Normal");
        GetComponent<Animator>().enabled = false;

        currentState = newState;
		// sprites is indexed by the state value, so it needs the Red, Green and Violet sprites at
		// 0, 1 and 2.
		GetComponent<Image> ().sprite = sprites [(int)newState];

        DOTween.To(() => transform.position, x => transform.position = x, pos, 0.5f);
    }
}
