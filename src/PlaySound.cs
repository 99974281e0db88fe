/*
 * Gives static access to audio. Awake stores this object's AudioSource as the background music
 * source, and the helpers play effects only while soundEffects is 1.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public AudioClip buttonClickSound;
	public static GameObject instance;
	public static PlaySound Click;
	public static bool Done = false; 
	public static AudioSource audioEffect=null;
	void Awake () {
		audioEffect =audio;
		instance = gameObject;
		Click = this;
		if (PlayerPrefs.HasKey("BackgroundSound")) MyAudioSettings.background = PlayerPrefs.GetInt("BackgroundSound");
	}
	void Start () {
		BgMusicCheck ();
		AudioListener.volume = 1f;

	}
	public static void PlayEffect (AudioSource audioSrc, AudioClip clip, float volume = 1, bool loop = false) {
		if (MyAudioSettings.soundEffects == 1) {
			// A looping request plays the source's own clip; clip and volume are used only for
			// one-shots.
			if (loop) {
				audioSrc.Play ();
			} else {
				audioSrc.PlayOneShot(clip, volume);
			}
		}
	}
	public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1) {
		if (MyAudioSettings.soundEffects == 1) {
			
			AudioSource.PlayClipAtPoint(clip, position, volume);
		}
	}
	/// <summary>
	/// Plays or pauses the music to match the background flag; LevelControl calls this on every
	/// resume.
	/// </summary>
	public static void BgMusicCheck () {

		if (MyAudioSettings.background == 1) {
			audioEffect.Play ();
		} else {
			audioEffect.Pause();
		}
	}
	public static void PauseBgMusic () {
		audioEffect.Pause (); 
		// DontRequireReceiver lets this pass silently when no script on the object handles
		// PauseBGSound.
		instance.SendMessage ("PauseBGSound", SendMessageOptions.DontRequireReceiver);
	}
	public void PlayButtonSound () {
		if (MyAudioSettings.soundEffects == 1) {

			AudioSource.PlayClipAtPoint(buttonClickSound,transform.position,MyAudioSettings.soundEffects);
		}
	}
}
