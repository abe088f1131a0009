/*
 * Runs the crane zoom, which holds the hammer and a note. The _narrativeOpen flag, set by
 * NarrativeOpen and cleared by NarrativeClose, stops the hammer from being taken while the note is
 * open. NarrativeOpen swaps the small note sprite for the big one, sets a configurable flag and
 * shows a bubble 2 s later.
 */
using UnityEngine;

public class Loc_04_z3_Crane : ZoomBase {
	
	[SerializeField] ObjectFader _hammerOnLoc;

    [SerializeField] GameObject _narrativeSpMini;
    [SerializeField] GameObject _narrativeSpBig;
    [SerializeField] GameObject _narrativeSpLoc;

	bool _narrativeOpen;

	[SerializeField] string _narrativeId_BBT;

    [SerializeField] string _narrativeVarOpen;
    [SerializeField] string _narrativeVarClose;
    
    public void ITEM_hummer()
    {
		
		// When the note is open, the pickup is skipped, but the timer below still closes the zoom
		// after 0.5 s.
		if(!_narrativeOpen)
		{
			Gamepoint.Check("loc04_z3_itm_Hummer");
			
			FadeOut("z3_item_hammer", 0.5F);
			FadeOut("z3_item_hammer_shadow", 0.5F);
			_hammerOnLoc.FadeOutByTime(0.5F);
		}
		AddTimer(0.5f, delegate() {
			
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		});

    }

	protected override void Hint (object sender, System.EventArgs e)
	{
		
		if (Application.loadedLevelName == "Loc_04" &&  UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject)
		{
			if(UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name==this.gameObject.name)
			{
		if(!Gamepoint.Checked("loc04_z3_itm_Hummer"))
		{UIHintController.Instance.Hint("ITEM_hummer");}
			
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
		}
	}
	public void NarrativeOpen()
	{
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_paper", 0.8f);	
		FadeOut(_narrativeSpMini.name, 0.5F);
		FadeIn(_narrativeSpBig.name, 0.5F);
		Gamepoint.Check(_narrativeVarOpen);
		AddTimer(2F, delegate() {UIController.Instance.UIBBTController.ShowBBT(_narrativeId_BBT);			});
		_narrativeOpen=true;
	}
	public void NarrativeClose()
	{
		
		FadeOut(_narrativeSpBig.name, 0.5F);
		// Closing also fades the location-side note sprite.
		FadeOut(_narrativeSpLoc.name, 0.5F);
        Gamepoint.Check(_narrativeVarClose);
		_narrativeOpen=false;
	}
}
