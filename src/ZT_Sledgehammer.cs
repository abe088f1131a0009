/*
 * Runs a zoom where a handle is fitted to a sledgehammer head and the hammer is taken.
 * UseItemHandle consumes the held item, fades in the handle and checks the given gamepoint.
 * ItemHammer fades out both parts and closes the view after 0.5 s.
 */
using UnityEngine;

public class ZT_Sledgehammer : ZoomBase
{
    [SerializeField] private string _useItemHandleGamepoint;

    [SerializeField] private ObjectFader _fadeInObjectHandle;

    [SerializeField] private ObjectFader _fadeOutObjectHHead;

    [SerializeField] private string _clickBBTHandle = "loc03_zm04_UseBoothKey_none";

    /// <summary>
    /// The item name and the gamepoint come from the inspector or the caller, so this class holds
    /// no fixed names.
    /// </summary>
    public void UseItemHandle(string _itm)
    {
        if (CursorItem(_itm))
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem();
            _fadeInObjectHandle.FadeInByTime(.5f);
            this.Gamepoint.Check(_useItemHandleGamepoint);
        }
        else
        {
            UIController.Instance.UIBBTController.ShowBBT(_clickBBTHandle);
        }
    }

    public void ItemHammer(string _gamepoint)
    {
        this.Gamepoint.Check(_gamepoint);
        _fadeOutObjectHHead.FadeOutByTime(.5f);
        _fadeInObjectHandle.FadeOutByTime(.5f);
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
            ZoomToolItem.DestroyItem();
        });
    }
}
