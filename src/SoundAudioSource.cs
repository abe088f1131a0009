/*
 * Plays one sound clip through a temporary AudioSource on the AudioManager's object and removes it
 * when the clip ends.
 */
using UnityEngine;

public class SoundAudioSource : MonoBehaviourEx
{
    [HideInInspector]
    public string _audioName;
    [HideInInspector]
    public AudioSource _audioSource;
    [HideInInspector]
    private float _volume;

    internal void AddSoundAudioSource(string audioName, float volume, bool dialog)
    {
        _audioSource = AudioManager.Instance.gameObject.AddComponent<AudioSource>();
        AudioManager.Instance.soundAudioSources.Add(this);
        _audioName = audioName;
        _volume = volume;
        _audioSource.volume = _volume;
        _audioSource.clip = Resources.Load(audioName) as AudioClip;
        if (dialog)
        {
            // Takes the first mixer group matching Voice or Effects; if none matches, the index
            // throws.
            _audioSource.outputAudioMixerGroup = AudioManager.Instance.audioMixer.FindMatchingGroups("Voice")[0];
        }
        else
        {
            _audioSource.outputAudioMixerGroup = AudioManager.Instance.audioMixer.FindMatchingGroups("Effects")[0];
        }
        _audioSource.Play();
        // The clip must load from Resources or reading its length throws; cleanup is scheduled for
        // the clip's length.
        AddTimer(_audioSource.clip.length, () => DeleteSoundAudioSource());
    }

    internal void DeleteSoundAudioSource()
    {
        // Destroys the AudioSource on the manager's object, removes the list entry, then destroys
        // this component.
        Destroy(_audioSource);
        AudioManager.Instance.soundAudioSources.Remove(this);
        Destroy(this);
    }
}
