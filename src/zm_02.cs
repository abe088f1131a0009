/*
 * Handles a zoom where removing a curtain and a stone brings up the figures in _fadeIn, then
 * starts the cutscene that grants the first spell. Whichever of the two clicks comes second
 * triggers the fade in StandUpArchieCheck, and 0.6 s later the zoom closes and FadeInArchi shows
 * the figures and enables the dialog zone. StartMovie later hides them and plays the cutscene.
 * When it ends, StartMovie sets loc01_cs01, reveals the spell, adds a task and disables the dialog
 * zone.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class zm_02 : ZoomBase {

	[SerializeField] private List<ObjectFader> _fadeIn;
	[SerializeField] private List<ObjectFader> _fadeOut;

	public GameObject _dialogArchieZone;


	public void CLICK_curtain()
	{
		FadeOut("z2_curtain_zm", 0.5f);
		FadeOut("z2_curtain", 0.5f);

		Gamepoint.Check("loc01_zm02_curtain");
		
		StandUpArchieCheck();
		
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_1_click_garbage", 0.8f,false);
	}

	public void CLICK_stone()
	{
		FadeOut("z2_stone_zm", 0.5f);
		FadeOut("z2_stone", 0.5f);

		Gamepoint.Check("loc01_zm02_stone");
		
		StandUpArchieCheck();
		
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_1_click_garbage", 0.8f,false);
	}

	private void StandUpArchieCheck()
	{
		if (Gamepoint.Checked("loc01_zm02_curtain") & Gamepoint.Checked("loc01_zm02_stone")) {

			// Runs on each click made after both flags are set; Loc01_archi_standup records that
			// the change happened.
			foreach (ObjectFader fade in _fadeOut)
				fade.FadeOutByTime(0.5f);

			AddTimer(0.6f, () => {

				UIController.Instance.UiZoomController.ButtonCloseZoom();

				FadeInArchi();
			});

			GamepointManager.Instance.Check("Loc01_archi_standup");
		}
	} 

	public void FadeInArchi()
	{
		foreach (ObjectFader fade in _fadeIn)
		{
			fade.FadeInByTime(0.5f);

			// Enabled inside the loop, so an empty _fadeIn leaves the dialog zone off.
			_dialogArchieZone.GetComponent<ActionZoneBase>().Active = true;
			_dialogArchieZone.GetComponent<PolygonCollider2D>().enabled = true;

		}

		print("Archi stand up");
	}

	public void StartMovie()
	{
		UIController.Instance.controlEnabled = false;
		UIController.Instance.ScreenFader.FadeIn(() => {

			foreach (ObjectFader fade in _fadeIn)
				fade.FadeOutByTime(0.1f);
		

			UIController.Instance.UICutsceneController.StartCutscene ("LightSpell", () => {
				
				LocationBase.Instance.gameObject.GetComponent<Loc_01>().Tutor4();
				
				
				UIController.Instance.ScreenFader.FadeOut(null);
				GamepointManager.Instance.Check("loc01_cs01");
				print("cs_end");


				UIController.Instance.UIMagicController.first.SetActive(true);
				// Hides empty slot 0 at once, then pulses the spell icon up to 1.5 and back to 1
				// over 0.5 s each.
				UIController.Instance.UIMagicController.emptySlots[0].DOFade(0f, 0f);

				Animator animator = UIController.Instance.UIMagicController.first.gameObject.GetComponent<Animator>();
				animator.enabled = true;
				UIController.Instance.UIMagicController.first.transform.DOScale(1.5f, 0.5f).OnComplete((delegate
				{
					UIController.Instance.UIMagicController.first.transform.DOScale(1f, 0.5f);
				}));

				UIController.Instance.UIBBTController.ShowBBT("loc01_zm02_bbt_after_dialog_archi");

				UIController.Instance.UITaskController.AddTask("id_Task_02");

				_dialogArchieZone.GetComponent<ActionZoneBase>().Active = false;
				_dialogArchieZone.GetComponent<PolygonCollider2D>().enabled = false;

			});
		});
	}

	public void CLICK_archiBBT()
	{
		AudioManager.Instance.CreateSoundAudioSource("audio/Location_1_click_Archie", 0.8f,false);

		UIController.Instance.UIBBTController.ShowBBT ("loc01_zm02_bbt_on_archi");
	}

	protected override void Hint(object sender, System.EventArgs e)
	{
		// Hints the curtain, then the stone, then asks to close the zoom and sets _hintReady
		// false.
		if (Application.loadedLevelName == "Loc_01" &&
			UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {
			
			if(!Gamepoint.Checked("loc01_zm02_curtain"))
				UIHintController.Instance.Hint("CLICK_curtain");
			else if (!Gamepoint.Checked("loc01_zm02_stone")) {
				UIHintController.Instance.Hint("CLICK_stone");
			}
			else {
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
				UIHintController.Instance._hintReady = false;
			}
		}
	}

}
