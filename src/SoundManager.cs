/*
 * Holds the effect and music sources and applies the saved on/off flag as volume levels. It also
 * plays the button click, with a short guard against repeats.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource soundAudioSource;

    public AudioSource musicAudioSource;    

    public AudioClip buttonAudioClip;

    void Awake() {
    }

    void Start() {
        // The flag must be read before RefreshSound applies it.
        GameDatas.ReadIsSoundOpen();
        RefreshSound();
        musicAudioSource.Play();
    }

    void Update() {
    }

    public void RefreshSound() {
        soundAudioSource.volume = GameDatas.isSoundOpen ? 1 : 0;
        musicAudioSource.volume = GameDatas.isSoundOpen ? .3f : 0;
        GameManager.gameManagerInsta.cunDangPanel.RefreshJingYinFlg();
    }
    
    System.DateTime lastPlaySoundTime = System.DateTime.MinValue;

    public void PlayButtonSound() {
        // Clicks within 0.1 seconds of the last played one are dropped.
        if ((System.DateTime.Now - lastPlaySoundTime).TotalSeconds <= 0.1) {
            return;
        }
        lastPlaySoundTime = System.DateTime.Now;
        soundAudioSource.PlayOneShot(buttonAudioClip);
    }
}
