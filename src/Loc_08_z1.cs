/*
 * Drives one zoom view of Loc_08, where all progress is kept in gamepoints. Using the keys opens
 * the chest and enables the ring pick-up. Taking the fountain sphere enables the memory-spell
 * zone, and casting the "second" spell there loads Loc_08_MG2. The rune page, the second rune page
 * and the diamond ring each check the other two when picked up, so whichever comes last closes the
 * zoom. Hint suggests the first unfinished step.
 */
using UnityEngine;
using System;
using SmartLocalization;


public class Loc_08_z1 : ZoomBase
{
	[SerializeField]
	private ObjectFader _diamond;
	[SerializeField]
	private ObjectFader _openChest;
	[SerializeField]
	private ObjectFader _keys;
	[SerializeField]
	private ObjectFader _bookOpen;
	[SerializeField]
	private ObjectFader _runePage;
	[SerializeField]
	private GameObject _memorySpellZone;
	[SerializeField]
	private GameObject _ring;
	[SerializeField]
	private GameObject _chest;
	
	private void Start()
	{
		base.Start();
		if (Gamepoint.Checked("loc08_zm01_item_fountain_sphere") && Gamepoint.Checked("loc08_mg2_win_mg"))
		{
		}

		// Zero-length fades restore the opened chest with the ring inside when the keys were used
		// but the ring is still there.
		if (Gamepoint.Checked("loc08_zm01_use_item_keys") && !Gamepoint.Checked("loc08_zm01_item_diamond_ring"))
		{
			_keys.FadeOutByTime(0f);
			_diamond.FadeInByTime(0f);
			_openChest.FadeInByTime(0f);
		}
	}
	
	/// <summary>
	/// Hides both glows instantly and enables the spell zone's action and collider, so Spell_memory
	/// can be triggered there.
	/// </summary>
	public void ItemFountainSphere()
	{
		Gamepoint.Check("loc08_zm01_item_fountain_sphere");
		FadeOut("sphere_gloiw1", 0f);
		FadeOut("sphere_gloiw2", 0f);
		
		_memorySpellZone.GetComponent<ActionZoneBase>().Active = true;
		_memorySpellZone.GetComponent<PolygonCollider2D>().enabled = true;
	}
	
	/// <summary>
	/// Picking order is free: each of the three pick-ups tests the other two, and only the last one
	/// closes the zoom after 0.6 s.
	/// </summary>
	public void ItemZtRunePage()
	{
		Gamepoint.Check("loc08_zm01_zt_item_rune_page");

		if (Gamepoint.Checked("loc08_zm01_item_rune_page_2") && Gamepoint.Checked("loc08_zm01_item_diamond_ring"))
		{
			AddTimer(0.6f, () => 
			         {
				UIController.Instance.UiZoomController.ButtonCloseZoom();
				
			});
		}
	}
	
	public void ItemRunePage2()
	{
		Gamepoint.Check("loc08_zm01_item_rune_page_2");
		if (Gamepoint.Checked("loc08_zm01_zt_item_rune_page") && Gamepoint.Checked("loc08_zm01_item_diamond_ring"))
		{
			AddTimer(0.6f, () => 
			         {
				UIController.Instance.UiZoomController.ButtonCloseZoom();

			});
		}
	}
	
	public void ItemDiamondRing()
	{
		Gamepoint.Check("loc08_zm01_item_diamond_ring");
		_diamond.FadeOutByTime(0.5f);

		if (Gamepoint.Checked("loc08_zm01_zt_item_rune_page") && Gamepoint.Checked("loc08_zm01_item_rune_page_2"))
		{
			AddTimer(0.6f, () => 
			         {
				UIController.Instance.UiZoomController.ButtonCloseZoom();
				
			});
		}
	}
	
	/// <summary>
	/// Swaps the chest's interaction for the ring's, then locks control for 0.5 s while the keys
	/// fade in. After that it unlocks control, hides the keys and closed chest, and shows the open
	/// chest and diamond.
	/// </summary>
	public void UseItemKeys(string _itm)
	{        
		if  (CursorItem (_itm))
		{
			Gamepoint.Check("loc08_zm01_use_item_keys");

			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_use_keys", 0.8f, false);
			_keys.FadeInByTime(0.5f);
			
			_chest.GetComponent<ActionZoneBase>().Active = false;
			_chest.GetComponent<PolygonCollider2D>().enabled = false;
			
			_ring.GetComponent<ActionZoneBase>().Active = true;
			_ring.GetComponent<PolygonCollider2D>().enabled = true;
			UIController.Instance.controlEnabled = false;
			AddTimer(0.5f, () =>
			         {
				UIController.Instance.controlEnabled = true;

				_keys.FadeOutByTime(0.5f);
				FadeOut("z1_chest_closed", 0.5f);
				_diamond.FadeInByTime(0.5f);
				_openChest.FadeInByTime(0.5f);

				AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_casket_opens", 0.8f, false);
			});
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_zm01_usekeys");
		}
	}
	
	public void Spell_memory()
	{        
		
		// Only the spell named "second" is accepted; anything else shows the hint bark.
		if  (CursorItem ("second"))
		{           
			Gamepoint.Check("loc08_zm01_use_spell_second");

			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
			
			// Clones the MagicMemory effect under the UI canvas and places the copy at the spell
			// zone.
			GameObject spell = GameObject.Instantiate(UIController.Instance.transform.transform.FindChild("Canvas/Effects/MagicMemory").gameObject);
			spell.transform.position = _memorySpellZone.transform.position;
			spell.SetActive(true);

			// Control stays off through the 2 s effect until Loc_08_MG2 loads.
			UIController.Instance.controlEnabled = false;

			AddTimer(2f, () =>
			         {
				UIController.Instance.GoTo("Loc_08_MG2");
			});
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_zm01_useSpellMemory");
		}
		
	}

	protected override void Hint(System.Object sender, EventArgs e)
	{
		// Acts only when this zoom is the one currently open, matched by GameObject name.
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
		    UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
		{
			// Branches are tried in order and the first unmet step wins. The else branch shows the
			// close-zoom bark and clears _hintReady.
			if (!Gamepoint.Checked("loc08_zm01_zt_item_rune_page"))
			{
				UIHintController.Instance.Hint("ITEM_zt_rune_rage1");
			}
			else if(!Gamepoint.Checked("loc08_zm01_item_fountain_sphere"))
			{
				UIHintController.Instance.Hint("ITEM_fountain_sphere");
			}
			else if(!Gamepoint.Checked("loc08_zm01_item_diamond_ring") && Gamepoint.Checked("loc08_zm01_use_item_keys"))
			{
				UIHintController.Instance.Hint("ITEM_diamond_ring");
			}
			else if(!Gamepoint.Checked("loc08_zm01_item_rune_page_2") && Gamepoint.Checked("loc08_zm01_use_spell_second"))
			{
				UIHintController.Instance.Hint("ITEM_zt_rune_rage2");
			}
			else if(!Gamepoint.Checked("loc08_zm01_use_spell_second") && Gamepoint.Checked("loc08_zm01_item_fountain_sphere"))
			{
				UIHintController.Instance.HintMagic("second", "SPELL_memorySpell");
			}
			else if(!Gamepoint.Checked("loc08_zm01_use_item_keys") && Gamepoint.Checked("loc08_zm03_item_key_loc_08") && Gamepoint.Checked("loc07_HO_WIN"))
			{
				UIHintController.Instance.HintInventory("Item_camp_chest_key_loc08", "USE_item_key_loc08");
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
