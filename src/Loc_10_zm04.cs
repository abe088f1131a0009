/*
 * Zoom with clippers and goggles. Taking the clippers sets the inspector-named gamepoint and
 * closes the zoom 0.6 s later, and taking the goggles sets loc10_zm04_item_goggles. Hint points at
 * the clippers until loc10_zm04_item_clippers is checked, then asks to close the zoom.
 */
using UnityEngine;
using DG.Tweening;

public class Loc_10_zm04 : ZoomBase {
	
	[SerializeField]
	private string _gamepointClippers;
	
	public void ItemClippers(){
		Gamepoint.Check(_gamepointClippers);
		AddTimer (0.6f, ()=>{
			UIController.Instance.UiZoomController.ButtonCloseZoom();
		});
	}
	
	public void ItemGoogles(){
		Gamepoint.Check("loc10_zm04_item_googles");
	}

	protected override void Hint (object sender, System.EventArgs e){
		if (Application.loadedLevelName == "Loc_10" && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject && this.gameObject && UIController.Instance.UiZoomController.CurrentOpenedZoom.gameObject.name == this.gameObject.name) {

			if(!Gamepoint.Checked("loc10_zm04_item_clippers")){
				UIHintController.Instance.Hint ("Item_clippers");
				return;
			}

			UIController.Instance.UIBBTController.ShowBBT ("id_close_zoom");
			UIHintController.Instance._hintReady = false;
		}
	}
}
