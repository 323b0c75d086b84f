/*
 * Plays music tracks, loaded by name from Resources, in random order. A new track starts whenever
 * the current one ends, unless playback was stopped or paused; Resume clears that halt and replays
 * the current clip.
 */
using UnityEngine;
using System.Collections;

public class Music : MonoBehaviour {

	private static Music _instance;
	public static Music instance {
		get {
			return _instance;
		}
	}

	public string[] resources;

	private AudioSource _audioSource;
	private int _currentClipNum = 0;
	private int _numClips = 0;
	private float _volumeScale = 1;
	private bool _halted = false;

	void Awake () {
		_instance = this;
	}

	void OnDestroy () {
		_instance = null;
	}

	// Use this for initialization
	void Start () {
		_audioSource = GetComponent<AudioSource>();
		_numClips = resources.Length;
	}

	void PlayRandom () {
		int num;

		// Bumping a repeat to the next index, wrapping at the end, means a track never plays twice
		// in a row when there are at least two. Example with 3 tracks: current 2, roll 2, becomes
		// 3, wraps to 0.
		num = Random.Range(0, _numClips);

		// Reduce chance of repeating previous song
		if (num == _currentClipNum) {
			num++;
			if (num >= _numClips) {
				num = 0;
			}
		}

		_currentClipNum = num;
		AudioClip clip = LoadClip(_currentClipNum);

		AudioClip oldClip = _audioSource.clip;
		if (oldClip != clip) {
			_audioSource.clip = clip;
		}

		SetVolume();
		_audioSource.Play();
	}

	void Update () {
		// A track that ends is followed by a new one; after Pause or Stop, only Resume plays again.
		if (!_halted && !_audioSource.isPlaying) {
			PlayRandom();
			// After the switch the previous clip is no longer held by the AudioSource, so
			// unloading can free it; the coroutine waits one frame before unloading.
			StartCoroutine(UnloadUnusedAssets());
		}
	}

	private IEnumerator UnloadUnusedAssets () {
		yield return null;

		yield return StartCoroutine(Toolbox.Coroutines.UnloadUnusedAssets());
	}

	public void Stop () {
		_halted = true;
		_audioSource.Stop();
	}

	public void Pause () {
		_halted = true;
		_audioSource.Pause();
	}

	public void Resume () {
		_halted = false;
		SetVolume();
		_audioSource.Play();
	}

	public void SetVolume () {
		_audioSource.volume = _volumeScale * Example.comp.musicVolume;
	}

	private AudioClip LoadClip (int resourceIndex) {
		return (AudioClip)Resources.Load<AudioClip>(resources[resourceIndex]);
	}
}
