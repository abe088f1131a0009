/*
 * Plays a cutscene as a list of steps. An Animator's integer parameter stepIndex selects the
 * current step. Animation events call PlayVideo, SetText, StepEnd and StartTaking, and Update and
 * ButtonNextStep advance steps from player input. All of these share _currentStepIndex as the
 * position in _cutsceneSteps. Each voice clip is started and stopped through AudioManager under
 * the key "audio/" plus the clip name, so the create and delete calls must build the same key.
 * Reaching the end of the list hands off to the cutscene UI through Skip or SkipDialog.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class Cutscene : MonoBehaviour
{
    [SerializeField]
    private Animator _anim;

    [SerializeField]
    private bool _skippable = true;

    [SerializeField]
    private bool _startsWithFade;

    [SerializeField]
    private bool _finishWithFade;

    [SerializeField]
    private bool _clickToContinue = true;

    public bool _disableLocationMusic = true;

    [System.Serializable]
    public class CutsceneStep
    {
        public string CharacterName;

        public string TextId;

        public MovieTexture Video;

        public AudioClip AudioDialog;

        public bool StepForwardAvailable;

        public bool WaitForStepForward;
    }

    /// <summary>
    /// Steps in play order, and the animator's stepIndex is meant to index into this list.
    /// </summary>
    public List<CutsceneStep> _cutsceneSteps;

    /// <summary>
    /// Can briefly equal Count after an increment, and the Count checks that follow end the
    /// cutscene before the index is used again.
    /// </summary>
    [HideInInspector]
    public int _currentStepIndex;

    [SerializeField]
    private bool _ActiveText;

    private string _currentAudioDialog;

    /// <summary>
    /// StartTaking sets this once a step's line is running. While it is true, the next left click
    /// in Update advances the dialog, and then it resets to false.
    /// </summary>
    private bool dialog_end;

    public bool StartsWithFade
    {
        get
        {
            return _startsWithFade;
        }
    }

    public bool FinishWithFade
    {
        get
        {
            return _finishWithFade;
        }
    }

    public bool Skippable
    {
        get
        {
            return _skippable;
        }
    }

    void Start()
    {
        if(UIController.Instance != null)
        {
            UIController.Instance.UICutsceneController.ClickToContinueSwitcher(_clickToContinue);
        }
        if (_startsWithFade)
        {
            UIController.Instance.UiZoomController._zoomFader.DOFade(0.7f, 0.5f);
            UIController.Instance.ScreenFader.FadeOut();
        }
    }

    /// <summary>
    /// Hands the current step's video to the cutscene UI, and starts the step's voice clip only
    /// when a video exists.
    /// </summary>
    public void PlayVideo()
    {
        if (_cutsceneSteps[_currentStepIndex].Video != null)
        {
            UIController.Instance.UICutsceneController.SetVideo(_cutsceneSteps[_currentStepIndex].Video);
            if(_cutsceneSteps[_currentStepIndex].AudioDialog != null)
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/" + _cutsceneSteps[_currentStepIndex].AudioDialog.name, 1f, true);
            }
        }
    }

    /// <summary>
    /// ANIMATION EVENT
    /// </summary>
    public void StepEnd()
    {
        // Moves one step ahead. Past the last step the cutscene closes through Skip, so stepIndex
        // is never set beyond the list.
        _currentStepIndex++;
        if (_currentStepIndex == _cutsceneSteps.Count)
        {
            Skip();
            return;
        }

        _anim.SetInteger("stepIndex", _currentStepIndex);
    }

    /// <summary>
    /// ANIMATION EVENT
    /// </summary>
    public void StartTaking()
    {
        // Steps marked WaitForStepForward wait for ButtonNextStep, so here they start no audio and
        // ignore clicks.
        if (_cutsceneSteps[_currentStepIndex].WaitForStepForward)
            return;
        if (_cutsceneSteps[_currentStepIndex].AudioDialog != null)
        {
            AudioManager.Instance.CreateSoundAudioSource("audio/" + _cutsceneSteps[_currentStepIndex].AudioDialog.name, 1f, true);
        }
        dialog_end = true;
        ClickToContine();
    }

    public void ClickToContine()//ANIMATION EVENT
    {
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0) && dialog_end)
        {
            // The clip of the step being left is stopped before the index moves, because its key
            // comes from that step.
            if (_cutsceneSteps[_currentStepIndex].AudioDialog != null)
            {
                AudioManager.Instance.DeleteSoundAudioSource("audio/" + _cutsceneSteps[_currentStepIndex].AudioDialog.name);
            }
            _currentStepIndex++;
            // HideText may advance the index a second time. With three steps and a video on step
            // 0, a click on step 1 moves to 2, HideText moves to 3, and 3 equals Count, so the
            // dialog ends.
            HideText();
            if (_currentStepIndex == _cutsceneSteps.Count)
            {
                // At the end, this removes the previous step's clip only for a step without a
                // video.
                if(_cutsceneSteps[_currentStepIndex-1].Video == null && _cutsceneSteps[_currentStepIndex - 1].AudioDialog != null)
                {
                    AudioManager.Instance.DeleteSoundAudioSource("audio/" + _cutsceneSteps[_currentStepIndex-1].AudioDialog.name);
                }
                SkipDialog();
                return;
            }

            if (_cutsceneSteps[_currentStepIndex].AudioDialog != null)
            {
                AudioManager.Instance.CreateSoundAudioSource("audio/" + _cutsceneSteps[_currentStepIndex].AudioDialog.name, 1f, true);
            }

            _anim.SetInteger("stepIndex", _currentStepIndex);
            
            Debug.Log("Click dialog");
            dialog_end = false;
        }
    }

    public void ButtonNextStep()
    {
        // On steps not marked StepForwardAvailable, the button does nothing.
        if (!_cutsceneSteps[_currentStepIndex].StepForwardAvailable)
            return;

        StepForward();
    }

    private void StepForward()
    {
        _currentStepIndex++;
        if (_currentStepIndex == _cutsceneSteps.Count)
        {
            Skip();
            return;
        }

        _anim.SetInteger("stepIndex", _currentStepIndex);
    }

    public void SetText()
    {
        // Hides the BBT control while cutscene text is shown. The text itself is set only when
        // _ActiveText is on.
        if(UIController.Instance.UIBBTController.bbt.interactable)
        {
            UIController.Instance.UIBBTController.HideBBT();
        }
        if (_ActiveText)
            UIController.Instance.UICutsceneController.SetText(_cutsceneSteps[_currentStepIndex].TextId, _cutsceneSteps[_currentStepIndex].CharacterName);
    }

    public void HideText()
    {
        // If the first step has a video, every HideText call advances the index one extra step,
        // up to the end of the list.
        if ((bool)_cutsceneSteps[0].Video && _currentStepIndex < _cutsceneSteps.Count)
        {
            _currentStepIndex++;
        }
        UIController.Instance.UICutsceneController.SetText(null, null);
    }

    public void Skip()
    {
        UIController.Instance.UICutsceneController.Skip();
        UIController.Instance.UiZoomController._zoomFader.DOFade(0, 0.5f);
    }

    public void SkipDialog()
    {
        // Unlike Skip, this turns off the click-to-continue indicator before ending the dialog.
        UIController.Instance.UICutsceneController._clickToContinue.enabled = false;
        UIController.Instance.UICutsceneController.SkipDialog();
        UIController.Instance.UiZoomController._zoomFader.DOFade(0, 0.5f);
        
        
    }

}
