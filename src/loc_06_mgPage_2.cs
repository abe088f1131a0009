/*
 * Second page, built like the first. FinishBooks plays the sound, shows the first story text,
 * records its gamepoint and opens the second list. FinishCandle records the page win and changes
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class loc_06_mgPage_2 : pageBase {
	[SerializeField]
	private ObjectFader _candlesGroup;	
	
	[SerializeField]
	private string _gamepoint1;
	[SerializeField]
	private string _gamepoint2;
	
	[SerializeField]
	GameObject _nextPage;
	public string _storyText1;
	public string _storyText2;
	[SerializeField]
	ObjectFader _pageBack;
	
	[SerializeField]
	AudioSource _audio;
	[SerializeField]
	AudioClip _snd;

	bool c;
	
	void Start () {
		// On resume, the sound clip is set when the first list's gamepoint is already checked.
		if (GamepointManager.Instance.Checked (_gamepoint1)) {
			_audio.clip = _snd;
		} else {
		}
	}
	
	public void FinishBooks () {
		_audio.clip = _snd;
		_audio.Play ();
		ShowTextStory (_storyText1);
		ActiveSwichTask = true;
		GamepointManager.Instance.Check (_gamepoint1);
	}
	
	/// <summary>
	/// With _onStart false, the page changes and the second story text appears after 1 s, and the
	/// page hides 0.1 s later. With true, the page changes at once without the story text.
	/// </summary>
	public void FinishCandle(bool _onStart = false){
		if (!_onStart) {
						GamepointManager.Instance.Check (_gamepoint2);
						AddTimer (1f, () => {		
								ChangePage ();
								ShowTextStory(_storyText2);
						});
						
						AddTimer (1.1f, () => {		
								gameObject.SetActive (false);
						});
				} else {
						ChangePage ();
				}
	}
	
	/// <summary>
	/// Unlike page 1, no story text is set here.
	/// </summary>
	void ChangePage() {

		_pageBack.FadeOutByTime (0.5f);
		_nextPage.SetActive(true);
	}
}
