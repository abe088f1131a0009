using UnityEngine;

public class UIMagicLightSound : MonoBehaviourEx {
    // Use this for initialization
    void Start() {
        // Delays the torch sound by 1.5 seconds after the object starts.
        AddTimer(1.5f, delegate {
            AudioManager.Instance.CreateSoundAudioSource("audio/Location_1_use_torch", 0.8f, false);
        });
    }

    void Awake() {
    }

    // Update is called once per frame
    void Update() {
    }
}
