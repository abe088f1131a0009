/*
 * Edits the current profile's custom difficulty settings through seven toggles and two sliders.
 * Start copies the profile's values into the controls and writes the two seconds labels, and
 * UpdateSliderText rewrites those labels from the sliders. Select and SelectMenu copy the controls
 * back into the profile, save it as XML, close the dialog through the in-game or the menu
 * controller, and then call Difficulty.SwitchDifficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SmartLocalization;


public class UIDifficultyCustom : MonoBehaviour 
{	
	#region Serialize fields

	[SerializeField]
	private Toggle _objectives;
	[SerializeField]
	private Toggle _tasks;
	[SerializeField]
	private Toggle _zt_plus;
	[SerializeField]
	private Toggle _glints;
	[SerializeField]
	private Toggle _ho_sparcles;
	[SerializeField]
	private Toggle _hint;
	[SerializeField]
	private Toggle _skip;
	[SerializeField]
	private Slider _hint_slider;
	[SerializeField]
	private Slider _skip_slider;
	[SerializeField]
	private Text _hint_text;
	[SerializeField]
	private Text _skip_text;

	#endregion


	/// <summary>
	/// Used for the in-game UI. The XML save comes before UIController closes the dialog, and
	/// SwitchDifficulty runs only after every profile field has been assigned.
	/// </summary>
	public void Select()
	{
		ProfileManager.Instance.CurrentProfile._objectives = _objectives.isOn;
		ProfileManager.Instance.CurrentProfile._tasks = _tasks.isOn;
		ProfileManager.Instance.CurrentProfile._zt_plus = _zt_plus.isOn;
		ProfileManager.Instance.CurrentProfile._glints = _glints.isOn;
		ProfileManager.Instance.CurrentProfile._ho_sparcles = _ho_sparcles.isOn;
		ProfileManager.Instance.CurrentProfile._hint = _hint.isOn;
		ProfileManager.Instance.CurrentProfile._skip = _skip.isOn;
		// Slider values are stored as floats; only the labels round them.
		ProfileManager.Instance.CurrentProfile._hint_slider = _hint_slider.value;
		ProfileManager.Instance.CurrentProfile._skip_slider = _skip_slider.value;
		ProfileManager.Instance.CurrentProfile.SaveXml();

		UIController.Instance.UIDialogsController.ButtonCloseDifficultyCustom();
		Difficulty.SwitchDifficulty();
	}

	/// <summary>
	/// Copies the same fields as Select, but closes the dialog through UIMenuController and saves
	/// the XML after closing, not before.
	/// </summary>
	public void SelectMenu()
	{
		ProfileManager.Instance.CurrentProfile._objectives = _objectives.isOn;
		ProfileManager.Instance.CurrentProfile._tasks = _tasks.isOn;
		ProfileManager.Instance.CurrentProfile._zt_plus = _zt_plus.isOn;
		ProfileManager.Instance.CurrentProfile._glints = _glints.isOn;
		ProfileManager.Instance.CurrentProfile._ho_sparcles = _ho_sparcles.isOn;
		ProfileManager.Instance.CurrentProfile._hint = _hint.isOn;
		ProfileManager.Instance.CurrentProfile._skip = _skip.isOn;
		ProfileManager.Instance.CurrentProfile._hint_slider = _hint_slider.value;
		ProfileManager.Instance.CurrentProfile._skip_slider = _skip_slider.value;

		UIMenuController.Instance.ButtonCloseDifficultyCustom();
		ProfileManager.Instance.CurrentProfile.SaveXml();
		Difficulty.SwitchDifficulty();
	}

	public void Start()
	{
		_objectives.isOn = ProfileManager.Instance.CurrentProfile._objectives;
		_tasks.isOn = ProfileManager.Instance.CurrentProfile._tasks;
		_zt_plus.isOn = ProfileManager.Instance.CurrentProfile._zt_plus;
		_glints.isOn = ProfileManager.Instance.CurrentProfile._glints;
		_ho_sparcles.isOn = ProfileManager.Instance.CurrentProfile._ho_sparcles;
		_hint.isOn = ProfileManager.Instance.CurrentProfile._hint;
		_skip.isOn = ProfileManager.Instance.CurrentProfile._skip;
		// The Slider setter clamps to the slider's minimum and maximum. A stored value outside
		// that range is shown clamped, and a later Select writes the clamped value back.
		_hint_slider.value = ProfileManager.Instance.CurrentProfile._hint_slider;
		_skip_slider.value = ProfileManager.Instance.CurrentProfile._skip_slider;
		
		// Labels are written only when one of the two controllers exists; with neither, they keep
		// their scene text. Mathf.RoundToInt rounds to the nearest integer and takes the even one
		// at .5, so 12.6 shows 13 and 12.5 shows 12.
		if (UIController.Instance)
		{
			_hint_text.text = " "+ Mathf.RoundToInt(_hint_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
			_skip_text.text = " "+ Mathf.RoundToInt(_skip_slider.value) + " "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
		}
		else if (UIMenuController.Instance)
		{
			_hint_text.text = " "+ Mathf.RoundToInt(_hint_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
			_skip_text.text = " "+ Mathf.RoundToInt(_skip_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
		}
	}

	/// <summary>
	/// Reads the sliders' current values on each call and fetches the unit word from the
	/// localization each time, so it gives the same text as Start for the same slider positions.
	/// </summary>
	public void UpdateSliderText()
	{
		if (UIController.Instance)
		{
			_skip_text.text = " "+ Mathf.RoundToInt(_skip_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
			_hint_text.text = " "+ Mathf.RoundToInt(_hint_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
		}
		else if (UIMenuController.Instance)
		{
			_skip_text.text = " "+ Mathf.RoundToInt(_skip_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
			_hint_text.text = " "+ Mathf.RoundToInt(_hint_slider.value) +" "+ LocalizationManager.languageManager.GetTextValue ("id_difficulty_sec") + " )";
		}
	}
}
