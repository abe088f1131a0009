/*
 * Drives a hidden-object minigame spread over four pages, each a pageBase with two lists of
 * objects to find. Pages report each found object's name through CheckFindObject, and that list of
 * names feeds the hint search. Progress is kept in gamepoints, so Start restores the page and
 * stage the player reached. The win callback given to the minigame UI and StorySkip both open the
 * last page, whose FinishChest ends the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Loc_06_mg_01 : MinigameBase {

	/// <summary>
	/// Localization key for the story text set when the minigame opens.
	/// </summary>
	[SerializeField]
	string _HelpTextCur;

	[SerializeField]
	loc_06_mgPage_1 _page1;

	[SerializeField]
	loc_06_mgPage_2 _page2;

	[SerializeField]
	loc_06_mgPage_3 _page3;

	[SerializeField]
	loc_06_mgPage_4 _page4;

	[SerializeField]
	GameObject _page1Obj;
	[SerializeField]
	GameObject _page2Obj;
	[SerializeField]
	GameObject _page3Obj;
	[SerializeField]
	GameObject _page4Obj;

	/// <summary>
	/// Names of objects found so far. CheckFindObject appends to it and CheckItms searches it;
	/// duplicates are kept.
	/// </summary>
	[SerializeField]
	List<string> _findedObject;

	/// <summary>
	/// Called by pageBase.FindObj with the found object's GameObject name.
	/// </summary>
	public void CheckFindObject(string objectName){
		_findedObject.Add (objectName);
		AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f);
	}

	protected void Start() {
		base.Start();
		
		// The minigame UI is switched out of standard mode and control is enabled before entering,
		// with WinMG as the win callback.
		UIController.Instance.UIMGController.IsStandartMG = false;
		UIController.Instance.controlEnabled = true;
		UIController.Instance.UIMGController.MinigameEnter(this.HelpText, () => WinMG(), 3);
		UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue(_HelpTextCur);

		// Each branch matches one stage between two gamepoints and rebuilds it. A finished first
		// list is replayed through its Finish method to open the second list. A finished page is
		// passed over with the onStart flag, which changes pages without timers. Example: with
		// page1_2 checked but page2_1 not, page 1 is hidden and FinishFlames(true) shows the next
		// page.
		if (Gamepoint.Checked ("loc06_mg_page1_1") && !Gamepoint.Checked ("loc06_mg_page1_2")) {
			_page1.FinishChicken();
		} else if (Gamepoint.Checked ("loc06_mg_page1_2") && !Gamepoint.Checked ("loc06_mg_page2_1")) {
			Debug.Log ("page 2");
			_page1Obj.SetActive (false);
			_page1.FinishFlames(true);
		} else if (Gamepoint.Checked ("loc06_mg_page2_1") && !Gamepoint.Checked ("loc06_mg_page2_2")) {
			_page2.FinishBooks();
			_page2Obj.SetActive (true);
			_page1Obj.SetActive (false);
		} else if (Gamepoint.Checked ("loc06_mg_page2_2") && !Gamepoint.Checked ("loc06_mg_page3_1")) {
			Debug.Log ("page 3");
			// After page 2 is done, page 3 is shown directly with its first list still to find.
			_page3Obj.SetActive (true);
			_page1Obj.SetActive (false);
		} else if (Gamepoint.Checked ("loc06_mg_page3_1") && !Gamepoint.Checked ("loc06_mg_page3_2")) {
			_page3.FinishBats();
			_page3Obj.SetActive (true);
			_page1Obj.SetActive (false);
		} else if (Gamepoint.Checked ("loc06_mg_page3_2")) {
			// With page3_2 checked, FinishRunes(true) shows the page that follows page 3.
			_page3.FinishRunes(true);
			_page1Obj.SetActive (false);
		}
	}

	/// <summary>
	/// Shows page 4 and at once calls FinishChest, which exits the minigame and goes back to
	/// Loc_06.
	/// </summary>
	void WinMG() {
		_page4Obj.SetActive (true);
		_page1Obj.SetActive (false);
		_page4.FinishChest();
	}
	
	protected override void Hint(object sender, System.EventArgs e) {
		// The stage is found from the same gamepoints Start uses. Within a stage, the first of
		// three names not yet in the found list gets the hint; when all three are found nothing is
		// hinted. The last else covers every state after page3_2.
		if (Application.loadedLevelName == "Loc_06_mg01")
			if (!Gamepoint.Checked ("loc06_mg_page1_1")) {
			if (!CheckItms ("chicken1")) {
				UIHintController.Instance.Hint ("chicken1");
			} else if (!CheckItms ("chicken2")) {
				UIHintController.Instance.Hint ("chicken2");
			} else if (!CheckItms ("chicken3")) {
				UIHintController.Instance.Hint ("chicken3");
					
				}
			}	else if (Gamepoint.Checked ("loc06_mg_page1_1") && !Gamepoint.Checked ("loc06_mg_page1_2")) {
				if (!CheckItms ("flame1")) {
					UIHintController.Instance.Hint ("flame1");
				} else if (!CheckItms ("flame2")) {
					UIHintController.Instance.Hint ("flame2");
				} else if (!CheckItms ("flame3")) {
					UIHintController.Instance.Hint ("flame3");
					
				}
			}	else if (Gamepoint.Checked ("loc06_mg_page1_2") && !Gamepoint.Checked ("loc06_mg_page2_1")) {
				if (!CheckItms ("book1")) {
					UIHintController.Instance.Hint ("book1");
				} else if (!CheckItms ("book2")) {
					UIHintController.Instance.Hint ("book2");
				} else if (!CheckItms ("book3")) {
					UIHintController.Instance.Hint ("book3");
					
				}
			} else if (Gamepoint.Checked ("loc06_mg_page2_1") && !Gamepoint.Checked ("loc06_mg_page2_2")) {
				if (!CheckItms ("candle1")) {
					UIHintController.Instance.Hint ("candle1");
				} else if (!CheckItms ("candle2")) {
					UIHintController.Instance.Hint ("candle2");
				} else if (!CheckItms ("candle3")) {
					UIHintController.Instance.Hint ("candle3");
					
				}
			} else if (Gamepoint.Checked ("loc06_mg_page2_2") && !Gamepoint.Checked ("loc06_mg_page3_1")) {
				if (!CheckItms ("bat1")) {
					UIHintController.Instance.Hint ("bat1");
				} else if (!CheckItms ("bat2")) {
					UIHintController.Instance.Hint ("bat2");
				} else if (!CheckItms ("bat3")) {
					UIHintController.Instance.Hint ("bat3");
					
				}
			}	else if (Gamepoint.Checked ("loc06_mg_page3_1") && !Gamepoint.Checked ("loc06_mg_page3_2")) {
				if (!CheckItms ("rune1")) {
					UIHintController.Instance.Hint ("rune1");
				} else if (!CheckItms ("rune2")) {
					UIHintController.Instance.Hint ("rune2");
				} else if (!CheckItms ("rune3")) {
					UIHintController.Instance.Hint ("rune3");
					
				}
			} else {
				if (!CheckItms ("chest1")) {
					UIHintController.Instance.Hint ("chest1");
				} else if (!CheckItms ("chest2")) {
					UIHintController.Instance.Hint ("chest2");
				} else if (!CheckItms ("chest3")) {
					UIHintController.Instance.Hint ("chest3");
					}
		}
	}

	/// <summary>
	/// Linear search by exact name; an empty list returns false.
	/// </summary>
	bool CheckItms(string name){
		foreach (var itm in _findedObject) {
			if (itm == name && itm != null) {
				return true;
			}
		}
		return false;
	}

	#region Disign

	/// <summary>
	/// Skipping the story goes straight to the win path.
	/// </summary>
	public override void StorySkip() {
		WinMG ();
	}

	public void ExitMG() {
		UIController.Instance.UIMGController.MinigameExit();
	}

	void sw(){
		WinMG ();
	}
	
	#endregion

}
