/*
 * Handles the cellar wall zoom where the explosive and fuses are placed and then lit with the
 * torch. Lighting them hides the placed items and makes Loc_08 reachable. It then closes the zoom
 * and plays a cutscene whose callback shows the broken stones and a bubble. The hint handler
 * suggests the explosive, then the fuses, then the torch.
 */
using UnityEngine;

public class Loc_07_zm_05 : ZoomBase {

    [SerializeField]
    private ObjectFader _explosive;

    [SerializeField]
    private ObjectFader _fuses;

    [SerializeField]
    private ObjectFader _stones;

    [SerializeField]
    private ObjectFader _stonesBroken;

    #region Actions

    public void UseItemExplosive(string _item)
    {
        
        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_zm05_item_explosive");
            FadeIn("explosive_place",0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_dinamite", 0.8f, false);
            _explosive.FadeInByTime(0.5f);

        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm05_useExplosive");
        }
    }

    public void UseItemFuses(string _item)
    {
        
        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_use_item_fuses");
            FadeIn("fuses",0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            _fuses.FadeInByTime(0.5f);

        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm05_useFuses");
        }
    }

    public void UseItemTorch(string _item)
    {

        if (CursorItem(_item))
        {
            Gamepoint.Check("loc07_use_item_torch");
            FadeOut("explosive_place", 0.5f);
            FadeOut("fuses", 0.5f);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_torch_fuse", 0.8f, false);
            // Loc_08 is unlocked before the cutscene starts, so the path is already open when the
            // callback runs.
            UIController.Instance.pathfind.MakeLocationAvaliable("Loc_08");
            _fuses.FadeOutByTime(0.5f);
            _stones.FadeOutByTime(0.5f);
            UIController.Instance.UiZoomController.ButtonCloseZoom();

            // The broken stones and the follow-up bubble wait for the cutscene's completion
            // callback rather than a timer.
            UIController.Instance.UICutsceneController.StartCutscene("Cellar_Explosion", delegate { 
                _stonesBroken.FadeInByTime(0.5f);
                UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm05_after_bang");
            });

        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm05_useTortch");
        }
    }

    #endregion

    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_07"
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null
                && gameObject != null
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!Gamepoint.Checked("loc07_zm05_item_explosive") && Gamepoint.Checked("loc07_zm04_item_explosive"))
            {
                UIHintController.Instance.HintInventory("Item_explosive", "Use_explosive");
            }
            else
            if (!Gamepoint.Checked("loc07_use_item_fuses") && Gamepoint.Checked("loc07_zm04_item_explosive") && Gamepoint.Checked("loc04_item_fuses_loc07"))
            {
                UIHintController.Instance.HintInventory("Item_fuses_loc_07", "Use_fuses");
            }else
            if (!Gamepoint.Checked("loc07_use_item_torch") && Gamepoint.Checked("loc07_use_item_fuses"))
            {
                UIHintController.Instance.HintInventory("Item_lit_torch", "Use_torch");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }

        }
    }
}
