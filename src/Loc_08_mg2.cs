/*
 * Runs a five-page minigame in which only one page is meant to be active at a time. Start restores
 * the furthest page reached from the page-finished gamepoints and shows the story text whose
 * _texPage index matches that page. Pages 1 to 3 move on through WinPage1 to WinPage3, which this
 * class does not call itself. Pages 4 and 5 each need three items dropped: every drop handler
 * checks its own gamepoint and calls WinPage4 or WinPage5 0.55 s later, and those advance only
 * once all three gamepoints of the page are set. WinMG ends the game, checks _gamepointWin and
 * returns to Loc_08.
 */
using UnityEngine;
using System;
using DG.Tweening;
using SmartLocalization;

public class Loc_08_mg2 : MinigameBase
{
	[SerializeField]
	private GameObject[] _pages;
	[SerializeField]
	private ObjectFader[] _pagesToFade;
	[SerializeField]
	private string _gamepointWin;
	[SerializeField]
	private string[]_texPage;
	[SerializeField]
	private ActionZoneBase _drawZone;
	
	protected void Start()
	{
		base.Start();

		UIController.Instance.UIMGController.IsStandartMG = false;

		UIController.Instance.controlEnabled = true;
		// WinMG is handed over as a callback, so the minigame UI can end the game through the same
		// path as WinPage5 and StorySkip.
		UIController.Instance.UIMGController.MinigameEnter(HelpText, WinMG);
		// Page 0 text is the default; each branch below overwrites it when a later page was
		// already finished.
		UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[0]);


		// Flags are tested from the latest page down, so the furthest one wins; for example, with
		// page1_fin and page2_fin both set, only the page2 branch runs and index 2 is shown. With
		// no flag set, the scene's own page setup and text 0 stay.
		if (Gamepoint.Checked("loc08_mg2_page4_fin"))
		{
			_pages[0].SetActive(false);
			_pages[1].SetActive(false);
			_pages[2].SetActive(false);
			_pages[3].SetActive(false);
			_pages[4].SetActive(true);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[4]);

		}
		else if (Gamepoint.Checked("loc08_mg2_page3_fin"))
		{
			_pages[0].SetActive(false);
			_pages[1].SetActive(false);
			_pages[2].SetActive(false);
			_pages[3].SetActive(true);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[3]);
		}
		else if (Gamepoint.Checked("loc08_mg2_page2_fin"))
		{
			_pages[0].SetActive(false);
			_pages[1].SetActive(false);
			_pages[2].SetActive(true);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[2]);
		}
		else if (Gamepoint.Checked("loc08_mg2_page1_fin"))
		{
			_pages[0].SetActive(false);
			_pages[1].SetActive(true);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[1]);
		}
	}

	/// <summary>
	/// Fades page 0 out over 0.5 s and turns page 1 on at once, so the new page is shown while the
	/// old one fades. When the fade ends, it turns page 0 off and swaps the text. It also clears
	/// markers 1 to 3, which loc08PageBase sets through CheckPage as items are placed.
	/// </summary>
	public void WinPage1()
	{
		_pagesToFade[0].FadeOutByTime(0.5f);
		
		AddTimer(0.5f, () => {
			_pages[0].SetActive(false);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[1]);
		});
		
		_pages[1].SetActive(true);

		AddTimer(0.5f, () => {
			UIController.Instance.UIMGController.UncheckPage(1);
			UIController.Instance.UIMGController.UncheckPage(2);
			UIController.Instance.UIMGController.UncheckPage(3);
		});
	}
	
	/// <summary>
	/// Same sequence as WinPage1, one page further on: page index 1 leaves and page index 2
	/// arrives.
	/// </summary>
	public void WinPage2()
	{
		_pagesToFade[1].FadeOutByTime(0.5f);
		
		AddTimer(0.5f, () => {
			_pages[1].SetActive(false);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[2]);
		});
		
		_pages[2].SetActive(true);
		
		AddTimer(0.5f, () => {
			UIController.Instance.UIMGController.UncheckPage(1);
			UIController.Instance.UIMGController.UncheckPage(2);
			UIController.Instance.UIMGController.UncheckPage(3);
		});
	}
	
	/// <summary>
	/// Same sequence again: page index 2 leaves and page index 3 arrives.
	/// </summary>
	public void WinPage3()
	{
		_pagesToFade[2].FadeOutByTime(0.5f);
		
		AddTimer(0.5f, () => {
			_pages[2].SetActive(false);
			UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[3]);
		});
		
		_pages[3].SetActive(true);
		
		AddTimer(0.5f, () => {
			UIController.Instance.UIMGController.UncheckPage(1);
			UIController.Instance.UIMGController.UncheckPage(2);
			UIController.Instance.UIMGController.UncheckPage(3);
		});
	}

	/// <summary>
	/// Runs after every page-4 drop, but only the call after the third item passes the gate;
	/// earlier calls do nothing. Unlike pages 1 to 3, it records its own finished flag here,
	/// because page 4 has no loc08PageBase to do so.
	/// </summary>
	public void WinPage4()
	{
		if (Gamepoint.Checked("loc08_mg2_page4_paper") && Gamepoint.Checked("loc08_mg2_page4_twine") && Gamepoint.Checked("loc08_mg2_page4_draw"))
		{
			Gamepoint.Check("loc08_mg2_page4_fin");

			_pagesToFade[3].FadeOutByTime(0.5f);
			AddTimer(0.5f, () => {
				_pages[3].SetActive(false);
				UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_texPage[4]);
			});
			
			_pages[4].SetActive(true);
			
			AddTimer(0.5f, () => {
				UIController.Instance.UIMGController.UncheckPage(1);
				UIController.Instance.UIMGController.UncheckPage(2);
				UIController.Instance.UIMGController.UncheckPage(3);
				// Only this page transition also sets controlEnabled back to true.
				UIController.Instance.controlEnabled = true;
			});
		}
	}

	public void WinPage5()
	{
		// Same three-flag gate as WinPage4. The final page leads straight into WinMG rather than
		// to another page.
		if (Gamepoint.Checked("loc08_mg2_page5_bridge") && Gamepoint.Checked("loc08_mg2_page5_line") && Gamepoint.Checked("loc08_mg2_page5_rose"))
		{
			Gamepoint.Check("loc08_mg2_page5_fin");
			WinMG();
			AddTimer(0.5f, () => {
				UIController.Instance.UIMGController.UncheckPage(1);
				UIController.Instance.UIMGController.UncheckPage(2);
				UIController.Instance.UIMGController.UncheckPage(3);
			});
		}
	}

	/// <summary>
	/// Closes the minigame UI, records _gamepointWin, shows the win bark and loads Loc_08 after 0.5
	/// s.
	/// </summary>
	private void WinMG()
	{
		Debug.Log("win mg");
		UIController.Instance.UIMGController.MinigameExit();
		GamepointManager.Instance.Check(_gamepointWin);
		UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_mg2_win_mg");
		AddTimer(0.5f, () => {
			UIController.Instance.GoTo("Loc_08");
		});
	}

	/// <summary>
	/// Skipping finishes at once through WinMG, without setting any of the page gamepoints.
	/// </summary>
	public override void StorySkip()
	{
		WinMG();
	}

	/// <summary>
	/// When CursorItem accepts the carried item, this marks progress, fades in the placed sprite,
	/// sets the paper gamepoint, destroys the inventory item and plays the drop sound. Otherwise it
	/// only shows a bark.
	/// </summary>
	public void Page4Paper(string item)
	{
		if (CursorItem(item))
		{      
			UIController.Instance.UIMGController.AutoCheckPage();

			FadeIn("paper_02", 0.5f);
			Gamepoint.Check("loc08_mg2_page4_paper");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);
			// 0.55 s is just past the 0.5 s fade-in, so the page check runs after the sprite is
			// fully shown.
			AddTimer(0.55f, () =>{
				WinPage4();
			});
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	public void Page4Twine(string item)
	{
		if (CursorItem(item))
		{   
			UIController.Instance.UIMGController.AutoCheckPage();

			FadeIn("twine_02", 0.5f);
			Gamepoint.Check("loc08_mg2_page4_twine");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);
			AddTimer(0.55f, () =>{
				WinPage4();
			});
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	/// <summary>
	/// Unlike the other drop handlers it has no bark on a wrong item, and it starts its sound 0.4 s
	/// later instead of at once.
	/// </summary>
	public void Page4Draw(string item)
	{
		if (CursorItem(item))
		{   
			UIController.Instance.UIMGController.AutoCheckPage();
			_drawZone.Active = false;
			FadeIn("draw", 0.5f);
			Gamepoint.Check("loc08_mg2_page4_draw");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AddTimer(0.55f, () =>{
				WinPage4();
			});
			AddTimer(0.4f, () =>{
				AudioManager.Instance.CreateSoundAudioSource("audio/Location_4_write_code", 0.8f, false);
			});
		}
	}

	/// <summary>
	/// Page-5 version of the drop handler; it sets the bridge flag and checks the page through
	/// WinPage5.
	/// </summary>
	public void Page5Bridge(string item)
	{
		if (CursorItem(item))
		{ 
			UIController.Instance.UIMGController.AutoCheckPage();
			
			FadeIn("bridge_02", 0.5f);
			Gamepoint.Check("loc08_mg2_page5_bridge");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AddTimer(0.55f, () =>{
				WinPage5();
			});
			AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	/// <summary>
	/// Same as Page5Bridge, for the line flag.
	/// </summary>
	public void Page5Line(string item)
	{
		if (CursorItem(item))
		{   
			UIController.Instance.UIMGController.AutoCheckPage();

			FadeIn("line_02", 0.5f);
			Gamepoint.Check("loc08_mg2_page5_line");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AddTimer(0.55f, () =>{
				WinPage5();
			});
			AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	/// <summary>
	/// Same as Page5Bridge, for the rose flag.
	/// </summary>
	public void Page5Rose(string item)
	{
		if (CursorItem(item))
		{   
			UIController.Instance.UIMGController.AutoCheckPage();

			FadeIn("rose_of_wind_02", 0.5f);
			Gamepoint.Check("loc08_mg2_page5_rose");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AddTimer(0.55f, () =>{
				WinPage5();
			});
			AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	/// <summary>
	/// Works out the current page from the finished flags, then hints the first item on that page
	/// not yet placed. For pages 1 to 3, the loc08_mg02_*_2 flags it reads are the ones
	/// loc08PageBase sets as each item lands. Once page5_fin is set, no hint is given.
	/// </summary>
	protected override void Hint(System.Object sender, EventArgs e)
	{
		if (Application.loadedLevelName == "Loc_08_MG2")
		{
			if (!Gamepoint.Checked("loc08_mg2_page1_fin"))
			{
				if (!Gamepoint.Checked("loc08_mg02_stone_2"))
				{
					UIHintController.Instance.Hint("stone_1", "stone_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_book_2"))
				{
					UIHintController.Instance.Hint("book_1", "book_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_entrance_2"))
				{
					UIHintController.Instance.Hint("entrance_1", "entrance_2");
				}
			}
			else if (Gamepoint.Checked("loc08_mg2_page1_fin") && !Gamepoint.Checked("loc08_mg2_page2_fin"))
			{
				if (!Gamepoint.Checked("loc08_mg02_buckle_2"))
				{
					UIHintController.Instance.Hint("buckle_1", "buckle_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_rune_2"))
				{
					UIHintController.Instance.Hint("rune_1", "rune_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_magic_2"))
				{
					UIHintController.Instance.Hint("magic_1", "magic_2");
				}
			}
			else if (Gamepoint.Checked("loc08_mg2_page2_fin") && !Gamepoint.Checked("loc08_mg2_page3_fin"))
			{
				if (!Gamepoint.Checked("loc08_mg02_pickaxe_2"))
				{
					UIHintController.Instance.Hint("pickaxe_1", "pickaxe_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_backpack_2"))
				{
					UIHintController.Instance.Hint("backpack_1", "backpack_2");
				}
				else if (!Gamepoint.Checked("loc08_mg02_stone_rune_2"))
				{
					UIHintController.Instance.Hint("stone_rune_1", "stone_rune_2");
				}
			}
			else if (Gamepoint.Checked("loc08_mg2_page3_fin") && !Gamepoint.Checked("loc08_mg2_page4_fin"))
			{
				if (!Gamepoint.Checked("loc08_mg2_page4_paper"))
				{
					UIHintController.Instance.Hint("paper_01", "paper");
				}
				else if (!Gamepoint.Checked("loc08_mg2_page4_twine"))
				{
					UIHintController.Instance.Hint("twine_01", "twine");
				}
				else if (!Gamepoint.Checked("loc08_mg2_page4_draw"))
				{
					UIHintController.Instance.Hint("pencil", "draw");
				}
			}
			else if(Gamepoint.Checked("loc08_mg2_page4_fin") && !Gamepoint.Checked("loc08_mg2_page5_fin"))
			{
				if (!Gamepoint.Checked("loc08_mg2_page5_bridge"))
				{
					UIHintController.Instance.Hint("bridge_01", "bridge");
				}
				else if (!Gamepoint.Checked("loc08_mg2_page5_line"))
				{
					UIHintController.Instance.Hint("line_01", "line");
				}
				else if (!Gamepoint.Checked("loc08_mg2_page5_rose"))
				{
					UIHintController.Instance.Hint("rose_of_wind_01", "rose");
				}
			}
		}
	}
}
