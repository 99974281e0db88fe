/*
 * Runs the main menu panels: LiveView is the main screen, and MapView, SettingsPanel and QuitPanel
 * open from it and close back to it. Start syncs the on/off toggle images with MyAudioSettings and
 * opens the level map when LevelControl left MenuWindow set to Level. MapLoadLevel starts the
 * chosen level's async load; after that, Update drives the loading slider and ignores Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGUIManager : MonoBehaviour {
	
	public GameObject LiveView;
	public GameObject MapView;
	public GameObject SettingsPanel;
	public GameObject QuitPanel;
	public GameObject musicOn;
	public GameObject musicOnS;
	public GameObject musicOff;
	public GameObject musicOffS;
	public GameObject soundOn;
	public GameObject soundOnSetting;
	public GameObject soundOff;
	public GameObject soundOffSetting;
	public GUIlevelManager1 levelScript2;
	
	AsyncOperation Level;
	public Slider LevelLoader;

	public static MenuGUIManager instance;

	public GameObject scene1;

	void Start () {
		instance = this;

		bool toggleStatus;
		
		toggleStatus = MyAudioSettings.soundEffects == 1 ? true : false;
		soundOff.SetActive (!toggleStatus);
		soundOn.SetActive (toggleStatus);
		soundOffSetting.SetActive (!toggleStatus);
		soundOnSetting.SetActive (toggleStatus);
		
		toggleStatus = MyAudioSettings.background == 1 ? true : false;
		musicOff.SetActive (!toggleStatus);
		musicOn.SetActive (toggleStatus);
		musicOffS.SetActive (!toggleStatus);
		musicOnS.SetActive (toggleStatus);
		
		// The key is deleted after it is read, so it affects only the first menu load after it was
		// set.
		if(PlayerPrefs.HasKey("MenuWindow")) {
			if(PlayerPrefs.GetString("MenuWindow") == "Level") {
				MenuStartButton_Click();
			}
			PlayerPrefs.DeleteKey("MenuWindow");
		}
		
		AdsManager.Instance.ShowUnityadd();
	}
	
	void Update(){

		// Escape on the main screen opens the quit panel; on any other panel it goes back to the
		// main screen.
		if(Input.GetKeyDown(KeyCode.Escape) && Level==null) {
			if(LiveView.activeInHierarchy) {
				MenuQuitButton_Click();
			} else if (MapView.activeInHierarchy || SettingsPanel.activeInHierarchy || QuitPanel.activeInHierarchy) {
				MenuBackButton_Click();
			}
		}
		if (Level != null) {
			LevelLoader.value=Level.progress;
		}
	}
	
	
	//Button Clicks
	public void MenuStartButton_Click () {
		LiveView.SetActive(false);
		MapView.SetActive(true);
		AdsManager.Instance.ShowInterstitial();
	}
	
	public void MenuBackButton_Click () {
		
		PlaySound.BgMusicCheck();
		if(MapView.activeInHierarchy) {
			//back from level map to main
			LiveView.SetActive(true);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
		} else if (SettingsPanel.activeInHierarchy)	{
			//back from settings to main 
			LiveView.SetActive(true);
			MapView.SetActive(false);
			SettingsPanel.SetActive(false);
			QuitPanel.SetActive(false);
			
		} else if(QuitPanel.activeInHierarchy) {
				//back from quit to main
				LiveView.SetActive(true);
				MapView.SetActive(false);
				SettingsPanel.SetActive(false);
				QuitPanel.SetActive(false);
			
		}
	}
	
	public void MenuQuitButton_Click () {
		PlaySound.PauseBgMusic();
		QuitPanel.SetActive(true);
		LiveView.SetActive(false);
		MapView.SetActive(false);
		SettingsPanel.SetActive(false);
		AdsManager.Instance.ShowInterstitial();
	}
	
	public void MenuSettingsButton_Click () {
		SettingsPanel.SetActive(true);
		AdsManager.Instance.ShowInterstitial();
		QuitPanel.SetActive(false);
		LiveView.SetActive(false);
		MapView.SetActive(false);
	}
	
	public void MapLoadLevel () {
		Level =	GUIlevelManager1.instance.loadSelectedLevel();
		LevelLoader.transform.parent.gameObject.SetActive(true);
		print ("AdsManager.SharedObject ().HideAdmobInterstitial ();");
		print ("AdsManager.SharedObject ().HideBanner ();");
	}
	
	//Value to Save 1==ON 0==OFF
	public void MenuSound_click (bool status) {
		soundOff.SetActive (!status);
		soundOn.SetActive (status);
		soundOnSetting.SetActive (status);
		soundOffSetting.SetActive (!status);
		
			// The flag is set to the opposite of status because the toggle saves 1 minus it:
			// status true sets 0, saves and returns 1, so on is stored as 1.
			if (status) {
			MyAudioSettings.soundEffects = 0;
			MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings ();
			
		} else {
			MyAudioSettings.soundEffects =1;
			MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings ();	
			
		}
		print (status+""+MyAudioSettings.soundEffects);
	}
	
	public void MenuMusic_click (bool status) {
		musicOff.SetActive (!status);
		musicOn.SetActive (status);
		musicOffS.SetActive (!status);
		musicOnS.SetActive (status);
		
		// Same inversion as for sound; BgMusicCheck then plays or pauses the music at once.
		if (status) {
			MyAudioSettings.background = 0;
			MyAudioSettings.background =  MyAudioSettings.ToggleSaveBackgroundSoundSettings ();
			
		} else {
			MyAudioSettings.background =  1;
			MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings ();	
		}
		print (status+""+MyAudioSettings.background);
		PlaySound.BgMusicCheck ();
	}
}
