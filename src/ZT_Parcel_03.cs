/*
 * Runs a zoom where a raw diamond is set into the parcel, after which a wrench is taken.
 * UseItemRawDiamond consumes the item, quickly fades in the diamond group and starts the animator.
 * ItemWrench fades the wrench out and closes the view after 0.5 s. Hint reads fixed gamepoint
 * names, so the inspector gamepoints must use those names for its advice to move on.
 */
using System;
using UnityEngine;

public class ZT_Parcel_03 : ZoomBase
{
    [SerializeField] private string _useItemdiamondGamepoint;

    [SerializeField] private ObjectFader _fadeInObjectDiamondGroup;

    [SerializeField] private ObjectFader _fadeOutGlass;

    [SerializeField] private ObjectFader _fadeOutObjectWrench;

    [SerializeField] private Animator _animator;

    /// <summary>
    /// Default bubble text for the wrong cursor item.
    /// </summary>
    [SerializeField] private string _clickBBTDiamond = "loc03_zm04_UseBoothKey_none";

    public void UseItemRawDiamond(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Parcel_3_use_gem", 0.8f);
            // The diamond group fades in over just 0.1 s.
            _fadeInObjectDiamondGroup.FadeInByTime(.1f);
            _animator.enabled = true;
            this.Gamepoint.Check(_useItemdiamondGamepoint);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTDiamond);
        }
    }

    /// <summary>
    /// The gamepoint name comes from the caller, so the hint only advances if it is
    /// zt_item_wrench_2.
    /// </summary>
    public void ItemWrench(string _gamepoint)
    {
        this.Gamepoint.Check(_gamepoint);
        _fadeOutObjectWrench.FadeOutByTime(.5f);
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        });
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!this.Gamepoint.Checked("zt_use_item_raw_diamond"))
            {
                UIHintController.Instance.HintInventory("Item_raw_diamond", "Use_raw_diamond");
            }
            else if (!this.Gamepoint.Checked("zt_item_wrench_2"))
            {
                UIHintController.Instance.Hint("Item_wrench_2");
            }
        }
    }
}
