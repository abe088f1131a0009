/*
 * Location script for Loc_10, driven by Gamepoint flags that its zoom scripts also set. Start
 * schedules the ambient loops and handles the first visit once. If the minigame was won but the
 * handle not yet pulled, it replays the handle click. Once the rails are switched, it plays the
 * CliffHanger cutscene and then the end dialog. Hint walks the zones in a fixed priority and falls
 * back to the map hint.
 */
using UnityEngine;

public class Loc_10 : LocationBase {

	[SerializeField]
	private ZoomSwitcher _zoom;

	// Use this for initialization
	void Start () {
		base.Start ();
		AddTimer (0.05f, () => {
			AudioManager.Instance.CreateRepeatableAudioSource ("audio/Loc_10_back");
			AudioManager.Instance.CreateRepeatableAudioSource ("audio/ambience_add_tension_2",20f,30f,0f,10f);
			AudioManager.Instance.CreateRepeatableAudioSource ("audio/ambience_add_tension_1",20f,30f,0f,10f);
		});

		// The flag is set right after it is tested, so the intro BBT and the map unlock happen
		// only on the first entry.
		if(!Gamepoint.Checked("loc10_first_time")){
			Gamepoint.Check("loc10_first_time");
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc10_first_time");
			UIController.Instance.pathfind.MakeLocationAvaliable("Loc_10");
		}

		if(Gamepoint.Checked("loc10_mg_win")){
			if(!Gamepoint.Checked("loc10_zm01_click_handle")){
				// On returning from a won minigame with the handle still unpulled, the zoom's
				// left-click handler is invoked after 1 s.
				AddTimer(1f, ()=> {
					_zoom.OnLeftPointerClick();
				});
			}
			if(!Gamepoint.Checked("loc10_item_droped")){
				Gamepoint.Check("loc10_item_droped");
			}
		}

		// This is checked on every entry, so re-entering after the rails switch plays the cutscene
		// again. Loc_10_zm03.ClickLever sets this flag.
		if(Gamepoint.Checked("loc10_zm03_rails_switch")){
			UIController.Instance.UICutsceneController.StartCutscene("CliffHanger",()=>{
				UIController.Instance.UIDialogsController.ButtonOpenEndDialog();
			});
		}

	}

	/// <summary>
	/// Loc_10_zm01.ClickHandle calls this, so the sledgehammer sound plays 6.3 s after the handle
	/// is pulled.
	/// </summary>
	public void DropHummer(){
		AddTimer(6.3f, ()=>{
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_10_sledgehammer_falls");});
	}

	public void BBT_shine(){
		UIController.Instance.UIBBTController.ShowBBT("loc10_bbt_shine");
	}

	public void ItemHammerParts(string _gamepoint){
		Gamepoint.Check(_gamepoint);
	}

	protected override void Hint (object sender, System.EventArgs e) {
		// Answers only in this scene and only with no zoom open. The first matching check wins:
		// zone 1, zone 3, zone 4, the hammer head, then the map.
		if (Application.loadedLevelName == "Loc_10" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null) {
			if(HintZm01()){
				UIHintController.Instance.Hint ("zn_1");
				return;
			}
			if(HintZm03()){
				UIHintController.Instance.Hint ("zn_3");
				return;
			}
			if(HintZm04()){
				UIHintController.Instance.Hint ("zn_4");
				return;
			}
			if(!Gamepoint.Checked("loc10_item_hammer_head") && Gamepoint.Checked("loc10_zm01_click_handle")){
				UIHintController.Instance.Hint ("Item_hammer_head_zone");
				return;
			}
			MapHint.HintMap ("Loc_10");
		}
	}

	/// <summary>
	/// Close to the checks in Loc_10_zm01.Hint, plus a case for the rail lever placed before the
	/// fuse. An uncleaned broken fuse alone already makes it true.
	/// </summary>
	private bool HintZm01(){
		if(!Gamepoint.Checked("loc10_zm01_use_item_fuse") && Gamepoint.Checked("loc08_1_z1_item_fuse_2")){
			return true;
		}
		if(!Gamepoint.Checked("loc10_zm01_use_item_prisms") && Gamepoint.Checked("loc09_zm03_item_prism")){
			return true;
		}

		if(Gamepoint.Checked("loc10_zm03_use_item_rail_lever") && !Gamepoint.Checked("loc10_zm01_use_item_fuse")){
			return true;
		}
		if(!Gamepoint.Checked("loc10_zm01_clean_broken_fuse")){
			return true;
		}
		if(!Gamepoint.Checked("loc10_zm01_click_handle") && Gamepoint.Checked("loc10_mg_win")){
			return true;
		}
		return false;
	}

	/// <summary>
	/// True until the arrow is taken. After that it is true while the lever, bolts or switch step
	/// is pending with its prerequisite met, as in Loc_10_zm03.Hint.
	/// </summary>
	private bool HintZm03(){
		if(!Gamepoint.Checked("loc10_zm04_item_arrow")){
			return true;
		}
		if(!Gamepoint.Checked("loc10_zm03_use_item_rail_lever") && Gamepoint.Checked("loc09_zm04_item_rail_lever")){
			return true;
		}

		if(Gamepoint.Checked("loc10_zm03_use_item_rail_lever") && !Gamepoint.Checked("loc10_zm03_use_item_bolts")){
			return true;
		}
		if(Gamepoint.Checked("loc10_zm03_use_item_bolts") && !Gamepoint.Checked("loc10_zm03_rails_switch")){
			return true;
		}
		return false;
	}
	private bool HintZm04(){
		if(!Gamepoint.Checked("loc10_zm04_item_clippers")){
			return true;
		}
		return false;
	}
}
