/*
 * Plays music, ambient and sound clips from one persistent manager object, with each source added
 * as a component on that object. The first AudioManager to start becomes Instance and survives
 * scene loads. A later one passes its playlist and fade time to Instance, fades out every ambient
 * and destroys itself. Each AmbientAudioSource adds its own AudioSource to the manager's object
 * and registers in ambientAudioSources. It then either loops or replays on a fixed or random
 * interval through TimerCyclic. Update moves through the playlist, fading each track out near its
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using UnityEngine.UI;


/// <summary>
/// One ambient clip, driving its own AudioSource on the manager's object; AudioManager.Instance
/// must already exist.
/// </summary>
public class AmbientAudioSource : MonoBehaviourEx
{
    [HideInInspector]
    public string _audioName;
    [HideInInspector]
    public AudioSource _audioSource;
    private float _repeatAfter;
    private float _repeatMin;
    private float _repeatMax;
    [HideInInspector]
    public float _fadeTime;
    private float _volume;

    /// <summary>
    /// Fixed-interval setup. A repeatAfter under 0.01 makes a continuous loop that is faded in at
    /// once and ignores startDelay; otherwise the clip first plays after startDelay and then every
    /// repeatAfter seconds.
    /// </summary>
    internal void AddAmbientAudioSource(string audioName, float repeatAfter, float fadeTime, float startDelay, float volume)
    {
        _audioSource = AudioManager.Instance.gameObject.AddComponent<AudioSource>();
        AudioManager.Instance.ambientAudioSources.Add(this);

        _audioName = audioName;
        _audioSource.volume = 0;
        _audioSource.clip = Resources.Load(audioName) as AudioClip;
        _audioSource.outputAudioMixerGroup = AudioManager.Instance.audioMixer.FindMatchingGroups("Ambient")[0];
        _repeatAfter = repeatAfter;
        _fadeTime = fadeTime;
        _volume = volume;

        if (Math.Abs(repeatAfter) < 0.01f)
        {
            _audioSource.DOFade(_volume, _fadeTime);
            _audioSource.loop = true;
            _audioSource.Play();
        }
        else
        {
            AddTimer(startDelay,
                () =>
                {
                    // Started by name so that StopCoroutine with the same string can end it.
                    StartCoroutine("TimerCyclic");
                });
        }
    }


    /// <summary>
    /// Random-interval setup. _repeatAfter stays 0, which makes TimerCyclic draw each wait from
    /// repeatMin to repeatMax seconds.
    /// </summary>
    internal void AddAmbientAudioSource(string audioName, float repeatMin, float repeatMax, float fadeTime, float startDelay, float volume)
    {
        _audioSource = AudioManager.Instance.gameObject.AddComponent<AudioSource>();
        AudioManager.Instance.ambientAudioSources.Add(this);

        _audioName = audioName;
        _audioSource.clip = Resources.Load(audioName, typeof(AudioClip)) as AudioClip;
        _audioSource.outputAudioMixerGroup = AudioManager.Instance.audioMixer.FindMatchingGroups("Ambient")[0];
        _repeatMin = repeatMin;
        _repeatMax = repeatMax;
        _fadeTime = fadeTime;
        _volume = volume;

        AddTimer(startDelay,
            () =>
            {
                StartCoroutine("TimerCyclic");
            });
    }


    /// <summary>
    /// Only timer-driven sources have a coroutine to stop. Removal from the manager's list and
    /// destruction of both components wait until the one-second fade-out completes.
    /// </summary>
    internal void DeleteAmbientAudioSource()
    {
        if (_repeatAfter != 0 || _repeatMax != 0)
        {
            StopCoroutine("TimerCyclic");
        }

        _audioSource.loop = false;

        _audioSource.DOFade(0, 1f).OnComplete(() =>
            {
                AudioManager.Instance.ambientAudioSources.Remove(this);
                Destroy(_audioSource);
                Destroy(this);
            });
    }



    /// <summary>
    /// Loops until stopped. If fading in and out would overlap, as with a 3 s clip and 2 s fades,
    /// the clip plays at its full set volume with no fades. Otherwise it fades in, and a timer
    /// starts the fade-out fadeTime before the end: at 8 s for a 10 s clip with 2 s fades.
    /// </summary>
    IEnumerator TimerCyclic()
    {
        while (true)
        {
            if (_fadeTime * 2 > _audioSource.clip.length)
            {
                _audioSource.volume = _volume;
                _audioSource.Play();
            }
            else
            {
                AddTimer(_audioSource.clip.length - _fadeTime, () =>
                {
                    _audioSource.DOFade(0, _fadeTime);
                });
                _audioSource.Play();
                _audioSource.DOFade(_volume, _fadeTime);
            }

            // Each wait starts when the clip starts playing, so the interval includes the clip's
            // own length.
            if (_repeatAfter != 0)
            {
                yield return new WaitForSeconds(_repeatAfter);
            }
            else
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(_repeatMin, _repeatMax));
            }
        }
    }
}

public class AudioManager: MonoBehaviourEx
{
    public static AudioManager Instance { get; private set; }

    [HideInInspector]
    public List<AmbientAudioSource> ambientAudioSources;

    private AudioSource _musicAudioSource;

    [SerializeField]
    private List<string> _playlist;

    private int _currentMusicNum;

    public List<SoundAudioSource> soundAudioSources;

    public AudioMixer audioMixer;

    [SerializeField]
    private bool _forceMusicChange;
    /// <summary>
    /// Cleared while Update's end-of-track fade-out runs, so that fade starts only once; set again
    /// when a track starts or that fade ends.
    /// </summary>
    private bool _enableToChange;

    [SerializeField]
    private float _musicChangeFadeTime;


    private string _currentMusic;

    public void CreateRepeatableAudioSource(string audioName, float repeatAfter, float fadeTime, float startDelay, float volume)
    {
        var ambientSource = gameObject.AddComponent<AmbientAudioSource>();
        ambientSource.AddAmbientAudioSource(audioName, repeatAfter, fadeTime, startDelay, volume);
    }

    public void CreateRepeatableAudioSource(string audioName, float repeatMin, float repeatMax, float fadeTime, float startDelay, float volume)
    {
        var ambientSource = gameObject.AddComponent<AmbientAudioSource>();
        ambientSource.AddAmbientAudioSource(audioName, repeatMin, repeatMax, fadeTime, startDelay, volume);
    }

    /// <summary>
    /// A continuous loop at full volume, started at once with no fade.
    /// </summary>
    public void CreateRepeatableAudioSource(string audioName)
    {
        CreateRepeatableAudioSource(audioName, 0f, 0f, 0f, 1f);
    }

    /// <summary>
    /// Acts only on the first source with this resource path. The break is needed because the list
    /// is changed inside the foreach, which would make its enumerator throw on the next step.
    /// </summary>
    public void DeleteAmbientAudioSource(string name)
    {
        AmbientAudioSource ambientAudioSource;

        foreach (AmbientAudioSource ambientSrc in Instance.ambientAudioSources)
        {
            ambientAudioSource = ambientSrc;

            if (ambientAudioSource._audioName == name)
            {
                ambientAudioSource.DeleteAmbientAudioSource();
                Instance.ambientAudioSources.Remove(ambientAudioSource);

                ambientAudioSource._audioSource.loop = false;
                ambientAudioSource._audioSource.DOFade(0, ambientAudioSource._fadeTime).OnComplete(() =>
                    {
                        Destroy(ambientAudioSource._audioSource);
                        Destroy(ambientAudioSource);
                    });
                break;
            }
        }
    }



    /// <summary>
    /// Skips creation when any AudioSource on this object, music and ambient ones included, holds a
    /// clip whose name occurs in audioName. For example, a clip named door blocks Sounds/door,
    /// since clip names carry no folder path.
    /// </summary>
    public void CreateSoundAudioSource(string audioName, float volume = 1f, bool dialog = false)
    {
        var audioSources = GetComponents<AudioSource>();
        var noMatchingClip = true;
        foreach (var source in audioSources)
        {
            if (source.clip != null && audioName.Contains(source.clip.name))
            {
                noMatchingClip = false;
            }
        }
        if (noMatchingClip)
        {
            var soundSource = gameObject.AddComponent<SoundAudioSource>();
            soundSource.AddSoundAudioSource(audioName, volume, dialog);
        }
    }

    /// <summary>
    /// Cleanup runs in the fade's completion callback, after the loop has exited, so the list is
    /// not changed during enumeration.
    /// </summary>
    public void DeleteSoundAudioSource(string name)
    {
        SoundAudioSource audioSource;

        foreach (var soundSrc in Instance.soundAudioSources)
        {
            audioSource = soundSrc;
            if (audioSource._audioName == name)
            {
                audioSource._audioSource.DOFade(0, 1).OnComplete(() =>
                    {
                        audioSource.DeleteSoundAudioSource();
                        Instance.soundAudioSources.Remove(audioSource);
                        Destroy(audioSource._audioSource);
                        Destroy(audioSource);

                    });
                break;
            }
        }
    }

    /// <summary>
    /// Loads the track at _currentMusicNum, fades it in from silence and advances the index with
    /// wrap-around: with three tracks, index 2 is followed by 0. An empty playlist makes the lookup
    /// throw.
    /// </summary>
    void PlayMusic()
    {
        Instance._musicAudioSource.volume = 0;
        Instance._musicAudioSource.clip = Resources.Load(_playlist[Instance._currentMusicNum]) as AudioClip;
        Instance._currentMusic = _playlist[Instance._currentMusicNum];
        Instance._musicAudioSource.Play();
        Instance._musicAudioSource.DOFade(1, _musicChangeFadeTime);
        _enableToChange = true;
        if (Instance._currentMusicNum == _playlist.Count - 1)
        {
            Instance._currentMusicNum = 0;
        }
        else
        {
            Instance._currentMusicNum++;
        }
    }

    /// <summary>
    /// Fades out the current track, then starts the first playlist entry and advances the index the
    /// same way PlayMusic does.
    /// </summary>
    void ForcePlayMusic()
    {
        Instance._musicAudioSource.DOFade(0, _musicChangeFadeTime).OnComplete(() =>
            {
                _enableToChange = true;
                Instance._musicAudioSource.clip = Resources.Load(_playlist[0]) as AudioClip;
                Instance._currentMusic = _playlist[Instance._currentMusicNum];
                Instance._musicAudioSource.Play();
                Instance._musicAudioSource.DOFade(1, _musicChangeFadeTime);
                if (Instance._currentMusicNum == _playlist.Count - 1)
                {
                    Instance._currentMusicNum = 0;
                }
                else
                {
                    Instance._currentMusicNum++;
                }
            });
    }

    /// <summary>
    /// The first branch starts the next track once playback stops. The second starts a fade-out
    /// within _musicChangeFadeTime seconds of the end, e.g. from 117 s of a 120 s clip with 3 s
    /// fades. It clears _enableToChange so it fires only once, and the stopped clip then triggers
    /// the first branch.
    /// </summary>
    void Update()
    {
        if (Instance != null && !Instance._musicAudioSource.isPlaying && _enableToChange&&_playlist.Count>0)
        {
            PlayMusic();
        }
        else if (Instance != null && Instance._musicAudioSource.isPlaying && Instance._musicAudioSource.time >= Instance._musicAudioSource.clip.length - _musicChangeFadeTime
            && _enableToChange && _playlist.Count > 0)
        {
            _enableToChange = false;
            Instance._musicAudioSource.DOFade(0, _musicChangeFadeTime).OnComplete(() =>
                {
                    _enableToChange = true;
                });
        }
    }

    // Use this for initialization
    void Start()
    {

        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
            Instance._musicAudioSource = Instance.gameObject.AddComponent<AudioSource>();
            Instance._musicAudioSource.outputAudioMixerGroup = Instance.audioMixer.FindMatchingGroups("Music")[0];
            Instance._currentMusicNum = 0;
            PlayMusic();
            Profile savedProf = ProfileManager.Instance.CurrentProfile;
            if (savedProf != null)
            {
                // Applies the saved channel volumes to the mixer's exposed parameters. Any value
                // below -39 is forced to -80 dB, the mixer's lowest level, so the bottom of each
                // range mutes the channel.
                audioMixer.SetFloat("AmbientVolume", savedProf.ambients_volume);
                audioMixer.SetFloat("EffectsVolume", savedProf.effects_volume);
                audioMixer.SetFloat("MusicVolume", savedProf.music_volume);
                audioMixer.SetFloat("VoiceVolume", savedProf.voice_volume);

                if (ProfileManager.Instance.CurrentProfile.music_volume < -39)
                {
                    audioMixer.SetFloat("MusicVolume", -80f);
                }
                if (ProfileManager.Instance.CurrentProfile.effects_volume < -39)
                {
                    audioMixer.SetFloat("EffectsVolume", -80f);
                }
                if (ProfileManager.Instance.CurrentProfile.voice_volume < -39)
                {
                    audioMixer.SetFloat("VoiceVolume", -80f);
                }
                if (ProfileManager.Instance.CurrentProfile.ambients_volume < -39)
                {
                    audioMixer.SetFloat("AmbientVolume", -80f);
                }
            }
        }
        else
        {
            // Duplicate manager. Destroy is deferred to the end of the frame, so this object's
            // fields can still be copied into Instance.
            Destroy(gameObject);
            Instance._musicChangeFadeTime = _musicChangeFadeTime;
            Instance._currentMusicNum = 0;

            Instance._playlist = _playlist;

            // Each ambient leaves the list only in its fade callback, so this loop does not change
            // the list it enumerates.
            foreach (var ambientSource in Instance.ambientAudioSources)
            {
                ambientSource.DeleteAmbientAudioSource();
            }

            // A track that also appears in this scene's playlist keeps playing uninterrupted;
            // otherwise music switches to the new playlist's first entry.
            if (_playlist.Any(i => Instance._currentMusic == i))
                {
                    return;
                }
            Instance.ForcePlayMusic();
            if (_forceMusicChange)
            {
                Instance.ForcePlayMusic();
            }
        }
    }


}
