/*
 * Hint for the first column zoom, shown only while that zoom is open. If rune page 1 is held but
 * not yet used, it hints dragging Item_paper_rune_1 to zone 1. If the paper is used but the rune
 * isn't fixed, it hints the zone. Otherwise it asks to close the zoom and clears _hintReady.
 */
using UnityEngine;
using System;

public class Loc_08_z2_Columns_1 : RuneBase
{
	
	protected override void Hint(System.Object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
		{
			if(!Gamepoint.Checked("loc08_zm02_using_paper1") && Gamepoint.Checked("loc08_zt_item_rune_page_1"))
			{
				UIHintController.Instance.HintInventory("Item_paper_rune_1", "zm_02_MainZone_1");
			}
			else if(Gamepoint.Checked("loc08_zm02_using_paper1") && !Gamepoint.Checked("loc08_zm02_fix_rune1"))
			{
				UIHintController.Instance.Hint("zm_02_MainZone_1");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}   
	}
}
