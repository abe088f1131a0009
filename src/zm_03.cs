/*
 * Handles a zoom where the orb key opens a niche. UseKey destroys the key, fades the closed niche
 * out and plays the stamp animation with input locked until AnimEndMethod unlocks it. Hint points
 * to the key while loc01_zoom_item_orbkey is set and the key is unused, and otherwise to
 * GO_minigame.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class zm_03 : ZoomBase {

	public ActionZoneBase _itmKey;
	public ObjectFader _loc01NishaClosed;
	public Animator _zoomAnimator;

	public void AnimEndMethod()
	{
		UIController.Instance.controlEnabled = true;
	}

	public void UseKey()
	{
		if (CursorItem("Item_orb_key"))
		{
			Debug.Log("bhjkjl");
			Gamepoint.Check("loc01_zm03_usekey");
			_itmKey.Active = false;
			_zoomAnimator.Play("Loc_01_zm_03_Stamp");
			// Input stays locked from here until AnimEndMethod runs.
			UIController.Instance.controlEnabled = false;
			
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_1_use_orb_key", 0.8f,false);

			UIController.Instance.UIBBTController.ShowBBT ("loc01_zm03_bbt_usekey");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();

			_loc01NishaClosed.FadeOutByTime(0.5f);
			Debug.Log("Use");
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT ("loc01_zm03_bbt_usekey_none");
		}
	}

	public void GoToDifrentLoc()
	{
		UIController.Instance.UiZoomController.ButtonCloseZoom();

	}

	protected override void Hint(object sender, System.EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_01" &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject &&
		    this.gameObject &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {
			
			if(Gamepoint.Checked("loc01_zoom_item_orbkey") & !Gamepoint.Checked("loc01_zm03_usekey"))
				UIHintController.Instance.HintInventory("Item_orb_key", "USE_orb_key");
			else
			{
				UIHintController.Instance.Hint("GO_minigame");
			}
		}
	}

}
