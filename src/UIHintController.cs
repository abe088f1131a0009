/*
 * Runs a cooldown-limited hint, plus a separate skip, that shows a prefab flying from a fixed
 * start point to scene zones, spell slots, inventory items or given transforms. Update turns the
 * seconds since _lastHintTime and _lastSkipTime into progress values for the shared button, and
 * sets the ready flags once a cooldown has passed. ButtonHint checks readiness and the tutorial
 * state, restarts the hint timer and raises HintEvent. The Hint, HintHO, HintMagic and
 * HintInventory methods each clear _hintReady and then launch one flight, or two chained ones.
 * Most flown objects then spin, stop their particles and are recycled on timers.
 */
using System;
using System.Collections.Generic;
using Actions;
using UnityEngine;

public class UIHintController : MonoBehaviourEx
{
    [SerializeField] private Transform _hintPrefab;
    [SerializeField] private Transform _hintStartPos;
    /// <summary>
    /// Seconds the hint takes to recharge. _hintRechargePercentage divides by it, so with 5 the
    /// progress is 0.5 after 2.5 s.
    /// </summary>
    public float _hintCooldownTime = 5;
    public float _skipCooldownTime = 5;
    public HintBtn _hintBtn;
    public MGSkipBtn _skipBtn;

    public event EventHandler HintEvent;
    public event EventHandler SkipEvent;

    /// <summary>
    /// Set when the component is created, so the first few seconds of Update show progress below 1
    /// even though _hintReady already starts true and the hint can be used at once.
    /// </summary>
    public DateTime _lastHintTime = DateTime.UtcNow;
    public DateTime _lastSkipTime = DateTime.UtcNow;
    public bool _hintReady = true;
    /// <summary>
    /// Skip starts unavailable and becomes ready only through Update while the button is in skip
    /// mode.
    /// </summary>
    public bool _skipReady = false;
    /// <summary>
    /// Seconds per Bezier leg. With the defaults, a two-leg hint reaches its second target 3 s
    /// after launch, because the second leg starts on the first leg's arrival.
    /// </summary>
    private float _firstHintFlyTime = 1.5f;
    private float _secondHintFlyTime = 1.5f;


    /// <summary>
    /// Assigned in Awake, so if several components wake, the last one becomes Instance.
    /// </summary>
    public static UIHintController Instance { get; private set; }

    public bool isReady()
    {
        return _hintReady;
    }

    public bool skipIsReady()
    {
        return _skipReady;
    }

    /// <summary>
    /// Not clamped: 12 s after _lastHintTime with a 5 s cooldown it reads 2.4, which is why Update
    /// compares it against 1.
    /// </summary>
    public float _hintRechargePercentage
    {
        get
        {
            return
                (float)DateTime.UtcNow.Subtract(_lastHintTime).TotalSeconds/
                    _hintCooldownTime
                ;
        }
    }
    public float _skipRechargePercentage
    {
        get
        {
            return
                (float)DateTime.UtcNow.Subtract(_lastSkipTime).TotalSeconds/
                    _skipCooldownTime
                ;
        }
    }

    void Awake()
    {
        Instance = this;
        // Shows the button as full to match _hintReady starting true. The first Update overwrites
        // this with the real, still-charging progress.
        _hintBtn.SetHintProgress(1);
    }

    void Update()
    {
        // This key works only for the two named profiles; it forces a charge and presses the hint
        // through DebugHint.
        if (Input.GetKeyDown(KeyCode.H))
        {
            if (ProfileManager.Instance.CurrentProfile.name == "Cheater" ||
                ProfileManager.Instance.CurrentProfile.name == "editor")
            {
                DebugHint();
            }
        }

        if (_hintBtn.isSkip)
        {
            // Below 1 the button shows skip progress. At 1, SkipReady fires a single time, because
            // _skipReady stays true until Skip or ResetHint clears it.
            if (_skipRechargePercentage < 1f)
            {
                _hintBtn.SetHintProgress(_skipRechargePercentage);
            }
            else if (!_skipReady)
            {
                SkipReady();
            }
        }

        // Runs after the skip branch, so while both timers are charging, the hint value is the one
        // the button keeps for the frame. The early return stops HintReady from firing mid-charge.
        if (_hintRechargePercentage < 1f)
        {
            _hintBtn.SetHintProgress(_hintRechargePercentage);
            return;
        }
        // This guard makes HintReady and its button callback run once per recharge instead of
        // every frame.
        if (!_hintReady)
        {
            HintReady();
        }
    }

    /// <summary>
    /// Restarts both cooldowns from now and clears both flags. After 5 s with the defaults, Update
    /// makes the hint ready again, and the skip too if the button is in skip mode.
    /// </summary>
    public void ResetHint()
    {
        _hintReady = false;
        _skipReady = false;
        _lastHintTime = DateTime.UtcNow;
        _lastSkipTime = DateTime.UtcNow;
    }

    public void HintMagic(string zone02)
    {
        Debug.Log($"hint_magic_to_zone {zone02}");
        // The charge is spent before any target is looked up, so a missing zone still leaves the
        // hint unavailable. Readiness returns only when Update sees the cooldown elapsed since
        // _lastHintTime, which this method does not reset.
        if (!_hintReady) return;
        _hintReady = false;
        Transform firstTarget = null;
        Transform secondTarget = null;

        firstTarget = UIController.Instance.UIMagicController.first.transform;

        // Every entry's name is read, so the list must hold no null entries here. With duplicate
        // names the last match is kept, because the loop never stops early.
        foreach (GameObject zone in LocationBase.Instance.CurrentScene.GetComponent<LocationBase>()._zonesInScene)
        {
            if (zone.name == zone02)
            {
                secondTarget = zone.transform;
            }
        }

        // A null check on secondTarget inside the callback can never be false after this return.
        // firstTarget is not checked, so it must exist.
        if (secondTarget == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        // The object starts at the start point's x and y, with z fixed at 1000 like every other
        // flight object.
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        // The first leg flies to the spell slot. On arrival the object spins once over 1 s, its
        // particles stop after 1 s and it is recycled after 4 s, and only then is the second
        // object launched.
        RunAction(
            BezierTo.Create(_firstHintFlyTime, firstTarget, callback =>
            {
                RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                this.AddTimer(4, () =>{ hintObject0.Recycle();});
                if (secondTarget != null)
                    {
                        Transform hintObject1 = _hintPrefab.Spawn();
                        hintObject1.SetParent(transform);
                        hintObject1.localScale = Vector3.one;
                        // The second object starts 0.05 units left of and above the first target,
                        // so it seems to leave from where the first one landed.
                        hintObject1.position = new Vector3(firstTarget.position.x-0.05f, firstTarget.position.y+0.05f, 1000);
                        this.RunAction(BezierTo.Create(_secondHintFlyTime, secondTarget, secondCallback =>
                            {
                                RunAction(RotateBy.Create(1f, 360), hintObject1.gameObject, true);
                                this.AddTimer(1, () =>{hintObject1.GetComponentInChildren<ParticleSystem>().Stop();});
                                this.AddTimer(4, () =>{hintObject1.Recycle();});
                             })
                          , hintObject1.gameObject,true                                  
                            );
                    }
            })
            ,hintObject0.gameObject,true
        );
    }

    /// <summary>
    /// Same as the one-argument overload, but picks the spell by name. Any name other than "first"
    /// or "second" leaves firstTarget null.
    /// </summary>
    public void HintMagic(string spell, string zone02)
    {
        Debug.Log($"hint_magic_to_zone {zone02}");
        if (!_hintReady) return;
        _hintReady = false;
        Transform firstTarget = null;
        Transform secondTarget = null;

        if (spell == "first")
        {
            firstTarget = UIController.Instance.UIMagicController.first.transform;
        }
        else if (spell == "second")
        {
            firstTarget = UIController.Instance.UIMagicController._second.transform;
        }
        
        foreach (GameObject zone in LocationBase.Instance.CurrentScene.GetComponent<LocationBase>()._zonesInScene)
        {
            // Unlike the one-argument overload, this loop skips null entries.
            if (zone != null && zone.name == zone02)
            {
                secondTarget = zone.transform;
            }
        }

        if (secondTarget == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction
        (
            BezierTo.Create(_firstHintFlyTime, firstTarget, callback =>
            {
                RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                this.AddTimer(4, () =>{ hintObject0.Recycle();});
                if (secondTarget != null)
                {
                    Transform hintObject1 = _hintPrefab.Spawn();
                    hintObject1.SetParent(transform);
                    hintObject1.localScale = Vector3.one;
                    hintObject1.position = new Vector3(firstTarget.position.x-0.05f, firstTarget.position.y+0.05f, 1000);
                    this.RunAction(BezierTo.Create(_secondHintFlyTime, secondTarget, secondCallback =>
                            {
                                RunAction(RotateBy.Create(1f, 360), hintObject1.gameObject, true);
                                this.AddTimer(1, () =>{hintObject1.GetComponentInChildren<ParticleSystem>().Stop();});
                                this.AddTimer(4, () =>{hintObject1.Recycle();});
                            })
                        , hintObject1.gameObject,true                                  
                        );
                }
            })
            ,hintObject0.gameObject,true
        );
    }

    /// <summary>
    /// Zone-to-zone hint. Both names are matched in one pass, and when zone01 equals zone02 only
    /// firstTarget is set, so the hint returns after spending the charge.
    /// </summary>
    public void Hint(string zone01, string zone02)
    {
        Debug.Log($"hint_from_zone {zone01} to_zone {zone02}");
        if (!_hintReady) return;
        _hintReady = false;
        Transform firstTarget = null;
        Transform secondTarget = null;

        foreach (GameObject zone in LocationBase.Instance.CurrentScene.GetComponent<LocationBase>()._zonesInScene)
        {
            // Because of the else-if, a zone can fill only one target, and zone01 is tested first.
            // For each name the last matching entry is kept.
            if (zone != null && zone.name == zone01)
            {
                firstTarget = zone.transform;
            }
            else if (zone != null && zone.name == zone02)
            {
                secondTarget = zone.transform;
            }
        }

        // Both ends must be found; otherwise the method returns with the charge already spent.
        if (firstTarget == null || secondTarget == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction
        (
            BezierTo.Create(_firstHintFlyTime, firstTarget, callback =>
                    {
                        RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                        this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                        this.AddTimer(4, () =>{hintObject0.Recycle();});
                        
                        if (secondTarget != null)
                            {
                                Transform hintObject1 = _hintPrefab.Spawn();
                                hintObject1.SetParent(transform);
                                hintObject1.localScale = Vector3.one;
                                hintObject1.position = new Vector3(firstTarget.position.x-0.05f, firstTarget.position.y+0.05f, 1000);
                                this.RunAction(BezierTo.Create(_secondHintFlyTime, secondTarget, secondCallback =>
                                        {
                                            RunAction(RotateBy.Create(1f, 360), hintObject1.gameObject, true);
                                            this.AddTimer(1, () =>{hintObject1.GetComponentInChildren<ParticleSystem>().Stop();});
                                            this.AddTimer(4, () =>{hintObject1.Recycle();});
                                        })
                                    , hintObject1.gameObject,true                                  
                                    );
                            }
                    })
            ,hintObject0.gameObject,true
        );
    }

    public void Hint(string zoneName)
    {
        Debug.Log("hint_to_zone " + zoneName);
        if (!_hintReady)
        {
            Debug.Log("not_ready");
            return;
        }

        _hintReady = false;
        // Only one target is needed, so there is a single flight and no second object.
        Transform target = null;

        foreach (GameObject zone in LocationBase.Instance.CurrentScene
            .GetComponent<LocationBase>()._zonesInScene)
        {
            if (zone != null)
            {
                if (zone.name == zoneName)
                {
                    target = zone.transform;
                }
            }
        }

        if (target == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction(
            BezierTo.Create(_firstHintFlyTime, target, callback =>
            {
                // This hint ends by playing the HintExplode animator state instead of spinning and
                // stopping particles, so the prefab must carry an Animator.
                var animator = hintObject0.GetComponent<Animator>();
                animator.Play("HintExplode");
                this.AddTimer(4, () =>{ hintObject0.Recycle();});
            })
            ,hintObject0.gameObject,true
        );
    }


    public void HintHO(Transform zone)
    {
        // The log reads zone.name before the readiness check, so zone must not be null, even on
        // calls that do nothing.
        Debug.Log("hint_to_object " + zone.name);
        if (!_hintReady)
        {
            Debug.Log("not_ready");
            return;
        }

        // There is no lookup here, so once the charge is spent the flight always starts.
        _hintReady = false;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction(
            BezierTo.Create(_firstHintFlyTime, zone, callback =>
            {
                RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                this.AddTimer(4, () =>{ hintObject0.Recycle();});
            })
            ,hintObject0.gameObject,true
        );
    }

    public void HintHO(List<Transform> zones)
    {
        // The log reads zones[0] and zones[1] before anything else, so every call needs at least
        // two entries. Entries after the second are ignored.
        Debug.Log("hint_from_zone " + zones[0].name + " to_zone " + zones[1].name);
        if (!_hintReady) return;
        _hintReady = false;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction
        (
            BezierTo.Create(_firstHintFlyTime, zones[0], callback =>
                {
                    RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                    this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                    this.AddTimer(4, () =>{ hintObject0.Recycle();});
                    
                    // Only the first transform is tested; zones[1] is used as the second leg's
                    // target as given.
                    if (zones[0] != null)
                    {
                        Transform hintObject1 = _hintPrefab.Spawn();
                        hintObject1.SetParent(transform);
                        hintObject1.localScale = Vector3.one;
                        hintObject1.position = new Vector3(zones[0].position.x-0.05f, zones[0].position.y+0.05f, 1000);
                        this.RunAction(BezierTo.Create(_secondHintFlyTime, zones[1], secondCallback =>
                                {
                                    RunAction(RotateBy.Create(1f, 360), hintObject1.gameObject, true);
                                    this.AddTimer(1, () =>{hintObject1.GetComponentInChildren<ParticleSystem>().Stop();});
                                    this.AddTimer(4, () =>{hintObject1.Recycle();});
                                })
                            , hintObject1.gameObject,true                                  
                            );
                    }
                })
            ,hintObject0.gameObject,true
        );
    }

    public void HintInventory(string itemName)
    {
        Debug.Log("hint_item " + itemName);
        if (!_hintReady) return;
        _hintReady = false;
        Transform firstTarget = null;
        UIInventoryController.InventorySlot slot =
            UIController.Instance.UIInventoryController.GetItemSlotByName(itemName);
        // The slot must exist and its Item must test true; otherwise firstTarget stays null and
        // the method returns with the charge spent.
        if (slot != null && slot.Item)
        {
            firstTarget = slot.Item.transform;
        }

        if (firstTarget == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction
        (
            BezierTo.Create(_firstHintFlyTime, firstTarget, callback =>
            {
                // This item-only hint has no spin or particle stop, and the object is recycled
                // after 3 s instead of 4.
                this.AddTimer(3, () =>{ hintObject0.Recycle();});
            })
            , hintObject0.gameObject, true
        );
    }

    public void HintInventory(string itemName, string zoneName)
    {
        Debug.Log("hint_item " + itemName + " to_zone " + zoneName);
        if (!_hintReady) return;
        _hintReady = false;
        Transform firstTarget = null;
        Transform secondTarget = null;

        // Reads the zone list directly from LocationBase.Instance, while the other zone lookups go
        // through the LocationBase component on CurrentScene.
        foreach (GameObject zone in LocationBase.Instance._zonesInScene)
        {
            if (zone != null && zone.name == zoneName)
            {
                secondTarget = zone.transform;
            }
        }

        // The zone is resolved before the item; if either is missing, the method returns with the
        // charge spent.
        if (secondTarget == null) return;

        var slot =
            UIController.Instance.UIInventoryController.GetItemSlotByName(itemName);
        if (slot != null && slot.Item)
        {
            firstTarget = slot.Item.transform;
        }

        if (firstTarget == null) return;

        Transform hintObject0 = _hintPrefab.Spawn();
        hintObject0.SetParent(transform);
        hintObject0.localScale = Vector3.one;
        hintObject0.position = new Vector3(_hintStartPos.position.x, _hintStartPos.position.y, 1000);
        RunAction(BezierTo.Create(_firstHintFlyTime, firstTarget, callback =>
                {
                    RunAction(RotateBy.Create(1f, 360), hintObject0.gameObject, true);
                    this.AddTimer(1, () =>{hintObject0.GetComponentInChildren<ParticleSystem>().Stop();});
                    this.AddTimer(4, () =>{ hintObject0.Recycle();});
                    if (secondTarget != null)
                    {
                        Transform hintObject1 = _hintPrefab.Spawn();
                        hintObject1.SetParent(transform);
                        hintObject1.localScale = Vector3.one;
                        hintObject1.position = new Vector3(firstTarget.position.x-0.05f, firstTarget.position.y+0.05f, 1000);
                        this.RunAction(BezierTo.Create(_secondHintFlyTime, secondTarget, secondCallback =>
                                {
                                    RunAction(RotateBy.Create(1f, 360), hintObject1.gameObject, true);
                                    this.AddTimer(1, () =>{hintObject1.GetComponentInChildren<ParticleSystem>().Stop();});
                                    this.AddTimer(4, () =>{hintObject1.Recycle();});
                                })
                            , hintObject1.gameObject,true                                  
                            );
                    }
                })
                , hintObject0.gameObject,true
        );
    }

    private void HintReady()
    {
        // Called by Update once the hint cooldown has run out, and by DebugHint to force a charge;
        // SkipReady uses the same button callback.
        _hintBtn.OnChargedHint();
        _hintReady = true;
    }

    private void SkipReady()
    {
        _hintBtn.OnChargedHint();
        _skipReady = true;
    }

    public void ButtonHint(bool debugHint = false)
    {
        // A tutorial value of 0 takes the plain path; any other value goes through the tutorial
        // gate in the else branch.
        if(ProfileManager.Instance.CurrentProfile.tutorial == 0) {
            // Precedence makes this three alternatives. In skip mode only _skipReady counts, so
            // _hintReady true, isSkip true and _skipReady false is refused. On success only
            // _lastHintTime is reset; clearing _hintReady is left to the hint methods, and the
            // skip timer is reset by Skip.
            if (_hintReady && !_hintBtn.isSkip || _skipReady && _hintBtn.isSkip || debugHint && ProfileManager.Instance.CurrentProfile._hint)
            {
                _lastHintTime = DateTime.UtcNow;
                _hintBtn.UseHint();
                // The null test avoids raising an event with no subscribers. After DeleteHint the
                // event holds an empty handler, so it is never null again.
                if (HintEvent != null)
                {
                    HintEvent(this, EventArgs.Empty);
                }
            }
            else
            {
                Debug.Log("hint_not_ready");
                _hintBtn.OnNotReadyHint();
            }
        } else {
            // During the tutorial, a press is ignored with no not-ready feedback while a step
            // other than 4 is active. For example, step 2 returns here, while no active step or
            // step 4 continues.
            if (UIController.Instance.UITutorial.CurrentTutorialStep.HasValue && UIController.Instance.UITutorial.CurrentTutorialStep != 4) {
                return;
            }
            // The current step is ended only in the window after tutorial_step03 is checked and
            // before tutorial_step04 is.
            if (GamepointManager.Instance.Checked("tutorial_step03") && !GamepointManager.Instance.Checked("tutorial_step04")) {
                UIController.Instance.UITutorial.EndCurrentTutorialStep();
            }
            if (_hintReady && !_hintBtn.isSkip || _skipReady && _hintBtn.isSkip || debugHint && ProfileManager.Instance.CurrentProfile._hint) {
                _lastHintTime = DateTime.UtcNow;
                _hintBtn.UseHint();
                if (HintEvent != null)
                {
                    HintEvent(this, EventArgs.Empty);
                }
            } else {
                Debug.Log("hint_not_ready");
                _hintBtn.OnNotReadyHint();
            }
        }
    }

    public void DebugHint()
    {
        // HintReady sets _hintReady true first, so outside skip mode the press always succeeds. In
        // skip mode it still needs _skipReady, or the profile's _hint flag, which the true
        // argument brings in.
        HintReady();
        ButtonHint(true);
    }

    public void SetSkip(bool skip)
    {
        // Switches whether Update and ButtonHint use the skip flag and timer or the hint ones for
        // the shared button.
        _hintBtn.isSkip = skip;
    }

    public void Skip()
    {
        // Restarts the skip cooldown; Update makes the skip ready again after _skipCooldownTime
        // seconds, 5 by default, but only while the button is in skip mode. The fields are written
        // through Instance, but the button used is this component's.
        Instance._lastSkipTime = DateTime.UtcNow;
        Instance._skipReady = false;
        _hintBtn.UseHint();
    }

    public void DeleteHint()
    {
        // Assigning an empty handler drops every existing subscriber and keeps HintEvent non-null.
        // AddHintEvent runs afterwards, so any handler it adds survives the reset.
        HintEvent = (a, b) => { };
        LocationBase.Instance.AddHintEvent();
    }
}
