/*
 * Runs a level's state machine. GameStatusChange records the new GameStatus and pauses or resumes
 * the music. ChangeDialogStatus then shows the matching panel, sets the time scale and asks
 * AdsManager for ads. Update feeds in Escape presses, closes the map view and refreshes the timer
 * and loading bar. Clear computes and saves a score, and UpdatePrefs records level progress after
 * every accepted change. LevelLoader starts an async scene load that blocks all later status
 * changes, and other scripts reach this class through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour {
	
	public GameStatus gameStatus = GameStatus.defaultStatus;
	public GameObject playDialog;
	public GameObject joystick;
	public GameObject pauseDialog;
	public GameObject clearDialog;
	public GameObject failedDialog;
	public GameObject levelLoadingObj;
	public GameObject Radar;
	/// <summary>
	/// Time scale saved before time is stopped, so PauseTimeScaleToggle can restore it; Start seeds
	/// it so an early resume restores the starting scale.
	/// </summary>
	private float timeScaleBeforePause;
	public static LevelControl instance;
	public bool locked = false;
	/// <summary>
	/// Leveltimer value at Start; its difference from the current timer gives the seconds played,
	/// e.g. 120 - 80 = 40.
	/// </summary>
	private float totalTime;

	public Text Timetext;
	public Text LevelTime;
	public Text LevelTimeMC;
	public Text GameScoreText;


	public FPSPlayer fpsPlayerScript;
	
	/// <summary>
	/// Pending async scene load; once it is set, GameStatusChange ignores every request.
	/// </summary>
	AsyncOperation level;
	
	private int totalGameScore;

	void Awake() {
		// Awake runs before any Start, so other scripts can use LevelControl.instance from their
		// own Start.
		instance = this;
	}
	void Start () {
		timeScaleBeforePause = Time.timeScale;
		// The level starts playing: the play dialog and the joystick are shown.
		GameStatusChange(GameStatus.Playing);
		totalTime = fpsPlayerScript.Leveltimer;
	}
	
	void Update(){
		// Escape toggles pause only while playing, resumed or paused; whether the pause panel is
		// visible decides which way it goes.
		if ((this.gameStatus == GameStatus.Playing || this.gameStatus == GameStatus.Resume || this.gameStatus == GameStatus.Pause)) {
			if (!pauseDialog.activeInHierarchy && Input.GetKeyDown (KeyCode.Escape)) {
				this.GameStatusChange (GameStatus.Pause);
			} else if (pauseDialog.activeInHierarchy && Input.GetKeyDown (KeyCode.Escape)) {
				this.GameStatusChange (GameStatus.Resume);
			}
		}
		// While the map is shown, a left click or Escape closes it and resumes the level.
		if(IndicatorDistance.isShowingMap && (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape))) {
			IndicatorDistance.isShowingMap = false;
			MapButton_Click(false);
		} 
		if (level != null) {
			levelLoadingObj.GetComponentInChildren<Slider>().value=level.progress;
		}
		// The timer text shows whole seconds (f0 turns 12.6 into 13) and stops updating once the
		// player has no hit points or the timer reaches 0.
		if (fpsPlayerScript.hitPoints > 0f) {
			if(fpsPlayerScript.Leveltimer>0)
				Timetext.text = fpsPlayerScript.Leveltimer.ToString("f0");	
		}
	}
	/// <summary>
	/// Formats seconds as mm:ss, e.g. 125.4 gives 2 minutes and 5 seconds, so 02:05; zero or
	/// negative input gives 00:00.
	/// </summary>
	private string GetTimeString(float levelTimer) {
		if (levelTimer <= 0)return "00:00";
		float minutes = Mathf.Floor(levelTimer / 60);
		float seconds = Mathf.Floor(levelTimer % 60);
		return "" + (minutes < 10 ? "0" : "") + minutes + ":" + (seconds < 10 ? "0" : "")+ seconds;
	}
//Button Clicks....
	
	public void MapButton_Click(bool show) {
		// Showing the map locks input and hides every panel through defaultStatus; hiding it
		// unlocks input and goes to Resume, which also turns the radar back on.
		if(show) {
			InputControl.lockControls = true;
			IndicatorDistance.isShowingMap = true;
			GameStatusChange(GameStatus.defaultStatus);
		} else {
			InputControl.lockControls = false;
			GameStatusChange(GameStatus.Resume);
		}
	}
		
	public void MenuButton_Click (bool level) {
		GameStatusChange(GameStatus.defaultStatus);
		if(level) {	
			PlayerPrefs.SetString("MenuWindow", "Level");
		} else {
			PlayerPrefs.SetString("MenuWindow", "Home");
		}
		// This writes the current scene index into the progress key before loading the menu, unless
		// a higher value is already stored there.
		if (Application.loadedLevel > PlayerPrefs.GetInt ("currentLevelMoreThan5"))
			PlayerPrefs.SetInt ("currentLevelMoreThan5", Application.loadedLevel);
		// LevelLoader's own switch to defaultStatus does nothing here, since the status already is
		// defaultStatus.
		LevelLoader (0);

	}
	
	public void OnClickHome () {
		Application.LoadLevel(0);
	}
	
	
	
	public void Rate_Click () {
		PlaySound.Click.PlayButtonSound();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=com.example.games");
	}
	
	public void GameStatusChange(GameStatus gs) { 
		// Requests equal to the current status are dropped, as are all requests once a load has
		// started or while locked is set, so asking for the same status twice never reruns its
		// side effects.
		if (gs == gameStatus || level != null || locked) { return; }
		switch (gs) {
		case GameStatus.defaultStatus:
			gameStatus = GameStatus.defaultStatus;
			PlaySound.BgMusicCheck();
			ChangeDialogStatus();
			break;
		case GameStatus.Resume:
			gameStatus = GameStatus.Resume;
			PlaySound.BgMusicCheck();
			Radar.SetActive(true);
			ChangeDialogStatus();
			break;
		case GameStatus.Playing:
			gameStatus = GameStatus.Playing;
			PlaySound.BgMusicCheck();
			ChangeDialogStatus();
			break;
		case GameStatus.Pause:
			gameStatus = GameStatus.Pause;
			PlaySound.PauseBgMusic();
		Radar.SetActive(false);
			ChangeDialogStatus();
			break;
		case GameStatus.Restart:
			gameStatus = GameStatus.Restart;
			PlaySound.PauseBgMusic();
			// LevelLoader reenters this method with defaultStatus before level is set, so by the
			// next line gameStatus is already defaultStatus and every panel is hidden.
			LevelLoader(Application.loadedLevel);
			ChangeDialogStatus();
			break;
		case GameStatus.Failed:
			gameStatus = GameStatus.Failed;
			PlaySound.PauseBgMusic();
			GameScores.instance.UpdateFailed();
			// The failed panel, its ad request and the time freeze wait 3.1 seconds of scaled
			// time; Clear waits 0.5.
			Invoke("ChangeDialogStatus",3.1f);	
			LevelTime.text = (totalTime-fpsPlayerScript.Leveltimer).ToString("f0") +" Sec";
						Radar.SetActive(false);
			break;
		case GameStatus.Clear:
			gameStatus = GameStatus.Clear;
			PlaySound.PauseBgMusic();
			GameScores.instance.UpdateComplete();
			
			Invoke("ChangeDialogStatus",0.5f);
			LevelTimeMC.text = (totalTime-fpsPlayerScript.Leveltimer).ToString("f0")+" X 10";
						Radar.SetActive(false);
			int kills = GameScores.instance.kills;
			int headShots = GameScores.instance.headshots;
			int completionTime = (int)(totalTime - fpsPlayerScript.Leveltimer);

			// Example: 5 kills, 2 headshots and 40 seconds give 500 + 300 + 400 = 1200. The score
			// is added to a running total: Scen1Score for scene index 5 or less, Scen2Score
			// otherwise.
			totalGameScore = ((kills*100) + (headShots*150)) +  (completionTime*10);
			GameScoreText.text = ""+totalGameScore;
			
			if(Application.loadedLevel<=5)
			PlayerPrefs.SetInt("Scen1Score",PlayerPrefs.GetInt("Scen1Score")+totalGameScore);//Scen1
			else
			PlayerPrefs.SetInt("Scen2Score",PlayerPrefs.GetInt("Scen2Score")+totalGameScore);//Scen2
			
			break;
		default:
			print ("Nothing Changed in GameStatus");
			break;
		}
		// Runs after every accepted change; only Clear writes anything.
		UpdatePrefs ();
	}

	private void UpdateScoreOnGUI () {
		switch (gameStatus) {
		case GameStatus.Clear:			
			break;
		case GameStatus.Failed:
			break;
		default:
			print ("Nothing Changed in scores");
			break;
		}
	}

	private void UpdatePrefs () {
		switch (gameStatus) {
		case GameStatus.Clear:
			if(Application.loadedLevel<=5) {
				// Progress is stored as scene index minus 1, e.g. clearing scene 3 stores 2, and
				// only when no value exists or the new one is higher.
				int levelComplete = Application.loadedLevel-1;
				if(!PlayerPrefs.HasKey("currentLevelMoreThan5")) {
					PlayerPrefs.SetInt("currentLevelMoreThan5",levelComplete);
				} else if(levelComplete > PlayerPrefs.GetInt("currentLevelMoreThan5")) {
					PlayerPrefs.SetInt("currentLevelMoreThan5",levelComplete);
				}
			}
			break;
		case GameStatus.Failed:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the panels through defaultStatus before level is assigned, because afterwards
	/// GameStatusChange refuses every request. Pause, Clear and Failed leave time at 0, so the
	/// scale is raised back to 1.
	/// </summary>
	private void LevelLoader(int levelIndex) {
		GameStatusChange(GameStatus.defaultStatus);
		levelLoadingObj.SetActive (true);
		level = Application.LoadLevelAsync (levelIndex);
		if (Time.timeScale < 1) {
			Time.timeScale =1f;
		}
	}
	
	/// <summary>
	/// Detaches the camera's parent rig and wraps it in a new Camera Parent object at the same
	/// world position and rotation. It then enables the rig's Animator and the motion blur on its
	/// first child.
	/// </summary>
	private void PlayerIsDead () {
		GameObject cameraParentObj = Camera.main.transform.parent.gameObject;
		GameObject cameraParrentParrent = new GameObject ("Camera Parent");
		cameraParentObj.transform.parent = null;
		cameraParrentParrent.transform.position = cameraParentObj.transform.position;
		cameraParrentParrent.transform.rotation = cameraParentObj.transform.rotation;
		cameraParrentParrent.transform.parent = cameraParentObj.transform.parent;
		cameraParentObj.transform.parent = cameraParrentParrent.transform;
		cameraParentObj.GetComponent<Animator>().enabled = true;
		cameraParentObj.transform.GetChild(0).gameObject.GetComponent<MotionBlur>().enabled = true;
	}
	
	private void UpdateAdsStatus () {
		switch (gameStatus)
		{
		// Playing, defaultStatus and Resume only log. ChangeDialogStatus, the one caller, returns
		// early for Pause and Failed, so from there only Clear reaches an ad request.
		case GameStatus.Playing:
		case GameStatus.defaultStatus:
		case GameStatus.Resume:
			print ("HideAdmobInterstitial ();");
			print("HideAdmobInterstitial ();");
			print("HideAdmobInterstitial ();");

			break;
		case GameStatus.Clear:
			print("AdsManager.SharedObject ().ShowAdmobInterstitial ();");
			// When ShowUnityadd returns false, ShowInterstitial is tried instead.
			if (!AdsManager.Instance.ShowUnityadd())
				AdsManager.Instance.ShowInterstitial();
			break;
		case GameStatus.Failed:
			print("AdsManager.SharedObject ().ShowAdmobInterstitial ();");
			if (!AdsManager.Instance.ShowUnityadd())
				AdsManager.Instance.ShowInterstitial();

			break;
		case GameStatus.Pause:
			print("AdsManager.SharedObject ().ShowAdmobInterstitial ();");
			
			if(!AdsManager.Instance.ShowUnityadd())
				AdsManager.Instance.ShowHeyzapp();
			break;
		default:
			print("AdsManager.SharedObject ().HideAdmobInterstitial ();");
			print("AdsManager.SharedObject ().HideAdmobInterstitial ();");

			break;

		}
	}
	
	/// <summary>
	/// Each case shows at most one panel and hides the rest; Pause, Clear and Failed also stop
	/// time.
	/// </summary>
	private void ChangeDialogStatus() {
		switch (gameStatus)
		{
		case GameStatus.defaultStatus:
			clearDialog.SetActive(false);
			playDialog.SetActive(false);
			joystick.SetActive(false);
			pauseDialog.SetActive(false);
			failedDialog.SetActive(false);
			break;
		case GameStatus.Playing:
			playDialog.SetActive(true);
			joystick.SetActive(true);
			pauseDialog.SetActive(false);
			clearDialog.SetActive(false);
			failedDialog.SetActive(false);
			PauseTimeScaleToggle(false);
			break;
		case GameStatus.Pause:
			pauseDialog.SetActive(true);
			joystick.SetActive(false);
			clearDialog.SetActive(false);
			failedDialog.SetActive(false);
			playDialog.SetActive(false);
			PauseTimeScaleToggle(true);
			// Either way return skips UpdateAdsStatus, so one pause asks for one ad.
			if(AdsManager.Instance.ShowUnityadd()){
				return;
			}
			AdsManager.Instance.ShowHeyzapp();
			return;
		case GameStatus.Resume:
			playDialog.SetActive (true);
			joystick.SetActive (true);
			pauseDialog.SetActive (false);
			clearDialog.SetActive (false);
			failedDialog.SetActive (false);
			PauseTimeScaleToggle (false);
			break;
		case GameStatus.Restart:
			pauseDialog.SetActive (false);
			joystick.SetActive(false);
			clearDialog.SetActive (false);
			failedDialog.SetActive (false);
			playDialog.SetActive (false);
			break;
		case GameStatus.Clear:
			clearDialog.SetActive (true);
			joystick.SetActive (false);
			pauseDialog.SetActive (false);
			failedDialog.SetActive (false);
			playDialog.SetActive (false);
			PauseTimeScaleToggle (true);
			break;
		case GameStatus.Failed:
			failedDialog.SetActive(true);
			joystick.SetActive(false);
			pauseDialog.SetActive(false);
			clearDialog.SetActive(false);
			playDialog.SetActive(false);
			PauseTimeScaleToggle (true);

			// As with Pause, returning here keeps UpdateAdsStatus from asking for a second ad.
			if(AdsManager.Instance.ShowUnityadd()){
				return;
			}
			AdsManager.Instance.ShowInterstitial();
			return;
		default:
			print("Nothing Changed in Dialog");
			break;
		}
		UpdateAdsStatus();
	}
	
	private void PauseTimeScaleToggle (bool pause) {
		// Saves the current scale before stopping time, so a later unpause restores it, e.g. 1
		// goes to 0 and back to 1.
		if (Time.timeScale > 0f && pause) {
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0f;
		} else {
			Time.timeScale= timeScaleBeforePause;
		}
	}
}
