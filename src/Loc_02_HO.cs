/*
 * Runs a two-phase hidden-object scene in which the player collects eight items and then uses them
 * on scene objects. Progress lives in Gamepoint flags, which the action handlers set and which
 * Start reads to rebuild the scene's layout, sounds and tutorial step on load. Update lets the
 * player pick up a draggable item with the mouse and hold it as cursorItem; each click handler
 * branches on which item is held, if any. After each pickup, SecondPhase checks whether all eight
 * collect flags are set, and End opens the next locations once both the chain and coach flags are
 * set.
 */
using UnityEngine;

using System;

using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Scene controller whose public methods are called by clickable zones; each handler either applies
/// the held item, collects an object, or shows a text bubble.
/// </summary>
public class Loc_02_HO : LocationBase {
	/// <summary>
	/// Item currently held under the pointer, or null when nothing is held. Handlers compare its
	/// GameObject name (for example "bucket1" or "_saw") to decide which use applies.
	/// </summary>
	public GameObject cursorItem;
	
	
	//1-ый этап
	public GameObject firstPhaseUI;
	//2-ой этап
	public GameObject secondPhaseUI;
	
	/// <summary>
	/// Root of the in-scene item row. It is moved between y -2.5 and 0 (or -1.35 on reload) to
	/// match the phase.
	/// </summary>
	public GameObject items;
	
	[SerializeField]
	private Animator _animator;

	/// <summary>
	/// Prefab spawned once in Bonfire when water reaches the fire.
	/// </summary>
	public ParticleSystem electro; 

	[SerializeField]
	private ActionZoneBase _finishSwitcher;

	/// <summary>
	/// Random.Range with integer bounds excludes the upper bound, so wrongNum is 0, 1 or 2, and one
	/// of the three wrong-item bubbles is chosen with equal odds.
	/// </summary>
	private void ShowWrongBBT()
	{
		int wrongNum = UnityEngine.Random.Range(0, 3);
		switch(wrongNum)
		{
			case 0: UIController.Instance.UIBBTController.ShowBBT("loc02_ho_wrong_bbt_1"); break;
			case 1: UIController.Instance.UIBBTController.ShowBBT("loc02_ho_wrong_bbt_2"); break;
			case 2: UIController.Instance.UIBBTController.ShowBBT("loc02_ho_wrong_bbt_3"); break;
		}
	}

	/// <summary>
	/// Ends the current tutorial step and queues step 11 half a second later. It does nothing when
	/// the tutorial is off or step 10 is already recorded.
	/// </summary>
	public void Tutor10()
	{
		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && !Gamepoint.Checked("tutorial_step10"))
		{
			UIController.Instance.UITutorial.EndCurrentTutorialStep();
			AddTimer(0.5f, delegate {
				UIController.Instance.UITutorial.StartTutorialStep(11);
			});
		}
	}
		
	/// <summary>
	/// Closes whatever tutorial step is open. Update calls it when an item is picked up during step
	/// 12.
	/// </summary>
	public void TutorEnd()
	{
		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off)
		{
			UIController.Instance.UITutorial.EndCurrentTutorialStep();
		}
	}
	
	// Use this for initialization
	void Start () {
		// The LocationBase setup runs first, so AddTimer and the fade helpers below have their
		// base state.
		base.Start();

		// A saw or valve use that started but was interrupted by leaving the scene still counts on
		// reload, because the "used" flag is set before the animation and its result flag is set
		// only after it.
		if(Gamepoint.Checked("loc02_ho01_saw_used"))
		{
			Gamepoint.Check("loc02_ho01_bars");
		}

		if(Gamepoint.Checked("loc02_ho01_valve_used"))
		{
			Gamepoint.Check("loc02_ho01_steam");
		}
		
		//звук		
		AddTimer(0.05f, delegate {
			AudioManager.Instance.CreateRepeatableAudioSource("audio/Loc_02_back", 0, 0, 0, 1);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_2", 20, 30, 0f, 10, 1);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/ambience_add_tension_1", 20, 30, 0f, 10, 1);
		});
		//звук
		End();

		// Chooses which tutorial step to resume. The three conditions exclude each other: 10 when
		// step 10 is unseen, 11 when only step 10 is seen, and 12 once the second phase is reached
		// and step 11 is seen.
		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && !Gamepoint.Checked("tutorial_step10"))
		{
			AddTimer(0.5f, delegate {
				UIController.Instance.UITutorial.StartTutorialStep(10);
			});
		}
		
		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && Gamepoint.Checked("tutorial_step10") && !Gamepoint.Checked("tutorial_step11"))
		{
			AddTimer(0.5f, delegate {
				UIController.Instance.UITutorial.StartTutorialStep(11);
			});
		}

		if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && 
			Gamepoint.Checked("tutorial_step11") && 
			Gamepoint.Checked("loc02_ho01_secondphase") &&
			!Gamepoint.Checked("tutorial_step12")) 
		{
			AddTimer(0.5f, delegate {
				UIController.Instance.UITutorial.StartTutorialStep(12);
			});
		}


		// The fire loop plays until the bonfire is put out. The wires loop plays only between the
		// bonfire and the switch being turned off, and Bonfire and SwitchTurn mirror these at
		// runtime.
		if(!Gamepoint.Checked("loc02_ho01_bonfire"))
		{
			AddTimer(0.5f,delegate{AudioManager.Instance.CreateRepeatableAudioSource("audio/HO_Balcony_fire", 0, 0, 0, 0.8f);});
			
		}
		if(!Gamepoint.Checked("loc02_ho01_switch_turn")&&Gamepoint.Checked("loc02_ho01_bonfire"))
		{
			AudioManager.Instance.CreateRepeatableAudioSource("audio/HO_Balcony_wires", 0, 0, 0, 0.8f);
		}
		
		// Before the second phase the first-phase panel sits at y 103 and the items row is low;
		// afterwards the panel is at -103, matching where SecondPhase animates it.
		if(!Gamepoint.Checked("loc02_ho01_secondphase")){
			//позиции
			firstPhaseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 103);
			items.transform.position = new Vector2(0, -2.5f);
			UIController.Instance.UIInventoryController.transform.position = new Vector2(0, -1.45f);
		}
		else{
			//позиции
			firstPhaseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -103);
			items.transform.position = new Vector2(0, -1.35f);
		}
		secondPhaseUI.transform.DOMove(new Vector3(0, 0), 0.2f);
		
		// When the scene is already finished, the second-phase panel is moved to the inventory's
		// usual height instead of the inventory itself.
		if(!Gamepoint.Checked("loc02_ho01_end")){
			UIController.Instance.UIInventoryController.transform.position = new Vector2(0, -1.45f);
		}
		else {
			secondPhaseUI.transform.DOMove(new Vector2(0, -1.45f), 0.2f);
		}
		UIController.Instance.ScreenFader.FadeOut(null);

		// Removing before adding keeps exactly one Hint subscription, even when Start runs again
		// for a reused controller.
		UIHintController.Instance.HintEvent -= Hint;
		UIHintController.Instance.HintEvent += Hint;
	}
	
	/// <summary>
	/// Three-step faucet. Holding bucket1 places the empty bucket. A later click with nothing held
	/// fills it. Any other case shows the faucet bubble.
	/// </summary>
	public void Faucet(){
		if(cursorItem && cursorItem.name == "bucket1" && !Gamepoint.Checked("loc02_ho01_bucket_place")){
			Debug.Log("loc02_ho01_bucket_place");
			Gamepoint.Check("loc02_ho01_bucket_place");
			FadeOut("bucket1", 0.1f);
			FadeIn("bucket_empty", 0.5f);
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_place_empty_bucket",0.8f);
		}else if(Gamepoint.Checked("loc02_ho01_bucket_place") && !Gamepoint.Checked("loc02_ho01_faucet")){
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_water_in_bucket",0.8f);
			FadeIn("bucket", 0.5f);
			FadeIn("water", 0.5f);
			FontDeleteYellow("bucket_");
			// The filled state is applied only if the bucket has not been collected during that
			// second. Example: if the player clicks the bucket 0.5 s after filling starts, Bucket
			// fails because the faucet flag is still unset, so this timer still fills it.
			AddTimer(1,delegate{if(!Gamepoint.Checked("loc02_ho01_bucket")){
			Debug.Log("loc02_ho01_faucet");
			Gamepoint.Check("loc02_ho01_faucet");
			FadeIn("bucket_water", 0.5f);
			FadeOut("water", 0.5f);
			FadeOut("bucket_empty",0.5f);
			}
											 });
		}else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_faucet");
		}
	}
	/// <summary>
	/// Collects the filled bucket. It needs an empty hand and the faucet flag. SecondPhase runs on
	/// every path, including wrong clicks.
	/// </summary>
	public void Bucket(){
		if(cursorItem){ShowWrongBBT();}
		else if(Gamepoint.Checked("loc02_ho01_faucet") && !Gamepoint.Checked("loc02_ho01_bucket")){
			Debug.Log("loc02_ho01_bucket");
			Gamepoint.Check("loc02_ho01_bucket");
			FadeOut("bucket", 0.5f);
			FadeIn("_bucket", 0.5f);
			FontFadeOut("bucket_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
		}
		else{ShowWrongBBT();}
		SecondPhase();
	}
	public void Cracks_BBT(){
		UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_cracks");
	}
	
	/// <summary>
	/// Opening the box reveals the switch and marks its counter entry as findable.
	/// </summary>
	public void Box(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Debug.Log("loc02_ho01_box");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_open_box",0.8f);
			Gamepoint.Check("loc02_ho01_box");
			FadeIn("box_open", 0.5f);
			FadeIn("switch", 0.5f);
			FontDeleteYellow("switch_");
		}
	}
	
	/// <summary>
	/// Scrap needs two steps: wipe the dirt with the rag, then collect the scrap. Input is disabled
	/// for the 2.01 s rag animation.
	/// </summary>
	public void Scrap(){
		if(cursorItem && cursorItem.name == "rag" && !Gamepoint.Checked("loc02_ho01_rag")){
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_cloth",0.8f);
			Debug.Log("loc02_ho01_rag");
			Gamepoint.Check("loc02_ho01_rag");
			FadeOut("dirt", 0.01f);
			FadeOut("rag", 0.01f);
			FontDeleteYellow("scrap_");
			_animator.Play("Loc_02_HO_Rag");
			UIController.Instance.controlEnabled = false;
			AddTimer(2.01f, delegate {
			UIController.Instance.controlEnabled = true;
			});
		}
		else if(cursorItem){ShowWrongBBT();}
		else if(Gamepoint.Checked("loc02_ho01_rag") && !Gamepoint.Checked("loc02_ho01_scrap")){
			Debug.Log("loc02_ho01_scrap");
			Gamepoint.Check("loc02_ho01_scrap");
			FadeOut("scrap (1)", 0.5f);
			FadeIn("_scrap", 0.5f);
			FontFadeOut("scrap_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
		}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_scrap");
		}
		SecondPhase();
	}
	
	/// <summary>
	/// Same two-step pattern as Scrap. The hammer frees the saw (input is locked for 1.01 s), and a
	/// later empty-hand click collects it.
	/// </summary>
	public void Saw(){
		if(cursorItem && cursorItem.name == "hammer" && !Gamepoint.Checked("loc02_ho01_hammer")){
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_hammer",0.8f);
			Debug.Log("loc02_ho01_hammer");
			Gamepoint.Check("loc02_ho01_hammer");
			FadeOut("hammer", 0.01f);
			FadeOut("saw_1", 1f);
			FadeOut("shSaw_1", 1f);
			FadeIn("saw_2", 1f);
			FontDeleteYellow("saw_");
			_animator.Play("Loc_02_HO_Hammer");
			UIController.Instance.controlEnabled = false;
			AddTimer(1.01f, delegate {
			UIController.Instance.controlEnabled = true;
			});
		}
		else if(cursorItem){ShowWrongBBT();}
		else if(Gamepoint.Checked("loc02_ho01_hammer") && !Gamepoint.Checked("loc02_ho01_saw")){
			Gamepoint.Check("loc02_ho01_saw");
			FadeOut("saw_2", 0.5f);
			FadeIn("_saw", 0.5f);
			FontFadeOut("saw_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
		}
		else{
			Debug.Log("HERE");
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_saw");
		}
		SecondPhase();
	}
	
	/// <summary>
	/// Collects the switch. SecondPhase is called only on success here, unlike Bucket or Scrap.
	/// </summary>
	public void Switch(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Debug.Log("loc02_ho01_switch");
			Gamepoint.Check("loc02_ho01_switch");
			FadeOut("switch", 0.5f);
			FadeIn("_switch", 0.5f);
			FontFadeOut("switch_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
			SecondPhase();
		}
	}
	
	/// <summary>
	/// Clearing the garbage sets only its own flag. The valve hint waits on that flag, but Valve
	/// itself does not check it.
	/// </summary>
	public void Garbage(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Gamepoint.Check("loc02_ho01_garbage");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_move_trash",0.8f);
			FadeOut("trash1", 0.5f);
			FadeOut("trash2", 0.5f);
		}
	}
	public void Valve(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Gamepoint.Check("loc02_ho01_valve");
			FadeOut("valve", 0.5f);
			FadeIn("_valve", 0.5f);
			FontFadeOut("valve_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
			SecondPhase();
		}
	}

	/// <summary>
	/// Shows the glove sprite; it is called from outside this class, likely at the end of the knife
	/// animation.
	/// </summary>
	public void ShowGlove(){
		FadeIn("glove", 0.01f);
	}
	
	/// <summary>
	/// Cutting the glove free with the knife locks input for 2.01 s. A held rag gets its own
	/// bubble, any other held item gets a wrong-item bubble, and an empty hand gets the glove
	/// description.
	/// </summary>
	public void Glove(){
		if(cursorItem && cursorItem.name == "knife" && !Gamepoint.Checked("loc02_ho01_knife")){
			Gamepoint.Check("loc02_ho01_knife");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_knife",0.8f);
			_animator.Play("Loc_02_HO_Knife");
			FadeOut("knife", 0.01f);
			FadeOut("glove (1)", 0.01f);
			FontDeleteYellow("glove_");
			UIController.Instance.controlEnabled = false;
			AddTimer(2.01f, delegate {
			UIController.Instance.controlEnabled = true;
			});
		}
		else if(cursorItem && cursorItem.name == "rag"){
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_RagGlass");
		}
		else if( cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_glove");
		}
	}
	
	/// <summary>
	/// Collects the freed glove and counts toward the second phase.
	/// </summary>
	public void GloveGet(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Gamepoint.Check("loc02_ho01_glove");
			FadeOut("glove", 0.1f);
			FadeIn("_glove", 0.5f);
			FontFadeOut("glove_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
			SecondPhase();
		}
	}
	
	/// <summary>
	/// Pouring the filled bucket (_bucket) on the fire swaps the fire loop for the wires loop,
	/// consumes the bucket, spawns the electro effect, stops the torch particles and locks input
	/// for 1.01 s.
	/// </summary>
	public void Bonfire(){
		if(cursorItem && cursorItem.name == "_bucket" && !Gamepoint.Checked("loc02_ho01_bonfire")){
			Gamepoint.Check("loc02_ho01_bonfire"); 
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_water_bucket",0.8f);
			AudioManager.Instance.CreateRepeatableAudioSource("audio/HO_Balcony_wires",0,0,0,0.8f);
			AudioManager.Instance.DeleteAmbientAudioSource("audio/HO_Balcony_fire");
			FadeOut("fireplace", 0.5f);
			FadeOut("_bucket", 0.1f);
			FadeOut("bucket_", 0.1f);
			FadeIn("puddle", 0.5f);
			Instantiate(electro);
			ParticleOff("Torch");
			_animator.Play("Loc_02_HO_Water");
			UIController.Instance.controlEnabled = false;
			AddTimer(1.01f, delegate {
			UIController.Instance.controlEnabled = true;
			});
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_bonfire");
		}
	}

	/// <summary>
	/// Shows whichever bubble key the calling zone passes in.
	/// </summary>
	public void BBT_fire_elec(string _bbt){
		UIController.Instance.UIBBTController.ShowBBT(_bbt);
	}
	
	/// <summary>
	/// Placing the collected switch sets the electro flag and shows the switch in its on state.
	/// Every other case, with or without a held item, shows a wrong-item bubble.
	/// </summary>
	public void Electro(){
		if(cursorItem && cursorItem.name == "_switch" && !Gamepoint.Checked("loc02_ho01_electro")){
			Gamepoint.Check("loc02_ho01_electro");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_lever_place",0.8f);
			FadeIn("switch_on", 0.5f);
			FadeOut("_switch", 0.1f);
			FadeOut("switch_", 0.1f);
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			ShowWrongBBT();
		}
	}
	public void ElectroBBT(){
		UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_ElectroBBT");
	}
	
	/// <summary>
	/// Turning the switch off stops the wires loop. Balcony requires this flag before the scrap can
	/// be used.
	/// </summary>
	public void SwitchTurn(){
		if(cursorItem){ShowWrongBBT();}
		else if(!Gamepoint.Checked("loc02_ho01_switch_turn")){
			Gamepoint.Check("loc02_ho01_switch_turn");
			FadeIn("switch_off", 0.5f);
			FadeOut("switch_on", 0.5f);
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_lever_off",0.8f);
			AudioManager.Instance.DeleteAmbientAudioSource("audio/HO_Balcony_wires");
		}
		else{ShowWrongBBT();}
	}
	
	/// <summary>
	/// Using the scrap on the balcony works only after the power is off. Input is locked for 1.05 s
	/// while the trash animation plays.
	/// </summary>
	public void Balcony(){
		if(Gamepoint.Checked("loc02_ho01_switch_turn") && cursorItem && cursorItem.name == "_scrap" && !Gamepoint.Checked("loc02_ho01_balcony")){
			Gamepoint.Check("loc02_ho01_balcony");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_scrap",0.8f);
			_animator.Play("Loc_02_HO_Trash");
			FadeOut("balcony", 0.01f);
			FadeOut("_scrap", 0.01f);
			FadeOut("scrap_", 0.01f);
			UIController.Instance.controlEnabled = false;
			AddTimer(1.05f, delegate {
			UIController.Instance.controlEnabled = true;
			});
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_Balcony");
		}
	}
	
	/// <summary>
	/// Sawing the bars sets saw_used at once but sets bars only after 2.01 s, when the beams turn
	/// to splinters and the steam loop starts. A second saw use is still possible during that
	/// window because the bars flag is still unset.
	/// </summary>
	public void Bars(){
		if(cursorItem && cursorItem.name == "_saw" && !Gamepoint.Checked("loc02_ho01_bars")){
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_saw",0.8f);
			Gamepoint.Check("loc02_ho01_saw_used");
			FadeOut("saw_", 0.1f);
			FadeOut("_saw", 0.1f);
			_animator.Play("Loc_02_HO_Saw");
			UIController.Instance.controlEnabled = false;
			AddTimer(2.01f, delegate {
			AudioManager.Instance.CreateRepeatableAudioSource("audio/HO_Balcony_steam",0,0,0,0.8f);
			Gamepoint.Check("loc02_ho01_bars");
			FadeOut("beams", 0.5f);
			FadeIn("flinders", 0.5f);
			FadeOut("fg_glove_part1",0.1f);
			UIController.Instance.controlEnabled = true;
			});
		}
		
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_bars");
		}
	}
	
	/// <summary>
	/// Closing the steam with the valve mirrors Bars: valve_used is set at once, and steam is set
	/// after 2.35 s along with stopping the steam loop and smoke.
	/// </summary>
	public void Steam(){
		if(cursorItem && cursorItem.name == "_valve" && !Gamepoint.Checked("loc02_ho01_steam")){
			Gamepoint.Check("loc02_ho01_valve_used");
			FadeOut("_valve", 0.1f);
			FadeOut("valve_", 0.1f);
			_animator.Play("Loc_02_HO_Valve");
			UIController.Instance.controlEnabled = false;
			AddTimer(2.35f, delegate {
			AudioManager.Instance.DeleteAmbientAudioSource("audio/HO_Balcony_steam");
			Gamepoint.Check("loc02_ho01_steam");
			FadeIn("valve_2", 0.1f);
			ParticleOff("WhiteSmoke");
			UIController.Instance.controlEnabled = true;
			});
		}
        
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_steam");
		}
	}
	
	/// <summary>
	/// Clears the glass shards with the collected glove (_glove).
	/// </summary>
	public void Glass(){
		Debug.Log("22");
		if(cursorItem && cursorItem.name == "_glove" && !Gamepoint.Checked("loc02_ho01_shards")){
			Debug.Log("2233");
			Gamepoint.Check("loc02_ho01_shards");
			FadeOut("glass_1", 0.5f);
			FadeOut("_glove", 0.1f);
			FadeOut("glove_", 0.1f);
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_Glass");
		}
	}
	
	/// <summary>
	/// Collects the pliers once. Any later click, with or without a held item, gives a wrong-item
	/// bubble.
	/// </summary>
	public void PilersGet(){
		if(cursorItem){ShowWrongBBT();}
		else if(!Gamepoint.Checked("loc02_ho01_pliers_get")){
			Gamepoint.Check("loc02_ho01_pliers_get");
			FadeOut("nippers", 0.5f);
			FadeIn("_nippers", 0.5f);
			FontFadeOut("nippers_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
		}
		else{ShowWrongBBT();}
		SecondPhase();
	}
	
	/// <summary>
	/// Collects the wheel. This is the first item the hint chain points to.
	/// </summary>
	public void Wheel(){
		if(cursorItem){ShowWrongBBT();}
		else{
			Gamepoint.Check("loc02_ho01_wheel");
			FadeOut("wheel", 0.5f);
			FadeIn("_wheel", 0.5f);
			FontFadeOut("wheel_");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Click_General",0.8f);
		}
		SecondPhase();
	}
	
	/// <summary>
	/// Fitting the wheel sets the coach flag. End runs after every click, so the finish can trigger
	/// here if the chain was already cut.
	/// </summary>
	public void Coach(){
		if(cursorItem && cursorItem.name == "_wheel" && !Gamepoint.Checked("loc02_ho01_coach")){
			Gamepoint.Check("loc02_ho01_coach");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_wheel",0.8f);
			FadeIn("wheel_place", 0.5f);
			FadeOut("_wheel", 0.1f);
			FadeOut("wheel_", 0.1f);
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_coach");
		}
		End();
	}
	
	/// <summary>
	/// Cutting the chain locks input for 2.05 s. End is called only after the chains fade, so the
	/// finish cutscene waits for the animation.
	/// </summary>
	public void Chain(){
		if(cursorItem && cursorItem.name == "_nippers" && !Gamepoint.Checked("loc02_ho01_chain")){
			Gamepoint.Check("loc02_ho01_chain");
			AudioManager.Instance.CreateSoundAudioSource("audio/HO_Balcony_use_cutters",0.8f);
			FadeOut("_nippers", 0.1f);
			_animator.Play("Loc_02_HO_Nippers");
			UIController.Instance.controlEnabled = false;
			AddTimer(2.05f, delegate {
			FadeOut("chains", 0.5f);
			UIController.Instance.controlEnabled = true;
			End();
			});
		}
		else if(cursorItem){ShowWrongBBT();}
		else{
			UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_chain");
		}
	}
	
	/// <summary>
	/// Runs once. It needs both the chain and coach flags and sets the end flag, so later calls
	/// from Start, Coach or Chain do nothing.
	/// </summary>
	private void End(){
		if(Gamepoint.Checked("loc02_ho01_chain") && Gamepoint.Checked("loc02_ho01_coach") && !Gamepoint.Checked("loc02_ho01_end")){
			UIController.Instance.pathfind.MakeLocationAvaliable("Loc_03");
			UIController.Instance.pathfind.MakeLocationAvaliable("Loc_04");
			
			// The flag and fades below run right after the cutscene is requested; only the closing
			// bubble waits for the cutscene's callback.
			UIController.Instance.UICutsceneController.StartCutscene("loc_2_ho_Cart", () => {
				UIController.Instance.UIBBTController.ShowBBT("loc02_ho_bbt_end");
			});
						
			Gamepoint.Check("loc02_ho01_end");
			FadeOut("cart_ho", 0.5f);
			FadeOut("wheel_place", 0.5f);
			UIController.Instance.UIInventoryController.transform.DOMove(Vector3.zero, 0.2f);
			secondPhaseUI.transform.position = new Vector2(0, -1.35f);
		}
	}

	/// <summary>
	/// Leaving the scene shows the inventory, fades to black, plays the square cutscene, and only
	/// in its callback sets the flag, unlocks Loc_03 and loads it.
	/// </summary>
	public void GoToLoc03()
	{
		UIController.Instance.UIInventoryController.gameObject.SetActive(true);
		UIController.Instance.ScreenFader.FadeIn(() => {

			UIController.Instance.UICutsceneController.StartCutscene("square", () => {
				Gamepoint.Check("loc02_ho01_cs");
				UIController.Instance.pathfind.MakeLocationAvaliable("Loc_03");
                Application.LoadLevel("Loc_03");
			});

        });
	}
	
	/// <summary>
	/// The second phase needs all eight collect flags: bucket, saw, scrap, switch, valve, glove,
	/// wheel and pliers. Whichever pickup completes the set triggers it; for example, if the wheel
	/// is the last one, Wheel's call here succeeds.
	/// </summary>
	private void SecondPhase(){
		//ищем условия для второй фазы
		if(Gamepoint.Checked("loc02_ho01_bucket") && 
		   Gamepoint.Checked("loc02_ho01_saw") && 
		   Gamepoint.Checked("loc02_ho01_scrap") && 
		   Gamepoint.Checked("loc02_ho01_switch")&&
		   Gamepoint.Checked("loc02_ho01_valve")&&
		   Gamepoint.Checked("loc02_ho01_glove")&&
		   Gamepoint.Checked("loc02_ho01_wheel")&&
		   Gamepoint.Checked("loc02_ho01_pliers_get"))
		{ 		
			// Queues tutorial step 12 only when it has not been recorded yet.
			if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off && !Gamepoint.Checked("tutorial_step12"))
			{
				AddTimer(0.5f, delegate {
					UIController.Instance.UITutorial.StartTutorialStep(12);
				});
			}

			//перевод флага на включение второй фазы
			Gamepoint.Check("loc02_ho01_secondphase");
			// Slides the first-phase panel down to y -103 and lifts the items row to 0, the same
			// layout Start restores for a saved second phase.
			firstPhaseUI.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -103), 0.5f);
			items.transform.DOMove(new Vector2(0, 0), 0.5f);
		}
		
	}
	/// <summary>
	/// Disables the held item's polygon collider; this is valid only while cursorItem is set.
	/// </summary>
	public void ColliderSwitchOff(){
		cursorItem.GetComponent<PolygonCollider2D>().enabled = false;
	}

	void Update()
	{
		// The F key finishes the scene at once for the two profile names checked: it sets the end
		// flag, unlocks both locations and clicks the finish zone.
		if (Input.GetKeyDown(KeyCode.F))
		{
			if (ProfileManager.Instance.CurrentProfile.name == "Cheater" || ProfileManager.Instance.CurrentProfile.name == "editor")
			{
				Debug.Log("Skipped HO");
				if (!Gamepoint.Checked("loc02_ho01_end"))
				{
					UIController.Instance.UIInventoryController.transform.DOMove(Vector3.zero, 0.2f);
					firstPhaseUI.transform.position = new Vector2(0, -1.35f);
					secondPhaseUI.transform.position = new Vector2(0, -1.35f);

					UIController.Instance.pathfind.MakeLocationAvaliable("Loc_03");
					UIController.Instance.pathfind.MakeLocationAvaliable("Loc_04");
					Gamepoint.Check("loc02_ho01_end");

					_finishSwitcher.OnLeftPointerClick();
				}
			}
		}

		// While an item is held it follows the pointer: mouse pixel coordinates are converted to
		// world space each frame.
		if (cursorItem != null)
		{
			cursorItem.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 pos = Camera.main.ScreenToWorldPoint(cursorItem.transform.position);
			cursorItem.transform.position = pos;
			
			// Any left press while holding drops the item. CurrentPickedObject is cleared at once,
			// but cursorItem stays set until the 0.15 s scale tween and the 0.5 s return tween
			// both finish.
			if(Input.GetMouseButtonDown(0)){
				UIController.Instance.UIInventoryController.CurrentPickedObject = null;
				
				cursorItem.transform.DOScaleX(1.0f, 0.15f).OnComplete(() => {
					cursorItem.transform.DOMove(new Vector3(cursorItem.GetComponent<DragAndDrop>()._posLocX, cursorItem.GetComponent<DragAndDrop>()._posLocY, 0f), 0.5f).OnComplete(() => {
						// After returning, the item gets back its stored sort order and its
						// collider, so it can be picked again.
						cursorItem.transform.position = new Vector3(cursorItem.GetComponent<DragAndDrop>()._posLocX, cursorItem.GetComponent<DragAndDrop>()._posLocY, 0f);
						cursorItem.GetComponent<SpriteRenderer>().sortingOrder = cursorItem.GetComponent<DragAndDrop>()._curSortOrder;
						cursorItem.GetComponent<Collider2D>().enabled = true;
						cursorItem = null;
					});
				});
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			// Only colliders tagged DragObject whose DragAndDrop is Active can be picked.
			if (hit.collider != null && hit.collider.tag == "DragObject" && hit.collider.gameObject.GetComponent<DragAndDrop>().Active)
			{
				UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;

				cursorItem = hit.collider.gameObject;

                DragAndDrop currentItem = cursorItem.GetComponent<DragAndDrop>();
                if (UIController.Instance.UITutorial.CurrentTutorialStep == 12)
                {
                    TutorEnd();
                }
				// The current position is stored so that dropping can tween the item back to this
				// spot.
				currentItem._posLocX = currentItem.transform.position.x;
				currentItem._posLocY = currentItem.transform.position.y;
				cursorItem.GetComponent<SpriteRenderer>().sortingOrder = currentItem._setOrder;
				// With its collider off, the held item no longer catches pointer raycasts while it
				// is carried.
				cursorItem.GetComponent<Collider2D>().enabled = false;

				UIController.Instance.UIInventoryController.CurrentPickedObject = currentItem.gameObject.GetComponent<DraggableObjectBase>();
			}
		}
	}

	/// <summary>
	/// Hints run only in this scene with no zoom open. The first unmet step in the chain wins; for
	/// example, with the wheel collected but no bucket placed, the hint points from bucket1 to the
	/// faucet.
	/// </summary>
	protected override void Hint(object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_02_HO" && UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
		{
			if (!Gamepoint.Checked("loc02_ho01_wheel"))
			{
				UIHintController.Instance.Hint("wheel");
			}
			else if (Gamepoint.Checked("loc02_ho01_wheel") && !Gamepoint.Checked("loc02_ho01_bucket_place"))
			{
				UIHintController.Instance.Hint("bucket1", "faucet");
			}
			else if (Gamepoint.Checked("loc02_ho01_bucket_place") && !Gamepoint.Checked("loc02_ho01_faucet"))
			{
				UIHintController.Instance.Hint("faucet");
			}
			else if (Gamepoint.Checked("loc02_ho01_faucet") && !Gamepoint.Checked("loc02_ho01_bucket"))
			{
				UIHintController.Instance.Hint("bucket");
			}
			else if (!Gamepoint.Checked("loc02_ho01_pliers_get"))
			{
				UIHintController.Instance.Hint("nippers");
			}
			else if (!Gamepoint.Checked("loc02_ho01_box"))
			{
				UIHintController.Instance.Hint("box");
			}
			else if (!Gamepoint.Checked("loc02_ho01_switch") && Gamepoint.Checked("loc02_ho01_box"))
			{
				UIHintController.Instance.Hint("switch");
			}
			else if (!Gamepoint.Checked("loc02_ho01_rag"))
			{
				UIHintController.Instance.Hint("rag", "scrap");
			}
			else if (Gamepoint.Checked("loc02_ho01_rag") && !Gamepoint.Checked("loc02_ho01_scrap"))
			{
				UIHintController.Instance.Hint("scrap (1)");
			}
			else if (!Gamepoint.Checked("loc02_ho01_hammer"))
			{
				UIHintController.Instance.Hint("hammer", "saw");
			}
			else if (Gamepoint.Checked("loc02_ho01_hammer") && !Gamepoint.Checked("loc02_ho01_saw"))
			{
				UIHintController.Instance.Hint("saw_2");
			}
			else if(!Gamepoint.Checked("loc02_ho01_garbage"))
			{
				UIHintController.Instance.Hint("garbage");
			}
			else if (Gamepoint.Checked("loc02_ho01_garbage") && !Gamepoint.Checked("loc02_ho01_valve"))
			{
				UIHintController.Instance.Hint("valve");
			}
			else if (!Gamepoint.Checked("loc02_ho01_knife"))
			{
				UIHintController.Instance.Hint("knife", "glove_ho");
			}
			else if (Gamepoint.Checked("loc02_ho01_knife") && !Gamepoint.Checked("loc02_ho01_glove"))
			{
				UIHintController.Instance.Hint("glove");
			}
			else if (Gamepoint.Checked("loc02_ho01_secondphase") && !Gamepoint.Checked("loc02_ho01_bonfire"))
			{
				UIHintController.Instance.Hint("_bucket", "bonfire");
			}
			else if (Gamepoint.Checked("loc02_ho01_bonfire")  && !Gamepoint.Checked("loc02_ho01_electro"))
			{
				UIHintController.Instance.Hint("_switch", "electro");
			}
			else if (Gamepoint.Checked("loc02_ho01_electro") && !Gamepoint.Checked("loc02_ho01_switch_turn"))
			{
				UIHintController.Instance.Hint("electro");
			}
			else if (Gamepoint.Checked("loc02_ho01_switch_turn") && !Gamepoint.Checked("loc02_ho01_balcony"))
			{
				UIHintController.Instance.Hint("_scrap", "balcony");
			}
			else if (Gamepoint.Checked("loc02_ho01_secondphase") && !Gamepoint.Checked("loc02_ho01_bars"))
			{
				UIHintController.Instance.Hint("_saw", "bars");
			}
			else if (Gamepoint.Checked("loc02_ho01_bars") && !Gamepoint.Checked("loc02_ho01_steam"))
			{
				UIHintController.Instance.Hint("_valve", "steam");
			}
			else if (Gamepoint.Checked("loc02_ho01_steam") && !Gamepoint.Checked("loc02_ho01_shards"))
			{
				UIHintController.Instance.Hint("_glove", "glass");
			}
			else if (Gamepoint.Checked("loc02_ho01_balcony") && !Gamepoint.Checked("loc02_ho01_coach"))
			{
				UIHintController.Instance.Hint("_wheel", "coach");
			}
			else if (Gamepoint.Checked("loc02_ho01_shards") && !Gamepoint.Checked("loc02_ho01_chain"))
			{
				UIHintController.Instance.Hint("_nippers", "chain");
			}
			else if (Gamepoint.Checked("loc02_ho01_end"))
			{
				UIHintController.Instance.Hint("go_to_loc_03");
			}
			else
			{
				MapHint.HintMap("Loc_02_HO");
			}
		}
	}
}
