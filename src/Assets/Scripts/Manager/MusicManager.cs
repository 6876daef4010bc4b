/*
 * Keeps a single MusicManager object alive across scene loads and plays audio through two
 * AudioSources on it: a looping one for music and one for one-shot sounds. GetInstance creates the
 * object on first use, Awake registers it, and any later copy destroys itself. Clips are created
 * by name on first request and cached, so each request for one name gets the same clip.
 */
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

	public static MusicManager GetInstance() {
		if (instance == null) {
			GameObject go = new GameObject("music_manager");
			// AddComponent on the new active object runs Awake at once, which sets instance and
			// adds both sources.
			instance = go.AddComponent<MusicManager>();
		}
		return instance;
	}

	void Awake() {
		// A second manager, for example one placed in a reloaded scene, removes itself and keeps
		// the first.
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

	private AudioClip GetClip(string name) {
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = AudioClip.Create(name, 1, 1, 44100, false); // placeholder: no audio assets
			clips.Add(name, clip);
		}
		return clip;
	}

	public void PlayMusic(MusicType type) {
		// The enum name is lowercased, so MAIN_THEME asks for the clip "main_theme".
		AudioClip clip = GetClip(type.ToString().ToLower());
		// Asking again for the music already playing does not restart it.
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		musicSource.clip = clip;
		// With music off, the clip is still stored, so ResumeMusic can start it once music is
		// enabled.
		if (GameParams.MUSIC_ENABLED) {
			musicSource.Play();
			Debug.Log("[MusicManager] PlayMusic -> " + clip.name);
		}
	}

	public void PauseMusic() {
		musicSource.Pause();
		Debug.Log("[MusicManager] PauseMusic");
	}

	public void ResumeMusic() {
		// Nothing to resume before the first PlayMusic.
		if (musicSource.clip == null) {
			return;
		}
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
