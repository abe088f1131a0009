/*
 * Drives the options dialog: Start copies the current profile into the toggles and sliders and
 * applies cursor and muted-volume state, the public methods are UI callbacks that apply changes
 * live, and ButtonOptionsOk writes the controls back to the profile and saves it. Each UI action
 * uses whichever of UIMenuController or UIController has an instance, trying the menu one first.
 * Fullscreen is staged in _fullscreen and only reaches the screen on Ok.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Options : MonoBehaviourEx
{
	[SerializeField]
	private Toggle fullscreen;
	[SerializeField]
	private Toggle hardwareCursor;
	[SerializeField]
	private Slider musicVolume;
	[SerializeField]
	private Slider effectsVolume;
	[SerializeField]
	private Slider voiceVolume;
	[SerializeField]
	private Slider ambientVolume;
	[SerializeField]
	private Button okBtn;
	[SerializeField]
	private Button difficultBtn;
	[SerializeField]
	private Button cancelBtn;

	private CanvasGroup canvasGroup;
	/// <summary>
	/// Set only by Fullscreen(); ButtonOptionsOk applies it to Screen.fullScreen, so it stays false
	/// unless Fullscreen() runs before Ok.
	/// </summary>
	private bool _fullscreen;

	#region public methods
	public void Fullscreen() {
		_fullscreen = fullscreen.isOn;
	}

	/// <summary>
	/// When on, the system cursor is restored by passing a null texture; when off, the custom
	/// cursor preset is set to its Default type. Either way the profile flag changes without being
	/// saved.
	/// </summary>
	public void HardwareCursor() {
		if (hardwareCursor.isOn) {
			if (UIMenuController.Instance) {
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
			} else if (UIController.Instance) {
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
			}
			ProfileManager.Instance.CurrentProfile.use_default_cursor = true;
		} else {
			if (UIMenuController.Instance) {
				UIMenuController.Instance._cursorsPreset.CurrentCursorType = CursorType.Default;
			} else if (UIController.Instance) {
				UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
			}
			ProfileManager.Instance.CurrentProfile.use_default_cursor = false;
		}
	}

	/// <summary>
	/// Values are decibels for the exposed AudioMixer parameter; anything below -39 is snapped to
	/// -80, the mixer's floor, so the bottom of the slider mutes. Example: -40 becomes -80, while
	/// -39 passes through unchanged.
	/// </summary>
	public void SetMusicVolume(float volume) {
		if (volume < -39) {
			volume = -80;
		}
		AudioManager.Instance.audioMixer.SetFloat("MusicVolume", volume);
	}

	public void SetEffectsVolume(float volume) {
		if (volume < -39) {
			volume = -80;
		}
		AudioManager.Instance.audioMixer.SetFloat("EffectsVolume", volume);
	}

	public void SetVoiceVolume(float volume) {
		if (volume < -39) {
			volume = -80;
		}
		AudioManager.Instance.audioMixer.SetFloat("VoiceVolume", volume);
	}

	public void SetAmbientVolume(float volume) {
		if (volume < -39) {
			volume = -80;
		}
		AudioManager.Instance.audioMixer.SetFloat("AmbientVolume", volume);
	}

	public void ButtonOptionsDifficulty(){
		if (UIMenuController.Instance) {
			UIMenuController.Instance.SwitchDialog (UIMenuController.Instance.GetDifficultyDilaog ());
		} else if (UIController.Instance) {
			UIController.Instance.UIDialogsController.SwitchDialog (UIController.Instance.UIDialogsController.GetDifficultyDilaog ());
		}
	}

	/// <summary>
	/// Fades the panel out over 0.5 s with DOTween but stops input and raycasts at once. Nothing is
	/// written to the profile here.
	/// </summary>
	public void ButtonOptionsCancel(){
		this.GetComponent<CanvasGroup> ().DOFade (0f, 0.5f);
		this.GetComponent<CanvasGroup> ().interactable = false;
		this.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		if (UIMenuController.Instance) {
			UIMenuController.Instance.SwitchDialog (null);
		}else if (UIController.Instance) {
			UIController.Instance.UIDialogsController.SwitchDialog (UIController.Instance.UIDialogsController.GetMenuDilaog ());
		}
	}

	/// <summary>
	/// Profile values are read from the controls, while the screen mode comes from _fullscreen;
	/// windowed mode is set to 1366x768.
	/// </summary>
	public void ButtonOptionsOk()
	{
		ProfileManager.Instance.CurrentProfile.fullscreen = fullscreen.isOn;
		ProfileManager.Instance.CurrentProfile.use_default_cursor = hardwareCursor.isOn;
		ProfileManager.Instance.CurrentProfile.music_volume = musicVolume.value;
		ProfileManager.Instance.CurrentProfile.effects_volume = effectsVolume.value;
		ProfileManager.Instance.CurrentProfile.voice_volume = voiceVolume.value;
		ProfileManager.Instance.CurrentProfile.ambients_volume = ambientVolume.value;
		ProfileManager.Instance.CurrentProfile.SaveXml();

		Screen.fullScreen = _fullscreen;
		if (!_fullscreen) {
			Screen.SetResolution (1366, 768, false);
		}

        this.GetComponent<CanvasGroup>().interactable = false;
		this.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		if (UIMenuController.Instance) {
			UIMenuController.Instance.SwitchDialog (null);
		}else if (UIController.Instance) {
			UIController.Instance.UIDialogsController.SwitchDialog (UIController.Instance.UIDialogsController.GetMenuDilaog ());
		}
		if (hardwareCursor.isOn) {
			Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
		}
	}
	#endregion

	#region unity methods
	public void Start() {
		// In Unity, assigning isOn or value raises the control's change event when the value
		// differs, so any listeners wired to these controls run here.
		fullscreen.isOn = ProfileManager.Instance.CurrentProfile.fullscreen;
		hardwareCursor.isOn = ProfileManager.Instance.CurrentProfile.use_default_cursor;
		musicVolume.value = ProfileManager.Instance.CurrentProfile.music_volume;
		effectsVolume.value = ProfileManager.Instance.CurrentProfile.effects_volume;
		voiceVolume.value = ProfileManager.Instance.CurrentProfile.voice_volume;
		ambientVolume.value = ProfileManager.Instance.CurrentProfile.ambients_volume;

		// Stored levels under -39 are pushed to the mixer as -80 so muted channels start muted;
		// other stored levels are not sent to the mixer from here.
		if (ProfileManager.Instance.CurrentProfile.music_volume < -39) {
			SetMusicVolume (-80);
		}
		if (ProfileManager.Instance.CurrentProfile.effects_volume < -39) {
			SetEffectsVolume (-80);
		}
		if (ProfileManager.Instance.CurrentProfile.voice_volume < -39) {
			SetVoiceVolume (-80);
		}
		if (ProfileManager.Instance.CurrentProfile.ambients_volume < -39) {
			SetAmbientVolume (-80);
		}

		// Same cursor handling as HardwareCursor, except that the UIController branch does not
		// reset the cursor texture.
		if (hardwareCursor.isOn) {
			if (UIMenuController.Instance) {
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
			}else if (UIController.Instance) {
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
			}
			ProfileManager.Instance.CurrentProfile.use_default_cursor = true;
		} else {
			if (UIMenuController.Instance) {
				UIMenuController.Instance._cursorsPreset.CurrentCursorType = CursorType.Default;
			}else if (UIController.Instance) {
				UIController.Instance.CursorsPreset.CurrentCursorType = CursorType.Default;
			}
			ProfileManager.Instance.CurrentProfile.use_default_cursor = false;
		}
	}
	#endregion
}
