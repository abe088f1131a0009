/*
 * Base for zoom views. Its helpers mirror LocationBase but read LocationBase.Instance's lists, so
 * the scene's LocationBase must have run Awake first. Start subscribes the overridable Hint
 * handler, removing it first. Subclasses use Zone, FadeIn, FadeOut and CursorItem to act on scene
 * objects by name. DelHintEvent and ClozeZoom detach the hint handler before leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ZoomBase : MonoBehaviourEx
{
    public ZoomType Type;
    [SerializeField]
    public UnityEngine.UI.Button.ButtonClickedEvent _zoomFinishedActions;
    [HideInInspector]
    public GamepointManager Gamepoint = GamepointManager.Instance;
    [HideInInspector]
    public List<ZoomSwitcher> ConnectedZoomSwitchers;

    [HideInInspector]
    public UIInventoryItem ZoomToolItem;

    public void Start()
    {
        Debug.Log("zoom " + name);
        // Re-read in Start because the field initializer runs at construction.
        Gamepoint = GamepointManager.Instance;
        
        UIHintController.Instance.HintEvent -= Hint;    
        UIHintController.Instance.HintEvent += Hint;
        
    }

    protected virtual void Hint(System.Object sender, System.EventArgs e)
    {

    }

    protected ActionZoneBase Zone(string name)
    {
        GameObject zone = null;
        // Searches the location's registered zones; the last object with a matching name wins, and
        // no match gives null.
        foreach (GameObject item in LocationBase.Instance._zonesInScene)
        {
            if (item.name == name)
                zone = item;
        }
        if (zone != null)
            return zone.GetComponent<ActionZoneBase>();
        else
            return null;
    }

    protected void FadeIn(string imgName, float length)
    {
        foreach (GameObject item in LocationBase.Instance.imagesList)
        {
            if (item != null && item.gameObject.name == imgName)
            {
                foreach (SpriteRenderer child in item.GetComponent<ImageVisibility>().imagesList)
                {
                    child.enabled = true;
                    child.DOFade(1, length);
                }
                if (item.GetComponent<ImageVisibility>().image != null)
                {
                    item.GetComponent<ImageVisibility>().image.enabled = true;
                    item.GetComponent<SpriteRenderer>().DOFade(1, length);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Defaults to a half-second fade when no length is given.
    /// </summary>
    protected void FadeOut(string imgName, float length = 0.5f)
    {
        foreach (GameObject item in LocationBase.Instance.imagesList)
        {
            if (item != null && item.gameObject.name == imgName)
            {
                foreach (SpriteRenderer child in item.GetComponent<ImageVisibility>().imagesList)
                {
                    child.DOFade(0, length).OnComplete(() => { child.enabled = false; });
                }
                item.gameObject.GetComponent<SpriteRenderer>().DOFade(0, length).OnComplete(() =>
                {
                    if (item.GetComponent<ImageVisibility>().image != null)
                        item.GetComponent<ImageVisibility>().image.enabled = false;
                });
                break;
            }
        }
    }

    protected bool CursorItem(string name)
    {
        if (UIController.Instance.UIInventoryController.CurrentPickedObject != null &&
            UIController.Instance.UIInventoryController.CurrentPickedObject.name == name)
            return true;
        return false;
    }

    public void AddHintEvent()
    {
        UIHintController.Instance.HintEvent += Hint;
    }

    public void DelHintEvent()
    {
        UIHintController.Instance.HintEvent -= Hint;
        // Besides unsubscribing, clears whatever hint the controller currently shows.
        UIHintController.Instance.DeleteHint();
    }

    protected void ClozeZoom()
    {
        // The handler is removed at once, but the zoom itself closes only after one second.
        UIHintController.Instance.HintEvent -= Hint;
        AddTimer(1f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        });
    }

}
