/*
 * Rune column 4 of Loc_08, which uses RuneBase for play and adds its own hint. Paper rune 4 is
 * suggested once the fishing set has been used in Loc_08_z3, then the column zone until rune 4 is
 * fixed. Otherwise the close-zoom message shows and _hintReady is cleared.
 */
using UnityEngine;
using System;

public class Loc_08_z2_Columns_4 : RuneBase
{
	protected override void Hint(object sender, EventArgs e)
    {
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null && this.gameObject != null && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name)
        {
			if (!Gamepoint.Checked("loc08_zm02_using_paper4") && Gamepoint.Checked("loc08_zm03_use_item_fishing_set"))
            {
				UIHintController.Instance.HintInventory("Item_paper_rune_4","zm_02_MainZone_4");
            }
			else if (Gamepoint.Checked("loc08_zm02_using_paper4") && !Gamepoint.Checked("loc08_zm02_fix_rune4"))
            {
                UIHintController.Instance.Hint("zm_02_MainZone_4");
			}    
			else
			{
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
			}
        }
    }
}
