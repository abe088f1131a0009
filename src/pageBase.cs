/*
 * Shared logic for a minigame page with two lists of objects to find in turn. FindObj hides a
 * found object, reports its name to the minigame and updates the page counter. When the first list
 * is done, _method_1 is invoked, and when both are done, _method_2 is invoked. ActiveSwichTask
 * switches finds over to the second list.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class pageBase : MonoBehaviourEx {

	/// <summary>
	/// Counts finds on this page across both lists. During the second list it runs from the first
	/// list's length up to the sum of both lengths.
	/// </summary>
	private int _foundCount;

	[SerializeField]
	private ObjectFader[] _listToFind1;

	[SerializeField]
	private string[] _toSaveNames1;

	[SerializeField]
	protected Button.ButtonClickedEvent _method_1;

	[SerializeField]
	private ObjectFader[] _listToFind2;

	[SerializeField]
	private string[] _toSaveNames2;

	[SerializeField]
	protected Button.ButtonClickedEvent _method_2;

	[SerializeField]
	Loc_06_mg_01 _curMinigame;

	bool _activeList2;

	/// <summary>
	/// For both true and false, the setter resets the count to the first list's length and turns on
	/// every second-list action zone. Setting it to true on resume therefore starts the count where
	/// the second list begins, even though no finds were replayed.
	/// </summary>
	public bool ActiveSwichTask {
		get { return _activeList2; }
		set {
			_activeList2 = value;
			_foundCount = _listToFind1.Length;
			foreach (var itm in _listToFind2) {
				itm.gameObject.GetComponent<ActionZoneBase> ().Active = true;
			}
		}
	}

	public void FindObj(int id) {

		// id indexes the current list. Example with three objects per list: the second find in
		// list 2 raises the count from 4 to 5 and reports 5 − 3 = 2 to CheckPage.
		if (!_activeList2) {
			_listToFind1 [id].FadeOutByTime (0.5f);
			_listToFind1 [id].gameObject.GetComponent<ActionZoneBase> ().Active = false;
			_curMinigame.CheckFindObject (_listToFind1 [id].gameObject.name);
			_foundCount++;
			UIController.Instance.UIMGController.CheckPage (_foundCount);
		} else {
			_listToFind2 [id].FadeOutByTime (0.5f);
			_listToFind2 [id].gameObject.GetComponent<ActionZoneBase> ().Active = false;
			_curMinigame.CheckFindObject (_listToFind2 [id].gameObject.name);
			_foundCount++;
			UIController.Instance.UIMGController.CheckPage (_foundCount - (_listToFind1.Length));
		}
		CheckWinPage ();
	}

	private void CheckWinPage() {
		
		// Example with three objects per list: the count reaching 3 triggers _method_1, and
		// reaching 6 triggers _method_2. In both cases page indicators 1 to 3 are unchecked half a
		// second later.
		if (_foundCount == _listToFind1.Length) {
			_method_1.Invoke();
			AddTimer (0.5f, () => {		
				UIController.Instance.UIMGController.UncheckPage(1);
				UIController.Instance.UIMGController.UncheckPage(2);
				UIController.Instance.UIMGController.UncheckPage(3);});
		}
		else if (_foundCount == _listToFind1.Length + _listToFind2.Length) {
			_method_2.Invoke();
			ActiveSwichTask = false;
			Debug.Log("Win page => next page");
			AddTimer (0.5f, () => {		
				UIController.Instance.UIMGController.UncheckPage(1);
				UIController.Instance.UIMGController.UncheckPage(2);
				UIController.Instance.UIMGController.UncheckPage(3);});
		}
		
	}
	
	public void ShowTextStory(string _text) {
		UIController.Instance.UIMGController._storyText.text = LocalizationManager.languageManager.GetTextValue (_text);
	}
}
