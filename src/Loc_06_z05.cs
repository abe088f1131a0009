/*
 * Handles a Loc_06 zoom with the cellar key, green powder and the memory spell. On first open it
 * shows a configured bark once, guarded by a configured game point. Scooping green powder shares
 * the scoop with zoom 04, destroying the scoop only if zoom 04 already used it. After a delay it
 * spawns the powder item into a drop zone. The zoom closes after both the key and the powder are
 * taken. Casting the "second" spell plays an effect and moves to the Loc_06_mg01 scene.
 */
using System;
using UnityEngine;

public class Loc_06_z05 : ZoomBase
{
    [SerializeField]
    private ObjectFader _book;

    [SerializeField]
    private ObjectFader _dustBurned;

    [SerializeField]
    private ObjectFader _dustGreen;

    [SerializeField]
    private ObjectFader _scoop;

    public UIInventoryItem _itemPowderGreen;

    [SerializeField]
    private ItemBase _powderItembaseZone;

    [SerializeField]
    private ObjectFader _dustLoc;

    /// <summary>
    /// Bark id shown on the first open, paired with _gamepointOnFirstTime.
    /// </summary>
    [SerializeField]
    private string _bbtOnFirstTime;

    /// <summary>
    /// Game point that marks the first-open bark as already shown, so it plays once per save state.
    /// </summary>
    [SerializeField]
    private string _gamepointOnFirstTime;

    private void Start()
    {
        base.Start();
        if (!this.Gamepoint.Checked(this._gamepointOnFirstTime))
        {
            this.Gamepoint.Check(this._gamepointOnFirstTime);
            UIController.Instance.UIBBTController.ShowBBT(this._bbtOnFirstTime);
        }
    }

    public void BBT_click(string _bbt)
    {
        UIController.Instance.UIBBTController.ShowBBT(_bbt);
    }

    /// <summary>
    /// Works only with the "second" spell on the cursor. It clones the MagicMemory effect from the
    /// UI canvas and places it at the "SPELL_memory" object. It then records the point, drops the
    /// spell item and loads Loc_06_mg01 after 2 s. Input is disabled here and not re-enabled in
    /// this method.
    /// </summary>
    public void Spell_memory()
    {
        if (this.CursorItem("second"))
        {
            UIController.Instance.controlEnabled = false;
            GameObject effect = UnityEngine.Object.Instantiate<GameObject>(UIController.Instance.transform.transform.FindChild("Canvas/Effects/MagicMemory").gameObject);
            effect.transform.position = GameObject.Find("SPELL_memory").transform.position;
            effect.SetActive(true);
            this.Gamepoint.Check("loc06_zm05_use_spell_second");
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            base.AddTimer(2f, delegate
            {
                UIController.Instance.GoTo("Loc_06_mg01");
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_zm05_SpellMemory");
        }
    }

    /// <summary>
    /// Closes the zoom 0.6 s after the key pickup, but only if the green powder has also been
    /// taken.
    /// </summary>
    public void ITEM_key_loc06()
    {
        this.Gamepoint.Check("loc06_zm05_item_key_loc06");
        if (this.Gamepoint.Checked("loc06_zm05_item_powder_green"))
        {
            base.AddTimer(0.6f, delegate
            {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
            });
        }
    }

    /// <summary>
    /// This is the counterpart of UseScoop in zoom 04. If pink powder was already scooped there,
    /// the scoop is destroyed; otherwise it is dropped back, with a null check first. The powder
    /// point is set before the 1.2 s delay. The spawned item, the "Pesok_3" fade and restored
    /// control come later, and the zoom closes if the key is also taken.
    /// </summary>
    public void UseItemScoop()
    {
        if (this.CursorItem("Item_scoop"))
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_6_use_scoop", 0.8f, false);
            UIController.Instance.controlEnabled = false;
            if (this.Gamepoint.Checked("loc06_zm04_using_item_scoop"))
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            }
            else if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            }
            this.Gamepoint.Check("loc06_zm05_item_powder_green");
            base.AddTimer(1.2f, delegate
            {
                this.AddItem(this._itemPowderGreen);
                this.FadeIn("Pesok_3", 0.5f);
                this.Gamepoint.Check("loc06_zm05_item_powder_green_get");
                UIController.Instance.controlEnabled = true;
                if (this.Gamepoint.Checked("loc06_zm05_item_key_loc06"))
                {
                    base.AddTimer(0.6f, delegate
                    {
                        UIController.Instance.UiZoomController.ButtonCloseZoom();
                    });
                }
            });
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT("bbt_loc06_zm05_useScoop");
        }
    }

    /// <summary>
    /// Same as in zoom 04: spawns a pooled copy named like the prefab and drops it into this zoom's
    /// zone.
    /// </summary>
    private void AddItem(UIInventoryItem _item)
    {
        UIInventoryItem spawnedItem = ObjectPoolExtensions.Spawn<UIInventoryItem>(_item);
        spawnedItem.name = _item.name;
        spawnedItem.Drop(this._powderItembaseZone);
    }

    /// <summary>
    /// Suggests the scoop first, but only if it was picked up in Loc_07 zoom 04 and the green
    /// powder is still here. Next comes the memory spell, once it has been added but not yet cast.
    /// Otherwise the player is told to close the zoom.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (Application.loadedLevelName == "Loc_06" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && base.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == base.gameObject.name)
        {
            if (!this.Gamepoint.Checked("loc06_zm05_item_powder_green") && this.Gamepoint.Checked("loc07_zm04_item_scoop"))
            {
                UIHintController.Instance.HintInventory("Item_scoop", "USE_iz5_tem_scoop");
            }
            else if (!this.Gamepoint.Checked("loc06_zm05_use_spell_second") && this.Gamepoint.Checked("loc06_zm05_add_item_second_spell"))
            {
                UIHintController.Instance.HintMagic("second", "SPELL_memory");
            }
            else
            {
                UIController.Instance.UIBBTController.ShowBBT("id_close_zoom");
                UIHintController.Instance._hintReady = false;
            }
        }
    }
}
