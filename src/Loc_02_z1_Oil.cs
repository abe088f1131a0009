/*
 * Handles the first zoom, which holds the chained oil, the wrench lock and a newspaper. Using the
 * wrench breaks the chain and sets loc02_zm01_used_item, which Loc_02.Hint also reads. Taking the
 * oil sets loc02_zm02_add_Item_oil and closes the zoom. The newspaper methods swap sprites and
 * check flag names that are set in the Inspector. Hint walks the same flags in puzzle order.
 */
using UnityEngine;

public class Loc_02_z1_Oil : ZoomBase
{
    [SerializeField]
    private GameObject _narrativeSpMini, _narrativeSpBig, _narrativeSpLoc;
    [SerializeField]
    private string _narrativeId_BBT;
    [SerializeField]
    private string _narrativeVarOpen;
    [SerializeField]
    private string _narrativeVarClose;



    public void UseWrench()
    {
        // The chain fades replay on every wrench use. The wrench is consumed and the flag set only
        // on the first use.
        if (CursorItem("Item_wrench"))
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_use_wrench");
            FadeOut("chain_affixed", 0.5f);
            FadeIn("chain_broken", 0.5f);
            if (!Gamepoint.Checked("loc02_zm01_used_item"))
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
                Gamepoint.Check("loc02_zm01_used_item");
            }
        }
        else
        {
            // Without the wrench, the chain bubble appears only until the chain has been broken.
            if (!Gamepoint.Checked("loc02_zm01_used_item"))
                UIController.Instance.UIBBTController.ShowBBT("loc02_zm01_bbt_chain");
        }
    }
    public void AddItemOil()
    {
        // Only the first call records the oil and schedules the zoom to close 0.5 seconds later;
        // later calls do nothing.
        if (!Gamepoint.Checked("loc02_zm02_add_Item_oil"))
        {
            Gamepoint.Check("loc02_zm02_add_Item_oil");
            AddTimer(0.5f, () => { UIController.Instance.UiZoomController.ButtonCloseZoom(); });
        }
    }
    public void NarrativeOpen()
    {
        // FadeIn and FadeOut take object names, so the serialized objects are addressed by their
        // name.
        FadeOut(_narrativeSpMini.name, 0.5f);
        FadeIn(_narrativeSpBig.name, 0.5f);
        Gamepoint.Check(_narrativeVarOpen);
        AudioManager.Instance.CreateSoundAudioSource("audio/Location_2_click_newspaper");
        UIController.Instance.UIBBTController.ShowBBT(_narrativeId_BBT);

    }
    public void NarrativeClose()
    {
        FadeOut(_narrativeSpBig.name, 0.5f);
        FadeOut(_narrativeSpLoc.name, 0.5f);
        Gamepoint.Check(_narrativeVarClose);
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        // Acts only when the open zoom's GameObject has this object's name. The order is:
        // newspaper until it is closed, then the wrench, then the oil.
        if (Application.loadedLevelName == "Loc_02" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            Debug.Log("lol_zoom");
            if (!Gamepoint.Checked(_narrativeVarClose))
                UIHintController.Instance.Hint("newspaper");
            else if (!Gamepoint.Checked("loc02_zm01_used_item"))
                UIHintController.Instance.HintInventory("Item_wrench", "USE_wrench");
            else if (Gamepoint.Checked("loc02_zm01_used_item") && !Gamepoint.Checked("loc02_zm02_add_Item_oil"))
                UIHintController.Instance.Hint("ITEM_oil_02_z3");
            else
            {
                // With nothing left to do here, shows the close-zoom bubble and sets _hintReady to
                // false.
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
