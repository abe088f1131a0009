/*
 * TakeItem logs, ends the current cutscene step and sets the animator's stepindex parameter to 2.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class Loc_03_Mayor_dialog : ZoomBase {

	public Animator anim;
	public Cutscene scr;

	public void TakeItem () {
		Debug.Log ("TAKE");
		scr.StepEnd ();
		anim.SetInteger("stepindex", 2);
	}
}
