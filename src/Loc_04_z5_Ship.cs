/*
 * A ship zoom where the player places two emblems, casts a light spell, installs fuses and an
 * empty crystal, charges the crystal with a switch, then takes the charged crystal and a glass
 * cutter. Each step records a gamepoint flag, and the handlers read one another's flags, so paired
 * steps can finish in either order. For example, whichever emblem goes in second opens the hatch,
 * and whichever of the crystal or cutter is taken last closes the zoom. Input is turned off during
 * timed sequences and turned back on by timers. Hint reads the same flags in a fixed priority to
 * point at the next action.
 */
using System;
using UnityEngine;

public class Loc_04_z5_Ship : ZoomBase
{
	[SerializeField]
	private ObjectFader _switcherOn;

	[SerializeField]
	private ObjectFader _switcherOff;

	[SerializeField]
	private ObjectFader _doorOpen;

	[SerializeField]
	private ObjectFader _itmWaveLoc;

	[SerializeField]
	private ObjectFader _itmEagleLoc;

	[SerializeField]
	private ObjectFader _hatchOnLoc;

	[SerializeField]
	private ObjectFader _openDoorOnLoc;

	public void USE_zm5_ship_element1()
	{
		// The success branch runs only when CursorItem accepts this item name; otherwise a text
		// hint is shown and nothing changes.
		if (this.CursorItem("Item_ship_emblem_1"))
		{
			base.Gamepoint.Check("loc04_z5_item_ship_emblem_1");
			base.FadeIn("z5_wave", 0.5f);
			this._itmWaveLoc.FadeInByTime(0.5f);
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_place_symbol", 0.8f, false);
			// This emblem's own flag was already set above, so both placement orders reach
			// OpenWindow. If emblem 2 went in first, its handler found this flag unset and did
			// nothing more, and this check now succeeds.
			if (base.Gamepoint.Checked("loc04_z5_item_ship_emblem_2"))
			{
				// Input is turned off here and turned back on by the 1s timer in OpenWindow, so it
				// stays off for about 1.5s in total.
				UIController.Instance.controlEnabled = false;
				base.AddTimer(0.5f, delegate
				{
					this.OpenWindow();
				});
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_useShipElement1");
		}
	}

	public void USE_zm5_ship_element2()
	{
		if (this.CursorItem("Item_ship_emblem_2"))
		{
			base.Gamepoint.Check("loc04_z5_item_ship_emblem_2");
			base.FadeIn("z5_eagle", 0.5f);
			this._itmEagleLoc.FadeInByTime(0.5f);
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_place_symbol", 0.8f, false);
			// Mirrors the check in USE_zm5_ship_element1, so the second emblem placed triggers the
			// hatch no matter which one it is.
			if (base.Gamepoint.Checked("loc04_z5_item_ship_emblem_1"))
			{
				UIController.Instance.controlEnabled = false;
				base.AddTimer(0.5f, delegate
				{
					this.OpenWindow();
				});
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_useShipElement2");
		}
	}

	public void SPELL_zm5_dark()
	{
		if (this.CursorItem("first"))
		{
			UIController.Instance.controlEnabled = false;
			// The darkness fades out 2s after the cast, and input is restored in the same
			// callback.
			base.AddTimer(2f, delegate
			{
				base.FadeOut("z5_dark", 0.5f);
				UIController.Instance.controlEnabled = true;
			});
			GameObject magicLight = UnityEngine.Object.Instantiate<GameObject>(UIController.Instance.transform.FindChild("Canvas/Effects/MagicLight").gameObject);
			magicLight.SetActive(true);
			// Hint uses this flag to unlock the empty-crystal step.
			base.Gamepoint.Check("loc04_z5_use_first");
			// The spell is released with Drop, while the items in this class are removed with
			// DestroyItem.
			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_use_spell_light");
		}
	}

	public void ITEM_zm5_glass_cutter()
	{
		base.FadeOut("z5_glass_cutter", 0.5f);
		base.FadeOut("z5_glass_cutter_shadow", 0.5f);
		base.Gamepoint.Check("loc04_z5_item_glass_cutter");
		// The zoom closes 0.6s later, just after the 0.5s fades, but only if the charged crystal
		// was already taken. Otherwise the zoom stays open for that pickup.
		if (base.Gamepoint.Checked("loc04_z5_z5_item_cristall_charged"))
		{
			base.AddTimer(0.6f, delegate
			{
				UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
	}

	public void USE_zm5_fuse()
	{
		if (this.CursorItem("Item_fuses"))
		{
			base.FadeIn("z5_fuse", 0.5f);
			base.Gamepoint.Check("loc04_z5_use_fuse");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_use_fuses", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_useFuse");
		}
	}

	public void USE_zm5_crystal()
	{
		if (this.CursorItem("Item_empty_crystal"))
		{
			base.FadeIn("z5_cristall_dark", 0.5f);
			base.FadeIn("z5_cristall_dark_shadow", 0.5f);
			base.FadeIn("ship_cut_Open_Cristal", 0.5f);
			base.Gamepoint.Check("loc04_z5_use_crystal");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_place_crystal", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_useCrystal");
		}
	}

	public void CLICK_zm5_switcher()
	{
		// The switch always shows its on state and sound, then flips back to off 0.8s later,
		// whether or not the crystal charges.
		this._switcherOn.FadeInByTime(0.1f);
		this._switcherOff.FadeOutByTime(0.1f);
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_click_switch", 0.8f, false);
		base.AddTimer(0.8f, delegate
		{
			this._switcherOff.FadeInByTime(0.1f);
			this._switcherOn.FadeOutByTime(0.1f);
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_click_switch", 0.8f, false);
		});
		// Charging needs both the fuse and the crystal flags. Clicking again after charging runs
		// this branch again, repeating the fade-in, the sound and the flag check.
		if (base.Gamepoint.Checked("loc04_z5_use_fuse") && base.Gamepoint.Checked("loc04_z5_use_crystal"))
		{
			base.FadeIn("z5_cristall_charged", 0.5f);
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_crystal_charge", 0.8f, false);
			base.Gamepoint.Check("loc04_z5_z5_cristall_charged");
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc04_zm05_click_switcher");
		}
	}

	public void ITEM_zm5_crystal_charged()
	{
		base.FadeOut("z5_cristall_charged", 0.5f);
		base.FadeOut("z5_cristall_dark", 0.5f);
		base.FadeOut("z5_cristall_dark_shadow", 0.5f);
		base.FadeOut("ship_cut_Open_Cristal", 0.5f);
		base.Gamepoint.Check("loc04_z5_z5_item_cristall_charged");
		// Counterpart of the check in ITEM_zm5_glass_cutter: whichever of the two pickups happens
		// last closes the zoom.
		if (base.Gamepoint.Checked("loc04_z5_item_glass_cutter"))
		{
			base.AddTimer(0.6f, delegate
			{
				UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
	}

	/// <summary>
	/// Swaps the hatch for the open door in the location scene. Callers turn input off before
	/// calling, and the 1s timer here turns it back on.
	/// </summary>
	private void OpenWindow()
	{
		this._hatchOnLoc.FadeOutByTime(0.5f);
		this._openDoorOnLoc.FadeInByTime(0.5f);
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_hold_open", 0.8f, false);
		base.AddTimer(1f, delegate
		{
			UIController.Instance.controlEnabled = true;
		});
	}

	/// <summary>
	/// Shows whatever text id the caller passes in.
	/// </summary>
	public void BBT_click_crystal(string _bbt)
	{
		UIController.Instance.UIBBTController.ShowBBT(_bbt);
	}

	protected override void Hint(object sender, EventArgs e)
	{
		// Runs only in Loc_04 while this zoom is the one open. The zoom is matched by GameObject
		// name.
		if (Application.loadedLevelName == "Loc_04" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
		{
			// The checks run in priority order, and the first match wins. For example, with both
			// emblems placed, the spell not cast and fuses owned, the spell hint wins over the
			// fuse hint.
			if (!base.Gamepoint.Checked("loc04_z5_z5_item_cristall_charged") && base.Gamepoint.Checked("loc04_z5_z5_cristall_charged"))
			{
				UIHintController.Instance.Hint("ITEM_zm5_crystal_charged");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_item_ship_emblem_1") && base.Gamepoint.Checked("loc03_zm01_item_ship_element_1"))
			{
				UIHintController.Instance.HintInventory("Item_ship_emblem_1", "USE_zm5_ship_element_1");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_item_ship_emblem_2") && base.Gamepoint.Checked("loc03_z4_item_ship_part_2"))
			{
				UIHintController.Instance.HintInventory("Item_ship_emblem_2", "USE_zm5_ship_element_2");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_use_first") && base.Gamepoint.Checked("loc04_z5_item_ship_emblem_1") && base.Gamepoint.Checked("loc04_z5_item_ship_emblem_2"))
			{
				UIHintController.Instance.HintMagic("SPELL_zm5_dark");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_use_fuse") && base.Gamepoint.Checked("loc03_z4_item_fuses"))
			{
				UIHintController.Instance.HintInventory("Item_fuses", "USE_zm5_fuse");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_use_crystal") && base.Gamepoint.Checked("loc04_z5_use_first"))
			{
				UIHintController.Instance.HintInventory("Item_empty_crystal", "USE_zm5_crystal");
			}
			else if (!base.Gamepoint.Checked("loc04_z5_z5_cristall_charged") && base.Gamepoint.Checked("loc04_z5_use_crystal") && base.Gamepoint.Checked("loc04_z5_use_fuse"))
			{
				UIHintController.Instance.Hint("CLICK_zm5_switcher");
			}
			else
			{
				// When no step is pending, a close-zoom text is shown and _hintReady is cleared.
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}
}
