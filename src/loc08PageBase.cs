/*
 * One page of the loc08 minigame with its own drag handling. Update picks up a DragObject on mouse
 * release and makes it follow the pointer. UseItmTorightSpot matches the carried item to a spot
 * and reveals the item in _itmsToUse whose name ends in "2" instead. After three reveals the page
 * gamepoint is set and _winPageMethod runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class loc08PageBase : MonoBehaviourEx
{
	[SerializeField]
	private ObjectFader[]_itmsToUse;
	[SerializeField]
	private string _gamepointPage;
	[SerializeField]
	protected Button.ButtonClickedEvent _winPageMethod;

	/// <summary>
	/// Starts at zero on every load; it is not rebuilt from the mg02 gamepoints.
	/// </summary>
	private int _countItm;

	public GameObject cursorItem = null;
	[SerializeField]
	private string _wrongClickBBT = "Some parts are mising.";

	/// <summary>
	/// expectedItem is what the clicked spot takes; it only counts when the carried item has its name.
	/// </summary>
	public void UseItmTorightSpot(ObjectFader expectedItem)
	{
		string spotName = string.Empty;
		Debug.Log("itmName: " + expectedItem.name);
		if (cursorItem)
		{
			if (cursorItem.name == expectedItem.name)
			{   
				Debug.Log("spotName: " + spotName);

				expectedItem.gameObject.GetComponent<ActionZoneBase>().Active = false;
				expectedItem.gameObject.SetActive(false);
				// Swaps the last character for "2"; for example "stone_1" becomes "stone_2", which
				// must match a name in _itmsToUse.
				spotName = expectedItem.name.Substring(0, expectedItem.name.Length - 1) + "2";
				AudioManager.Instance.CreateSoundAudioSource("audio/drop_item_general", 0.8f, false);

				foreach (var item in _itmsToUse)
				{
					if (item.gameObject.name == spotName)
					{
						// Produces flags such as loc08_mg02_stone_2, the same ones Loc_08_mg2.Hint
						// reads.
						GamepointManager.Instance.Check("loc08_mg02_" + spotName);
						_countItm++;
						// Marks 1, 2 and 3 in turn; the WinPage methods clear them again.
						UIController.Instance.UIMGController.CheckPage(_countItm);
						item.FadeInByTime(0.5f);
						item.gameObject.GetComponent<ActionZoneBase>().Active = false;
						PageWinCheck();
					}
				}
			}
		}
		else
		{
			// The bark appears only when nothing is carried; a carried item with the wrong name
			// does nothing.
			UIController.Instance.UIBBTController.ShowBBT("mg10_bbt_click");
		}
	}

	private void PageWinCheck()
	{
		if (_countItm == 3)
		{
			GamepointManager.Instance.Check(_gamepointPage);
			_winPageMethod.Invoke();
		}
	}

	void Update()
	{
		if (cursorItem != null)
		{
			cursorItem.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

			// The pointer's screen position is turned into world space each frame so the sprite
			// stays under the cursor.
			Vector2 rayPoint = Camera.main.ScreenToWorldPoint(cursorItem.transform.position);
			cursorItem.transform.position = rayPoint;
			
			// A press drops the item: it scales back, tweens to its stored origin, and only
			// when that tween ends restores sort order and collider and clears cursorItem.
			if (Input.GetMouseButtonDown(0))
			{
				UIController.Instance.UIInventoryController.CurrentPickedObject = null;

				cursorItem.transform.DOScaleX(1f, 0.15f).OnComplete(() => 
				                                                    {
					cursorItem.transform.DOMove(new Vector3(cursorItem.GetComponent<DragAndDrop>()._posLocX, cursorItem.GetComponent<DragAndDrop>()._posLocY), 0.5f).OnComplete(() => 
					                                                                                                                                                              {
						cursorItem.GetComponent<SpriteRenderer>().sortingOrder = cursorItem.GetComponent<DragAndDrop>()._curSortOrder;
						cursorItem.GetComponent<Collider2D>().enabled = true;
						cursorItem = null;
					});
				});
			}
		}
		else
		{
			if (Input.GetMouseButtonUp(0))
			{
				// A ray with zero direction only tests the collider directly under the pointer.
				// Pick-up happens on button release, so the next press counts as the drop.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                
				if (hit.collider != null && hit.collider.tag == "DragObject" && hit.collider.gameObject.GetComponent<DragAndDrop>().Active)
				{
					UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
					cursorItem = hit.collider.gameObject;
					DragAndDrop dragItm = cursorItem.GetComponent<DragAndDrop>();
					// The origin is saved on DragAndDrop for the return tween. The collider is
					// turned off so later raycasts don't hit the carried item.
					dragItm._posLocX = dragItm.transform.position.x;
					dragItm._posLocY = dragItm.transform.position.y;
					cursorItem.GetComponent<SpriteRenderer>().sortingOrder = dragItm._setOrder;
					cursorItem.GetComponent<Collider2D>().enabled = false;
					UIController.Instance.UIInventoryController.CurrentPickedObject = dragItm.gameObject.GetComponent<DraggableObjectBase>();
				}
			}
		}
	}
}
