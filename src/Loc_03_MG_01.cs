/*
 * Scene controller for the fish fountain puzzle. UseFish accepts the fish gem from the cursor,
 * sets the loc03_mg_use_fish_gem flag, opens the minigame UI, shows the two fish and subscribes to
 * FishMGController's end event; Start repeats that setup on reloads where the flag is set. EndMG
 * is the shared finish path for the controller event, the help panel callback and the hint. It
 * unsubscribes, records the win and returns to Loc_03 after half a second.
 */
using UnityEngine;

public class Loc_03_MG_01 : MinigameBase
{
    #region Public Fields

    #region Unity Fields 

    [SerializeField]
    private string _HelpText;
    [SerializeField]
    private CanvasGroup _CanvasMG;
    [SerializeField]
    private GameObject[] _Fish;
    [SerializeField]
    private GameObject canvas;
    #endregion

    #endregion

    #region Unity Callbacks

    protected void Start()
    {
        base.Start();
        Debug.Log(Gamepoint.Checked("loc03_mg0"));

        // On reload after the gem was placed, the puzzle is reopened without the sound or
        // consuming an item.
        if (Gamepoint.Checked("loc03_mg_use_fish_gem"))
        {
            _CanvasMG.interactable = true;
            _Fish[0].SetActive(true);
            _Fish[1].SetActive(true);
            Debug.Log("mg Start");
            canvas.SetActive(true);
            // This subscription pairs with the unsubscribe in EndMG; both this event and the help
            // panel callback can reach EndMG.
            FishMGController.Instance.OnEndMg += EndMG;
            UIController.Instance.UIMGController.MinigameEnter(_HelpText, () =>
            {
                EndMG();
            }, 4);
        }

        // A solved puzzle turns off the skip option in the hint UI.
        if (Gamepoint.Checked("loc03_mg_win"))
        {
            UIHintController.Instance.SetSkip(false);
        }

    }

    #endregion
    public void UseFish()
    {
        if (CursorItem("Item_fish_gem"))
        {
            // The flag is saved before the UI opens, so a scene reload takes the Start branch
            // instead of asking for the gem again.
            Gamepoint.Check("loc03_mg_use_fish_gem");
            AudioManager.Instance.CreateSoundAudioSource("audio/MG_Fish_Fountain_place_fish");

            UIController.Instance.UIMGController.MinigameEnter(_HelpText, () =>
            {
                EndMG();
            }, 4);
            canvas.gameObject.SetActive(true);
            FishMGController.Instance.OnEndMg += EndMG;
            _CanvasMG.interactable = true;
            _Fish[0].SetActive(true);
            _Fish[1].SetActive(true);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("loc03_mg_01_usefish");
        }
    }

    #region Public API

    /// <summary>
    /// End mg method
    /// </summary>
    private void EndMG()
    {

        // Unsubscribing first stops a later OnEndMg raise from calling back into this instance
        // once the scene is left.
        FishMGController.Instance.OnEndMg -= EndMG;
        Gamepoint.Check("loc03_mg_win");
        UIController.Instance.UIMGController.MinigameExit();
        // The win flag is already saved when AddTimer defers the scene change to Loc_03 by 0.5
        // seconds.
        AddTimer(0.5f, () =>
        {
            UIController.Instance.GoTo("Loc_03");
        });
    }

    /// <summary>
    /// Exit from mg if we start mg, for use with the BackButton.
    /// </summary>
    public void ExitMG()
    {
        if (Gamepoint.Checked("loc03_mg_use_fish_gem"))
        {
            UIController.Instance.UIMGController.MinigameExit();
        }
    }

    /// <summary>
    /// Hint logic
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_03_MG_01")
        {
            if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
            {
                // The gem hint needs both the loc04 and the parcel fish gem flags. Once the gem is
                // placed but the puzzle is unsolved, asking for a hint ends the puzzle through the
                // controller; otherwise the hint points to the exit.
                if (!Gamepoint.Checked("loc03_mg_use_fish_gem") && Gamepoint.Checked("loc04_z2_item_fish_gem") && Gamepoint.Checked("zt_parcel_item_fish_gem"))
                {
                    UIHintController.Instance.HintInventory("Item_fish_gem", "USE_fish");
                }
                else if (!Gamepoint.Checked("loc03_mg_win") && Gamepoint.Checked("loc03_mg_use_fish_gem"))
                {
                    FishMGController.Instance.EndMG();
                }
                else
                {
                    UIHintController.Instance.Hint("EXIT");
                }
            }
        }
    }
    void pt()
    {
        EndMG();
    }
    #endregion
}
