/*
 * Handles zoom 3 of Loc_08: picking up the tarot card, the key and paper rune 3, and using the
 * brush and the fishing set. The key, the paper rune and the fishing set each set their own flag
 * and then check the other two, so whichever of the three comes last closes the zoom after a short
 * delay. Using the fishing set also spawns _itemAdd into _emptyItembaseZone once the cast sound
 * has played.
 */
using UnityEngine;
using System;

public class Loc_08_z3 : ZoomBase
{
	[SerializeField] private ObjectFader _itmBrush;
	[SerializeField] private ObjectFader _mud;
	[SerializeField] private UIInventoryItem _itemAdd;
	[SerializeField] private ItemBase _emptyItembaseZone;
	[SerializeField] private GameObject _bagzone;

	public void Start()
	{
		base.Start();
	}

	public void ITEM_key()
	{
        Gamepoint.Check("loc08_zm03_item_key_loc_08");
		if (Gamepoint.Checked("loc08_zm03_item_paper_rune_3") && Gamepoint.Checked("loc08_zm03_use_item_fishing_set"))
		{
			AddTimer(0.6f, () => {
					UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}
	}
		
	public void ITEM_card()
	{
        Gamepoint.Check("loc08_zm03_item_card");
		FadeOut("z3_tarot_card", 0.5f);
	}

	/// <summary>
	/// The close timer at 2.6 s fires after the 2.1 s spawn timer, so the spawned item and its flag
	/// exist before the zoom closes.
	/// </summary>
	public void UseItemFishingSet(string _item)
	{
		if (CursorItem(_item))
		{
			Gamepoint.Check("loc08_zm03_use_item_fishing_set");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_use_rod", 0.8f, false);
			AddTimer(2.1f, () => {
				AddItem(_itemAdd);
				Gamepoint.Check("loc08_zm03_use_paper_rune_get");
				// The bag zone is hidden only if the card flag is already set when the spawn timer
				// fires.
				if (Gamepoint.Checked("loc08_zm03_item_card"))
				{
					_bagzone.SetActive(false);
				}
			});

			if (Gamepoint.Checked("loc08_zm03_item_paper_rune_3") && Gamepoint.Checked("loc08_zm03_item_key_loc_08"))
			{
				AddTimer(2.6f, () => {
					UIController.Instance.UiZoomController.ButtonCloseZoom();
				});
			}
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_zm03_useFishingSet");
		}
	}

	/// <summary>
	/// The brush fades the mud out and the brush image in. The brush flag also unlocks the paper
	/// rune hint in Hint.
	/// </summary>
	public void UseItemBrush(string _item)
	{
		if (CursorItem(_item))
		{
            Gamepoint.Check("loc08_zm03_use_brush");
            _itmBrush.FadeInByTime(0.5f);
            _mud.FadeOutByTime(0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
			AudioManager.Instance.CreateSoundAudioSource("audio/Location_8_use_brush", 0.8f, false);
		}
		else
		{
			UIController.Instance.UIBBTController.ShowBBT("bbt_loc08_zm03_useBrush");
		}
	}

	public void ItemPaperRune()
	{
        Gamepoint.Check("loc08_zm03_item_paper_rune_3");
		if (Gamepoint.Checked("loc08_zm03_item_key_loc_08") && Gamepoint.Checked("loc08_zm03_use_item_fishing_set"))
		{
			AddTimer(0.6f, () => {
					UIController.Instance.UiZoomController.ButtonCloseZoom();
			});
		}

	}

	/// <summary>
	/// Spawns a copy of the given item, gives it the source item's name and drops it onto
	/// _emptyItembaseZone.
	/// </summary>
	private void AddItem(UIInventoryItem _item)
	{
		UIInventoryItem spawnedItem = _item.Spawn();
		spawnedItem.name = _item.name;
		spawnedItem.Drop(_emptyItembaseZone);
	}

	protected override void Hint(object sender, EventArgs e)
    {
		if (Application.loadedLevelName == "Loc_08" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null && this.gameObject != null && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name)
        {
			// Hint priority is card, key, paper rune (only after brushing), fishing set if owned,
			// then brush if taken in Loc_09 zoom 3. When none applies, the close-zoom message
			// shows and _hintReady is cleared.
			if (!Gamepoint.Checked("loc08_zm03_item_card"))
				UIHintController.Instance.Hint("ITEM_card");
			else if (!Gamepoint.Checked("loc08_zm03_item_key_loc_08"))
				UIHintController.Instance.Hint("ITEM_z3_key");
			else if (!Gamepoint.Checked("loc08_zm03_item_paper_rune_3") && Gamepoint.Checked("loc08_zm03_use_brush"))
				UIHintController.Instance.Hint("ITEM_paper_rune");
			else if (!Gamepoint.Checked("loc08_zm03_use_item_fishing_set") && Gamepoint.Checked("zt_fishing_set_item_fishing_set"))
				UIHintController.Instance.HintInventory("Item_fishing_set", "USE_fishing_set");	
			else if (!Gamepoint.Checked("loc08_zm03_use_brush") && Gamepoint.Checked("loc09_zm03_item_brush"))	
				UIHintController.Instance.HintInventory("Item_bursh_loc08", "USE_item_brush");	
			else
			{
				UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
			}
        }
    }
}
