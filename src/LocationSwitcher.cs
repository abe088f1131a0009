/*
 * Clickable exit zone: after base click handling, and only if still active, it calls HideBBT,
 * sends the UI controller to _locationName and drops any held cursor item.
 */
using UnityEngine;

public class LocationSwitcher : ActionZoneBase
{
	public string _locationName;

	public override void OnLeftPointerClick ()
	{
		base.OnLeftPointerClick();
		if (Active == false) 
			return;
		UIController.Instance.UIBBTController.HideBBT();
		UIController.Instance.GoTo (_locationName);	
		if (UIController.Instance.UIInventoryController.CurrentPickedObject != null)
		{
			UIController.Instance.UIInventoryController.CurrentPickedObject.Drop(null);
		}
	}
}
