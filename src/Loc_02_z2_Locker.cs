/*
 * Handles the locker zoom, which holds the wrench and the wires and is pried open with the metal
 * bar from Loc_02_z4_Gates. UseMetalBar turns off UIController control. AnimEndMethod is the only
 * method here that turns it back on. Whichever of the wrench and wires is taken second closes the
 * zoom. Taking the wires second also triggers the crack animators. AvtoCloseZoom plays the balcony
 * cutscene once the wrench is taken and swaps the scene sprites. Hint follows the same flags in
 * order.
 */
using UnityEngine;

public class Loc_02_z2_Locker : ZoomBase
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Animator _cracks_animator;
    [SerializeField]
    private Animator _loc_animator;

    /// <summary>
    /// Re-enables the input that UseMetalBar disabled.
    /// </summary>
    public void AnimEndMethod()
    {
        UIController.Instance.controlEnabled = true;
    }

    public void UseMetalBar()
    {
        // Control stays off after this branch until AnimEndMethod runs. The door sprite fades in
        // on a 2 second timer.
        if (CursorItem("Item_metal_bar"))
        {
            _animator.Play("Loc_02_zm_02_Rod");
            UIController.Instance.controlEnabled = false;
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            Gamepoint.Check("loc02_zm02_used_Item_metal_bar");
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_use_rod");
            UIController.Instance.UIBBTController.ShowBBT("loc02_zm02_bbt_useMetalBar");
            AddTimer(2f, () => 
            {
                FadeIn("door_open", 0.5f);
            });
        }
        else
        {
            // Without the bar, the door bubble appears only until the bar has been used.
            if (!Gamepoint.Checked("loc02_zm02_used_Item_metal_bar"))
                UIController.Instance.UIBBTController.ShowBBT("loc02_zm02_bbt_door_open");
        }
    }
    public void AddItemWrench()
    {
        // Example: taking the wires first goes through AddItemWires' second branch and only
        // records it. Taking the wrench afterwards lands here, records it and closes the zoom. A
        // repeat click matches neither branch and does nothing.
        if (Gamepoint.Checked("loc02_zm02_add_Item_wires") && !Gamepoint.Checked("loc02_zm02_add_Item_wrench"))
        {
            Gamepoint.Check("loc02_zm02_add_Item_wrench");
            FadeOut("z2_wrench");
            ClozeZoom();
        }
        else if (!Gamepoint.Checked("loc02_zm02_add_Item_wrench"))
        {
            Gamepoint.Check("loc02_zm02_add_Item_wrench");
            FadeOut("z2_wrench");
        }
    }
    public void AddItemWires()
    {
        // Mirrors AddItemWrench, but the crack animators are driven only in this branch, when the
        // wrench was already taken.
        if (Gamepoint.Checked("loc02_zm02_add_Item_wrench") && !Gamepoint.Checked("loc02_zm02_add_Item_wires"))
        {
            Gamepoint.Check("loc02_zm02_add_Item_wires");
            FadeOut("z2_green_wire");
            _loc_animator.SetTrigger("cracks");
            _cracks_animator.SetInteger("cracks", 2);
            ClozeZoom();
        }
        else if (!Gamepoint.Checked("loc02_zm02_add_Item_wires"))
        {
            Gamepoint.Check("loc02_zm02_add_Item_wires");
            FadeOut("z2_green_wire");
        }
    }

    public void AvtoCloseZoom()
    {
        // Runs once the wrench is taken and the balcony video flag is still clear.
        if (Gamepoint.Checked("loc02_zm02_add_Item_wrench") && !Gamepoint.Checked("loc02_zm02_start_video_Balcony") && !Gamepoint.Checked("loc02_zm02_start_video_Balcony"))
        {
            // The screen fades in, the cutscene plays, and only in its callback is the flag set
            // and the sprites swapped. A repeat call after the cutscene fails the flag test above.
            UIController.Instance.ScreenFader.FadeIn(() =>
            {
                UIController.Instance.UICutsceneController.StartCutscene("smallStreetBalcony", () =>
                {
                    UIController.Instance.ScreenFader.FadeOut(null);
                    Gamepoint.Check("loc02_zm02_start_video_Balcony");
                    FadeIn("item_rod", 0.5f);
                    FadeIn("broke_rod", 0.5f);
                    FadeIn("lightning", 0.5f);
                    FadeOut("balcony", 0.5f);
                    FadeOut("roof_light_normal", 0.5f);
                    FadeIn("broken_back_house", 0.5f);
                    FadeIn("gate_broke", 0.5f);
                    FadeOut("gate", 0.5f);
                    FadeOut("gate_shadow", 0.5f);
                    
                    // The dialog cutscene follows straight after, with an empty completion
                    // callback.
                    UIController.Instance.UICutsceneController.StartCutscene("loc_2_dialog", () =>
                    {
                       
                    });
                });
            });
        }
    }


    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_02" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            Debug.Log("Zoom2 active hint");
            // Order: wrench first, then the metal bar only once it has been taken at the gates,
            // then the wires once the bar is used. Otherwise the close-zoom bubble is shown.
            if (!Gamepoint.Checked("loc02_zm02_add_Item_wrench"))
                UIHintController.Instance.Hint("ITEM_wrench_02_z1");
            else if (!Gamepoint.Checked("loc02_zm02_used_Item_metal_bar") && Gamepoint.Checked("loc02_zmm04_add_Item_MetalBar"))
                UIHintController.Instance.HintInventory("Item_metal_bar", "USE_metalBar");
            else if(Gamepoint.Checked("loc02_zm02_used_Item_metal_bar") && !Gamepoint.Checked("loc02_zm02_add_Item_wires"))
                UIHintController.Instance.Hint("ITEM_wires_02_z3");
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }



}
