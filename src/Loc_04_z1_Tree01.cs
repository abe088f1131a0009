/*
 * Runs the tree zoom, where three inventory items must be applied in turn: planks, then nails,
 * then hammer. On success each use sets its flag, consumes the picked item, plays a sound and
 * fades in sprites in the zoom and on the location. Any other cursor item gets a text bubble. The
 * hammer also starts the animator and disables input, and AnimEndMethod turns input back on and
 * closes the zoom.
 */
using UnityEngine;

public class Loc_04_z1_Tree01 : ZoomBase {

	[SerializeField] ObjectFader _planksOnLoc;
	[SerializeField] ObjectFader _nailsOnLoc;
	
	[SerializeField] Animator _animator;


	public void AnimEndMethod()
	{
		// This restores the input disabled in USE_hammer. If AnimEndMethod is never called,
		// controls stay off.
		AddTimer (0.6f, delegate() { 
			
			UIController.Instance.controlEnabled=true;
			UIController.Instance.UiZoomController.ButtonCloseZoom();


		
			
			
			
		});
		
	}

	
	public void UseBoard()
	{
		// Only the named cursor item takes the success path. Anything else shows the hint bubble
		// and leaves the picked item alone.
		if(CursorItem("Item_wooden_planks"))
		{
			FadeIn("z1_boards_group", 0.5F);
			_planksOnLoc.FadeInByTime(0.5F);
			Gamepoint.Check("loc04_z1_item_wooden_planks");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_planks", 0.8f);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm01_useBoards");
		}
	}


		


		
		
	
	public void USE_nails()
	{
		if(CursorItem("Item_nails"))
		{
			Gamepoint.Check("loc04_z1_use_nails");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_nails", 0.8f);	
			FadeIn("zm1_nails_out_group", 0.5F);
			_nailsOnLoc.FadeInByTime(0.5F);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm01_useNails");
		}
		
		
	}
	public void USE_hammer()
	{
		if(CursorItem("Item_hammer"))
		{
			// Input is disabled here with no timer. Only AnimEndMethod re-enables it.
			_animator.enabled=true;
			Gamepoint.Check("loc04_z1_use_hammer");
			UIController.Instance.controlEnabled=false;
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_hammer", 0.8f);	
			FadeIn("zm1_nails_group", 0.5F);
			
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm01_useHammer");
		}
		
		
	}
	
	
	
	protected override void Hint (object sender, System.EventArgs e)
	{
		
		// This guard answers only while some zoom is open and its object name matches this one.
		// Other zooms handle their own hints.
		if (Application.loadedLevelName == "Loc_04" &&  UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject)
		{
			if(UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name==this.gameObject.name)
			{
		// Mirrors the three tests of Loc_04.HintZm01, but points at the inventory item to use
		// instead of the zoom.
		if(!Gamepoint.Checked("loc04_z1_item_wooden_planks") && Gamepoint.Checked("loc03_zm02_add_Item_board")
			&& Gamepoint.Checked("loc03_zm01_item_wooden_plank"))
		{
			
			UIHintController.Instance.HintInventory("Item_wooden_planks", "USE_board");
			
		}
		
		else	if(!Gamepoint.Checked("loc04_z1_use_nails") && Gamepoint.Checked("loc03_zm01_use_hammer"))
		{
			
			UIHintController.Instance.HintInventory("Item_nails", "USE_nails");
			
		}
		else	if(!Gamepoint.Checked("loc04_z1_use_hammer") && Gamepoint.Checked("loc04_z1_use_nails"))
		{
			
			UIHintController.Instance.HintInventory("Item_hammer", "USE_hummer");
			
		}
		else
		{
			// Once nothing is pending, the bubble tells the player to close the zoom, and the hint
			// is marked not ready.
			UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
			UIHintController.Instance._hintReady = false;
		}
		}
		}
		
		
	}
	
}
