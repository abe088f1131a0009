/*
 * Main menu controller for profiles, difficulty, options and quitting, and for launching the game.
 * Start creates the save folder and destroys any existing UIController. It starts the fader fully
 * opaque and fades it out, fills the profile toggles and begins loading a link from streaming
 * assets. Dialogs are swapped through SwitchDialog, which cross-fades CanvasGroups and records the
 * visible one in CurrentOpenedDialog. _openDiffFromPlay decides whether confirming a difficulty
 * starts the game or returns to options.
 */
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts;
using System.IO;
using DG.Tweening;
using System;
using SmartLocalization;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class UIMenuController : MonoBehaviourEx
{
	public CursorsPreset _cursorsPreset;
	public CursorsPreset _cursorsHardwarePreset;

	[SerializeField]
	private ScreenFader _screenFader;

	[SerializeField]
	private GameObject _profileDialog, _profilesListDialog;

	[SerializeField]
	private Options _optionsDialog;

	[SerializeField]
	private GameObject _difficultyDialog, _difficultyCustomDialog, _quitDialog,_deleteDialog,_badProfileDialog,_profilesMaxDialog;

	[SerializeField]
	private Text _currentPlayerNameText;

	[SerializeField]
	EventSystem _currentEventSystem;
	

	[SerializeField]
	private Button _buttonNewProfileCancel;

	[SerializeField]
	private InputField _inputFieldNewProfile;

	[SerializeField]
	private List<Toggle> _toggleProfiles;

	public LocalizationManager LocalizationManager;
	public static UIMenuController Instance { get; private set; }
	GameObject _currentOpenedDialog;
	/// <summary>
	/// The setter deactivates the previous dialog's GameObject and activates the new one; either
	/// may be null.
	/// </summary>
	public GameObject CurrentOpenedDialog
	{
		get { return _currentOpenedDialog; }
		set
		{
			if (_currentOpenedDialog != null)
			{
				_currentOpenedDialog.SetActive(false);
			}
			if (value != null)
			{
				value.SetActive(true);
			}
			_currentOpenedDialog = value;
		}
	}

	string _selectedProfile;

    string _survey;

    private void OnApplicationQuit()
    {
        // Opens whatever link LoadLink stored from link.txt.
        Application.OpenURL(_survey);
    }

    void Awake()
	{
		EventSystem.current = null;
		// Points the global EventSystem at the menu's own, the counterpart of MinigameBase.Start
		// pointing it at the UIController's.
		EventSystem.current = _currentEventSystem;
		
	}

	void Start()
	{

		Instance = this;
		_currentPlayerNameText.text = string.Empty;
		if (!Directory.Exists(Constants.SavePath))
		{
			Directory.CreateDirectory(Constants.SavePath);
		}
		if (UIController.Instance)
		{
            Destroy(UIController.Instance.gameObject);
        }
		
		_cursorsPreset.CurrentCursorType = CursorType.Default;
		_screenFader.GetComponent<CanvasGroup>().alpha = 1;
		_screenFader.FadeOut();

		ReloadProfiles();

		// A difficulty of 0 makes Play open the difficulty dialog first, so confirming it should
		// then continue into the game.
		if (ProfileManager.Instance.CurrentProfile != null && ProfileManager.Instance.CurrentProfile.Difficulty == 0)
        {
            _openDiffFromPlay = true;
        }
        else
        {
            _openDiffFromPlay = false;
        }

        string url = Constants.GetStreamingAssetsPath() + "/link.txt";

        StartCoroutine(LoadLink(url));
	}

   /// <summary>
   /// Loads the file through WWW; empty contents leave _survey as it was.
   /// </summary>
   IEnumerator LoadLink(string url)
    {
        WWW data = new WWW(url);

        yield return data;

        string filecontents = data.text;

        if (filecontents != string.Empty)
        {
            _survey = filecontents;
        }
    }

	/// <summary>
	/// With no profiles it opens the new-profile dialog instead, with Cancel disabled. Otherwise
	/// toggles are filled in list order and unused ones hidden, e.g. 3 profiles and 6 toggles show
	/// toggles 0–2 and hide 3–5. Only the current profile's toggle is switched on. This path needs
	/// CurrentProfile to be set whenever profiles exist.
	/// </summary>
	private void ReloadProfiles()
	{
		List<string> allProfiles = ProfileManager.Instance.GetAllProfilesNames();
		if (allProfiles.Count == 0)
		{
			ButtonNewProfile();
			return;
		}
		_selectedProfile = ProfileManager.Instance.CurrentProfile.name;
		_currentPlayerNameText.text = ProfileManager.Instance.CurrentProfile.name;
		for (int i = 0; i < _toggleProfiles.Count; i++)
		{
			if (i < allProfiles.Count)
			{
				_toggleProfiles[i].gameObject.SetActive(true);
				// The first Text child, searched including inactive ones, carries the profile
				// name.
				Text profileText = _toggleProfiles[i].GetComponentsInChildren<Text>(true)[0];
				profileText.text = allProfiles[i];
				if (profileText.text == ProfileManager.Instance.CurrentProfile.name)
				{
					_toggleProfiles[i].isOn = true;		
				}
				else
				{
					_toggleProfiles[i].isOn = false;
				}
				
			}
			else
			{
				_toggleProfiles[i].gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Opens the difficulty dialog while difficulty is unset. Otherwise it fades in and loads the
	/// saved scene, or "Loc_01" when the saved scene is "start".
	/// </summary>
	public void ButtonPlay()
	{
		if (ProfileManager.Instance.CurrentProfile.Difficulty == 0)
		{
			_openDiffFromPlay = true;
			SwitchDialog(_difficultyDialog);
			return;
		}

		_screenFader.FadeIn(delegate {

		if (ProfileManager.Instance.CurrentProfile.currentScene != "start")
		{
			Application.LoadLevel(ProfileManager.Instance.CurrentProfile.currentScene);
		}
		else
		{
			Application.LoadLevel("Loc_01");
		}
		});
	}

	/// <summary>
	/// When true, confirming a difficulty goes on into ButtonPlay; when false it returns to
	/// options.
	/// </summary>
	bool _openDiffFromPlay = true;
	public GameObject GetDifficultyDilaog()
	{
		// Fetching the dialog through here marks it as opened outside Play.
		_openDiffFromPlay = false;
		return _difficultyDialog;
	}

	public void ButtonOptions()
	{
		SwitchDialog(_optionsDialog.gameObject);
	}

	public void ButtonExtras()
	{

	}

	public void ButtonAchievements()
	{

	}

	public void ButtonProfile()
	{
		SwitchDialog(_profilesListDialog);
	}

	public void ButtonMoreGames()
	{

	}

	public void ButtonExit()
	{
		SwitchDialog(_quitDialog);
	}


	public void ButtonNewProfile()
	{
		// With no profile yet, Cancel is disabled so one must be created. At exactly 6 profiles
		// the limit dialog appears instead.
		if (ProfileManager.Instance.GetAllProfilesNames().Count == 0)
		{
			_buttonNewProfileCancel.interactable = false;
		}
		else
		{
			if (ProfileManager.Instance.GetAllProfilesNames().Count == 6)
			{
				SwitchDialog(_profilesMaxDialog);
				return;
			}
			else
			{
				_buttonNewProfileCancel.interactable = true;
			}
			
		}
		SwitchDialog(_profileDialog);
	}

	public void	ToggleProfile()
	{
		// Takes the first toggle that is both on and active in the hierarchy.
		foreach (Toggle toggle in _toggleProfiles)
		{
			if (toggle.isOn && toggle.gameObject.activeInHierarchy)
			{
				_selectedProfile = toggle.GetComponentInChildren<Text>().text;
				break;
			}
		}
	}
	public void ButtonDeleteProfile()
	{
		SwitchDialog(_deleteDialog);
	}

	public void ButtonSelectProfile()
	{
		SwitchDialog(null);
		// Loads the chosen profile from its saved XML and shows its name.
		ProfileManager.Instance.CurrentProfile = Profile.LoadXML(_selectedProfile);
		_currentPlayerNameText.text = ProfileManager.Instance.CurrentProfile.name;
	}

	public void ButtonProfileCancel()
	{
		SwitchDialog(_profilesListDialog);
	}

	public void ButtonProfileOk()
	{
		string name = _inputFieldNewProfile.text;
		var all = ProfileManager.Instance.GetAllProfilesNames();
		foreach (string nextName in all)
		{
			// Names are compared with ==, so the duplicate check is case-sensitive; an empty name
			// is rejected too.
			if (name == nextName)
			{
				SwitchDialog(_badProfileDialog);
				return;
			}
		}
		if (name == string.Empty)
		{
			SwitchDialog(_badProfileDialog);
			return;
		}
		ProfileManager.Instance.CurrentProfile = ProfileManager.Instance.CreateNewProfile(name);
		// The 0.5 s delay matches SwitchDialog's fade length before the field is reset to
		// "Player".
		AddTimer(0.5f, delegate { _inputFieldNewProfile.text = "Player"; });
		_currentPlayerNameText.text = name;
		SwitchDialog();
		ReloadProfiles();
		// Applies the new profile's display settings; windowed mode is forced to 1366×768.
		Screen.fullScreen = ProfileManager.Instance.CurrentProfile.fullscreen;
		if (!ProfileManager.Instance.CurrentProfile.fullscreen)
		{
			Screen.SetResolution(1366, 768, false);
		}
		// With the default-cursor setting the cursor goes back to the system one; otherwise the
		// preset's Default cursor is applied.
		if (ProfileManager.Instance.CurrentProfile.use_default_cursor)
		{
			if (Instance)
			{
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
			else if (UIController.Instance)
			{
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
		}
		else
		{
			if (Instance)
			{
				Instance._cursorsPreset.CurrentCursorType = CursorType.Default;
			}
			else if (UIController.Instance)
			{
				UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
			}
		}

		// Pushes the profile's stored volume values into the mixer's exposed parameters unchanged.
		AudioManager.Instance.audioMixer.SetFloat("MusicVolume", ProfileManager.Instance.CurrentProfile.music_volume);
		AudioManager.Instance.audioMixer.SetFloat("EffectsVolume", ProfileManager.Instance.CurrentProfile.effects_volume);
		AudioManager.Instance.audioMixer.SetFloat("VoiceVolume", ProfileManager.Instance.CurrentProfile.voice_volume);
		AudioManager.Instance.audioMixer.SetFloat("AmbientVolume", ProfileManager.Instance.CurrentProfile.ambients_volume);

		// Set so that a difficulty confirmation after creating a profile proceeds into Play.
		_openDiffFromPlay = true;
	}

	public void ButtonBadProfileOk()
	{
		SwitchDialog(_profileDialog);
	}

	public void ButtonProfilesMaxOk()
	{
		SwitchDialog(_profilesListDialog);
	}

	public void ButtonDeleteCancel()
	{
		SwitchDialog(_profilesListDialog);
	}
	public void ButtonDeleteOk()
	{
		ProfileManager.Instance.DeleteProfile(_selectedProfile);
		SwitchDialog(_profilesListDialog);
		ReloadProfiles();

	}

	public void ButtonDifficultyOk()
	{
		if (_openDiffFromPlay)
		{
			SwitchDialog();
			// Cleared before ButtonPlay, which sets it again if difficulty is still 0.
			_openDiffFromPlay = false;
			ButtonPlay();
		}
		else
		{
			SwitchDialog(_optionsDialog.gameObject);
		}
	}

	public void ButtonDifficultyCancel()
	{
		SwitchDialog(_optionsDialog.gameObject);
	}

	public void ButtonOpenDifficultyCustom()
	{
		SwitchDialog(_difficultyCustomDialog);
	}

	public void ButtonCloseDifficultyCustom()
	{
		// If no difficulty was chosen yet, closing falls back to Normal and starts the game.
		if (ProfileManager.Instance.CurrentProfile.Difficulty == 0)
		{

			SwitchDialog();
			_openDiffFromPlay = false;
			ProfileManager.Instance.CurrentProfile.Difficulty = Difficulty.Normal;
			ButtonPlay();
		}
		else
		{
			SwitchDialog(_difficultyDialog);
		}
	}

	public void ButtonQuitCancel()
	{
		SwitchDialog(null);
	}

	public void ButtonQuitOk()
	{
		Application.Quit();
	}

	/// <summary>
	/// With a dialog open and a target given, the old one stops taking input and fades to 0 over
	/// 0.5 s. Only then does the target fade in and become current, so a second call within that
	/// time still sees the old dialog. With no target it fades out and clears. With nothing open,
	/// the target fades in at once. The options dialog has Start re-run before it is shown, and the
	/// new-profile input field is focused each time.
	/// </summary>
	public void SwitchDialog(GameObject dialog = null)
	{
		if (CurrentOpenedDialog != null)
		{
			if (dialog != null)
			{
				if (dialog == _optionsDialog.gameObject)
				{
					_optionsDialog.Start();
				}
				CurrentOpenedDialog.GetComponent<CanvasGroup>().interactable = false;
				CurrentOpenedDialog.GetComponent<CanvasGroup>().blocksRaycasts = false;

				CurrentOpenedDialog.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(delegate
					{
						dialog.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
						dialog.GetComponent<CanvasGroup>().interactable = true;
						dialog.GetComponent<CanvasGroup>().blocksRaycasts = true;
						CurrentOpenedDialog = dialog;
						_inputFieldNewProfile.ActivateInputField();
						_inputFieldNewProfile.Select();

				});
			}
			else
			{
				if (dialog == _optionsDialog.gameObject)
				{
					_optionsDialog.Start();
				}
				CurrentOpenedDialog.GetComponent<CanvasGroup>().interactable = false;
				CurrentOpenedDialog.GetComponent<CanvasGroup>().blocksRaycasts = false;
				CurrentOpenedDialog.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(delegate
					{
						CurrentOpenedDialog = null;
					}
				);
			}
		}
		else
		{
			if (dialog != null)
			{
				if (dialog == _optionsDialog.gameObject)
				{
					_optionsDialog.Start();
				}
				dialog.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
				dialog.GetComponent<CanvasGroup>().interactable = true;
				dialog.GetComponent<CanvasGroup>().blocksRaycasts = true;
				CurrentOpenedDialog = dialog;
				_inputFieldNewProfile.ActivateInputField();
				_inputFieldNewProfile.Select();
			}
		}
	}
}
