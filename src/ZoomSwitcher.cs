/*
 * Clickable zone that opens its linked ZoomBase. On start it registers itself with that zoom. A
 * click while the cursor holds an item just drops the item. Otherwise the click runs the zone
 * method and BBT handling, and zooms only if the zone is active and controls are enabled. Either
 * path clears the glint and records it in the profile. When all disabling gamepoints are found,
 * the switcher deactivates and may close its open zoom.
 */
using UnityEngine;

public class ZoomSwitcher : ActionZoneBase
{
	[SerializeField]
	private ZoomBase _zoom;
	[SerializeField]
	private bool _withBorder = true;

    public override void Start()
    {
        base.Start();
        // base.Start runs first; _zoom must be assigned, since it is used without a null check.
        _zoom.ConnectedZoomSwitchers.Add(this);
    }

    public override void OnLeftPointerClick()
    {
        if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
        {
            UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
            if (glintEnabled) {
                glintEnabled = false;
                // The saved key is the level name and object name joined with no separator, for
                // example "Loc_01" and "Door" become "Loc_01Door".
                ProfileManager.Instance.CurrentProfile.checkedGlints.Add(Application.loadedLevelName + name);
            }
            return;
        }
        // The zone method and OnActiveBBT run even when the zone is inactive or control is off;
        // only the zoom itself is gated below.
        _zoneMethod.Invoke();
        OnActiveBBT();
        if (glintEnabled) {
            glintEnabled = false;
            ProfileManager.Instance.CurrentProfile.checkedGlints.Add(Application.loadedLevelName + name);
        }
        if (Active == false || UIController.Instance.controlEnabled == false) 
			return;

        // The zoom opens from this switcher's world position, with or without a border as set on
        // _withBorder.
        UIController.Instance.UiZoomController.ZoomTo(_zoom, transform.position, _withBorder);
    }

    protected override void AutoCloseZoom()
    {
        // Closes the zoom half a second after the disabling gamepoints are met.
        AddTimer(0.5f, () =>
        {
            UIController.Instance.UiZoomController.ButtonCloseZoom();
        });
    }

    protected override void CheckZoneForDisabled()
    {
        // disableCount counts matches over all pairs, so a gamepoint appearing twice in
        // checkedGamepoints can reach the count before every listed point is checked.
        int disableCount = 0;
        // An empty _disableGamepoints list never reaches the count, so the switcher is never
        // disabled here.
        foreach (string disPoint in _disableGamepoints)
        {
            foreach (string checkedName in ProfileManager.Instance.CurrentProfile.checkedGamepoints)
            {
                if (checkedName == disPoint)
                {
                    disableCount += 1;
                    if (disableCount == _disableGamepoints.Count)
                    {
                        // Auto-close applies only when the zoom currently open is this switcher's
                        // own zoom.
                        if (_autoClose && UIController.Instance.UiZoomController.CurrentOpenedZoom == _zoom && UIController.Instance.UiZoomController.CurrentOpenedZoom)
                        {
                            AutoCloseZoom();
                        }
                        Active = false;
                        if (_activeBBT)
                        {
                            ActiveBBT = true;
                        }
                    }
                }
            }
        }
    }
}
