/*
 * Runs the bench zoom, which holds a bag, a bottle sealed by a note, and fuses. Clicking the bag
 * first opens it, then releases the bottle with input locked for 1 s. The corkscrew opens the
 * bottle and reveals the big note. Start hides the bottle once the note-close flag is set.
 */
using UnityEngine;

public class Loc_04_z4_Bench : ZoomBase {

	[SerializeField] GameObject bottle;

    [SerializeField] GameObject _narrativeSpMini;
    [SerializeField] GameObject _narrativeSpBig;

    [SerializeField] string _narrativeId_BBT;

    [SerializeField] string _narrativeVarOpen;
    [SerializeField] string _narrativeVarClose;

    void Start()
    {
        base.Start();
		if(Gamepoint.Checked(_narrativeVarClose))
		{
			bottle.SetActive(false);
		}
    }
	
	public void UseSwissKnifeCorkscrew()
	{
		
	}
	
	
	
	
	
	public void Item_fuses_loc_07()
	{
		Gamepoint.Check("loc04_item_fuses_loc07");
		// The zoom closes 0.5 s later only if the note flag is already set.
		if(Gamepoint.Checked("loc04_z4_item_note"))
		{
			AddTimer (0.5F, delegate() {
				
				UIController.Instance.UiZoomController.ButtonCloseZoom();
				
			});
		}
	}
	
	
	public void CLICK_z4_bag()
	{
		// Works in two stages driven by flags. The first click opens the bag, the second releases
		// the bottle, and any later click does nothing.
		if(!Gamepoint.Checked("loc04_z4_bag_opend"))
		{
			FadeOut("z4_fg_bottle1", 0.5F);
			FadeOut("z4_bag_01", 0.5F);
			FadeOut("bag_01", 0.5F);
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_bag_open", 0.8f);	
			
			FadeIn("z4_bag_02", 0.5F);
			FadeIn("bag_02", 0.5F);
			FadeIn("z4_fg_bottle2", 0.5F);
			Gamepoint.Check("loc04_z4_bag_opend");
		}
		else if(!Gamepoint.Checked("loc04_z4_bottle_fly_anim"))
		{
			FadeOut("bag_02", 0.5F);
			FadeIn("bag_00", 0.5F);
			FadeIn("bottle", 0.5F);
			UIController.Instance.controlEnabled=false;
			
			Gamepoint.Check("loc04_z4_bottle_fly_anim");
			AddTimer(1F, delegate() {
				
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_bottle_place", 0.8f);	
				UIController.Instance.controlEnabled=true;

			});
		}
		
	}
	public void Use_corkscrew()
	{
		// Timeline after a successful use: flag at 0 s, sound at 0.8 s, input restored with the
		// note-open flag and note fade at 1.5 s, and the big note at 3.0 s.
		if(CursorItem("Item_corkscrew_zt"))
		{
			
			Gamepoint.Check("loc04_z4_use_corkscrew");

			// Runs after the corkscrew flag is set, so the first test inside always passes here.
			CheckItemRemoveDell();


			
			UIController.Instance.controlEnabled=false;				
			AddTimer (0.8F, delegate() {
				
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_corkscrew", 0.8f);

			});
			AddTimer (1.5F, delegate() {
				UIController.Instance.controlEnabled=true;

				Gamepoint.Check("loc04_zm04_click_NoteOpen");

				FadeOut("z4_note", 0.5F);
				AddTimer(1.5F, delegate() {
					
					FadeIn(_narrativeSpBig.name, 0.5F);
				});

				
				
				
			});
		}
		else if(CursorItem("Item_hammer"))
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm04_wrong_useHammer");
			// The hammer is not consumed. Drop is called on it after the message.
			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
		}

		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm04_useCorkscrew");
		}

		

		
	}
	
	
	
	
	/// <summary>
	/// Destroys the picked item only when all three flags are set; otherwise it drops it. Example:
	/// corkscrew used but the loc03 screwdriver flag unset leads to Drop.
	/// </summary>
	public void CheckItemRemoveDell()
	{
		if(Gamepoint.Checked("loc04_z4_use_corkscrew") && 
		   Gamepoint.Checked("loc03_z4_use_scredriver") && 
		   Gamepoint.Checked("loc03_zm01_click_1_Bag"))
		{
			
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
		}
		else
		{
			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
		}
		
	}
	
	/// <summary>
	/// Only sets the configurable flag. The big note itself is shown by the timer in Use_corkscrew.
	/// </summary>
	public void NarrativeOpen()
	{
		
		
		
		Gamepoint.Check(_narrativeVarOpen);
		
		
	}
	public void NarrativeClose()
	{
		Debug.Log("YES");

		FadeOut("z4_note", 0.1F);
		FadeOut(_narrativeSpBig.name, 0.5F);
		Gamepoint.Check(_narrativeVarClose);

	}
	protected override void Hint (object sender, System.EventArgs e)
	{
		
		if (Application.loadedLevelName == "Loc_04" &&  UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject)
		{
			if(UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name==this.gameObject.name)
			{
				if(!Gamepoint.Checked("loc04_z4_item_note")  && Gamepoint.Checked("loc04_z4_use_corkscrew"))
				{
					
					
					UIHintController.Instance.Hint("ITEN_z4_note");;	
					
					
				}
				else if(!Gamepoint.Checked("loc04_z4_bottle_fly_anim"))
					
				{
					UIHintController.Instance.Hint("CLICK_z4_bag");;	
					
					
				}
				
				else if(!Gamepoint.Checked("loc04_item_fuses_loc07"))
				{
					
					UIHintController.Instance.Hint("ITEM_fuses_loc_07");;	
					
					
				}
				
				
				else	if(!Gamepoint.Checked("loc04_z4_use_corkscrew") && Gamepoint.Checked("loc04_HO_WIN_Add_Item_knife_check"))
				{
					
					UIHintController.Instance.HintInventory("Item_corkscrew_zt", "USE_z4_corkscrew");;	
					
					
				}
				else
				{
					// Once nothing is pending, the bubble tells the player to close the zoom, and
					// the hint is marked not ready.
					UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
					UIHintController.Instance._hintReady = false;
				}
		}
		}
		
	}
	



}
