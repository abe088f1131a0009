/*
 * Hidden-object scene where picked items fly to a niche and some items can only be picked after a
 * region is clicked. Start hooks each item's pick event to LaunchParticleToTarget, reactivates
 * items whose unlock flag is already saved, and sets the niche animation to the current count.
 * Update turns each mouse release into a 2D point raycast and passes the hit object's name to
 * ClickRegionInteractine, which fades sprites, saves the flag and activates the item. Hint
 * suggests the bow, purse and chest clicks in order, then the knife.
 */
using System.Collections.Generic;
using Actions;
using UnityEngine;

public class Loc_04_HO : HODefault
{
    #region Public Fields

    [SerializeField] private Transform _foundParticle;
    [SerializeField] private Transform _foundParticleTargetPos;
    [SerializeField] private Transform _foundParticleBoom;
    [SerializeField] private Transform _bowTransform;
    [SerializeField] private Transform _purseTransform;
    [SerializeField] private Transform _chestTransform;
    [SerializeField] private Transform _knifeTransform;
    [SerializeField] private Animator _nicheAnimator;
    [SerializeField] private BoxCollider2D _knifeCollider;
    [SerializeField] private List<ClickItemsInteractive> _ClickItemsInteractive;

    /// <summary>
    /// Inspector entry that ties a clicked object name to the sprites faded in and out, the
    /// Gamepoint flag saved and the HO item enabled when that object is clicked.
    /// </summary>
    [System.Serializable]
    public class ClickItemsInteractive
    {
        public string _clickObjName;
        public List<GameObject> _interactiveSpFadeIn;
        public List<GameObject> _interactiveSpFadeOut;
        public string _interactiveVar;
        public HOItemDefault _item;
    }
    #endregion

    #region Unity Callbacks
    public override void Start()
    {
        base.Start();
        foreach (var item in HoItems)
        {
            if (item != null)
            {
                // Every picked item sends a particle to the niche.
                item.OnPick += () =>
                {
                    LaunchParticleToTarget(item.PivotPoint.position);
                };
            }
        }
        // Saved unlocks are restored on load without replaying fades or sounds; only the item is
        // reactivated.
        foreach (var item in _ClickItemsInteractive)
        {
            if (Gamepoint.Checked(item._interactiveVar))
            {
                item._item.Active = true;
            }
        }
        // The animation state name is built from the count; for example, 3 collected items play
        // HO_04_niche_3.
        _nicheAnimator.Play("HO_04_niche_" + ItemsCollected);
    }

   
    #endregion
    private void LaunchParticleToTarget(Vector3 @from)
    {
        Gamepoint.Check("loc04_HO_knife_active");
        var  particleClone = _foundParticle.Spawn(from);
        particleClone.gameObject.SetActive(true);
        // The clone follows a one-second Bezier path to the niche. Only on arrival does the niche
        // advance to the count at that moment, play its sound, recycle the clone and spawn a burst
        // at the target.
        RunAction(BezierTo.Create(1f, _foundParticleTargetPos, particle =>
        {
            _nicheAnimator.Play("HO_04_niche_"+ItemsCollected);
            AudioManager.Instance.CreateSoundAudioSource("audio/HO_4_niche");
            particleClone.Recycle();
            _foundParticleBoom.Spawn(_foundParticleTargetPos.position);
        }), particleClone.gameObject);
    }

    /// <summary>
    /// Every matching entry is handled, not just the first, and a name with no entry still reaches
    /// the checks below. The ribbon, purse and chest names save the flags that Hint uses to order
    /// its suggestions.
    /// </summary>
    public void ClickRegionInteractine(string objName)
    {
        foreach (var item in _ClickItemsInteractive)
        {
            if (item._clickObjName == objName)
            {
                foreach (var fadeInSp in item._interactiveSpFadeIn)
                {
                    FadeIn(fadeInSp.name, 0.5f);
                }
                foreach (var fadeOutSp in item._interactiveSpFadeOut)
                {
                    FadeOut(fadeOutSp.name, 0.5f);
                }
                Gamepoint.Check(item._interactiveVar);
                item._item.Active = true;
            }
        }
        Debug.Log(objName.ToString());
        if (objName == "ribbon")
        {
            Gamepoint.Check("loc04_ho01_bow");
            AudioManager.Instance.CreateSoundAudioSource("audio/HO_4_bow");
        }
        else if (objName == "purse_closed")
        {
            Gamepoint.Check("loc04_ho01_purse_opened");
            AudioManager.Instance.CreateSoundAudioSource("audio/HO_4_purse");
        }
        else if (objName == "chest_closed")
        {
            Gamepoint.Check("loc04_ho01_chest_opened");
            AudioManager.Instance.CreateSoundAudioSource("audio/HO_4_chest");
        }
    }
    protected virtual void Update()
    {
        base.Update();
        if (Input.GetMouseButtonUp(0))
        {
            // A Vector2.zero direction makes this a point test that returns the 2D collider under
            // the cursor in world space, if there is one.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                ClickRegionInteractine(hit.collider.gameObject.name);
            }
        }
        // While the knife collider is enabled, this flag is set on every frame.
        if (_knifeCollider.enabled == true)
        {
            Gamepoint.Check("loc04_ho01_hidebbt");
        }
    }
    public void BBT()
    {
        UIController.Instance.UIBBTController.ShowBBT("loc04_HO_BBT_nishe");
    }
    protected override void Hint(object sender, System.EventArgs e)
    {
        base.Hint(sender, e);
        if (Application.loadedLevelName == "Loc_04_HO")
        {
            // Suggestions follow a fixed order, and each one is shown until its click flag is
            // saved; once all three flags are set, the knife is hinted.
            if (!Gamepoint.Checked("loc04_ho01_bow"))
            {
                UIHintController.Instance.HintHO(_bowTransform);
            }
            else if (!Gamepoint.Checked("loc04_ho01_purse_opened"))
            {
                UIHintController.Instance.HintHO(_purseTransform);
            }
            else if (!Gamepoint.Checked("loc04_ho01_chest_opened"))
            {
                UIHintController.Instance.HintHO(_chestTransform);
            }
            else
            {
                UIHintController.Instance.HintHO(_knifeTransform);
            }
        }
    }
}
