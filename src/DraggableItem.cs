/*
 * Makes an item that follows the mouse while held and flies back to where it was picked up when
 * dropped. A click through OnLeftPointerClick sets the Picked state and stores the start position
 * and sorting order. Update then moves the item to the cursor each frame, and Drop tweens it back
 * and restores those values once the return tween finishes. The State setter in
 * DraggableObjectBase does the inventory bookkeeping for each step.
 */
using UnityEngine;
using DG.Tweening;

public class DraggableItem : DraggableObjectBase
{
    /// <summary>
    /// Saved on pick and restored when the return tween finishes.
    /// </summary>
    protected int _startingSortingOrder;
    protected Vector2 _startingPosition = Vector2.zero;

    [SerializeField]
    Vector2 _offset = Vector2.zero;

    [SerializeField]
    float rotation;

    /// <summary>
    /// base.Update runs first and may already have dropped the item, which sets State to Fly and
    /// skips this block.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (this.State == InventoryItemState.Picked)
        {
            if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.None;
            }
                                    
            // The cursor point in world space plus _offset; the next lines then set localPosition
            // with _offset added to x and y and z forced to 0.
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(_offset.x, _offset.y, 0);
            

            transform.position = newPosition;
            transform.localPosition = new Vector3(transform.localPosition.x + _offset.x, transform.localPosition.y + _offset.y, 0);

            // Tilts the item to the configured angle while held; Drop tweens it back to 0.
            transform.DORotate(new Vector3(0, 0, rotation), 0.1f);

            if (Input.GetMouseButtonDown(1))
            {
                Drop();
            }
        }
    }

    public override void Drop(ItemBase fromScene = null)
    {

        // Fly clears the held reference and keeps the item inactive until it lands.
        this.State = InventoryItemState.Fly;

        if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
        }

        transform.DORotate(new Vector3(0, 0, 0), 0.5f);

        // The item becomes active again (None) only when it reaches the start position, so it
        // cannot be clicked mid-flight.
        transform.DOMove(_startingPosition, 0.5f).OnComplete(() =>
        {
            foreach(GameObject fadeOutObject in FadeOutListEvent)
            {
                fadeOutObject.GetComponent<SpriteRenderer>().color = Color.white;
            }


            this.State = InventoryItemState.None;

            GetComponent<SpriteRenderer>().sortingOrder = _startingSortingOrder;
        });
    }

    /// <summary>
    /// Removes the item from HOBase's zone list before the base clears the held reference and
    /// recycles it.
    /// </summary>
    public override void DestroyItem()
    {
        if (HOBase.Instance != null)
        {
            HOBase.Instance._zonesInScene.Remove(gameObject);
        }

        base.DestroyItem();
    }

    /// <summary>
    /// A click toggles between picking and dropping. A pick captures the start position and sorting
    /// order, and sorting order 1000 draws the item above the scene while held.
    /// </summary>
    public override void OnLeftPointerClick()
    {
        base.OnLeftPointerClick();

        if (!Active || !UIController.Instance.controlEnabled)
        {
            return;
        }

       
        if (this.State == InventoryItemState.Picked)
        {
            Drop();
        }
        else
        {
            this.State = InventoryItemState.Picked;
        }

        foreach (var fadeOutObject in FadeOutListEvent)
        {
            // Runs a FadeOut action with the inventory's ItemPickFadeTime on each object.
            RunAction(Actions.FadeOut.Create(UIController.Instance.UIInventoryController.ItemPickFadeTime), fadeOutObject, true);
        }

        // The start position is read after the state change; Drop later returns the item to it.
        if (this.State == InventoryItemState.Picked)
        {
            _startingPosition = transform.position;

            _startingSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
            GetComponent<SpriteRenderer>().sortingOrder = 1000;
        }
    }
}
