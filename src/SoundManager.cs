/*
 * PlaySound sets and plays each clip with that name on the source, so a duplicate name leaves the
 * last one, and an unknown name does nothing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance;

    public AudioSource _source;
    public AudioClip[] _clips;

    public SoundManager() {
        Instance = this;
    }

    public void PlaySound(string name) {
        foreach (AudioClip clip in _clips) {
            if (clip.name == name) {
                _source.clip = clip;
                _source.Play();
            }
        }
    }
}
