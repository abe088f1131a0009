/*
 * Runs a zoom where a diamond ring cuts a hole in the glass. Two items, a window key and a fishing
 * set, are then taken in either order, and the second pickup closes the view. UseDiamondRing
 * consumes the ring, fades in the hole and starts the animator. Hint walks through ring, key, then
 * fishing set.
 */
using System;
using UnityEngine;

public class ZT_Parcel_02 : ZoomBase
{
    [SerializeField] private ObjectFader _glass;

    [SerializeField] private ObjectFader _glassHole;

    [SerializeField] private ObjectFader _holeOver;

    [SerializeField] private Animator _animator;

    /// <summary>
    /// The default name is also the gamepoint ZT_Fishing_Set's hint waits for before suggesting the
    /// fishing line.
    /// </summary>
    [SerializeField] private string _itemFishingSetGamepoint = "zt_parcel_item_fishing_set";

    [SerializeField] private string _itemWindowKeGamepoint = "zt_parcel_item_window_key";

    [SerializeField] private string _useDiamondRingGamepoint = "zt_parcel_use_diamond_ring";

    [SerializeField]
    private string _bbtDiamondRing = "loc01_zm1_useSpell_none1";

    public void ItemFishingSet()
    {
        // The view stays open while the key is still there; the last of the two pickups closes it.
        this.Gamepoint.Check(_itemFishingSetGamepoint);
        if (this.Gamepoint.Checked(_itemWindowKeGamepoint))
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        }
    }

    public void ItemWindowKey()
    {
        // Mirror of ItemFishingSet. Whichever pickup runs second sees the other gamepoint and
        // closes the zoom.
        this.Gamepoint.Check(_itemWindowKeGamepoint);
        if (this.Gamepoint.Checked(_itemFishingSetGamepoint))
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        }
    }

    /// <summary>
    /// The accepted item name is given by the caller. Any other cursor item shows _bbtDiamondRing.
    /// </summary>
    public void UseDiamondRing(string _item)
    {
        if (CursorItem(_item))
        {
            this.Gamepoint.Check(_useDiamondRingGamepoint);
            _glassHole.FadeInByTime(0.5f);
            _holeOver.FadeInByTime(0.5f);
            _animator.enabled = true;
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Parcel_2_use_ring", 0.8f);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_bbtDiamondRing);
        }
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The ring step is read by its literal name, which matches _useDiamondRingGamepoint
            // only while that field keeps its default.
            if (!this.Gamepoint.Checked("zt_parcel_use_diamond_ring"))
            {
                UIHintController.Instance.HintInventory("Item_diamond_ring", "USE_diamond_ring");
            }
            else if (!this.Gamepoint.Checked(_itemWindowKeGamepoint))
            {
                UIHintController.Instance.Hint("ITEM_window_key");
            }
            else if (!this.Gamepoint.Checked(_itemFishingSetGamepoint))
            {
                UIHintController.Instance.Hint("ITEM_fishing_line");
            }
        }
    }
}
