/*
 * Keeps the inventory bar's slots in order, scrolls them by shifting every slot's TargetPos, and
 * lets Update ease slots and resting items toward those targets each frame. Items enter slots
 * either from saved profile data through AddToInventory or by flying in, which UIInventoryItem
 * drives using the holders, FlyParticle and slots exposed here. _currentLeftSlotIndex is the
 * scroll state shared by the move methods and RefreshSlots, which also packs occupied slots to the
 * front and enables the two arrow buttons. Opened, Locked, CurrentPickedObject and
 * CurrentOpenedZoomTool are setters with side effects on the animator, the saved profile, the
 * cursor and item states.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory bar: a row of slots that scroll sideways, with eight visible at a time and each step
/// one slot wide (112 units, 84 on 4:3 screens).
/// </summary>
public class UIInventoryController : MonoBehaviour
{
    [SerializeField]
    private Animator _inventoryAnim;

    /// <summary>
    /// Ordered left to right; list order is both the scroll order and the order in which
    /// RefreshSlots packs items.
    /// </summary>
    public List<InventorySlot> _slots;

    public List<Transform> magicSlots;

    [SerializeField]
    private RectTransform _collectedItemsHolder;

    [SerializeField]
    public RectTransform _magicHolder;

    [SerializeField]
    private RectTransform _uncollectedItemsHolder;

    [SerializeField]
    private RectTransform _middlePoint;

    [SerializeField]
    private GameObject _flyParticle;

    [SerializeField]
    private Toggle _lockBtn;

    [SerializeField]
    private GameObject _lockBtnOn;

    [SerializeField]
    private GameObject _lockBtnOff;

    [SerializeField]
    private List<Button> _arrowButtons;

    public GameObject _ztlight;

    /// <summary>
    /// Counts occupied slots, not stacked units, so a slot holding 3/3 counts once; the scroll
    /// limits compare it with the eight visible slots.
    /// </summary>
    public int _itemsCount
    {
        get
        {
            return _slots.Count(slot => slot.Item != null);
        }
    }

    private UIInventoryItem _currentOpenedZoomTool;

    private bool _opened = true;

    public float ItemPickFadeTime = 0.5f;

    private DraggableObjectBase _currentPickedObject;

    /// <summary>
    /// Write-only. A request to close is ignored while any item is in the Fly state, so the slot an
    /// item is flying to stays on screen; opening always goes through.
    /// </summary>
    public bool Opened
    {
        set
        {
            if (!value && _isAnyItemFly)
            {
                return;
            }

            _inventoryAnim.SetBool("opened", value);
            _opened = value;
        }
    }

    private bool _locked = true;
    /// <summary>
    /// Every assignment also syncs the toggle, the animator flag and the profile, and writes the
    /// profile XML each time, including the assignment made in Start.
    /// </summary>
    public bool Locked
    {
        get
        {
            return _locked;
        }

        set
        {
            _lockBtn.isOn = value;
            _inventoryAnim.SetBool("locked", value);
            ProfileManager.Instance.CurrentProfile.InventoryLocked = value;
            ProfileManager.Instance.CurrentProfile.SaveXml();
            _locked = value;
        }
    }

    public DraggableObjectBase CurrentPickedObject
    {
        get
        {
            return _currentPickedObject;
        }

        // Besides storing the held object, the setter switches the cursor to match what is held.
        set
        {
            _currentPickedObject = value;

            // Nothing held: restore the default cursor, the system one when the profile asks for
            // it, otherwise the preset's Default.
            if (_currentPickedObject == null)
            {
                if (ProfileManager.Instance.CurrentProfile.use_default_cursor == true)
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }
                else
                {
                    UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
                }
            }
            else
            if (value is UIInventoryItem)
            {
                // While held, an inventory item is moved under the uncollected holder, out of the
                // collected row.
                value.transform.SetParent(_uncollectedItemsHolder);

                if (value.GetComponent<UIInventoryItem>().magic)
                {
                    // Magic items choose their cursor by GameObject name, so only "first" and
                    // "second" change it; any other name leaves the current cursor as it is.
                    switch (value.name)
                    {
                        case "first":
                            {
                                if (ProfileManager.Instance.CurrentProfile.use_default_cursor == true)
                                {
                                    UIController.Instance.CursorsHardwarePreset.CurrentCursorType = CursorType.Magic1;
                                }
                                else
                                {
                                    UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Magic1;
                                }

                                break;
                            }

                        case "second":
                            {
                                if (ProfileManager.Instance.CurrentProfile.use_default_cursor == true)
                                {
                                    UIController.Instance.CursorsHardwarePreset.CurrentCursorType = CursorType.Magic2;
                                }
                                else
                                {
                                    UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Magic2;
                                }

                                break;
                            }
                    }
                }
            }
            else
            {
                // A held scene object resets the system cursor, or hides the software cursor by
                // setting it to None.
                if (ProfileManager.Instance.CurrentProfile.use_default_cursor == true)
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }
                else
                {
                    UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.None;
                }
            }
        }
    }

    public RectTransform CollectedItemsHolder
    {
        get
        {
            return _collectedItemsHolder;
        }
    }

    public RectTransform UncollectedItemsHolder
    {
        get
        {
            return _uncollectedItemsHolder;
        }
    }

    private bool _isAnyItemFly
    {
        get
        {
            // Used by Opened to keep the bar from closing during a flight.
            return _slots.Any(slot => slot.Item != null && slot.Item.State == InventoryItemState.Fly);
        }
    }

    public RectTransform MiddlePoint
    {
        get
        {
            return _middlePoint;
        }
    }

    public GameObject FlyParticle
    {
        get
        {
            return _flyParticle;
        }
    }

    private void Start()
    {
        // Locked is assigned first so the toggle and animator match the saved profile before the
        // lock graphics are chosen.
        Locked = ProfileManager.Instance.CurrentProfile.InventoryLocked;

        // The Off graphic is shown while locked and the On graphic while unlocked.
        if (ProfileManager.Instance.CurrentProfile.InventoryLocked)
        {
            UIController.Instance.UIInventoryController._lockBtnOn.SetActive(false);
            UIController.Instance.UIInventoryController._lockBtnOff.SetActive(true);
        }
        else
        {
            UIController.Instance.UIInventoryController._lockBtnOn.SetActive(true);
            UIController.Instance.UIInventoryController._lockBtnOff.SetActive(false);
        }

        Opened = true;

        // On 4:3 screens the holder shrinks and slots are respaced 84 apart: x = -484/2 + 32 +
        // i*84, so slot 0 sits at -210, slot 1 at -126 and slot 2 at -42.
        if (AspectRatio.GetAspectRatio(Screen.width, Screen.height) == new Vector2(4f, 3f))
        {
            _collectedItemsHolder.sizeDelta = new Vector2(484f, 64f);
            _slotWidth = 84f;

            for (int i = 0; i < _slots.Count; i++)
            {
                _slots[i].SlotTransform.anchoredPosition = new Vector2(-_collectedItemsHolder.sizeDelta.x / 2 + 32 + i * 84, _slots[i].SlotTransform.anchoredPosition.y);
            }
        }

        // Targets start at the laid-out positions, so Update has nothing to ease until a scroll
        // changes them.
        foreach (var slot in _slots)
        {
            slot.TargetPos = slot.SlotTransform.anchoredPosition;
        }
    }

    private void Update()
    {
        foreach (var slot in _slots)
        {
            // Only x eases, closing a quarter of the gap per second of deltaTime times four each
            // frame; y is left as laid out.
            slot.SlotTransform.anchoredPosition = new Vector2(Mathf.Lerp(slot.SlotTransform.anchoredPosition.x, slot.TargetPos.x, Time.deltaTime * 4), slot.SlotTransform.anchoredPosition.y);

            if (slot.Item != null)
            {
                // Only resting or zoom-opened items follow their slot; Picked items follow the
                // mouse and Fly items are moved by their own actions.
                if (slot.Item.State == InventoryItemState.None || slot.Item.State == InventoryItemState.Opened)
                {
                    slot.Item.Rect.anchoredPosition = new Vector2(Mathf.Lerp(slot.Item.Rect.anchoredPosition.x, slot.TargetPos.x, Time.deltaTime * 4), slot.SlotTransform.anchoredPosition.y);
                }
            }
        }

        RefreshSlots();
    }

    /// <summary>
    /// Index of the leftmost visible slot; 0 means not scrolled.
    /// </summary>
    int _currentLeftSlotIndex;
    // One scroll step: the slot spacing, 84 once Start respaced the slots for a 4:3 screen.
    float _slotWidth = 112f;
    /// <summary>
    /// Shifts every target one step right so the previous slot comes into view; does nothing at
    /// index 0.
    /// </summary>
    public void MoveLeft()
    {
        if (_currentLeftSlotIndex > 0)
        {
            foreach (var slot in _slots)
            {
                slot.TargetPos += new Vector2(_slotWidth, 0);
            }

            _currentLeftSlotIndex--;
        }
    }

    public void MoveRight()
    {
        // With 10 items the index can rise to 10 - 8 = 2; with eight or fewer items the test fails
        // and the bar never scrolls right.
        if (_currentLeftSlotIndex < _itemsCount - 8)
        {
            foreach (var slot in _slots)
            {
                slot.TargetPos -= new Vector2(_slotWidth, 0);
            }

            _currentLeftSlotIndex++;
        }
    }

    /// <summary>
    /// Scrolls until the last occupied slots are visible, as many steps as needed; with eight or
    /// fewer items it does nothing.
    /// </summary>
    public void MoveInventoryToEnd()
    {
        while (_currentLeftSlotIndex < _itemsCount - 8)
        {
            foreach (var slot in _slots)
            {
                slot.TargetPos -= new Vector2(_slotWidth, 0);
            }

            _currentLeftSlotIndex++;
        }
    }

    /// <summary>
    /// Scrolls the fewest steps that bring the slot into the window of eight starting at
    /// _currentLeftSlotIndex.
    /// </summary>
    public void MoveInventoryToCurrentSlot(InventorySlot slot)
    {
        int slotIndex = _slots.IndexOf(slot);

        if (slotIndex < _currentLeftSlotIndex)
        {
            while (_currentLeftSlotIndex > slotIndex)
            {
                foreach (var eachSlot in _slots)
                {
                    eachSlot.TargetPos += new Vector2(_slotWidth, 0);
                }

                _currentLeftSlotIndex--;
            }
        }
        else
        if (slotIndex > _currentLeftSlotIndex + 7)
        {
            while (_currentLeftSlotIndex + 7 < slotIndex)
            {
                foreach (var eachSlot in _slots)
                {
                    eachSlot.TargetPos -= new Vector2(_slotWidth, 0);
                }

                _currentLeftSlotIndex++;
            }
        }
    }

    /// <summary>
    /// A fixed position on the bar; TargetPos is where Update eases the slot and its resting item,
    /// and Effect is the highlight that zoom-tool items scale in and out.
    /// </summary>
    [System.Serializable]
    public class InventorySlot
    {
        public RectTransform SlotTransform;
        public Vector2 TargetPos;
        public Image Effect;

        public int itemsCount;
        public string itemName;


        private UIInventoryItem _item;
        public UIInventoryItem Item
        {
            get
            {
                return _item;
            }

            set
            {
                // Clearing a slot immediately repacks the bar, so items after a gap move left
                // before the caller continues.
                _item = value;

                if (value == null)
                {
                    UIController.Instance.UIInventoryController.RefreshSlots();
                }
            }
        }
    }

    /// <summary>
    /// Returns the first slot that either already holds an item with the same name or is empty,
    /// whichever comes first in list order; null only when every slot holds a differently named
    /// item.
    /// </summary>
    public InventorySlot GetSlotForItem(UIInventoryItem item)
    {
        foreach (var slot in _slots)
        {
            // && binds tighter than ||, so this reads as (same-name item) or (empty slot).
            if (slot.Item != null && slot.Item.name == item.name || slot.Item == null)
            {
                return slot;
            }
        }

        return null;
    }

    public InventorySlot GetItemSlotByName(string name)
    {
        foreach (var slot in _slots)
        {
            // Same search as GetSlotForItem, matching a plain name instead of an item's name.
            if (slot.Item != null && slot.Item.name == name || slot.Item == null)
            {
                return slot;
            }
        }

        return null;
    }

    public UIInventoryItem CurrentOpenedZoomTool
    {
        get
        {
            return _currentOpenedZoomTool;
        }

        // Keeps at most one item in the Opened state: the previous tool is reset to None before
        // the new one is marked Opened, and assigning null resets the current one.
        set
        {
            if (value == null && _currentOpenedZoomTool != null)
            {
                _currentOpenedZoomTool.State = InventoryItemState.None;
            }
            else
            if (value != null)
            {
                if (_currentOpenedZoomTool != null)
                {
                    _currentOpenedZoomTool.State = InventoryItemState.None;
                }

                value.State = InventoryItemState.Opened;
            }

            _currentOpenedZoomTool = value;
        }
    }

    private void RefreshSlots()
    {
        // Index 0 is the left arrow and index 1 the right arrow; with 12 items and the index at 4,
        // right is disabled because 4 >= 12 - 8.
        _arrowButtons[0].interactable = !(_currentLeftSlotIndex <= 0);
        _arrowButtons[1].interactable = (!(_itemsCount <= 8)) && (!(_currentLeftSlotIndex >= _itemsCount - 8));

        // Closes one gap per pair by moving the next item into the empty slot through its Slot
        // setter, which clears the old slot and so re-enters RefreshSlots. For [A, empty, B, C]
        // the nested calls move C into slot 2 and then B into slot 1, leaving [A, B, C, empty].
        for (int i = 0; i < _slots.Count - 1; i++)
        {
            if (_slots[i].Item == null && _slots[i + 1].Item != null)
            {
                _slots[i + 1].Item.Slot = _slots[i];
            }
        }
    }

    public void AddToInventory(ProfileInventoryItem savedItem, int slotIndex)
    {
        // The prefab path is built from the saved item name, so a saved name must match a prefab
        // under Resources/Prefabs/Items.
        var prefab = Resources.Load("Prefabs/Items/" + savedItem.itemName, typeof(GameObject)) as GameObject;
        var go = Instantiate(prefab);
        // The clone suffix is stripped because stacks and zoom-tool activators are matched by
        // GameObject name.
        go.name = go.name.Replace("(Clone)", string.Empty);

        var item = go.GetComponent<UIInventoryItem>();

        // _slot is set directly, so the item has no previous slot to clear.
        item._slot = _slots[slotIndex];
        _slots[slotIndex].Item = item;
        item._currentCount = savedItem.count;

        // Only stackable items show a count, as current/max, e.g. 2/3.
        if (item._countMax > 1)
        {
            item._countText.text = item._currentCount + "/" + item._countMax;
            item._countText.gameObject.SetActive(true);
        }

        item.transform.SetParent(CollectedItemsHolder);
        item.transform.localScale = Vector3.one;
        // Placed straight at the slot with z reset to 0, without the flight used for new pickups.
        item.Rect.anchoredPosition = _slots[slotIndex].SlotTransform.anchoredPosition;
        var position = item.Rect.position;
        position.z = 0; item.Rect.position = position;

        item._image.sprite = item._sprite250;
        item._image.sprite = item._sprite64;
        // FlyParticle is handed back to the controller in case a flight had left it attached to an
        // item.
        FlyParticle.transform.SetParent(transform);
        FlyParticle.transform.localPosition = Vector3.zero;

        // Restores the zoom-tool markers that depend on what is now in the inventory.
        item.CheckZoomToolAvaliable();
    }
}
