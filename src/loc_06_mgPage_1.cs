/*
 * First page of the minigame. FinishChicken plays a sound, shows the first story text, fades in
 * the flames, adds smoke, records its gamepoint and opens the second list. FinishFlames records
 * the page win and switches to the next page.
 */
using UnityEngine;
using UnityEngine.UI;

public class loc_06_mgPage_1 : pageBase {

	[SerializeField]
	private ObjectFader _flamesGroup;

	[SerializeField]
	GameObject _smoke;

	[SerializeField]
	string _gamepoint1;

	[SerializeField]
	string _gamepoint2;

	[SerializeField]
	GameObject _nextPage;

	[SerializeField]
	ObjectFader _pageBack;

	public string _storyText1;

	public string _storyText2;

	int c;

	[SerializeField]
	AudioSource _audio;
	[SerializeField]
	AudioClip _snd;


	void Start () {
		// On resume, the smoke and sound clip are restored when the chicken gamepoint is already
		// set.
		if (GamepointManager.Instance.Checked ("loc06_mg_chiken_1")) {
			_smoke.SetActive (true);
			_audio.clip = _snd;
		} else {
		}
	}

	public void FinishChicken () {
		_audio.clip = _snd;
		_audio.Play ();
		ShowTextStory (_storyText1);
		ActiveSwichTask = true;
		_flamesGroup.FadeInByTime (0.5f);
		_smoke.SetActive (true);
		GamepointManager.Instance.Check (_gamepoint1);
	}

	/// <summary>
	/// With _onStart false, the stage gamepoint is recorded, the page changes after 1 s and this
	/// page is hidden 0.1 s later. With true, which Start uses on resume, the page changes at once.
	/// </summary>
	public void FinishFlames(bool _onStart = false){
		if (!_onStart) {
						GamepointManager.Instance.Check (_gamepoint2);
		AddTimer (1f, () => {		
			ChangePage();
		});

		AddTimer (1.1f, () => {		
			gameObject.SetActive(false);
		});
				} else {
			ChangePage ();
				}
	}

	/// <summary>
	/// Shows the second story text, fades out the page back and activates the next page.
	/// </summary>
	void ChangePage() {
		ShowTextStory(_storyText2);
		_pageBack.FadeOutByTime (0.5f);
		_nextPage.SetActive(true);
	}
}
