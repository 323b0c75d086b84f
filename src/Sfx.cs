/*
 * Plays one-shot sound effects by name from Audio/Sfx under a Resources folder, on this object's
 * AudioSource, through a static instance set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class Sfx : MonoBehaviour
{
    static Sfx _instance;
    public static Sfx instance { get { return _instance; } }

    AudioSource _audioSource;
    float _volumeScale = 1f;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    // Use this for initialization
    void Start ()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Play(string clipName)
    {
        // A name with no clip loads null and plays nothing; volume is _volumeScale times
        // Example.comp.sfxVolume.
        var clip = LoadClip(clipName);
        if (clip != null)
        {
            var volume = _volumeScale * Example.comp.sfxVolume;
            _audioSource.PlayOneShot(clip, volume);
        }
    }

    AudioClip LoadClip(string clipName)
    {
        return Resources.Load<AudioClip>("Audio/Sfx/" + clipName);
    }

}
