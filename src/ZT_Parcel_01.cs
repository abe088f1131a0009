/*
 * Runs a zoom where a glass cutter opens a parcel to reveal a fish gem, which is then taken.
 * UseGlassCutter starts the animator, consumes the cutter and blocks input for 0.6 s.
 * Item_fish_gem records the pickup and closes the view. Hint checks the gem before the cutter.
 */
using System;
using UnityEngine;

public class ZT_Parcel_01 : ZoomBase
{
    [SerializeField] private ObjectFader _glassCutter;

    [SerializeField] private ObjectFader _itemFish;

    [SerializeField] private ObjectFader _glass;

    [SerializeField] private ObjectFader _scratch;

    [SerializeField] private Animator _animator;

    public void UseGlassCutter()
    {
        if (CursorItem("Item_glass_cutter"))
        {
            // Enabling the animator is what starts the cutting animation. Input stays off until
            // the 0.6 s timer below.
            _animator.enabled = true;
            UIController.Instance.controlEnabled = false;
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Parcel_1_use_glasscutter", 0.8f);
            this.Gamepoint.Check("zt_parcel_use_glass_cutter");
            AddTimer(0.6f, () => { UIController.Instance.controlEnabled = true; });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("zt_parcel_01_bbt_UseGlassCutter");
        }
    }

    public void Item_fish_gem()
    {
        _itemFish.FadeOutByTime(.5f);
        this.Gamepoint.Check("zt_parcel_item_fish_gem");
        // Unlike most zooms here, the view closes at once with no delay after the fade starts.
        UIController.Instance.UiZoomController.ButtonCloseZoom();
        ZoomToolItem.DestroyItem();
    }


    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The cutter hint appears only once loc04_z5_item_glass_cutter shows the cutter has
            // been found.
            if (!this.Gamepoint.Checked("zt_parcel_item_fish_gem") &&
                this.Gamepoint.Checked("zt_parcel_use_glass_cutter"))
            {
                UIHintController.Instance.Hint("ITEM_fish_gem_1");
            }
            else if (!this.Gamepoint.Checked("zt_parcel_use_glass_cutter") &&
                     this.Gamepoint.Checked("loc04_z5_item_glass_cutter"))
            {
                UIHintController.Instance.HintInventory("Item_glass_cutter", "USE_glassCutter");
            }
        }
    }
}
