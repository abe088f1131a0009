/*
 * Spot-the-difference scene whose item list is split in halves. The second half starts inactive
 * and is switched on, along with camera animator phase 1, once half the items are found. Start
 * restores found items from the profile and updates the remaining-count display, and
 * ItemsCollected finishes once every item is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HODifference : HOBase
{

	public List<HOItemDifferent> HoItems
	{
		get { return _hoItems; }
	}

	public int ItemsCollected
	{
		get
		{
			return _diffFound;
		}
		set
		{
			_diffFound = value;
			// Uses integer division: with 7 items, 3 finds switch on indices 3 to 6 and 7 finds
			// finish.
			if (_diffFound >= _hoItems.Count / 2)
			{
				if (_diffFound == _hoItems.Count)
				{
					Finish();
				}
				else
				{
					CamAnim.SetInteger("phase", 1);
					if (!_secondHalfActive)
					{
						// The flag stops the second half from being switched on again on later
						// finds, though the phase is set each time.
						SetSecondItemsList();
					}
				}
			}
		}
	}

	[SerializeField]
	private List<HOItemDifferent> _hoItems;
	private int _diffFound;

    [SerializeField]
    Animator CamAnim;

    private bool _secondHalfActive = false;

	public override void Start()
	{
		base.Start();

		for (int i = _hoItems.Count / 2; i < _hoItems.Count; i++)
		{
			HoItems[i].Active = false;
		}

		UIController.Instance.UIHOController.gameObject.SetActive(true);
		UIController.Instance.UIHODiffController.gameObject.SetActive(true);

		UIController.Instance.UIHODiffController.SetCount(_hoItems.Count);

		// Check Hogs for colected ho items in ProfileManager
		if (ProfileManager.Instance.CurrentProfile.Hogs.Count > 0)
		{
			foreach (Hog hog in ProfileManager.Instance.CurrentProfile.Hogs)
			{
				if ((hog.hogId == GamePointName) && (hog.itemsId.Count > 0))
				{
					foreach (string itemId in hog.itemsId)
					{
						foreach (HOItemDifferent hoItem in _hoItems.ToList())
						{
							if (hoItem != null)
							{
								if (hoItem.name == itemId)
								{
									_hoItems[_hoItems.IndexOf(hoItem)] = null;
									hoItem.Hide();
									hoItem.name = "PickedItem";
									ItemsCollected++;
									// The remaining count uses the list length, which still counts
									// the null slots of restored items.
									UIController.Instance.UIHODiffController.SetCount(_hoItems.Count - ItemsCollected);
								}
							}
						}
					}
				}
			}
		}

		// Handle HO items
		foreach (HOItemDifferent hoItem in _hoItems)
		{
			if (hoItem != null)
			{
				hoItem.OnPick += () =>
				{
					ItemsCollected++;
				};
			}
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

		for (int i = 0; i < _hoItems.Count; i++)
		{
			if (_hoItems[i] != null && _hoItems[i].gameObject.activeSelf && _hoItems[i].Active)
			{
				UIHintController.Instance.HintHO(_hoItems[i].transform);
			}
		}
	}

	private void SetSecondItemsList()
	{
		for (int i = _hoItems.Count / 2; i < _hoItems.Count; i++)
		{
			// Only non-null items whose object is active and whose component is enabled are
			// switched on.
			if (HoItems[i] != null && HoItems[i].isActiveAndEnabled)
			{
				HoItems[i].Active = true;
			}
		}

        _secondHalfActive = true;
	}

	/// <summary>
	/// Adds one find from outside the pick event, hooks OnPick again on each remaining item, then
	/// refreshes the camera phase and the remaining-count display.
	/// </summary>
	public void Recount()
	{
		ItemsCollected++;
		// Handle HO items
		foreach (HOItemDifferent hoItem in _hoItems)
		{
			if (hoItem != null)
			{
				hoItem.OnPick += () =>
				{
					ItemsCollected++;
				};
			}
		}
		if (_diffFound >= _hoItems.Count / 2)
		{
			CamAnim.SetInteger("phase", 1);
		}


		UIController.Instance.UIHODiffController.SetCount(_hoItems.Count-ItemsCollected);
	}
}
