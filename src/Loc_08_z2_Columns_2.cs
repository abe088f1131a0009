/*
 * Hint for the second column zoom, following the same rules as the other column zooms with paper
 * 2. It becomes active once z1's loc08_zm01_item_rune_page_2 is set. StartMiniGame fades in the
 * placeholder, turns off the listed zoom switchers and plays the shadow_attack cutscene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Loc_08_z2_Columns_2 : RuneBase
{
	[SerializeField]
	private ObjectFader _miniGamePlaceHolder;
	[SerializeField]
	private GameObject _shadow;
	[SerializeField]
	private List<ZoomSwitcher> _zoomsTurnOff;

	public void StartMiniGame()
	{
		_miniGamePlaceHolder.FadeInByTime(0.5f);
		
		// Only when the cutscene ends does it show the shadow and swap the deactive/start flags.
		// It then makes Loc_08 unavailable to pathfinding and sends the player to Loc_07.
		UIController.Instance.UICutsceneController.StartCutscene("shadow_attack", () =>
		                                                         {
			_shadow.SetActive(true);
			Gamepoint.Uncheck("loc08_deactive_mg");
			Gamepoint.Check("loc08_start_mg");
			UIController.Instance.pathfind.MakeLocationUnvaliable("Loc_08");
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_shadow_apears");
			
			UIController.Instance.GoTo("Loc_07");
		});

		// Runs right away, not in the callback, so these zooms are already off while the cutscene
		// plays.
		foreach (var zoomSwitcher in _zoomsTurnOff)
		{
			zoomSwitcher.Active = false;
		}
	} 

	protected override void Hint(System.Object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && 
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
		{
			if(!Gamepoint.Checked("loc08_zm02_using_paper2") && Gamepoint.Checked("loc08_zm01_item_rune_page_2"))
			{
				UIHintController.Instance.HintInventory("Item_paper_rune_2", "zm_02_MainZone_2");
			}
			else if(Gamepoint.Checked("loc08_zm02_using_paper2") && !Gamepoint.Checked("loc08_zm02_fix_rune2"))
			{
				UIHintController.Instance.Hint("zm_02_MainZone_2");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}   
	}
}
