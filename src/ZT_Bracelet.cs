/*
 * Drives a bracelet puzzle inside a zoom. The player opens the bracelet, clicks away burned
 * pieces, applies bracelet parts from the inventory, then drags five pieces onto their slots.
 * Update does the dragging: releasing the mouse over a draggable collider picks it up, the piece
 * follows the cursor, and the next click tweens it back to where it was picked up. Each UsePartN
 * checks the dragged piece against its target by name, shows the placed piece and sets one entry
 * of _gamePointsZt. CheckFoorWin completes the puzzle once every entry is set, and closing the
 * finished zoom plays a cutscene that grants the second spell.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ZT_Bracelet : ZoomBase
{
	[SerializeField] private string _useBraceleParts;
	[SerializeField] private ObjectFader _fadeInParts;
	[SerializeField] private ObjectFader _fadeInOpen;
	[SerializeField] private ObjectFader _fadeInFinBracelet;
	/// <summary>
	/// Only indices 0 to 2 are used, so at least three faders are needed here.
	/// </summary>
	[SerializeField] private ObjectFader[] _fadeInAllParts;
	[SerializeField] private ObjectFader[] _finPosParts;

	/// <summary>
	/// UsePart5 reads index 4 of this array and of _finPosParts, so each needs at least five
	/// entries; the win check tests every entry.
	/// </summary>
	[SerializeField] private string[] _gamePointsZt;
	[SerializeField] private string[] _gamePointsBurns;

	[SerializeField] private ObjectFader _fadeInBurned;
	[SerializeField] private ObjectFader _finalCloseOk;

	[SerializeField] private string _clickBBTparts = "loc03_zm04_UseBoothKey_none";
	[SerializeField] private string _wrongClickBBT = "Some parts are mising.";

	/// <summary>
	/// The piece currently held, or null when nothing is held. Update sets and clears it, and the
	/// UsePartN handlers read it.
	/// </summary>
	public GameObject cursorItemZt;

	[SerializeField] private string _wrongItemBBT;
	
	public void Start()
	{
		base.Start();
		// If all part flags are already set when the zoom starts, the finished state is shown
		// again and the zoom closes with zero delay.
		CheckFoorWin(0f);
	}
	public void UseBraceletParts(string _itm)
	{
		if (CursorItem(_itm))
		{
			// When the slot's item is not full, a warning message is shown, but the item is still
			// destroyed and the parts are still applied.
			if (!UIController.Instance.UIInventoryController.GetItemSlotByName(_itm).Item.ItemFull)
				UIController.Instance.UIBBTController.ShowBBT("bbt_zt_bracelet_use_one_key");
			UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			
			AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
			
			Gamepoint.Check(_useBraceleParts);
			// These three faders are faded out again by the win check.
			_fadeInAllParts[0].FadeInByTime(0.5f);
			_fadeInAllParts[1].FadeInByTime(0.5f);
			_fadeInAllParts[2].FadeInByTime(0.5f);
			UIController.Instance.UIInventoryController._slots[0].Item.CheckZoomToolAvaliable(false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_clickBBTparts);
		}
	}

	public void CloseZoom()
	{
		UIController.Instance.UiZoomController.ButtonCloseZoom();
	}

	public void ClickAvayBurnParts(string _gamepoint)
	{
		Gamepoint.Check(_gamepoint);
		// Hides the burned overlay that ClickBracelet fades in.
		_fadeInBurned.FadeOutByTime(0.5f);
	}

	public void ClickBracelet(string _gamepoint)
	{
		Gamepoint.Check(_gamepoint);
		_fadeInOpen.FadeInByTime(0.5f);
		_fadeInBurned.FadeInByTime(0.5f);
		
		AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_opens",0.8f,false);
	}

	public void UsePart1(ObjectFader _itm)
	{
		// With no held piece the player sees _wrongClickBBT, and with a different piece
		// _wrongItemBBT. A match needs the held piece and the target fader to share a GameObject
		// name.
		if(cursorItemZt)
		{
			if (cursorItemZt.name == _itm.name)
			{
				_itm.FadeOutByTime(0.4f);
				_finPosParts[0].FadeInByTime(0.5f);
				Gamepoint.Check(_gamePointsZt[0]);
				
				AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
				// The win check runs 0.6 s later, after the 0.5 s fade-in of the placed piece has
				// had time to finish.
				AddTimer(0.6f, ()=>{CheckFoorWin();});
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT(_wrongItemBBT);
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_wrongClickBBT);
		}
	}
	/// <summary>
	/// Same flow as UsePart1, using slot and flag index 1.
	/// </summary>
	public void UsePart2(ObjectFader _itm)
	{
		if(cursorItemZt)
		{
			if (cursorItemZt.name == _itm.name)
			{
				_itm.FadeOutByTime(0.4f);
				_finPosParts[1].FadeInByTime(0.5f);
				Gamepoint.Check(_gamePointsZt[1]);
				
				AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
				AddTimer(0.6f, ()=>{CheckFoorWin();});
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT(_wrongItemBBT);
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_wrongClickBBT);
		}
	}
	/// <summary>
	/// Same flow as UsePart1, using index 2.
	/// </summary>
	public void UsePart3(ObjectFader _itm)
	{
		if(cursorItemZt)
		{
			if (cursorItemZt.name == _itm.name)
			{
				_itm.FadeOutByTime(0.4f);
				_finPosParts[2].FadeInByTime(0.5f);
				Gamepoint.Check(_gamePointsZt[2]);
				
				AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
				AddTimer(0.6f, ()=>{CheckFoorWin();});
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT(_wrongItemBBT);
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_wrongClickBBT);
		}
	}
	/// <summary>
	/// Same flow as UsePart1, using index 3.
	/// </summary>
	public void UsePart4(ObjectFader _itm)
	{
		if(cursorItemZt)
		{
			if (cursorItemZt.name == _itm.name)
			{
				_itm.FadeOutByTime(0.4f);
				_finPosParts[3].FadeInByTime(0.5f);
				Gamepoint.Check(_gamePointsZt[3]);
				AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
				AddTimer(0.6f, ()=>{CheckFoorWin();});
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT(_wrongItemBBT);
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_wrongClickBBT);
		}
	}
	/// <summary>
	/// Same flow as UsePart1, using index 4, the highest index any handler reads.
	/// </summary>
	public void UsePart5(ObjectFader _itm)
	{
		if(cursorItemZt)
		{
			if (cursorItemZt.name == _itm.name)
			{
				_itm.FadeOutByTime(0.4f);
				_finPosParts[4].FadeInByTime(0.5f);
				Gamepoint.Check(_gamePointsZt[4]);
				
				AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_use_part",0.8f,false);
				AddTimer(0.6f, ()=>{CheckFoorWin();});
			}
			else
			{
				UIController.Instance.UIBBTController.ShowBBT(_wrongItemBBT);
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT(_wrongClickBBT);
		}
	}

	/// <summary>
	/// Returns at the first unset flag, so an empty array counts as solved. On a win, input is
	/// turned off 0.6 s later and the zoom closes; input stays off until the OnCloseZT cutscene
	/// callback turns it back on.
	/// </summary>
	private void CheckFoorWin()
	{
		foreach (string gamepoint in _gamePointsZt)
		{
			if (!Gamepoint.Checked(gamepoint))
				return;
		}
		Debug.Log("win");
		_fadeInOpen.FadeOutByTime(0.5f);
		_fadeInAllParts[0].FadeOutByTime(0.5f);
		_fadeInAllParts[1].FadeOutByTime(0.5f);
		_fadeInAllParts[2].FadeOutByTime(0.5f);
		_fadeInBurned.FadeOutByTime(0.5f);
		
		_finalCloseOk.FadeInByTime(0.5f);
		
		AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_close",0.8f,false);
		
		AddTimer(0.6f,(() =>
		{
			UIController.Instance.controlEnabled = false;
			UIController.Instance.UiZoomController.ButtonCloseZoomControlDisabled();
		}));
	}

	/// <summary>
	/// The same as the version above, but with a caller-chosen delay before closing; Start passes
	/// 0.
	/// </summary>
	private void CheckFoorWin(float time)
	{
		foreach (string gamepoint in _gamePointsZt)
		{
			if (!Gamepoint.Checked(gamepoint))
				return;
		}
		Debug.Log("win");
		_fadeInOpen.FadeOutByTime(0.5f);
		_fadeInAllParts[0].FadeOutByTime(0.5f);
		_fadeInAllParts[1].FadeOutByTime(0.5f);
		_fadeInAllParts[2].FadeOutByTime(0.5f);
		_fadeInBurned.FadeOutByTime(0.5f);

		_finalCloseOk.FadeInByTime(0.5f);

		AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bracelet_close", 0.8f, false);
		
		AddTimer(time,(() =>
		{
			UIController.Instance.controlEnabled = false;
			UIController.Instance.UiZoomController.ButtonCloseZoomControlDisabled();
		}));
	}

	public void OnCloseZT()
	{
		// Does nothing unless every part flag is set, so closing an unfinished puzzle never starts
		// the cutscene.
		foreach (string gamepoint in _gamePointsZt)
		{
			if (!Gamepoint.Checked(gamepoint))
				return;
		}
		UIController.Instance.UICutsceneController.StartCutscene("Archi_dialog_06",(() =>
		{
			UIController.Instance.UIBBTController.HideBBT();
			Gamepoint.Check("loc06_zm05_add_item_second_spell");
			UIController.Instance.UIMagicController._second.SetActive(true);
			// A zero duration makes the fade instant, so empty spell slot 1 is hidden at once.
			UIController.Instance.UIMagicController.emptySlots[1].DOFade(0f, 0f);
			UIController.Instance.UIMagicController._second.GetComponent<Animator>().enabled = true;
			ZoomToolItem.DestroyItem();
			UIController.Instance.controlEnabled = true;
		}));
	}

	private void Update()
	{
		// The piece is placed at the screen coordinates, then moved to their world point.
		// Assigning that value as a Vector2 puts the piece at z = 0.
		if (cursorItemZt != null)
		{
			cursorItemZt.transform.position = new Vector2(Input.mousePosition.x , Input.mousePosition.y);
			Vector2 mousePos = Camera.main.ScreenToWorldPoint(cursorItemZt.transform.position);
			cursorItemZt.transform.position = mousePos;
			// Any left click while holding sends the piece back over 0.3 s. Its sort order and
			// collider are restored, and the hold is cleared, only when that tween completes.
			if (Input.GetMouseButtonDown(0))
			{
				cursorItemZt.transform.DOMove(new Vector3(cursorItemZt.GetComponent<DragAndDrop>()._posLocX,
						cursorItemZt.GetComponent<DragAndDrop>()._posLocY, 0f), 0.3f)
					.OnComplete(() =>
					{
						cursorItemZt.GetComponent<SpriteRenderer>().sortingOrder =
							cursorItemZt.GetComponent<DragAndDrop>()._curSortOrder;
						cursorItemZt.GetComponent<Collider2D>().enabled = true;
						cursorItemZt = null;
					});
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// 1 << 8 is 256, so only colliders on layer 8 can be hit.
			int layerMask = (1 << 8);
			// A zero direction turns the raycast into a point test under the cursor.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, layerMask);
			Debug.Log("hit.collider");
			// Only colliders tagged "DragObject" whose DragAndDrop is Active can be picked up.
			if (hit.collider != null && hit.collider.tag == "DragObject" && hit.collider.gameObject.GetComponent<DragAndDrop>().Active)
			{
				Debug.Log("contact");
				cursorItemZt = hit.collider.gameObject;
				DragAndDrop dragAndDrop = cursorItemZt.GetComponent<DragAndDrop>();
				Debug.Log(cursorItemZt);
				// Stores where the piece was picked up, so a later click can tween it back there.
				dragAndDrop._posLocX = dragAndDrop.transform.position.x;
				dragAndDrop._posLocY = dragAndDrop.transform.position.y;
				cursorItemZt.GetComponent<SpriteRenderer>().sortingOrder = dragAndDrop._setOrder;
				// The held piece's collider is turned off, so the piece can no longer be hit while
				// it sits under the cursor.
				cursorItemZt.GetComponent<Collider2D>().enabled = false;
			}
		}
	}

	protected override void Hint(object sender, EventArgs e)
	{
		// Unlike the Loc_09 zooms, this check does not test the loaded scene name.
		if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
		{
			if (!Gamepoint.Checked("zt_bracelete_click_open"))
			{
				UIHintController.Instance.Hint("Click_open");
			}
			else if (!Gamepoint.Checked("zt_bracelet_part_burn")&&Gamepoint.Checked("zt_bracelete_click_open"))
			{
				UIHintController.Instance.Hint("Click_burn_details");
			}   
			else if (!Gamepoint.Checked("zt_bracelete_use_parts")&&Gamepoint.Checked("loc05_1_item_bracelet_parts")&&Gamepoint.Checked("loc06_zm02_item_bracelet_parts"))
			{
				UIHintController.Instance.HintInventory("Item_bracelet_parts","USE_item_bracelet_parts");
			}   
			else if (!Gamepoint.Checked("loc06_zm05_add_item_second_spell")&&Gamepoint.Checked("zt_bracelete_use_parts"))
			{
				// The slots are hinted in the order 4, 5, 1, 2, 3. If all five are placed but the
				// spell flag is not yet set, no hint is given.
				if (!Gamepoint.Checked("zt_bracelet_part_fin4")) 
				{
					UIHintController.Instance.Hint("zt_f4", "zt_o4");
				}
				else if (!Gamepoint.Checked("zt_bracelet_part_fin5"))
				{
					UIHintController.Instance.Hint("zt_f5", "zt_o5");
				}
				else if (!Gamepoint.Checked("zt_bracelet_part_fin1"))
				{
					UIHintController.Instance.Hint("zt_f1","zt_o1");
				}
				else if (!Gamepoint.Checked("zt_bracelet_part_fin2"))
				{
					UIHintController.Instance.Hint("zt_f2", "zt_o2");
				}
				else if (!Gamepoint.Checked("zt_bracelet_part_fin3"))
				{
					UIHintController.Instance.Hint("zt_f3", "zt_o3");
				}
			}
		}
	}
}
