/*
 * Handles the zoom where the globe part is used on the closed globe. A matching item is consumed,
 * and input is blocked for 2.6 seconds while the sound plays. Afterwards the zoom closes, the
 * particles are shown and the closed globe is hidden. The hint only suggests using the globe part
 * if it was collected in location 5 and not yet used here.
 */
using UnityEngine;
using SmartLocalization;

public class Loc_07_zm_03 : ZoomBase {
    [SerializeField]
    private ObjectFader _key;
    [SerializeField]
    private ObjectFader _closedGlobe;
    [SerializeField]
    private ObjectFader _openGlobe;
    [SerializeField]
    private GameObject _hoParticles;
    [SerializeField]
    private GameObject globe_close;
    public void UseItemGlodeKey(string _itm)
    {
        if (CursorItem(_itm))
        {
            Gamepoint.Check("loc07_zm03_use_globe_part");
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_7_use_globe_key", 0.8f, false);

            // Control stays off until the timer fires, so the player cannot act during the 2.6
            // second sequence.
            UIController.Instance.controlEnabled = false;
            AddTimer(2.6f, delegate
            {
                UIController.Instance.controlEnabled = true;
                UIController.Instance.UiZoomController.ButtonCloseZoom();
                _hoParticles.SetActive(true);
                globe_close.SetActive(false);
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc07_zm03_useGlobeKey");
        }
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_07"
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject != null
                && gameObject != null
                && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!Gamepoint.Checked("loc07_zm03_use_globe_part") && Gamepoint.Checked("loc05_zm03_item_globe_part"))
            {
                UIHintController.Instance.HintInventory("Item_globe_part", "Use_item_globe_part");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }

        }
    }

}
