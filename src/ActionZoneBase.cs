/*
 * Makes a scene object a clickable zone that reacts to clicks in one of two ways: it runs its
 * configured UnityEvent, or it judges the inventory item currently held over it. Whether the zone
 * is available follows the player's checked gamepoints. Awake caches the collider and Image and
 * wraps the EventTrigger, and Start registers the zone and subscribes to the GamepointManager;
 * every check or uncheck then re-runs the enable and disable tests, which both end in the Active
 * setter. Pointer enter and exit set a hover flag that Update polls for mouse-button release, so
 * clicks are read from Input in Update. Active also drives the spell effects in UIMagicController,
 * which OnEnable, OnDisable and OnDestroy keep in step.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class ActionZoneBase : MonoBehaviourEx
{
    /// <summary>
    /// Backing field for Active; Start pushes its inspector value through the setter so the
    /// collider and raycast target match it.
    /// </summary>
    [SerializeField]
    bool _active = true;

    public CursorType _cursor = CursorType.Default;

    /// <summary>
    /// Hover text for UIController.ShowPopUp; OnPointerExit hides the popup by passing null.
    /// </summary>
    [SerializeField]
    string _popupText;

    GamepointManager _gamepoint;

    /// <summary>
    /// Every name here must be among the profile's checked gamepoints before the zone turns active;
    /// an empty list never changes Active.
    /// </summary>
    [SerializeField]
    protected List<string> _enableGamepoints;

    /// <summary>
    /// Same rule as the enable list, but a full match turns the zone inactive; this test runs after
    /// the enable test, so it wins when both lists are fully matched.
    /// </summary>
    [SerializeField]
    protected List<string> _disableGamepoints;

    /// <summary>
    /// Items accepted when held over the zone, matched to the held object by GameObject name only.
    /// </summary>
    [SerializeField]
    public List<DraggableObjectBase> _activeItems;

    /// <summary>
    /// Accepted item names as plain strings; the entries "first" and "second" also select the spell
    /// effects lit by HighlightSpell.
    /// </summary>
    [SerializeField]
    List<string> _activeItemsString;

    /// <summary>
    /// Lets clicks and the hover cursor work while UIController.controlEnabled is false.
    /// </summary>
    [SerializeField]
    protected bool enabledOnDisabledControl;

    /// <summary>
    /// Keeps the collider on while the zone is inactive, so a click still reaches OnActiveBBT and
    /// shows the disabled-zone hint.
    /// </summary>
    [SerializeField]
    protected bool _activeBBT;

    [SerializeField]
    protected bool _autoClose;

    /// <summary>
    /// Both events start with an empty handler, so they can be invoked with no null check.
    /// </summary>
    public  event Action OnClick = () => { };

    public event Action OnActivate = () => { };

    EventTrigger _trigger;
    Collider2D _col;
    Image _im;
    /// <summary>
    /// Set by the EventTrigger pointer enter and exit entries; Update polls mouse buttons only
    /// while it is true.
    /// </summary>
    bool _isOver;
    bool _cursorOver;

    /// <summary>
    /// Runs on an accepted click: either with nothing held, or with a held item that matches and
    /// reports ItemFull.
    /// </summary>
    [SerializeField]
    protected Button.ButtonClickedEvent _zoneMethod;

    public List<GameObject> _fadeOutListEvent;
    public List<GameObject> _fadeIntListEvent;

    /// <summary>
    /// Tracks the shared back-highlight image in UiButtons; it flips only when a fade finishes.
    /// </summary>
    bool _zoneBackHighlighted = false;

    /// <summary>
    /// Cleared on the first click and stored in the profile as scene name plus object name, so the
    /// glint stays off on later loads.
    /// </summary>
    public bool glintEnabled = true;

    public virtual void Start()
    {

        // Registering in the scene lists is what lets Zone find this object by name.
        if (LocationBase.Instance)
        {
            LocationBase.Instance._zonesInScene.Add(gameObject);
        }

        if (HOBase.Instance)
        {
            HOBase.Instance._zonesInScene.Add(gameObject);
        }


        // Creates a GamepointManager on a new GameObject when none exists, before subscribing to
        // it.
        if (GamepointManager.Instance == null)
        {
            new GameObject("GamepointManager").AddComponent<GamepointManager>();
        }

        _gamepoint = GamepointManager.Instance;
        // Removing each handler before adding it keeps at most one copy subscribed; OnDestroy
        // removes them again.
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.CheckGamepoint += OnCheck;
        _gamepoint.UnheckGamepoint -= OnUncheck;
        _gamepoint.UnheckGamepoint += OnUncheck;

        // Applies the current profile state at once, since the events only report later changes.
        CheckZoneForEnabled();
        CheckZoneForDisabled();

        // Reapplies the stored flag through the setter so collider, raycast target and spell
        // highlight match it; an inactive zone with _activeBBT keeps its collider for the hint.
        Active = _active;
        if (_activeBBT)
        {
            ActiveBBT = true;
        }

        // A glint counts as seen when the key built from the loaded level name and this object's
        // name is in checkedGlints.
        foreach (string glint in ProfileManager.Instance.CurrentProfile.checkedGlints)
        {
            if (glint == Application.loadedLevelName + this.name)
            {
                glintEnabled = false;
            }
        }

    }

    /// <summary>
    /// Linear search of LocationBase's zone list by GameObject name; returns the first match's
    /// ActionZoneBase, or null when no name matches. HOBase's list is not searched.
    /// </summary>
    public ActionZoneBase Zone(string name)
    {
        foreach (GameObject zone in LocationBase.Instance._zonesInScene)
        {
            if (zone.name == name)
            {
                return zone.GetComponent<ActionZoneBase>();
            }
        }

        return null;
    }

    /// <summary>
    /// OnCheck and OnUncheck both re-run the two tests on every gamepoint change, enable first,
    /// then disable.
    /// </summary>
    void OnCheck(object sender, EventArgs e)
    {
        CheckZoneForEnabled();

        CheckZoneForDisabled();
    }

    void OnUncheck(object sender, EventArgs e)
    {
        CheckZoneForEnabled();

        CheckZoneForDisabled();
    }

    /// <summary>
    /// Counts pairs of equal names between the list and checkedGamepoints and sets Active when the
    /// count reaches the list size. Example: list {a, b} and checked {b, x, a}: a gives 1, b gives
    /// 2 = Count, so Active = true. Fewer matches leave Active unchanged; this method never sets it
    /// false.
    /// </summary>
    protected virtual void CheckZoneForEnabled()
    {
        int matchCount = 0;
        foreach (string gamepoint in _enableGamepoints)
        {
            foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedGamepoint == gamepoint)
                {
                    matchCount++;

                    if (matchCount == _enableGamepoints.Count)
                    {
                        Active = true;

                    }
                }
            }
        }


    }

    /// <summary>
    /// Mirror of CheckZoneForEnabled: a full match sets Active false. With _activeBBT it then turns
    /// the collider back on through ActiveBBT, so the disabled zone still takes clicks.
    /// </summary>
    protected virtual void CheckZoneForDisabled()
    {
        int matchCount = 0;
        foreach (string gamepoint in _disableGamepoints)
        {
            foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedGamepoint == gamepoint)
                {
                    matchCount++;

                    if (matchCount == _disableGamepoints.Count)
                    {
                        Active = false;

                        if(_activeBBT)
                        {
                            ActiveBBT = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same count as CheckZoneForEnabled, but it only reports the result and leaves Active alone;
    /// an empty list gives false.
    /// </summary>
    public bool IsEnabledZt()
    {
        int matchCount = 0;
        foreach (string gamepoint in _enableGamepoints)
        {
            foreach (string checkedGamepoint in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedGamepoint == gamepoint)
                {
                    matchCount++;

                    if (matchCount == _enableGamepoints.Count)
                    {
                        return true;

                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    protected virtual void AutoCloseZoom()
    {

    }

    /// <summary>
    /// The setter toggles the collider and the Image raycast target together, so the zone is either
    /// hit-testable or not. OnActivate fires on every true assignment, even when the zone is
    /// already active, and the spell effects follow the new value.
    /// </summary>
    public bool Active
    {
        get { return _active; }
        set
        {
            if (_col != null)
                _col.enabled = value;

            if (_im != null)
                _im.raycastTarget = value;

            if (value)
                OnActivate();

            _active = value;

            if (value)
            {
                HighlightSpell();
            }
            else
            {
                DeHighlightSpell();
            }
        }
    }

    /// <summary>
    /// Only touches the collider, so it can make an inactive zone clickable without changing
    /// _active; Active = false must come first, since it turns the collider off again.
    /// </summary>
    public bool ActiveBBT
    {
        get { return _activeBBT; }
        set
        {
            if (_col != null)
                _col.enabled = value;

            _activeBBT = value;
        }
    }

    public List<GameObject> FadeOutListEvent
    {
        get
        {
            return _fadeOutListEvent;
        }
    }

    /// <summary>
    /// Clicks are taken on mouse-button release. A left release clicks when control is on, or when
    /// it is off and enabledOnDisabledControl is set; a right release is passed on only when
    /// control is off.
    /// </summary>
    public virtual void Update()
    {
        if (_isOver)
        {
            if (Input.GetMouseButtonUp(0) && UIController.Instance.controlEnabled == true)
            {
                OnLeftPointerClick();
            }
            else if (Input.GetMouseButtonUp(0) && UIController.Instance.controlEnabled == false && enabledOnDisabledControl == true)
            {
                OnLeftPointerClick();
            }

            if (Input.GetMouseButtonUp(1) && UIController.Instance.controlEnabled == false)
            {
                OnRightPointerClick();
            }

            // The cursor is reapplied every frame while the zone is hovered and active, overriding
            // any change made elsewhere.
            if (Active == true)
            {
                if (UIController.Instance.controlEnabled == true || enabledOnDisabledControl == true)
                {                                       
                    UIController.Instance.CursorsPreset.CurrentCursorType = _cursor;

                    // Fades the shared back highlight to half alpha over 0.3 s while a Back-cursor
                    // zone is hovered.
                    if (_cursor == CursorType.Back && _zoneBackHighlighted == false)
                    {
                        UIController.Instance.UiButtons._zoneBackHighlight.GetComponent<Image>().DOFade(0.5f, 0.3f).OnComplete(() =>
                        {
                            _zoneBackHighlighted = true;
                        });
                    }
                }
            }
        }
        else
        {
            // Fades the back highlight out once the pointer has left.
            if (_zoneBackHighlighted == true)
            {
                UIController.Instance.UiButtons._zoneBackHighlight.GetComponent<Image>().DOFade(0f, 0.3f).OnComplete(() =>
                {
                    _zoneBackHighlighted = false;
                });
            }
        }
    }

    /// <summary>
    /// Runs before Start, so the Active assignment in Start finds the cached collider and Image.
    /// </summary>
    public virtual void Awake()
    {
        _im = GetComponent<Image>();
        _col = GetComponent<Collider2D>();

        // Reuses an existing EventTrigger or adds one.
        _trigger = GetComponent<EventTrigger>() ? GetComponent<EventTrigger>() : gameObject.AddComponent<EventTrigger>();

        // Each existing entry's callback is captured and replaced by a wrapper that forwards only
        // while _active is true, so triggers wired in the inspector go quiet on an inactive zone.
        foreach (EventTrigger.Entry entry in _trigger.triggers)
        {
            var entryDelegate = entry.callback;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) =>
            {
                if (!_active)
                {
                    return;
                }

                entryDelegate.Invoke(eventData);
            });
        }

        // These entries are added after the wrapping loop, so they are not gated: enter and exit
        // still update the hover state on an inactive zone.
        AddEventTrigger(OnPointerExit, EventTriggerType.PointerExit);
        AddEventTrigger(OnPointerEnter, EventTriggerType.PointerEnter);
    }

    /// <summary>
    /// Wraps a parameterless action in a new TriggerEvent entry that ignores the event data.
    /// </summary>
    private void AddEventTrigger(Action action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
        trigger.AddListener((baseEventData) => action());

        EventTrigger.Entry entry = new EventTrigger.Entry { callback = trigger, eventID = triggerType };
        _trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Same as the other overload, but forwards the BaseEventData.
    /// </summary>
    private void AddEventTrigger(Action<BaseEventData> action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
        trigger.AddListener((baseEventData) => action(baseEventData));

        EventTrigger.Entry entry = new EventTrigger.Entry { callback = trigger, eventID = triggerType };
        _trigger.triggers.Add(entry);
    }

    /// <summary>
    /// _isOver is set before the active check, so Update still sees clicks on an inactive zone and
    /// OnActiveBBT can show its hint.
    /// </summary>
    public virtual void OnPointerEnter()
    {
        CursorsPreset.cursor_dt = 0;

        _isOver = true;

        if (!_active)
        {
            return;
        }

        // With the default-cursor option, the system cursor is restored instead of setting a
        // custom cursor type.
        if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            if (UIController.Instance.controlEnabled == true || enabledOnDisabledControl == true)
            {
                UIController.Instance.CursorsPreset.CurrentCursorType = _cursor;
            }
        }

        if(_popupText != null)
        {
            UIController.Instance.ShowPopUp(_popupText);
        }
       
    }

    void OnMouseOver()
    {
        _cursorOver = true;
    }

    public virtual void OnPointerExit()
    {
        // Resets the cursor timer and hover flag. The cursor goes back to Default only when custom
        // cursors are in use, and the popup is always hidden.
        CursorsPreset.cursor_dt = 0;

        _isOver = false;

        if (!ProfileManager.Instance.CurrentProfile.use_default_cursor)
        {
            UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
        }

        UIController.Instance.ShowPopUp(null);
    }

    /// <summary>
    /// Shows the disabled-zone hint when the zone is inactive but flagged with _activeBBT.
    /// </summary>
    public virtual void OnActiveBBT()
    {
        if (Active == false)
        {
            if(_activeBBT)
            {
                UIController.Instance.UIBBTController.ShowDisabledZoneBBT();
            }
        }

    }

    /// <summary>
    /// Called from Update on mouse release. The hint check runs before the active check, because an
    /// inactive zone returns right after it.
    /// </summary>
    public virtual void OnLeftPointerClick()
    {
        OnActiveBBT();

        if (!_active)
        {
            return;
        }

        // Flags to UIController that this click landed on a zone.
        UIController.Instance._isClickedOnZone = true;


        if (_zoneBackHighlighted == true)
        {
            UIController.Instance.UiButtons._zoneBackHighlight.GetComponent<Image>().DOFade(0f, 0.3f).OnComplete(() =>
            {
                _zoneBackHighlighted = false;
            });
        }

        // Saves the profile at once so the cleared glint survives a reload.
        if(glintEnabled)
        {
            glintEnabled = false;

            ProfileManager.Instance.CurrentProfile.checkedGlints.Add(Application.loadedLevelName + this.name);
            ProfileManager.Instance.CurrentProfile.SaveXml();
        }


        OnClick();

        // With nothing held, _zoneMethod runs under the same control rules as in Update.
        if (UIController.Instance.UIInventoryController.CurrentPickedObject == null)
        {
            if (UIController.Instance.controlEnabled == true)
            {
                _zoneMethod.Invoke();
            }
            else if (UIController.Instance.controlEnabled == false && enabledOnDisabledControl == true)
            {
                _zoneMethod.Invoke();
            }
        }
        else
        {
            // A zone that accepts no item sends any held item back.
            if(_activeItems.Count == 0 && _activeItemsString.Count == 0)
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
                return;
            }

            bool noItemAccepted = true;

            foreach (DraggableObjectBase item in _activeItems)
            {
                // Matches only while control is enabled, by GameObject name; for example, a held
                // object named "Key" matches an entry named "Key".
                if (UIController.Instance.UIInventoryController.CurrentPickedObject != null && UIController.Instance.UIInventoryController.CurrentPickedObject.name == item.name && UIController.Instance.controlEnabled == true)
                {
                    // ItemFull comes from the held item; the base version returns true, so only
                    // subclasses can refuse here.
                    if (UIController.Instance.UIInventoryController.CurrentPickedObject.ItemFull == true)
                    {
                        _zoneMethod.Invoke();

                        noItemAccepted = false;


                        // Each fade-out object fades its ImageVisibility images and its
                        // SpriteRenderer to alpha 0 over 0.5 s, then disables the images so they
                        // stop drawing once invisible.
                        foreach (var fadeOutObject in FadeOutListEvent)
                        {
                            foreach (var child in fadeOutObject.GetComponent<ImageVisibility>().imagesList)
                            {
                                DOTween.ToAlpha(
                                () => child.color,
                                (c) => child.color = c,
                                0f, 0.5f).OnComplete(() =>
                                {
                                    child.enabled = false;
                                }
                                );
                            }


                            SpriteRenderer sprite = fadeOutObject.gameObject.GetComponent<SpriteRenderer>();

                            DOTween.ToAlpha(
                                        () => sprite.color,
                                        (c) => sprite.color = c,
                                        0f, 0.5f).OnComplete(() =>
                                        {
                                            if (fadeOutObject.GetComponent<ImageVisibility>().image != null)
                                            {
                                                fadeOutObject.GetComponent<ImageVisibility>().image.enabled = false;
                                            }
                                        });


                        }


                        // Fade-in images are enabled before fading to full alpha; the
                        // SpriteRenderer is shown only when ImageVisibility.image is set.
                        foreach (var fadeInObject in _fadeIntListEvent)
                        {
                            {
                                foreach (var child in fadeInObject.GetComponent<ImageVisibility>().imagesList)
                                {
                                    child.enabled = true;
                                    child.DOFade(1f, 0.5f);
                                }
                            }

                              
                            
                            if (fadeInObject.GetComponent<ImageVisibility>().image != null)
                            {
                                fadeInObject.GetComponent<ImageVisibility>().image.enabled = true;
                                
                                fadeInObject.GetComponent<SpriteRenderer>().enabled = true;

                                fadeInObject.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                            }
                        }
                    }
                    else
                    {
                        // A matching item that is not full goes back, and the item-not-full hint
                        // appears.
                        UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();

                        UIController.Instance.UIBBTController.ShowItemNotFullBBT();
                    }
                }

                // Drop in DraggableItem passes through the Fly state, which clears
                // CurrentPickedObject, so after a drop the click handling ends here.
                if (UIController.Instance.UIInventoryController.CurrentPickedObject == null)
                {
                    return;
                }

            }


            // String entries get the same name match and ItemFull test, without the fade lists.
            foreach (string itemName in _activeItemsString)
            {
                if (UIController.Instance.UIInventoryController.CurrentPickedObject != null && UIController.Instance.UIInventoryController.CurrentPickedObject.name == itemName && UIController.Instance.controlEnabled == true)
                {
                    if (UIController.Instance.UIInventoryController.CurrentPickedObject.ItemFull == true)
                    {

                        _zoneMethod.Invoke();

                        noItemAccepted = false;
                    }
                    else
                    {
                        UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();
                        UIController.Instance.UIBBTController.ShowItemNotFullBBT();
                    }
                }

                if (UIController.Instance.UIInventoryController.CurrentPickedObject == null)
                {
                    return;
                }

            }


            // No entry accepted the item: it is sent back, and the wrong-item hint is skipped when
            // this zone is itself a draggable object.
            if (noItemAccepted == true)
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject.Drop();

                if (GetComponent<DraggableObjectBase>() == null)
                {
                    UIController.Instance.UIBBTController.ShowWrongItemBBT();
                }
            }
        }
    }

    /// <summary>
    /// The base version only checks _active; subclasses add behaviour.
    /// </summary>
    public virtual void OnRightPointerClick()
    {
        if (!_active)
        {
            return;
        }
    }

    /// <summary>
    /// For each "first" or "second" entry whose gamepoint is checked, activates effect 0 or 1 and
    /// scales it to 1.5 over 0.5 s. Skipped while the object is inactive in the hierarchy.
    /// </summary>
    private void HighlightSpell()
    {
        if (_activeItemsString.Count > 0 && gameObject.activeInHierarchy == true)
        {
            foreach (string spell in _activeItemsString)
            {
                if (spell == "first" && UIController.Instance != null && GamepointManager.Instance.Checked("loc01_cs01"))
                {
                    UIController.Instance.UIMagicController.effects[0].gameObject.SetActive(true);

                    UIController.Instance.UIMagicController.effects[0].transform.DOScale(1.5f, 0.5f);
                }
                else if (spell == "second" && UIController.Instance != null && GamepointManager.Instance.Checked("loc06_zm05_add_item_second_spell"))
                {
                    UIController.Instance.UIMagicController.effects[1].gameObject.SetActive(true);

                    UIController.Instance.UIMagicController.effects[1].transform.DOScale(1.5f, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Uses Contains rather than equality, so any entry containing "first" or "second" shrinks the
    /// matching effect to 0 and then deactivates it.
    /// </summary>
    private void DeHighlightSpell()
    {
        if (_activeItemsString.Count > 0)
        {
            foreach (string spell in _activeItemsString)
            {
                if (spell.Contains("first") && UIController.Instance != null)
                {
                    UIController.Instance.UIMagicController.effects[0].transform.DOScale(0f, 0.5f).OnComplete(() =>
                    {
                        UIController.Instance.UIMagicController.effects[0].gameObject.SetActive(false);
                    });

                }
                else if (spell.Contains("second") && UIController.Instance != null)
                {
                    UIController.Instance.UIMagicController.effects[1].transform.DOScale(0f, 0.5f).OnComplete(() =>
                    {
                        UIController.Instance.UIMagicController.effects[1].gameObject.SetActive(false);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Re-lights the spell effects when the object is re-enabled while active.
    /// </summary>
    void OnEnable()
    {
        if (Active == true)
        {
            HighlightSpell();
        }
    }

    void OnDisable()
    {
        DeHighlightSpell();
    }

    /// <summary>
    /// Unsubscribes from the manager so it holds no handler of a destroyed zone, then dims the
    /// spell effects.
    /// </summary>
    void OnDestroy()
    {
        _gamepoint.CheckGamepoint -= OnCheck;
        _gamepoint.UnheckGamepoint -= OnUncheck;

        DeHighlightSpell();
    }
}
