/*
 * Scene controller for a code-symbol puzzle that opens once a symbol item is placed. UseNotes
 * consumes the held item, sets the loc03_mg02_use_notes flag, and enables the puzzle canvas and
 * help UI; Start repeats that setup on later loads when the flag is already set. The help panel
 * callback, TempSkip and the hint path end the puzzle through a LoveringBridgeMGController. ExitMG
 * closes the minigame UI only after the symbols were placed.
 */
using DG.Tweening;
using UnityEngine;

public class Loc03_MG_02 : MinigameBase
{
    #region Public Fields

    #region Unity Fields

    [SerializeField]
    private ObjectFader _notes;
    [SerializeField]
    private GameObject cover;
    [SerializeField]
    private ActionZoneBase actionZone;
    [SerializeField]
    private CanvasGroup canvas;
    [SerializeField]
    private CanvasGroup _helpSymbols;
    [SerializeField]
    private string _HelpText;
	[SerializeField]
	private LoveringBridgeMGController _curMg;
    #endregion

    #endregion

    #region Unity Callbacks

   
    protected void Start()
    {
        base.Start();
        // This restores the state after placement without the placement sound or consuming an
        // item, and the symbols fade in over 0.1 seconds instead of the item fade time.
        if (Gamepoint.Checked("loc03_mg02_use_notes"))
        {
            actionZone.Active = false;
            canvas.interactable = true;
            canvas.blocksRaycasts = true;
            UIController.Instance.UIMGController.MinigameEnter(_HelpText, () =>
            {
                _curMg.EndMG();
            }, 4);
            _helpSymbols.DOFade(1f, 0.1f);
        }
    }

    #endregion

    #region Public API

    public void UseNotes()
    {
        // CursorItem decides whether the held inventory item is the symbol code; with any other
        // item, or with none, only the loc03_mg_02_useNotes message is shown.
        if (CursorItem("Item_symbol_code"))
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/MG_Lovering_Bridge_place_code");
            Gamepoint.Check("loc03_mg02_use_notes");
            actionZone.Active = false;
            _helpSymbols.DOFade(1f, UIController.Instance.UIInventoryController.ItemPickFadeTime);
            canvas.interactable = true;
            canvas.blocksRaycasts = true;
            UIController.Instance.UIMGController.MinigameEnter(_HelpText, () =>
            {
				_curMg.EndMG();
            }, 4);
            // CurrentPickedObject is read again after DestroyItem; if an item is still picked and
            // is not full, an extra notice is shown.
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            if (UIController.Instance.UIInventoryController.CurrentPickedObject != null && !UIController.Instance.UIInventoryController.CurrentPickedObject.ItemFull)
            {
                UIController.Instance.UIBBTController.ShowItemNotFullBBT();
            }
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("loc03_mg_02_useNotes");
        }
    }

    public void ExitMG()
    {
        // Before the symbols are placed the minigame UI was never entered, so nothing is faded or
        // exited.
        if (Gamepoint.Checked("loc03_mg02_use_notes"))
        {
            canvas.DOFade(0f, UIController.Instance.UIInventoryController.ItemPickFadeTime);
            UIController.Instance.UIMGController.MinigameExit();
        }
    
    }
	private void StartMG()
	{
		LoveringBridgeMGController.Instance.StartMG();
	}

	private void WinSkip()
	{
	}

	public void TempSkip()
	{
		_curMg.EndMG();
	}

    protected override void Hint(object sender, System.EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_03_MG_02")
        {
            if (UIController.Instance.UiZoomController.CurrentOpenedZoom == null)
            {

                // Hints escalate: if the symbols are not placed and both source items are
                // collected, point at the inventory item; if they are placed but the puzzle is not
                // won, asking for a hint ends the puzzle; otherwise send the player to loc03.
                if (!Gamepoint.Checked("loc03_mg02_use_notes") && Gamepoint.Checked("loc04_z2_item_symbol_code") && Gamepoint.Checked("loc04_z4_item_note"))
                {
                    UIHintController.Instance.HintInventory("Item_symbol_code", "USE_notes");
                }
                else if (Gamepoint.Checked("loc03_mg02_use_notes") && !Gamepoint.Checked("loc03_mg02_win"))
                {
					LoveringBridgeMGController.Instance.EndMG();
                }
                else
                {
                    UIHintController.Instance.Hint("GO_to_loc03");
                }
            }
        }
    }
    void pw()
    {
		_curMg.EndMG();
		
    }
    #endregion
}
