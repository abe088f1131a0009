/*
 * Runs a zoom where clicking a Swiss knife plays its change animation with input locked.
 * AddItemOnEndAnim must be called when the animation ends. Until then input stays off. It checks
 * the corkscrew, screwdriver and knife gamepoints, adds _item_2 to the inventory, and closes the
 * view.
 */
using UnityEngine;

public class ZT_Swiss_knife : ZoomBase
{
    public UIInventoryItem _item_1;
    public UIInventoryItem _item_2;
    public UIInventoryItem _item_3;
    public ItemBase _zoneitem;

    [SerializeField] private Animator _anim;

    /// <summary>
    /// Plays anim_everything and locks input. Only AddItemOnEndAnim unlocks it again.
    /// </summary>
    public void ZoomToolChose()
    {
        GamepointManager gp = GamepointManager.Instance;
        _anim.Play("anim_everything");
        UIController.Instance.controlEnabled = false;
        AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Swiss_Knife_change", 0.8f);
    }

    /// <summary>
    /// Only _item_2 is spawned, although all three tool gamepoints are checked.
    /// </summary>
    public void AddItemOnEndAnim()
    {
        UIController.Instance.controlEnabled = true;
        GamepointManager gp = GamepointManager.Instance;
        gp.Check("zt_swiss_knife_corcscrew");
        gp.Check("zt_swiss_knife_screwdriver");
        gp.Check("zt_swiss_knife_knife");
        AddItem(_item_2);
        UIController.Instance.UiZoomController.ButtonCloseZoom();
        ZoomToolItem.DestroyItem();
    }

    void AddItem(UIInventoryItem _item)
    {
        // The copy takes the template's name because items in these zooms are matched by name.
        UIInventoryItem spawnedItem = _item.Spawn();
        spawnedItem.name = _item.name;
        spawnedItem.Drop(_zoneitem);
    }

    protected override void Hint(object sender, System.EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            // The same click hint is shown whatever the progress.
            UIHintController.Instance.Hint("CLICK_change_tool");
        }
    }
}
