/*
 * Clickable scene item that puts a copy of its inventory item on the cursor or into the inventory.
 * A left click first drops whatever the cursor holds. If the zone is active and controls allow it,
 * the click fades the listed objects out or in. It then either spawns the item at once, or invokes
 * the zone method and deactivates right away while the spawn waits on a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using Actions;

public class ItemBase : ActionZoneBase
{

    [SerializeField]
    private float timeBeforeDrop;
    public UIInventoryItem _item;
    public List<GameObject> _fadeOutList;
    public List<GameObject> _fadeIntList;

    public void OnLClick()
    {
        // The spawned copy gets the prefab's name, because CursorItem checks in LocationBase and
        // ZoomBase compare the held object's name.
        UIInventoryItem item = _item.Spawn<UIInventoryItem>();
        item.name = _item.name;
        item.Drop(this);
        _zoneMethod.Invoke();
        Active = false;
        // Unlike the click path, this hides the whole GameObject as well as deactivating the zone.
        gameObject.SetActive(false);
    }

    public override void OnLeftPointerClick()
    {
        if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
        {
            // This runs before the Active check, so clicking even an inactive item releases the
            // held cursor item.
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
        }

        if (Active == false) return;
        if (!UIController.Instance.controlEnabled && !enabledOnDisabledControl) return;
        foreach (GameObject fadeGO in _fadeOutList)
        {
            // Both fade lists use the inventory controller's ItemPickFadeTime as their duration.
            RunAction(FadeOut.Create(UIController.Instance.UIInventoryController.ItemPickFadeTime), fadeGO);
        }
        foreach (GameObject fadeGO in _fadeIntList)
        {
            RunAction(FadeIn.Create(UIController.Instance.UIInventoryController.ItemPickFadeTime), fadeGO);
        }

        if (timeBeforeDrop > 0)
        {
            _zoneMethod.Invoke();
            // The zone is deactivated before the timer starts, so repeated clicks during the wait
            // stop at the Active check.
            Active = false;
            AddTimer(timeBeforeDrop, () =>
                {
                    UIInventoryItem item = _item.Spawn<UIInventoryItem>();
                    AudioManager.Instance.CreateSoundAudioSource("audio/item_take", 0.8f, false);
                    item.name = _item.name;
                    item.Drop(this);
                }
            );
        }
        else
        {
            // With no item assigned, the immediate path does nothing after the fades. The zone
            // method is not invoked and the zone stays active.
            if (_item != null)
            {
                UIInventoryItem item = _item.Spawn<UIInventoryItem>();
                AudioManager.Instance.CreateSoundAudioSource("audio/item_take", 0.8f, false);
                item.name = _item.name;
                item.Drop(this);
                _zoneMethod.Invoke();
                Active = false;
            }
        }
    }

    /// <summary>
    /// Repeats the delayed branch's spawn, sound, rename and Drop without invoking the zone method
    /// or changing Active.
    /// </summary>
    void fz()
    {
        UIInventoryItem item = _item.Spawn<UIInventoryItem>();
        AudioManager.Instance.CreateSoundAudioSource("audio/item_take", 0.8f, false);
        item.name = _item.name;
        item.Drop(this);
    }

}
