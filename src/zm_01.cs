/*
 * Handles a zoom view whose clicks swap sprite pairs, hand out items and set flags, with a dark
 * overlay removed by the first spell. CLICK_zone_crystall and ITEM_stamp each close the zoom when
 * the other's flag is already set, so it shuts after the second pickup in either order. Hint walks
 * the same flags in order and ends with a prompt to close the zoom.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class zm_01 : ZoomBase {

	int 			_cleanMess;

	public ItemBase _nextZone;
	public	ItemBase _nextZone2;

	private bool _BBTChoser;

	public void CLICK_zone_colum_2()
	{
		FadeOut("z1_column2", 0.5f);
		
		Gamepoint.Check("loc01_zm01_column2");
	}

	/// <summary>
	/// The first column click reveals the second column, whose own click removes it.
	/// </summary>
	public void CLICK_zone_colum_1()
	{
		FadeOut("z1_column1", 0.5f);
		FadeIn("z1_column2", 0.5f);

		Gamepoint.Check("loc01_zm01_column1");
	}

	public void CLICK_zone_multi()
	{
		FadeOut("z1_bust1", 0.5f);
		FadeIn("z1_bust2", 0.5f);

		Gamepoint.Check("loc01_zm01_bust");
	}

	public void CLICK_zone_crystall()
	{
		if(Gamepoint.Checked("loc01_zoom_item_orbkey")) {
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		}

		Gamepoint.Check("loc01_zoom_item_crystal");
	}

	public void CLICK_stamp()
	{
		FadeOut("z1_book1", 0.5f);
		FadeIn("z1_book2", 0.5f);
		
		Gamepoint.Check("loc01_zoom_book");
	}

	public void ITEM_stamp() {
		
		if(Gamepoint.Checked("loc01_zoom_item_crystal")) {
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		}

		Gamepoint.Check("loc01_zoom_item_orbkey");
	}

	public void ITEM_bubble_activator()
	{
		Gamepoint.Check("loc01_zm01_item_bubble_activator");
	}

	public void ItemPaper()
	{
		Gamepoint.Check("loc01_zm01_item_paper_loc01");
		FadeIn("z1_paper2", 0.5f);
		FadeOut("z1_paper1", 0.5f);
	}

	public void SPELL_dark()
	{
		// Same spell pattern as the minigame's dark zone: input locked for 3 s, the dark overlay
		// fading over 2 s after 1.5 s, and the item dropped.
		if (CursorItem("first"))
		{
			UIController.Instance.controlEnabled = false;
			AddTimer(3f, () => UIController.Instance.controlEnabled = true);

			GameObject magicLight = Instantiate(UIController.Instance.transform.FindChild("Canvas/Effects/MagicLight").
				gameObject);
			magicLight.SetActive(true);

			AddTimer(1.5f, () => { FadeOut("z1_dark", 2); UIController.Instance.UIBBTController.ShowBBT("loc01_zm1_useSpell"); });
			Gamepoint.Check("loc01_zm01_dark");
			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
		}
		else
		{
			// Random.Range with int bounds excludes the top value, so 0 or 1 picks one of the two
			// lines evenly.
			int _bbtid = UnityEngine.Random.Range(0,2);

			if (_bbtid == 0)
			UIController.Instance.UIBBTController.ShowBBT("loc01_zm1_useSpell_none1");
			else
			UIController.Instance.UIBBTController.ShowBBT("loc01_zm1_useSpell_none2");
		}
	}

	protected override void Hint(object sender, System.EventArgs e)
	{
		// Runs only when the open zoom has this object's name. The spell hint comes first once
		// loc01_cs01 is set; when every step is done it asks to close the zoom and sets _hintReady
		// false.
		if (Application.loadedLevelName == "Loc_01" &&
			UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && 
			this.gameObject &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {
			
			if (Gamepoint.Checked("loc01_cs01") & !Gamepoint.Checked("loc01_zm01_dark")) {
				UIHintController.Instance.HintMagic("SPELL_dark");
			}
			else if (!Gamepoint.Checked("loc01_zoom_book") ) {
				UIHintController.Instance.Hint("CLICK_stamp");
			}
			else if(!Gamepoint.Checked("loc01_zoom_item_orbkey")) {
				UIHintController.Instance.Hint("ITEM_stamp");
			}
			else if (!Gamepoint.Checked("loc01_zoom_item_crystal")) {
				UIHintController.Instance.Hint("CLICK_zone_crystall");
			}
			else {
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}

}
