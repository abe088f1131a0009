/*
 * Handles a scene where the player places a bracelet part. With the right item on the cursor it
 * records the win, unlocks and animates the second magic slot, consumes the item and returns to
 * Loc_06 after half a second. Otherwise it shows a message.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using DG.Tweening;

	public class Loc_06_mg02 : LocationBase {
	
	public void ItemParcel02(){
		Gamepoint.Check ("loc06_mg02_item_zt_parcel_2");
	}

	public void UseBraslerPart(ObjectFader part){
		// Any other cursor item, or none, shows the message instead.
		if (CursorItem ("Item_braclet_part")) {
			part.FadeInByTime (0.5f);
						Gamepoint.Check ("loc06_mg02_win");
						Gamepoint.Check ("loc06_zm05_add_item_second_spell");
						UIController.Instance.UIMagicController._second.SetActive (true);
						UIController.Instance.UIMagicController.emptySlots [1].DOFade (0, 0);
						// The slot scales up to 1.5 over 0.5 s, then back to 1 over 0.5 s in the
						// completion callback.
						UIController.Instance.UIMagicController._second.transform.DOScale (1.5f, 0.5f).OnComplete (delegate() {
								UIController.Instance.UIMagicController._second.transform.DOScale (1, 0.5f)
										;
						});
						// The picked item is destroyed before the scene-change timer fires.
						UIController.Instance.UIInventoryController.CurrentPickedObject.DestroyItem ();
						AddTimer (0.5f, () => {
								UIController.Instance.GoTo ("Loc_06");
						});
				} else {
			UIController.Instance.UIBBTController.ShowBBT("loc03_mg_01_usefish");
		}

	}
}
