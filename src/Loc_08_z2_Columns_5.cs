/*
 * Rune column 5 of Loc_08, which reuses RuneBase and overrides only the hint. The hint acts only
 * while this object's zoom is the open one, matched by name. It suggests paper rune 5 once the
 * loc07_MG_item_paper_rune_5 flag is set, then the column zone until rune 5 is fixed, and
 * otherwise the close-zoom message.
 */
using UnityEngine;
using System;

public class Loc_08_z2_Columns_5 : RuneBase
{
	protected override void Hint(object sender, EventArgs e)
    {
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null && this.gameObject != null && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name)
        {
            if (!Gamepoint.Checked("loc08_zm02_using_paper5") && Gamepoint.Checked("loc07_MG_item_paper_rune_5"))
            {
                UIHintController.Instance.HintInventory("Item_paper_rune_5","zm_02_MainZone_5");
            }
            else if (Gamepoint.Checked("loc08_zm02_using_paper5") && !Gamepoint.Checked("loc08_zm02_fix_rune5"))
            {
                UIHintController.Instance.Hint("zm_02_MainZone_5");
            }    
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
