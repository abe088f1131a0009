/*
 * Gives an inventory item its behaviour: a click either picks it up to follow the mouse or opens
 * its zoom tool, and Drop sends it back into a slot. A drop with no scene object flies the item
 * back to its own slot; a drop from the scene merges it into a same-name stack or an empty slot,
 * saves the inventory and flies it in from the object's screen position while FlyParticle trails
 * it. FlyFinish ends every flight by resetting the state and restoring the small sprite and count.
 * CheckZoomToolAvaliable recomputes the plus and disabled markers, slot highlight and light of
 * zoom tools from profile flags and from which activating items are held, full where stackable.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIInventoryItem : DraggableObjectBase
{
    public Sprite _sprite64;
    [SerializeField]
    private Sprite _sprite64NonHighlighted;
    public Sprite _sprite250;
    [SerializeField]
    public Text _countText;
    public bool magic;

    public override void Start()
    {
        base.Start();

        // Zoom tools that IsEnabledZt reports as enabled start with the plus marker, highlight and
        // light already shown.
        if (isZoomToolItem && IsEnabledZt() == true)
        {
            SetZtActive();
            _zoomToolPlusDisabled.SetActive(false);
        }

        if (isZoomToolItem)
        {
            // The subscription is removed both in DestroyItem and in OnDestroy.
            ProfileManager.Instance.CurrentProfile.DifficultyZT += DifficultySwitchZT;
        }

        if (_countMax > 1)
        {
            _countText.gameObject.SetActive(true);
        }
    }

    private void DifficultySwitchZT(object sender, EventArgs e)
    {
        // Hides the plus marker and shows the disabled marker per the event's flag, then
        // recomputes, which can show the plus marker again.
        Profile.ZTEventArgs eventArgs = e as Profile.ZTEventArgs;

        _zoomToolPlus.SetActive(false);
        _zoomToolPlusDisabled.SetActive(eventArgs.enable);
        CheckZoomToolAvaliable();
    }

    public List<GameObject> _zoomToolActivateList;
    [SerializeField]
    private bool _zoomToolItem;
    public bool isZoomToolItem
    {
        get
        {
            return _zoomToolItem;
        }
    }

    [SerializeField]
    private bool _withBorder;
    [SerializeField]
    private GameObject _zoomToolPlus;
    [SerializeField]
    private GameObject _zoomToolPlusDisabled;
    [SerializeField]
    private bool _withCloseButt = true;

    [SerializeField]
    private ZoomBase _zoomToolPrefab;

    /// <summary>
    /// True exactly when the plus marker is shown.
    /// </summary>
    public bool isZoomToolActive
    {
        get
        {
            if (_zoomToolPlus.activeSelf)
            {
                return true;
            }

            return false;
        }
    }

    [SerializeField]
    public int _countMax = 1;

    /// <summary>
    /// Full only at exactly the maximum, e.g. 3 of 3; a single item with _countMax 1 is full at a
    /// count of 1.
    /// </summary>
    public override bool ItemFull
    {
        get
        {
            return _currentCount == _countMax;
        }
    }

    private RectTransform _rect; // Ссылка на свой RectTransform
    public UIInventoryController.InventorySlot _slot;
    public UIInventoryController.InventorySlot Slot
    {
        get
        {
            return _slot;
        }

        // Clears the old slot first, which repacks the bar, then claims the new slot.
        set
        {
            if (_slot != null)
            {
                _slot.Item = null;
            }

            _slot = value;
            _slot.Item = this;
        }
    }

    // Геттер для упрощения вызова своего RectTransform
    public RectTransform Rect
    {
        get
        {
            return _rect;
        }
    }

    public Image _image;

    public int _currentCount;

    /// <summary>
    /// Rect and _image are cached here and used by Update, Drop and FlyFinish.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _rect = GetComponent<RectTransform>();
        _image = GetComponent<Image>();
        glintEnabled = false;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        // Non-magic picked items follow the mouse, scaled by CanvasScaler from screen pixels to
        // canvas units; magic items are shown through the cursor type the controller sets instead.
        if (State == InventoryItemState.Picked && magic == false)
        {
            _rect.anchoredPosition = (Vector2)Input.mousePosition * UIController.Instance.CanvasScaler;
        }
    }

    /// <summary>
    /// Ends every flight: the None state lets the controller ease the item onto its slot again, and
    /// magic items are parented to the magic holder instead of the row.
    /// </summary>
    public void FlyFinish()
    {
        State = InventoryItemState.None;

        if (magic == false)
        {
            transform.SetParent(UIController.Instance.UIInventoryController.CollectedItemsHolder);
        }
        else
        {
            transform.SetParent(UIController.Instance.UIInventoryController._magicHolder);
        }

        _image.sprite = _sprite64;

        if (_countMax > 1)
        {
            _countText.text = _currentCount + "/" + _countMax;
            _countText.gameObject.SetActive(true);
        }

        // Particles are moved to the landing point and stopped rather than destroyed, since the
        // same FlyParticle is reused on each flight.
        foreach (Transform ps in UIController.Instance.UIInventoryController.FlyParticle.transform)
        {
            ps.position = transform.position;
            ps.GetComponent<ParticleSystem>().Stop();
        }
    }

    public GameObject ztLight;

    public override void OnLeftPointerClick()
    {
        base.OnLeftPointerClick();

        // Проверка, что предмет не закрыт другим окном, а значит нажимать на него нельзя
        if (Active == false)
        {
            return;
        }

        // Если у инвентаря есть свой предмет, который необходимо положить или использовать
        if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
        {
            // Drops whatever is currently held so at most one object is in hand.
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
        }

        // Если предмет - не инструмент для осмотра, берём его в руки
        if (_zoomToolItem == false)
        {
            State = InventoryItemState.Picked;
            _image.sprite = _sprite64NonHighlighted;
        }
        else
        // Если инструмент для осмотра свободен, открываем его
        if (State == InventoryItemState.None)
        {
            OpenZoomTool();
        }
    }

    private void OpenZoomTool()
    {
        // Advances the tutorial when this is the step between step03 and step04.
        if (ProfileManager.Instance.CurrentProfile.tutorial == 1 &&
            GamepointManager.Instance.Checked("tutorial_step03") &&
            !GamepointManager.Instance.Checked("tutorial_step04"))
        {
            UIController.Instance.UITutorial.EndCurrentTutorialStep();
        }

        // Marking this as the opened tool puts it in the Opened state and resets any previously
        // opened tool.
        UIController.Instance.UIInventoryController.CurrentOpenedZoomTool = this;

        // The spawned view is kept inactive; ZoomTo shows it, zooming from the item's position.
        var zoomTool = _zoomToolPrefab.Spawn();
        zoomTool.gameObject.SetActive(false);
        zoomTool.ZoomToolItem = this;
        UIController.Instance.UiZoomController.ZoomTo(zoomTool, transform.position, _withBorder, _withCloseButt);
    }

    private bool popuptext;

    public override void Drop(ItemBase fromScene = null)
    {
        // No scene object: the item returns to its own slot, along a one-unit bezier for normal
        // items or after 0.1 seconds for magic ones.
        if (fromScene == null)
        {
            State = InventoryItemState.Fly;

            if (ProfileManager.Instance.CurrentProfile.use_default_cursor == true)
            {
                UIController.Instance.CursorsHardwarePreset.CurrentCursorType = CursorType.Default;
            }
            else
            {
                UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
            }

            if (magic == false)
            {
                RunAction(Actions.BezierTo.Create(1, Slot.SlotTransform, callback =>
                {
                    FlyFinish();
                }));
            }
            else
            {
                AddTimer(0.1f, () =>
                {
                    FlyFinish();
                });
            }
        }
        else
        {
            // Поиск слота куда вернуть предмет, с учётом стака
            var slot = UIController.Instance.UIInventoryController.GetSlotForItem(this);

            // Если в слоте уже есть предмет, значит нужно сохранить копию предмета
            UIInventoryItem copyItem = null;
            // Joining a stack takes over the old object's count, and the old object is recycled
            // when this one lands. Example: slot at 2/3, new pickup gives 3/3 and ItemFull becomes
            // true.
            if (slot.Item != null)
            {
                copyItem = slot.Item;
                _currentCount = copyItem._currentCount;
            }

            _currentCount++;

            if (_currentCount > 1)
            {
                _countText.gameObject.SetActive(true);
            }

            // Taking the slot before saving makes the saved inventory include this item.
            Slot = slot;

            ProfileManager.Instance.CurrentProfile.SaveInventory();

            name = name.Replace("(Clone)", string.Empty);
            transform.SetParent(UIController.Instance.UIInventoryController.UncollectedItemsHolder);
            transform.localScale = Vector3.one;
            // The scene object's world position is turned into screen pixels and then canvas
            // units, so the flight starts where the object was seen.
            _rect.anchoredPosition = (Vector2)Camera.main.WorldToScreenPoint(fromScene.transform.position) * UIController.Instance.CanvasScaler;
            _image.sprite = _sprite250;

            // Scrolls to the end so the slot being filled is visible during the flight.
            UIController.Instance.UIInventoryController.MoveInventoryToEnd();

            // Action scale при возратне в слот
            var scaleAction = RunAction(Actions.ScaleTo.Create(1f, new Vector3(4f, 4f, 1f)));

            Actions.Action bezierAction = null;

            // FlyParticle is parented to this item so the trail follows it.
            UIController.Instance.UIInventoryController.FlyParticle.transform.SetParent(transform);
            UIController.Instance.UIInventoryController.FlyParticle.transform.localPosition = Vector3.zero;

            foreach (Transform ps in UIController.Instance.UIInventoryController.FlyParticle.transform)
            {
                ps.localPosition = Vector3.zero;
                ps.GetComponent<ParticleSystem>().Play();
            }

            RunAction(Actions.ScaleTo.Create(1f, new Vector3(1f, 1f, 1f)));

            // Action при возврате в слот
            bezierAction = RunAction(Actions.BezierTo.Create(1, Slot.SlotTransform, callback2 =>
            {
                bezierAction = null;
                scaleAction = null;

                // The replaced stack object is recycled only now, so it stays in place until the
                // new one arrives.
                if (copyItem != null)
                {
                    copyItem.Recycle();
                }

                // The new item may complete a stack that activates a zoom tool.
                CheckZoomToolAvaliable();

                FlyFinish();
                Slot.Effect.gameObject.SetActive(true);

                // Particles are detached before the final burst of 20 so they stay behind when the
                // item rests.
                UIController.Instance.UIInventoryController.FlyParticle.transform.SetParent(UIController.Instance.UIInventoryController.UncollectedItemsHolder);

                foreach (Transform ps in UIController.Instance.UIInventoryController.FlyParticle.transform)
                {
                    ps.GetComponent<ParticleSystem>().Emit(20);
                    ps.GetComponent<ParticleSystem>().Stop();
                }
            }));
        }

        // The count stays hidden in flight; FlyFinish shows it again for stackable items.
        _countText.gameObject.SetActive(false);
        // Opening happens here so the bar is visible while the item flies.
        UIController.Instance.UIInventoryController.Opened = true;

        State = InventoryItemState.Fly;
    }

    public override void DestroyItem()
    {
        // Clearing the slot repacks the bar before the inventory is saved.
        LocationBase.Instance._zonesInScene.Remove(gameObject);

        if (_slot != null)
        {
            _slot.Item = null;
        }

        Slot.Effect.gameObject.SetActive(false);
        Slot.Effect.rectTransform.localScale = new Vector3(0f, 0f, 0f);

        ProfileManager.Instance.CurrentProfile.SaveInventory();

        // True tells CheckZoomToolAvaliable to recount the remaining full stacks, so zoom tools
        // this item had enabled can turn off.
        CheckZoomToolAvaliable(true);

        ProfileManager.Instance.CurrentProfile.DifficultyZT -= DifficultySwitchZT;
        base.DestroyItem();
    }

    /// <summary>
    /// Unsubscribes again in case DestroyItem was not reached, and tweens the highlight closed if
    /// the slot still has one.
    /// </summary>
    private void OnDestroy()
    {
        if (isZoomToolItem)
        {
            ProfileManager.Instance.CurrentProfile.DifficultyZT -= DifficultySwitchZT;
        }

        if (Slot != null && Slot.Effect)
        {
            Slot.Effect.gameObject.SetActive(false);
            Slot.Effect.transform.DOScale(0f, 0.5f);
        }
    }

    public override void OnPick()
    {
        _countText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the highlight scaling to full over 0.5 seconds and the plus marker; the light is
    /// created once per item from the controller's _ztlight template, under the same parent, and
    /// pointed back at this item.
    /// </summary>
    private void SetZtActive()
    {
        _slot.Effect.gameObject.SetActive(true);
        _slot.Effect.transform.DOScale(1f, 0.5f);
        _zoomToolPlus.SetActive(true);

        if (ztLight == null)
        {
            ztLight = Instantiate(UIController.Instance.UIInventoryController._ztlight);
            ztLight.transform.SetParent(UIController.Instance.UIInventoryController._ztlight.transform.parent);
            ztLight.SetActive(true);
            ztLight.GetComponent<ZtLight>().ztobject = gameObject;
        }
    }

    /// <summary>
    /// Branches in order: the profile's _zt_plus switch off hides both markers on a zoom tool and
    /// stops; otherwise a zoom tool rechecks itself, and a plain item rechecks every zoom tool in
    /// the slots.
    /// </summary>
    public void CheckZoomToolAvaliable(bool onDestroyItem = false)
    {
        if (ProfileManager.Instance.CurrentProfile._zt_plus == false &&
            isZoomToolItem == true)
        {
            _zoomToolPlus.SetActive(false);
            _zoomToolPlusDisabled.SetActive(false);

            return;
        }

        // A zoom tool enabled by IsEnabledZt is activated; any other zoom tool starts out showing
        // the disabled marker.
        if (isZoomToolItem == true && IsEnabledZt() == true)
        {
            SetZtActive();
            if (_zoomToolPlusDisabled.activeSelf == true)
            {
                _zoomToolPlusDisabled.SetActive(false);
            }
        }
        else
        if (isZoomToolItem == true)
        {
            _zoomToolPlusDisabled.SetActive(true);
        }

        // A zoom tool with no activating items is always activated.
        if (_zoomToolItem && _zoomToolActivateList.Count == 0)
        {
            SetZtActive();

            if (_zoomToolPlusDisabled.activeSelf == true)
                _zoomToolPlusDisabled.SetActive(false);
        }
        else
        if (_zoomToolItem && _zoomToolActivateList.Count > 0)
        {
            // For each activating item the slots are scanned in order: a full matching stack
            // activates the tool, and the first empty slot ends the scan, activating only when
            // IsEnabledZt is true.
            foreach (var activateItem in _zoomToolActivateList)
            {
                foreach (var slot in UIController.Instance.UIInventoryController._slots)
                {
                    if (slot.Item != null && slot.Item.name == activateItem.name && slot.Item.ItemFull == true)
                    {
                        SetZtActive();

                        if (_zoomToolPlusDisabled.activeSelf == true)
                            _zoomToolPlusDisabled.SetActive(false);

                        break;
                    }
                    else
                    if (slot.Item == null)
                    {
                        if (IsEnabledZt() == true)
                        {
                            SetZtActive();
                            if (_zoomToolPlusDisabled.activeSelf == true)
                                _zoomToolPlusDisabled.SetActive(false);
                        }

                        break;
                    }
                }
            }
        }
        else
        if (_zoomToolItem == false)
        {
            // A plain item being added: each zoom tool with activating items is checked, and the
            // first that IsEnabledZt enables ends the whole slot scan.
            if (!onDestroyItem)
            {
                foreach (var zoomSlot in UIController.Instance.UIInventoryController._slots)
                {
                    if (zoomSlot.Item != null && zoomSlot.Item._zoomToolItem && zoomSlot.Item._zoomToolActivateList.Count > 0)
                    {
                        if (zoomSlot.Item.IsEnabledZt() == true)
                        {
                            zoomSlot.Item.SetZtActive();

                            if (zoomSlot.Item._zoomToolPlusDisabled.activeSelf == true)
                                zoomSlot.Item._zoomToolPlusDisabled.SetActive(false);

                            break;
                        }

                        // Otherwise the tool is activated by any held activating item, which must
                        // be a full stack when stackable and merely present when single.
                        foreach (var activateItem in zoomSlot.Item._zoomToolActivateList)
                        {
                            foreach (var slot in UIController.Instance.UIInventoryController._slots)
                            {
                                if (slot.Item != null && activateItem.name == slot.Item.name)
                                {
                                    if (activateItem.GetComponent<UIInventoryItem>()._countMax > 1 && slot.Item.GetComponent<UIInventoryItem>().ItemFull)
                                    {
                                        zoomSlot.Item.SetZtActive();

                                        if (zoomSlot.Item._zoomToolPlusDisabled.activeSelf == true)
                                            zoomSlot.Item._zoomToolPlusDisabled.SetActive(false);

                                        break;
                                    }
                                    else
                                    if (activateItem.GetComponent<UIInventoryItem>()._countMax == 1)
                                    {
                                        zoomSlot.Item.SetZtActive();

                                        if (zoomSlot.Item._zoomToolPlusDisabled.activeSelf == true)
                                            zoomSlot.Item._zoomToolPlusDisabled.SetActive(false);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // After an item is destroyed, each activating item's full stacks are counted; one
                // full stack keeps the tool active, otherwise the tool is reset to disabled, then
                // reactivated if IsEnabledZt is true.
                foreach (var zoomSlot in UIController.Instance.UIInventoryController._slots)
                {
                    if (zoomSlot.Item != null && zoomSlot.Item._zoomToolItem && zoomSlot.Item._zoomToolActivateList.Count > 0)
                    {
                        foreach (var activateItem in zoomSlot.Item._zoomToolActivateList)
                        {
                            var fullStacks = 0;

                            foreach (var slot in UIController.Instance.UIInventoryController._slots)
                            {
                                if (slot != null && slot.Item != null && activateItem != null && slot.Item.name == activateItem.name && slot.Item.ItemFull == true)
                                {
                                    fullStacks++;
                                }
                            }

                            if (fullStacks >= 1)
                            {
                                zoomSlot.Item.SetZtActive();

                                if (zoomSlot.Item._zoomToolPlusDisabled.activeSelf == true)
                                    zoomSlot.Item._zoomToolPlusDisabled.SetActive(false);

                                break;
                            }
                            else
                            {
                                zoomSlot.Effect.gameObject.SetActive(false);
                                zoomSlot.Effect.rectTransform.localScale = new Vector3(0f, 0f, 0f);
                                zoomSlot.Item._zoomToolPlus.SetActive(false);
                                Destroy(zoomSlot.Item.ztLight);
                                zoomSlot.Item._zoomToolPlusDisabled.SetActive(true);

                                if (zoomSlot.Item.IsEnabledZt() == true)
                                {
                                    zoomSlot.Item.SetZtActive();

                                    if (zoomSlot.Item._zoomToolPlusDisabled.activeSelf == true)
                                        zoomSlot.Item._zoomToolPlusDisabled.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public override void OnPointerEnter()
    {
        base.OnPointerEnter();

        if (Active == false)
        {
            return;
        }

        // Hovering an active item opens the bar.
        UIController.Instance.UIInventoryController.Opened = true;
    }

    public override void OnPointerExit()
    {
        base.OnPointerExit();

        if (Active == false)
        {
            return;
        }

        // Leaving an active item closes the bar only while it is locked; the close is still
        // refused during a flight.
        if (UIController.Instance.UIInventoryController.Locked)
        {
            UIController.Instance.UIInventoryController.Opened = false;
        }
    }
}
