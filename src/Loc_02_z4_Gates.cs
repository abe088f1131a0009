/*
 * Handles the gate zoom, which hands out the metal bar once. Taking it locks control, sets
 * loc02_zmm04_add_Item_MetalBar, plays the rod pick animation, and after 1.5 seconds restores
 * control and closes the zoom. Loc_02_z2_Locker and Loc_02.Hint read this flag.
 */
using UnityEngine;

public class Loc_02_z4_Gates : ZoomBase
{
    [SerializeField]
    private Animator _rodAnimator;

    public void AddItemMetalBar()
    {
        // Later calls find the flag set and do nothing, so control is not locked again.
        if(!Gamepoint.Checked("loc02_zmm04_add_Item_MetalBar"))
        {
            UIController.Instance.controlEnabled = false;
            Gamepoint.Check("loc02_zmm04_add_Item_MetalBar");
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_click_metal_bar");
            UIController.Instance.UIBBTController.ShowBBT("loc02_zmm04_AddItemMetalBa");
            _rodAnimator.Play("Loc_02_zmm_04_rod_pick");
            AddTimer(1.5f, () => 
            {
                 UIController.Instance.controlEnabled = true;
                 UIController.Instance.UiZoomController.ButtonCloseZoom();
            });
        }
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        // Only when this zoom is the open one: hints the metal bar until it is taken, then shows
        // the close-zoom bubble.
        if (Application.loadedLevelName == "Loc_02" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!Gamepoint.Checked("loc02_zmm04_add_Item_MetalBar"))
                UIHintController.Instance.Hint("ITEM_metalBar_02_z2");
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
