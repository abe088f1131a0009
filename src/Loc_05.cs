/*
 * Controls location Loc_05. Start begins looping ambience, plays the intro cutscene chain on the
 * first visit, and re-offers a lit torch that was left untaken. Update keeps the torch zoom turned
 * off once the torch has been used. Hint runs only when no zoom is open and points at the first
 * zoom whose predicate has work pending; otherwise it falls back to the map hint.
 */
using System;
using UnityEngine;

public class Loc_05 : LocationBase
{
	[SerializeField]
	private string _afterWowMomentGamepoint = "loc05_after_wow_moment";

	[SerializeField]
	private ObjectFader _wowMoment;

	[SerializeField]
	private UIInventoryItem _item_bracelet;

	[SerializeField]
	private ZoomSwitcher _torch_zoom;

	private void Start()
	{
		base.Start();
		base.AddTimer(0.05f, delegate
		{
			AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_05_back", 0f, 0f, 0f, 1f);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20f, 30f, 0f, 10f, 1f);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20f, 30f, 0f, 10f, 1f);
		});
		// The after-wow flag is set only in the innermost callback, after the bracelet dialog.
		// Leaving before that point replays the whole chain on the next Start. The task and access
		// to Loc_05_1 are granted when the second cutscene ends, without waiting for the dialog.
		if (!base.Gamepoint.Checked(this._afterWowMomentGamepoint))
		{
			UIController.Instance.UICutsceneController.StartCutscene("Veronica_at_bridge", delegate
			{
				// Input stays off during the second cutscene and comes back in its end callback.
				UIController.Instance.controlEnabled = false;
				UIController.Instance.UICutsceneController.StartCutscene("Archi_dialog_5", delegate
				{
					UIController.Instance.controlEnabled = true;
					UIController.Instance.UIDialogsController.ButtonOpenDialogItem(this._item_bracelet.name, delegate
					{
						UIController.Instance.UIBBTController.ShowBBT("bbt_loc05_afterWowMoment");
						base.Gamepoint.Check(this._afterWowMomentGamepoint);
					});
					UIController.Instance.UITaskController.AddTask("id_Task_05");
					UIController.Instance.pathfind.MakeLocationAvaliable("Loc_05_1");
				});
			});
		}
		// This covers a torch that was used but whose lit torch was never taken, such as after
		// leaving mid-sequence. The lit torch is offered through a dialog item, and the flag is
		// set when that dialog closes.
		if (!base.Gamepoint.Checked("loc05_zm02_item_lit_torch") && base.Gamepoint.Checked("loc05_zm02_use_torch"))
		{
			UIController.Instance.UIDialogsController.ButtonOpenDialogItem("Item_lit_torch", delegate
			{
				base.Gamepoint.Check("loc05_zm02_item_lit_torch");
			});
		}
	}

	private void Update()
	{
		// This is polled every frame. Once the flag is set, the torch zoom switcher is turned off
		// again on every frame.
		if (base.Gamepoint.Checked("loc05_zm02_use_torch"))
		{
			this._torch_zoom.Active = false;
		}
	}

	protected override void Hint(object sender, EventArgs e)
	{
		// Open zooms run their own Hint, so this one acts only when no zoom is open.
		if (Application.loadedLevelName == "Loc_05" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
		{
			if (this.HintZm01())
			{
				UIHintController.Instance.Hint("zn_01");
			}
			else if (this.HintZm02())
			{
				UIHintController.Instance.Hint("zn_02");
			}
			else if (this.HintZm03())
			{
				UIHintController.Instance.Hint("zn_03");
			}
			else if (this.HintZm04())
			{
				UIHintController.Instance.Hint("zn_04");
			}
			else if (this.HintZm05())
			{
				UIHintController.Instance.Hint("zn_05");
			}
			else
			{
				MapHint.HintMap("Loc_05");
			}
		}
	}

	private bool HintZm01()
	{
		return !base.Gamepoint.Checked("loc05_zm01_item_swword") && base.Gamepoint.Checked("loc05_1_zm05_use_item_brcelet");
	}

	private bool HintZm02()
	{
		return (!base.Gamepoint.Checked("loc05_zm02_use_torch") && base.Gamepoint.Checked("loc05_zm02_item_lit_torch")) || (!base.Gamepoint.Checked("loc05_zm02_use_torch") && base.Gamepoint.Checked("loc05_zm04_item_torch"));
	}

	private bool HintZm03()
	{
		// This returns true whenever the globe part has not been taken, with no precondition.
		// Early on, zn_03 therefore outranks zn_04 and zn_05.
		return !base.Gamepoint.Checked("loc05_zm03_item_globe_part") || (base.Gamepoint.Checked("loc08_zm01_item_fountain_sphere") && !base.Gamepoint.Checked("loc05_zm03_use_fountain_spere"));
	}

	private bool HintZm04()
	{
		return (!base.Gamepoint.Checked("loc05_zm04_item_torch") && base.Gamepoint.Checked("loc05_zm04_use_long_hook")) || (!base.Gamepoint.Checked("loc05_zm04_use_long_hook") && base.Gamepoint.Checked("loc07_item_long_hook"));
	}

	private bool HintZm05()
	{
		return !base.Gamepoint.Checked("loc05_zm05_use_sword") && base.Gamepoint.Checked("loc05_zm01_item_swword");
	}
}
