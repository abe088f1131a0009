/*
 * Runs a zoom where glue repairs a rune page, which is then taken. UseItemGlue consumes the glue,
 * and 0.6 s later it swaps the torn page for the whole one and fades the glue away. ItemRunePage
 * records the pickup and closes at once.
 */
using System;
using UnityEngine;

public class ZT_RunePage1 : ZoomBase
{
    [SerializeField] private ObjectFader _pageWin;

    [SerializeField] private ObjectFader _pageFalse;

    [SerializeField] private ObjectFader _glue;

    /// <summary>
    /// The item is matched by the name of the UIInventoryItem passed in, not by a fixed string.
    /// </summary>
    public void UseItemGlue(UIInventoryItem _itm)
    {
        if (CursorItem(_itm.name))
        {
            this.Gamepoint.Check("loc08_zt_use_item_glue");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Rune_Page_use_glue", 0.8f);
            _glue.FadeInByTime(0.5f);
            // Timeline: glue fades in over 0 to 0.5 s. At 0.6 s the whole page fades in while the
            // torn page and the glue fade out.
            AddTimer(0.6f, () =>
            {
                _pageWin.FadeInByTime(.5f);
                _pageFalse.FadeOutByTime(.5f);
                _glue.FadeOutByTime(.5f);
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_zt_rune_page_use_glue");
        }
    }

    public void ItemRunePage()
    {
        this.Gamepoint.Check("loc08_zt_item_rune_page_1");
        UIController.Instance.UiZoomController.ButtonCloseZoom();
        ZoomToolItem.DestroyItem();
    }

    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The glue hint waits for loc07_zm04_item_glue, so nothing is suggested before the
            // glue has been picked up.
            if (!this.Gamepoint.Checked("loc08_zt_use_item_glue") &&
                this.Gamepoint.Checked("loc07_zm04_item_glue"))
            {
                UIHintController.Instance.HintInventory("Item_glue", "ITEM_rune_page_1");
            }
            else if (!this.Gamepoint.Checked("loc08_zt_item_rune_page_1") &&
                     this.Gamepoint.Checked("loc08_zt_use_item_glue"))
            {
                UIHintController.Instance.Hint("ITEM_rune_page_1");
            }
        }
    }
}
