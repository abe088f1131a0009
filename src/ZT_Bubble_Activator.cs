/*
 * Runs a zoom view in which two dragable parts are picked up with the mouse, carried with the
 * cursor and placed, after which the finished activator can be collected. Update handles the drag.
 * Releasing the mouse over an active drag object on layer 8 stores it in cursorItemZt. The object
 * then follows the mouse each frame, and the next press tweens it back home and clears
 * cursorItemZt. The UseItem methods read cursorItemZt while it is set and record each placement as
 * a gamepoint. The activator's collider is enabled once the other part's gamepoint is already
 * checked. Hint picks advice from the same gamepoints, and Start and Tutor move the tutorial
 * along.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ZT_Bubble_Activator : ZoomBase
{
    /// <summary>
    /// Gamepoint checked when the fork part is placed from the inventory through UseBubbleParts.
    /// </summary>
    [SerializeField]
    private string _gamepointUseFork;

    [SerializeField]
    private string _gamepointUseBubble;

    [SerializeField]
    private string _gamepointUseRod;

    [SerializeField]
    private ObjectFader _zt_fork;

    [SerializeField]
    private ObjectFader _zt_bubble;

    /// <summary>
    /// Collectable activator; its Active flag is switched on only once both parts are in place.
    /// </summary>
    [SerializeField]
    private ItemBase item_collider;

    [SerializeField]
    private string _bbtFork;

    [SerializeField]
    private string _bbtBubble;

    [SerializeField]
    private string _bbtRod;

    /// <summary>
    /// Object currently carried by the mouse, or null when nothing is carried. Update sets and
    /// clears it, and the UseItem methods act on it by name.
    /// </summary>
    public GameObject cursorItemZt;

    /// <summary>
    /// Gamepoint checked when the finished activator is taken in ItemActivatorBubble.
    /// </summary>
    [SerializeField]
    private string _pointTakeActivatorBub;

    [SerializeField]
    private ObjectFader _zt_item_bubble_activator;

    // Use this for initialization
    private void Start()
    {
        // Unity calls only this class's Start, so ZoomBase's own Start has to be run by hand here.
        base.Start();
        // With the tutorial on and step 8 not yet done, the current step is closed and step 9
        // opens half a second later.
        if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off
            && !this.Gamepoint.Checked("tutorial_step08"))
        {
            UIController.Instance.UITutorial.EndCurrentTutorialStep();
            AddTimer(0.5f, () =>
            {
                UIController.Instance.UITutorial.StartTutorialStep(9);
            });
        }
    }

    /// <summary>
    /// Places the i1 part from the drag. It hides the carried copy and the Use_i1 zone, fades the
    /// placed part in, and unlocks the activator if the fork gamepoint is already set.
    /// </summary>
    public void UseItem1()
    {
        if (cursorItemZt && cursorItemZt.name == "i1_dragable")
        {
            this.Gamepoint.Check("zt_bubble_activator_use_bubble");
            FadeIn("zt_i1", .5f);
            FadeOut("i1_dragable", .5f);
            cursorItemZt.SetActive(false);
            // GameObject.Find returns only active objects, so Use_i1 must still be active when
            // this runs.
            GameObject.Find("Use_i1").SetActive(false);
            // Each placement checks the other part's gamepoint, so the activator is unlocked by
            // whichever part goes in second, in either order.
            if (this.Gamepoint.Checked("zt_bubble_activator_use_fork"))
            {
                item_collider.GetComponent<ItemBase>().Active = true;
            }
        }
    }

    /// <summary>
    /// Mirror of UseItem1 for the i2 part. It also fades in zt_i3 and hides the Use_i2 zone.
    /// </summary>
    public void UseItem2()
    {
        if (cursorItemZt && cursorItemZt.name == "i2_dragable")
        {
            this.Gamepoint.Check("zt_bubble_activator_use_fork");
            FadeIn("zt_i2", .5f);
            FadeIn("zt_i3", .5f);
            FadeOut("i2_dragable", .5f);
            cursorItemZt.SetActive(false);
            GameObject.Find("Use_i2").SetActive(false);
            if (this.Gamepoint.Checked("zt_bubble_activator_use_bubble"))
            {
                item_collider.GetComponent<ItemBase>().Active = true;
            }
        }
    }

    /// <summary>
    /// Single handler for both dragged parts, chosen by the carried object's name. A carried object
    /// with any other name does nothing. With nothing carried, the _bbtBubble text is shown
    /// instead.
    /// </summary>
    public void UseItem()
    {
        if (cursorItemZt)
        {
            if (cursorItemZt.name == "i1_dragable")
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bubble_Activator_place_part", 0.8f);
                this.Gamepoint.Check("zt_bubble_activator_use_fork");
                FadeIn("zt_i1", .5f);
                FadeOut("i1_dragable", .5f);
                cursorItemZt.SetActive(false);
                // Only the second of the two placements enables the collider and hides the Use_i2
                // zone.
                if (this.Gamepoint.Checked("zt_bubble_activator_use_bubble"))
                {
                    item_collider.Active = true;
                    GameObject.Find("Use_i2").SetActive(false);
                }
            }
            else if (cursorItemZt.name == "i2_dragable")
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/ZT_Bubble_Activator_place_part", 0.8f);
                this.Gamepoint.Check("zt_bubble_activator_use_bubble");
                FadeIn("zt_i2", .5f);
                FadeIn("zt_i3", .5f);
                FadeOut("i2_dragable", .5f);
                cursorItemZt.SetActive(false);
                if (this.Gamepoint.Checked("zt_bubble_activator_use_fork"))
                {
                    item_collider.Active = true;
                    GameObject.Find("Use_i2").SetActive(false);
                }
            }
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_bbtBubble);
        }
    }

    /// <summary>
    /// Closes the current tutorial step only while step 8 is done and step 9 is not, and only with
    /// the tutorial on. Otherwise it does nothing.
    /// </summary>
    public void Tutor()
    {
        if (ProfileManager.Instance.CurrentProfile.tutorial != TutorialType.Off
            && this.Gamepoint.Checked("tutorial_step08")
            && !this.Gamepoint.Checked("tutorial_step09"))
        {
            UIController.Instance.UITutorial.EndCurrentTutorialStep();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Inventory route for placing parts. CursorItem is asked about the bubble part first and then
    /// the fork part. A match fades in that part, checks its gamepoint and destroys the held item.
    /// </summary>
    public void UseBubbleParts()
    {
        if (CursorItem("Item_magic_part_bubble"))
        {
            _zt_bubble.FadeInByTime(0.5f);
            this.Gamepoint.Check(_gamepointUseBubble);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
        }
        else if (CursorItem("Item_magic_part_fork"))
        {
            _zt_fork.FadeInByTime(0.5f);
            this.Gamepoint.Check(_gamepointUseFork);
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_bbtBubble);
        }
    }

    /// <summary>
    /// Records the pickup, then closes the zoom and destroys its tool item together after 0.5 s.
    /// </summary>
    public void ItemActivatorBubble()
    {
        this.Gamepoint.Check(_pointTakeActivatorBub);
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        });
    }

    // Update is called once per frame
    private void Update()
    {
        // Dragging works only while at least one of the two parts is unplaced. Once both
        // gamepoints are set, this method does nothing.
        if (!this.Gamepoint.Checked("zt_bubble_activator_use_bubble") || !this.Gamepoint.Checked("zt_bubble_activator_use_fork"))
        {
            if (cursorItemZt != null)
            {
                // The pixel position is written into the transform and then converted to world
                // space. Assigning the Vector2 result puts the object at z 0.
                cursorItemZt.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                Vector2 cursorWorld = Camera.main.ScreenToWorldPoint(cursorItemZt.transform.position);
                cursorItemZt.transform.position = cursorWorld;
                // A press while carrying sends the object back over 0.3 s to the spot saved at
                // pickup. cursorItemZt stays set until the tween completes and restores the sort
                // order and collider.
                if (Input.GetMouseButtonDown(0))
                {
                    cursorItemZt.transform
                        .DOMove(
                            new Vector3(
                                cursorItemZt.GetComponent<DragAndDrop>()._posLocX,
                                cursorItemZt.GetComponent<DragAndDrop>()._posLocY),
                            0.3f)
                        .OnComplete(() =>
                        {
                            cursorItemZt.GetComponent<SpriteRenderer>().sortingOrder =
                                cursorItemZt.GetComponent<DragAndDrop>()._curSortOrder;
                            cursorItemZt.GetComponent<Collider2D>().enabled = true;
                            cursorItemZt = null;
                        });
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Only colliders on layer 8 are tested. A zero direction with infinite distance
                // acts as a point test under the cursor.
                int layerMask = 1 << 8;
                RaycastHit2D hit = Physics2D.Raycast(
                    Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,
                    Mathf.Infinity, layerMask);
                Debug.Log("hit.collider");
                if (hit.collider != null)
                {
                    // The hit must be tagged DragObject and its DragAndDrop must be Active, or
                    // nothing is picked up.
                    if (hit.collider.tag == "DragObject" && hit.collider.gameObject.GetComponent<DragAndDrop>().Active)
                    {
                        Debug.Log("contact");
                        cursorItemZt = hit.collider.gameObject;
                        var dragAndDrop = cursorItemZt.GetComponent<DragAndDrop>();
                        Debug.Log(cursorItemZt);
                        // Saves the pickup position as the home spot that the return tween at the
                        // next press goes back to.
                        dragAndDrop._posLocX = dragAndDrop.transform.position.x;
                        dragAndDrop._posLocY = dragAndDrop.transform.position.y;
                        // Lifts the carried sprite to _setOrder and turns its collider off until
                        // the return tween turns it back on.
                        cursorItemZt.GetComponent<SpriteRenderer>().sortingOrder = dragAndDrop._setOrder;
                        cursorItemZt.GetComponent<Collider2D>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hints are given only when the open zoom has this object's name. Example: both parts placed
    /// and the activator not yet taken gives the activator hint. Bubble missing points to
    /// i2_dragable, fork missing to i1_dragable. When all is done, the map hint for Loc_01 is
    /// shown.
    /// </summary>
    protected override void Hint(object sender, EventArgs e)
    {
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && gameObject &&
            UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == gameObject.name)
        {
            if (!this.Gamepoint.Checked("zt_bubble_activator_item_activ") &&
                this.Gamepoint.Checked("zt_bubble_activator_use_bubble") &&
                this.Gamepoint.Checked("zt_bubble_activator_use_fork"))
            {
                UIHintController.Instance.Hint("Item_bubble_activator");
            }
            else if (!this.Gamepoint.Checked("zt_bubble_activator_use_bubble"))
            {
                UIHintController.Instance.Hint("i2_dragable", "Use_i2");
            }
            else if (!this.Gamepoint.Checked("zt_bubble_activator_use_fork"))
            {
                UIHintController.Instance.Hint("i1_dragable", "Use_i2");
            }
            else
            {
                MapHint.HintMap("Loc_01");
            }
        }
    }
}
