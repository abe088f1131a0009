/*
 * Runs a cutscene prefab over the game UI. StartCutscene spawns it, hides the HUD, shows the
 * cutscene canvas and blocks player control, and the cutscene object then drives playback through
 * SetText, SetVideo, ClickToContinueSwitcher and NextStep. Skip and SkipDialog end a run: they
 * stop its dialog audio, destroy the instance, restore the canvases and the profile's mixer
 * volumes, and call DeleteVideo 0.5 s later. DeleteVideo re-enables control and invokes the
 * callback given to StartCutscene, optionally behind a screen fade. The callback sits in a single
 * field, so a second StartCutscene replaces the first one's callback.
 */
using Assets.Scripts;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SmartLocalization;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UICutsceneController : MonoBehaviourEx {

    [SerializeField]
    CharactersTextColorsPreset _textColorsPreset;
    [SerializeField]
    RawImage _rawImage;
    [SerializeField]
    CanvasGroup _textBack;
    [SerializeField]
    Text _text;
    [SerializeField]
    CanvasGroup _hudCanvas;
    [SerializeField]
    CanvasGroup _cutsceneCanvas;
    [SerializeField]
    GameObject _skipButton;
    [HideInInspector]
    public Cutscene _currentCutscene;
    /// <summary>
    /// Set by StartCutscene and invoked by DeleteVideo when the run ends; null means there is
    /// nothing to call.
    /// </summary>
    Action _currentCallback;
    public Text _clickToContinue;

    public void StartCutscene(string cutsceneName, Action callback = null) {

        UIController.Instance.GlintEnabled = false;

        // The name selects a prefab under Resources/Prefabs/Cutscenes. The spawned copy is what
        // the later steps and the Skip methods read and destroy.
        _currentCutscene = Instantiate(Resources.Load<Cutscene>("Prefabs/Cutscenes/" + cutsceneName));
        _currentCallback = callback;

        // Runs 0.1 s later. Location music and effects are muted to -80 dB only when the first
        // step has both a video and a dialog clip and the cutscene sets _disableLocationMusic. The
        // skip button follows the cutscene's Skippable flag.
        AddTimer(0.1f, () => {
            if (_currentCutscene._cutsceneSteps[0].Video != null && _currentCutscene._cutsceneSteps[0].AudioDialog != null && _currentCutscene._disableLocationMusic) {
                AudioManager.Instance.audioMixer.SetFloat("MusicVolume", -80f);
                AudioManager.Instance.audioMixer.SetFloat("EffectsVolume", -80f);
            }

            _skipButton.SetActive(_currentCutscene.Skippable);
        });

        // Control stays off until DeleteVideo turns it back on at the end of the run.
        UIController.Instance.controlEnabled = false;

        _hudCanvas.DOFade(0f, 0.2f);
        _hudCanvas.interactable = false;
        _hudCanvas.blocksRaycasts = false;

        _cutsceneCanvas.DOFade(1f, 0.5f);
        _cutsceneCanvas.interactable = true;
        _cutsceneCanvas.blocksRaycasts = true;

        // An open zoom view is closed one second later, after both canvas fades have finished.
        if (UIController.Instance.UiZoomController.CurrentOpenedZoom) {
            AddTimer(1f, () => {
                UIController.Instance.UiZoomController.ButtonCloseZoom();
            });
        }
    }

    public void ClickToContinueSwitcher(bool on) {
        _clickToContinue.enabled = on;
    }

    public void NextStep() {
        _currentCutscene.ButtonNextStep();
    }

    /// <summary>
    /// Ends the cutscene at once. For a video cutscene with dialog, the audio source for the first
    /// step's clip is removed; for a cutscene without video, the one for the step at the current
    /// index is removed. In both cases the key is "audio/" plus the clip name.
    /// </summary>
    public void Skip() {

        if (_currentCutscene._cutsceneSteps[0].Video != null && _currentCutscene._cutsceneSteps[0].AudioDialog != null) {
            AudioManager.Instance.DeleteSoundAudioSource("audio/" + (_currentCutscene._cutsceneSteps[0].AudioDialog).name);
        }

        if (_currentCutscene._cutsceneSteps[0].Video == null && _currentCutscene._cutsceneSteps[_currentCutscene._currentStepIndex].AudioDialog != null) {
            AudioManager.Instance.DeleteSoundAudioSource("audio/" + (_currentCutscene._cutsceneSteps[_currentCutscene._currentStepIndex].AudioDialog).name);
        }

        UIController.Instance.GlintEnabled = true;

        Destroy(_currentCutscene.gameObject);

        _hudCanvas.DOFade(1f, 0.5f);
        _hudCanvas.interactable = true;
        _hudCanvas.blocksRaycasts = true;

        _cutsceneCanvas.DOFade(0f, 0.2f);
        _cutsceneCanvas.interactable = false;
        _cutsceneCanvas.blocksRaycasts = false;

        _textBack.DOFade(0f, 0.2f);
        _textBack.interactable = false;
        _textBack.blocksRaycasts = false;

        _skipButton.SetActive(false);

        // Profile volumes at or below -39 snap to -80, the mixer's silent level: -39 becomes -80,
        // while -30 is kept. Both groups then tween back over one second, undoing any mute set in
        // StartCutscene.
        float music_vol = ProfileManager.Instance.CurrentProfile.music_volume;
        float effects_vol = ProfileManager.Instance.CurrentProfile.effects_volume;
        if (ProfileManager.Instance.CurrentProfile.music_volume <= -39) { music_vol = -80f; }
        if (ProfileManager.Instance.CurrentProfile.effects_volume <= -39) { effects_vol = -80f; }

        AudioManager.Instance.audioMixer.DOSetFloat("MusicVolume", music_vol, 1f);
        AudioManager.Instance.audioMixer.DOSetFloat("EffectsVolume", effects_vol, 1f);

        // DeleteVideo waits 0.5 s, so the video surface is cleared only after the cutscene canvas
        // has faded out.
        AddTimer(0.5f, () => {
            DeleteVideo();
        });
    }
    
    /// <summary>
    /// Same teardown as Skip, except for the audio. Here the clip removed belongs to the step
    /// before the current index, and only for cutscenes without video; for a video cutscene no
    /// audio source is removed.
    /// </summary>
    public void SkipDialog() {

        if (_currentCutscene._cutsceneSteps[0].Video == null && _currentCutscene._cutsceneSteps[_currentCutscene._currentStepIndex - 1].AudioDialog != null) {
            AudioManager.Instance.DeleteSoundAudioSource("audio/" + (_currentCutscene._cutsceneSteps[_currentCutscene._currentStepIndex - 1].AudioDialog).name);
        }

        UIController.Instance.GlintEnabled = true;

        Destroy(_currentCutscene.gameObject);

        _hudCanvas.DOFade(1f, 0.5f);
        _hudCanvas.interactable = true;
        _hudCanvas.blocksRaycasts = true;

        _cutsceneCanvas.DOFade(0f, 0.2f);
        _cutsceneCanvas.interactable = false;
        _cutsceneCanvas.blocksRaycasts = false;

        _textBack.DOFade(0f, 0.2f);
        _textBack.interactable = false;
        _textBack.blocksRaycasts = false;

        _skipButton.SetActive(false);

        float music_vol = ProfileManager.Instance.CurrentProfile.music_volume;
        float effects_vol = ProfileManager.Instance.CurrentProfile.effects_volume;
        if (ProfileManager.Instance.CurrentProfile.music_volume <= -39) { music_vol = -80f; }
        if (ProfileManager.Instance.CurrentProfile.effects_volume <= -39) { effects_vol = -80f; }

        AudioManager.Instance.audioMixer.DOSetFloat("MusicVolume", music_vol, 1f);
        AudioManager.Instance.audioMixer.DOSetFloat("EffectsVolume", effects_vol, 1f);

        AddTimer(0.5f, () => {
            DeleteVideo();
        });
    }

    /// <summary>
    /// A null id fades out the text background and leaves the old text in place. Otherwise the text
    /// is the localized value for id, and its color comes from the preset entry whose CharacterName
    /// equals characterName. Every speaking character therefore needs an entry, since First throws
    /// when none matches.
    /// </summary>
    public void SetText(string id, string characterName) {

        if (id == null) {
            _textBack.DOFade(0f, 0.2f);
        } else {
            _textBack.DOFade(1f, 0.2f);
            _text.color = _textColorsPreset.CharactersColors.First(x => x.CharacterName == characterName).TextColor;
            _text.text = LocalizationManager.languageManager.GetTextValue(id);
        }
    }

    /// <summary>
    /// Shows the raw image and starts the movie on it; the glint effect is turned off while video
    /// plays.
    /// </summary>
    public void SetVideo(MovieTexture video) {

        UIController.Instance.GlintEnabled = false;

        _rawImage.gameObject.SetActive(true);
        _rawImage.texture = video;
        MovieTexture movie = _rawImage.texture as MovieTexture;
        movie.Play();
    }

    /// <summary>
    /// Fades out the zoom fader, then runs the action. The action restores control, calls the
    /// stored callback, hides and clears the video image, and unloads assets that are no longer
    /// referenced. With FinishWithFade the action is handed to the screen fader's FadeIn; otherwise
    /// it runs at once.
    /// </summary>
    public void DeleteVideo() {

        UIController.Instance.UiZoomController._zoomFader.DOFade(0, 0.5f);

        Action action = () => {
            UIController.Instance.controlEnabled = true;
            if (_currentCallback != null) {
                _currentCallback();
            }
            _rawImage.gameObject.SetActive(false);
            _rawImage.texture = null;
            Resources.UnloadUnusedAssets();
        };


        if (_currentCutscene.FinishWithFade) {
            Debug.Log("video fin");
            UIController.Instance.ScreenFader.FadeIn(action);
        } else {
            action();
        }
    }
}
