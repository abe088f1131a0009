/*
 * Hidden-object scene with a main item list and an optional final list. Start restores the items
 * the profile's Hogs record as collected, subscribes the rest so each pick raises the count, and
 * shows the main list after 0.1 seconds. The ItemsCollected setter decides when to switch to the
 * final list and when to finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HODefault : HOBase
{
	public List<HOItemDefault> HoItems
	{
		get { return _hoItems; }
	}

	public int ItemsCollected
	{
		get
		{
			return _itemsCollected;
		}
		set
		{
			_itemsCollected = value;
			// Counts include the null slots left by restored items. Example with 5 main and 2
			// final items: counts 5 and 6 activate the final list and 7 finishes; with no final
			// items, 5 finishes.
			if (_itemsCollected >= _hoItems.Count)
			{
				if ((_finalHoItems.Count == 0) || (_itemsCollected == (_finalHoItems.Count + _hoItems.Count)))
				{
					Finish();

				}
				else
				{
					SetSecondItemsList();
				}
			}
		}
	}

	[SerializeField]
	private List<HOItemDefault> _hoItems;

	[SerializeField]
	private List<HOItemDefault> _finalHoItems;
	private int _itemsCollected;

	public override void Start()
	{
		base.Start();

		UIController.Instance.UIHOController.gameObject.SetActive(true);

		List<UIHOItemSlot> slots = UIController.Instance.UIHOController.TextLabels();
		foreach (UIHOItemSlot slot in slots)
		{
			slot.transform.localScale = new Vector3(1, 1, 1);
			slot.Text().color = Color.white;

		}

		// Check Hogs for colected ho items in ProfileManager
		if (ProfileManager.Instance.CurrentProfile.Hogs.Count > 0)
		{
			foreach (Hog hog in ProfileManager.Instance.CurrentProfile.Hogs)
			{
				if ((hog.hogId == GamePointName) && (hog.itemsId.Count > 0))
				{
					foreach (string itemId in hog.itemsId)
					{
						// A copy is iterated because matches are replaced with null in _hoItems,
						// and renaming to PickedItem stops a later id from matching the same item.
						// The increment can already switch lists or finish during Start.
						foreach (HOItemDefault hoItem in _hoItems.ToList())
						{
							if (hoItem != null)
							{
								if (hoItem.name == itemId)
								{
									_hoItems[_hoItems.IndexOf(hoItem)] = null;
									hoItem.Hide();
									hoItem.name = "PickedItem";
									ItemsCollected++;
								}
							}
						}
					}
				}
			}
		}

		// Handle HO items
		foreach (HOItemDefault hoItem in _hoItems)
		{
			if (hoItem != null)
			{
				hoItem.OnPick += () =>
				{
					ItemsCollected++;
				};
			}
		}

		foreach (HOItemDefault hoItem in _finalHoItems)
		{
			if (hoItem != null)
			{
				hoItem.OnPick += () =>
				{
					ItemsCollected++;
				};
			}
		}

		// Skipped when the restored items already cover the main list.
		if (_itemsCollected < _hoItems.Count)
		{
            AddTimer(0.1f, () =>
            {
                UIController.Instance.UIHOController.SetItemsToSearch(_hoItems);
            });
		}
	}

	public override void Exit()
	{
		base.Exit();
		UIController.Instance.UIHOController.gameObject.SetActive(false);

	}

	protected override void Hint(object sender, System.EventArgs e)
	{
		base.Hint(sender, e);

		List<HOItemDefault> items = _hoItems.Concat(_finalHoItems).ToList();
		for (int i = 0; i < items.Count; i++)
		{
			// Every visible, active item gets a hint, not only the first.
			if (items[i] != null && items[i].gameObject.activeSelf && items[i].Active)
			{
				UIHintController.Instance.HintHO(items[i].transform);
			}
		}
	}

	private void SetSecondItemsList()
	{
		foreach (HOItemDefault hoItem in _finalHoItems)
		{
			if (hoItem != null)
			{
				hoItem.Active = true;
			}
		}

		UIController.Instance.UIHOController.SetItemsToSearch(_finalHoItems);
	}
}
