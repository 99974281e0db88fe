/*
 * Holds the sound-effect and music flags as statics, 1 for on and 0 for off, loaded in Awake from
 * the SFX and BackgroundSound keys.
 */
using UnityEngine;

public class MyAudioSettings : MonoBehaviour {
	
	
	public static int background = 1;//1
	public static int soundEffects= 1;//1

	void Awake () {
		
		AudioListener.volume = 0;
		
		if (PlayerPrefs.HasKey("SFX")) soundEffects = PlayerPrefs.GetInt("SFX");
		if (PlayerPrefs.HasKey("BackgroundSound")) background = PlayerPrefs.GetInt("BackgroundSound");
		
		AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Stores 1 minus the current flag and returns it, e.g. 1 stores 0; the flag itself changes
	/// only when the caller assigns the result.
	/// </summary>
	public static int ToggleSaveSoundEffectsSettings () {
		PlayerPrefs.SetInt("SFX", 1-soundEffects );
		PlayerPrefs.Save();
		
		return PlayerPrefs.GetInt("SFX");
		
	}

	public static int ToggleSaveBackgroundSoundSettings () {
		PlayerPrefs.SetInt("BackgroundSound",1-background);  
		PlayerPrefs.Save();
		
		return PlayerPrefs.GetInt("BackgroundSound");
	}
	
}
