using UnityEngine;
using System.Collections.Generic;

// music and sounds, one instance for the whole game (survives scene loads)
public class MusicManager : MonoBehaviour {

	public enum MusicType {
		MAIN_THEME
	}

	private static MusicManager instance;

	private AudioSource musicSource;
	private AudioSource soundSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	private bool musicRequested = false; // PlayMusic called and not paused by the game

	public static MusicManager GetInstance() {
		if (instance == null) {
			GameObject go = new GameObject("music_manager");
			instance = go.AddComponent<MusicManager>();
		}
		return instance;
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();
	}

	// music follows the settings: stops while MUSIC_ENABLED is off, goes on when it is back
	void Update() {
		if (!GameParams.MUSIC_ENABLED && musicSource.isPlaying) {
			musicSource.Pause();
			Debug.Log("[MusicManager] music disabled -> paused");
		} else if (GameParams.MUSIC_ENABLED && musicRequested && !musicSource.isPlaying) {
			musicSource.Play();
			Debug.Log("[MusicManager] music enabled -> playing");
		}
	}

	private AudioClip GetClip(string name) {
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = AudioClip.Create(name, 1, 1, 44100, false); // placeholder: no audio assets
			clips.Add(name, clip);
		}
		return clip;
	}

	public void PlayMusic(MusicType type) {
		AudioClip clip = GetClip(type.ToString().ToLower());
		musicRequested = true;
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		musicSource.clip = clip;
		if (GameParams.MUSIC_ENABLED) {
			musicSource.Play();
			Debug.Log("[MusicManager] PlayMusic -> " + clip.name);
		}
	}

	public void PauseMusic() {
		musicRequested = false;
		musicSource.Pause();
		Debug.Log("[MusicManager] PauseMusic");
	}

	public void ResumeMusic() {
		if (musicSource.clip == null) {
			return;
		}
		musicRequested = true;
		if (GameParams.MUSIC_ENABLED && !musicSource.isPlaying) {
			musicSource.Play();
			Debug.Log("[MusicManager] ResumeMusic -> " + musicSource.clip.name);
		}
	}

	public void SetMusicPitch(float pitch) {
		musicSource.pitch = pitch;
	}

	public void PlaySound(string name) {
		PlaySound(name, 1f);
	}

	public void PlaySound(string name, float volume) {
		if (!GameParams.SOUND_ENABLED) {
			return;
		}
		soundSource.PlayOneShot(GetClip(name), volume);
		Debug.Log("[MusicManager] PlaySound -> " + name);
	}
}
