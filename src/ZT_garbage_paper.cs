/*
 * Handles a zoom where a paper is cleared away and a magic fork part is taken. ClickPaper fades
 * out the given paper and records it. ItemMagicPartFork records the pickup and closes the view at
 * once.
 */
using UnityEngine;

public class ZT_garbage_paper : ZoomBase
{
    public void ItemMagicPartFork()
    {
        this.Gamepoint.Check("zt_garbage_paper_item_magic_part_fork");
        UIController.Instance.UiZoomController.ButtonCloseZoom();
        ZoomToolItem.DestroyItem();
    }

    public void ClickPaper(ObjectFader _paper)
    {
        _paper.FadeOutByTime(0.5f);
        this.Gamepoint.Check("zt_garbage_paper_taked_away");
    }
}
