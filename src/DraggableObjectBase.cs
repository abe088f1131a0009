/*
 * Adds a pick, fly and rest state to a click zone and keeps the inventory's held-object reference
 * in step with it. Setting State to Picked registers this object as CurrentPickedObject and makes
 * it inactive, Fly clears that reference, and None makes the object active again. Update drops a
 * held object on a left click over empty space or on a right click.
 */
using UnityEngine;

using DG.Tweening;

public class DraggableObjectBase : ActionZoneBase
{
    InventoryItemState _state;
    public InventoryItemState State
    {
        get 
        { 
            return _state; 
        }
        set
        {
            // Active = false also turns off the collider, so the raycast in Update does not hit
            // the held object itself.
            if (value == InventoryItemState.Picked)
            {
                OnPick();

                UIController.Instance.ShowPopUp(null);

                UIController.Instance.UIInventoryController.CurrentPickedObject = this;
                Active = false;

                if (GetComponent<UIInventoryItem>() != null && GetComponent<UIInventoryItem>().magic == false)
                {
                    // Shrinks and then hides the inventory slot effect for a non-magic item.
                    GetComponent<UIInventoryItem>().Slot.Effect.transform.DOScale(0f, 0.5f).OnComplete(() =>
                    {
                        GetComponent<UIInventoryItem>().Slot.Effect.gameObject.SetActive(false);
                    });
                }

            }
            else if (value == InventoryItemState.Fly)
            {
                UIController.Instance.UIInventoryController.CurrentPickedObject = null;
                Active = false;
            }
            else if (value == InventoryItemState.None)
            {
                Active = true;
            }

            // _state is stored after the side effects, so OnPick and the Active setter still see
            // the previous state.
            _state = value;
        }
    }

    /// <summary>
    /// Base items always count as full; ActionZoneBase checks this before running a zone's method.
    /// </summary>
    public virtual bool ItemFull
    {
        get
        {
            return true;
        }
    }

    public override void Update()
    {
        base.Update();

        if (this.State == InventoryItemState.Picked)
        {
            // A zero-direction raycast tests only the point under the cursor.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if ((Input.GetMouseButtonDown(0) && hit.collider == null) || Input.GetMouseButtonDown(1))
            {
                Drop();
            }
        }
    }

    public virtual void OnPick()
    {

    }

    public virtual void Drop(ItemBase fromScene = null)
    {

    }

    /// <summary>
    /// Clears the held reference first, so UIInventoryController does not point at a recycled
    /// object.
    /// </summary>
    public virtual void DestroyItem()
    {
        if (UIController.Instance.UIInventoryController.CurrentPickedObject == this)
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject = null;
        }

        this.Recycle();
    }
}
