/*
 * Zoom 1 of Loc_09: taking the master key, using the eagle claw, and taking the raw diamond, which
 * closes the zoom. Some gamepoint names come from inspector arguments and fields, while Hint
 * checks fixed loc09_zm01 flags.
 */
using UnityEngine;
using System;

public class Loc_09_zm01 : ZoomBase
{
    /// <summary>
    /// Message shown when the claw spot is clicked without the claw in hand.
    /// </summary>
    [SerializeField] private string _clickBBTClaw = "loc03_zm04_UseBoothKey_none";
    [SerializeField] private string _useItemClawGamepoint;
    [SerializeField] private ObjectFader _fadeOutClaw;
    [SerializeField] private ObjectFader _fadeInClaw;
    [SerializeField] private ObjectFader _fadeInClaw2;

    /// <summary>
    /// Fades out the feather and sets the flag passed in by the caller.
    /// </summary>
    public void ItemMasterKey(string _gamepoint)
    {
        FadeOut("feather", 0.5f);
        Gamepoint.Check(_gamepoint);
    }

    /// <summary>
    /// Besides its own flag, this also sets the zone 4 bolt 1 flag, then closes the zoom after 0.5
    /// s.
    /// </summary>
    public void ItemRawDiamond(string _gamepoint)
    {
        Gamepoint.Check(_gamepoint);
		Gamepoint.Check("loc09_zm04_item_bolt1");
		AddTimer(0.5f, () => {
				UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
    }

    public void UseItemEagleClaw(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_9_use_claw", 0.8f, false);
			// Claw fades in now; the swap of images follows 0.5 s later in SwapClawImages.
			_fadeInClaw2.FadeInByTime(0.5f);
            AddTimer(0.5f, SwapClawImages);
            // The flag is set at once, before the image swap timer fires.
            Gamepoint.Check(_useItemClawGamepoint);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTClaw);      
        }
    }

    private void SwapClawImages()
    {
		_fadeOutClaw.FadeOutByTime(0.5f);
        _fadeInClaw.FadeInByTime(0.5f);
    }

    /// <summary>
    /// Lets inspector events show any message string.
    /// </summary>
    public void BBT_click_claw(string _bbt)
    {
        UIController.Instance.UIBBTController.ShowBBT(_bbt);  
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_09" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null && this.gameObject != null && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name)
        {
            // Hint order is master key, then the claw once it was taken in Loc_06 zoom 2, then the
            // diamond after the claw. Otherwise the close-zoom message shows and _hintReady is
            // cleared.
            if (!Gamepoint.Checked("loc09_zm01_item_master_key"))
				UIHintController.Instance.Hint("ITEM_master_key");
			else if (!Gamepoint.Checked("loc09_zm01_use_item_eagle_claw") && Gamepoint.Checked("loc06_zm02_item_eagle_claw"))
				UIHintController.Instance.HintInventory("Item_eagle_claw", "USE_eagle_claw");	
			else if (Gamepoint.Checked("loc09_zm01_use_item_eagle_claw") && !Gamepoint.Checked("loc09_zm01_item_raw_diamond"))
				UIHintController.Instance.Hint("ITEM_raw_diamond");	
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
			}
        }
    }
}
