/*
 * Hint for the third column zoom, shown only while that zoom is open. If Item_paper_rune_3 was
 * picked up but not used, it hints dragging it to zone 3. If it was used but the rune isn't fixed,
 * it hints the zone. Otherwise it asks to close the zoom and clears _hintReady.
 */
using UnityEngine;
using System;

public class Loc_08_z2_Columns_3 : RuneBase
{
	protected override void Hint(System.Object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
		{
			if(!Gamepoint.Checked("loc08_zm02_using_paper3") && Gamepoint.Checked("loc08_zm03_item_paper_rune_3"))
			{
				UIHintController.Instance.HintInventory("Item_paper_rune_3", "zm_02_MainZone_3");
			}
			else if(Gamepoint.Checked("loc08_zm02_using_paper3") && !Gamepoint.Checked("loc08_zm02_fix_rune3"))
			{
				UIHintController.Instance.Hint("zm_02_MainZone_3");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}   
	}
}
