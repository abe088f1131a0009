/*
 * Runs the telescope zoom. Using the lens swaps the telescope sprite. Clicking the telescope opens
 * a close-up and hides the bracelet zone. Clicking the symbols sets a flag, shows them and plays a
 * writing sound three times. Taking the code brings the bracelet zone back if the bracelet is
 * still there, and the pickups close the zoom once the code is taken.
 */
using UnityEngine;

public class Loc_04_z1_Tree_02 : ZoomBase {

	[SerializeField] ObjectFader _zm2_zoom_up;
	[SerializeField] ObjectFader _zm2_lens_on;
	[SerializeField] ObjectFader _zm2_symbols;

	[SerializeField] ItemBase _zone_bracelet;



	
	/// <summary>
	/// The fish pickup closes the zoom only if the code is already taken. It does not look at the
	/// bracelet flag.
	/// </summary>
	public void ITEM_zm2_fish()
	{
		Gamepoint.Check("loc04_z2_item_fish_gem");
		if(Gamepoint.Checked("loc04_z2_item_symbol_code"))
			UIController.Instance.UiZoomController.ButtonCloseZoom();


	}
	public void ITEM_Stone_bracelet()
	{
		
		Gamepoint.Check("loc04_z2_item_stone_bracelet");
		if(Gamepoint.Checked("loc04_z2_item_symbol_code"))
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		
	}
	public void Zoom_Close()
	{
		UIController.Instance.UiZoomController.ButtonCloseZoom();
	}

    /// <summary>
    /// The flag is set and the lens is consumed at once. The timer fires at 0.6 s, just after the
    /// 0.5 s overlay fade-in, then fades the overlay out and swaps telescope_1 for telescope_2.
    /// </summary>
    public void Use_lens()
	{
		if(CursorItem("Item_lens"))
		{
			_zm2_lens_on.FadeInByTime(0.5f);
			AddTimer(0.6f, delegate() {
				
				_zm2_lens_on.FadeOutByTime(0.5f);
				FadeIn("zoom2_telescope_2", 0.5F);
			
				FadeOut("zoom2_telescope_1", 0.5F);
				
			});

			
			Gamepoint.Check("loc04_z2_use_lens");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_lens", 0.8f);	
			
			
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm02_useLens");
		}
	}


	public void CLICK_zm2_telescope()
	{
		Gamepoint.Check("loc04_z2_click_telescope");
		_zm2_zoom_up.FadeInByTime(0.5F);
		
		// The bracelet zone is disabled while the close-up covers it. Loc_04.Start reapplies this
		// on reload until the code flag is set.
		_zone_bracelet.Active=false;
	}


	/// <summary>
	/// The flag name comes from the caller. This zoom's Hint tests "loc04_z2_click_symbols", so the
	/// caller must pass that name for the hints to advance.
	/// </summary>
	public void CLICK_symbols(string _gamepoint)
	{
		Gamepoint.Check(_gamepoint);
		_zm2_symbols.FadeInByTime(0.5f);
		UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm02_click_zoom_code");
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_write_code", 0.8f);
		
		// Together with the call above, the sound plays at 0, 0.8 and 1.6 seconds.
		AddTimer (0.8f, delegate() {  
			
			
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_write_code", 0.8f);
			
		});
		AddTimer (1.6f, delegate() {  
			
			
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_write_code", 0.8f);
			
		});
	}
	public void ITEM_zm2_symbol_code()
	{
		// The zone is reactivated only when the bracelet has not been taken, so a taken bracelet
		// is never offered again.
		if(!Gamepoint.Checked("loc04_z2_item_stone_bracelet"))
		{
			_zone_bracelet.Active=true;
		}




		Gamepoint.Check("loc04_z2_item_symbol_code");
		
		// After 0.5 s the close-up fades out. The zoom closes only if the bracelet is already
		// taken; otherwise it stays open for that pickup.
		AddTimer (0.5F, delegate() {
			
			_zm2_zoom_up.FadeOutByTime(0.5F);
			if(Gamepoint.Checked("loc04_z2_item_stone_bracelet"))
			{UIController.Instance.UiZoomController.ButtonCloseZoom();}
		});
	}

	public void CLICK_bbt_note(string _bbt)
	{
		UIController.Instance.UIBBTController.ShowBBT(_bbt);
		
	}
	
	public void CLICK_bbt_empty_note(string _bbt)
	{
		UIController.Instance.UIBBTController.ShowBBT(_bbt);
		
	}
	protected override void Hint (object sender, System.EventArgs e)
	{
		
		if (Application.loadedLevelName == "Loc_04" &&  UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject)
		{
			if(UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name==this.gameObject.name)
			{
		if(!Gamepoint.Checked("loc04_z2_item_fish_gem"))
		{UIHintController.Instance.Hint("ITEM_zm2_fish");}
		else if(!Gamepoint.Checked("loc04_z2_item_symbol_code") 
			&& Gamepoint.Checked("loc04_z2_click_symbols")
			)
		{UIHintController.Instance.Hint("ITEM_zm2_symbol_code");}
		else if(!Gamepoint.Checked("loc04_z2_item_stone_bracelet") && _zone_bracelet.Active)
		{UIHintController.Instance.Hint("ITEM_stone_bracelet");}
			
		else if(!Gamepoint.Checked("loc04_z2_click_symbols") 
		        && Gamepoint.Checked("loc04_z2_click_telescope"))
		
		{UIHintController.Instance.Hint("CLICK_symbols");}
		else if(!Gamepoint.Checked("loc04_z2_use_lens") && Gamepoint.Checked("loc03_zm01_item_lens"))
		
		{UIHintController.Instance.HintInventory("Item_lens","Use_zm2_lens");}
		
		else if(!Gamepoint.Checked("loc04_z2_click_telescope") && Gamepoint.Checked("loc04_z2_use_lens"))
		{UIHintController.Instance.Hint("CLICK_zm2_telescope");}
		
		else 
		{
			UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
			UIHintController.Instance._hintReady = false;
		}
		
		}
		}
	}
	
}
