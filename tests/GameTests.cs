/*
 * Drives the example through text commands and scenes, then checks the visible objects, saved
 * preferences, time scale and console lines that result. Each test gets a fresh instance, so the
 * constructor points the console at a private writer and starts the program against its own
 * preference file, and Dispose removes that file. Commands go through Program.Run in the order
 * given. LoadLevel adds one engine frame after loading, and the small lookup helpers turn scene
 * object names into the states the assertions compare.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each use of the menu and the levels, through the example's scenes and commands, then the rules they rest on.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// Collects everything the engine prints, so tests can look for lines such as ad requests and
	/// sound plays.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// A new file name per test keeps saved settings from one test out of the next.
	/// </summary>
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	public GameTests() {
		// Redirected before StartProgram so output printed while the menu starts is captured too.
		Console.SetOut(output);
		StartProgram();
	}

	public void Dispose() {
		File.Delete(prefsFile);
	}

	/// <summary>As a new run of the program would: the scripts' statics as they begin, then the menu.</summary>
	void StartProgram() {
		MyAudioSettings.soundEffects = MyAudioSettings.background = 1;
		InputControl.lockControls = IndicatorDistance.isShowingMap = false;
		Scenes.Start(prefsFile);
	}

	static void Run(params string[] commands) {
		// Commands run in order: call, set, key, wait and destroy, each naming a scene object and
		// its arguments as used below.
		foreach (string command in commands) Program.Run(command);
	}

	static void LoadLevel(int index) {
		Application.LoadLevel(index);
		// One frame is run after the load, so assertions see the level after its first update
		// rather than straight after loading.
		Engine.Frame();
	}

	static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// Reads the object's own active flag, not whether its parents are active.
	/// </summary>
	static bool On(string name) => Find(name).activeSelf;
	static string TextOf(string name) => Find(name).GetComponent<Text>().text;
	static bool MusicPlaying => Find("Sound").GetComponent<AudioSource>().isPlaying;
	static GameStatus Status => LevelControl.instance.gameStatus;

	[Fact]
	public void MenuOpensWithSavedSettingsAndTheLevelMapAskedForByALevel() {
		// SFX saved as 0 must show the sound-off objects, while music stays on and plays; the
		// MenuWindow request opens the map and is then deleted, and a time scale left at 0 is put
		// back to 1.
		PlayerPrefs.SetInt("SFX", 0);
		PlayerPrefs.SetString("MenuWindow", "Level");
		Time.timeScale = 0;
		LoadLevel(0);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(On("SoundOff") && On("SoundOffSetting") && On("MusicOn") && On("MusicOnS"));
		Assert.False(On("SoundOn") || On("MusicOff"));
		Assert.True(MusicPlaying);
		Assert.True(On("MapView"));
		Assert.False(PlayerPrefs.HasKey("MenuWindow"));
	}

	[Fact]
	public void MenuNavigatesByButtonsAndEscape() {
		// Escape steps back from settings to the live view, then opens the quit panel and stops
		// music, then closes it again.
		Run("call Menu MenuStartButton_Click");
		Assert.True(On("MapView") && !On("LiveView"));
		Run("call Menu MenuBackButton_Click", "call Menu MenuSettingsButton_Click");
		Assert.True(On("SettingsPanel") && !On("LiveView"));
		Run("key Escape");
		Assert.True(On("LiveView") && !On("SettingsPanel"));
		Run("key Escape");
		Assert.True(On("QuitPanel") && !On("LiveView"));
		Assert.False(MusicPlaying);
		Run("key Escape");
		Assert.True(On("LiveView") && !On("QuitPanel"));
		Assert.Contains("Ads: interstitial asked", output.ToString());
	}

	[Fact]
	public void SoundAndMusicSettingsAreSavedAndReadAtTheNextStart() {
		// Passing false turns each setting off, and both are stored as 0; after the restart the
		// statics are 1 again, yet the menu shows the saved off state.
		Run("call Menu MenuSound_click false", "call Menu MenuMusic_click false");
		Assert.True(On("SoundOff") && On("MusicOffS") && !On("SoundOnSetting") && !On("MusicOn"));
		Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
		Assert.Equal(0, PlayerPrefs.GetInt("BackgroundSound"));
		Assert.False(MusicPlaying);
		StartProgram();
		Assert.True(On("SoundOff") && On("MusicOff") && !On("SoundOn"));
		Assert.False(MusicPlaying);
		Run("call Menu MenuMusic_click true");
		Assert.True(MusicPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("BackgroundSound"));
	}

	[Fact]
	public void MapLoadsTheSelectedLevelWithProgressAndIgnoresEscapeMeanwhile() {
		// Escape sent while loading leaves the map and the loading view up; the selected level 3
		// is loaded after 0.1 seconds.
		Run("call Menu MenuStartButton_Click", "set MapView selectedLevel 3", "call Menu MapLoadLevel", "key Escape");
		Assert.True(On("MapView") && On("Loading"));
		Assert.True(Find("LoadingSlider").GetComponent<Slider>().value > 0);
		Run("wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(GameStatus.Playing, Status);
	}

	[Fact]
	public void LevelStartsPlayingWithTheTimerCountingDown() {
		LoadLevel(1);
		Assert.Equal(GameStatus.Playing, Status);
		Assert.True(On("PlayDialog") && On("Joystick"));
		Run("wait 2");
		Assert.Equal("118", TextOf("Timer"));
		Assert.Equal(3, PlayerPrefs.GetInt("TotalNoOfEnemis"));
		Assert.Equal(3, PlayerPrefs.GetInt("NoOfEnemis"));
	}

	[Fact]
	public void EscapePausesAndResumes() {
		LoadLevel(1);
		// Pausing hides the play dialog and radar, stops time and music, and prints an ad request;
		// a second Escape resumes all of them.
		Run("key Escape");
		Assert.Equal(GameStatus.Pause, Status);
		Assert.True(On("PauseDialog") && !On("PlayDialog") && !On("Radar"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(MusicPlaying);
		Assert.Contains("Ads: Heyzap ad asked", output.ToString());
		Run("key Escape");
		Assert.Equal(GameStatus.Resume, Status);
		Assert.True(On("PlayDialog") && On("Radar") && !On("PauseDialog"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(MusicPlaying);
		// A direct status change to Pause shows the pause dialog just as Escape does.
		Run("call LevelControl GameStatusChange Pause");
		Assert.True(On("PauseDialog"));
	}

	[Fact]
	public void KillingEveryEnemyClearsTheLevelAndStoresTheScore() {
		LoadLevel(1);
		// With 45 of 120 seconds left, 75 have elapsed. The level time text is 75 X 10, so 750 of
		// the 1350 score comes from time and 600 from the 3 kills and 2 headshots.
		Run("set Player Leveltimer 45", "set LevelControl kills 3", "set LevelControl headshots 2",
			"destroy Enemy1", "destroy Enemy2", "destroy Enemy3", "wait 0.3");
		Assert.Equal(GameStatus.Clear, Status);
		// The status turns Clear once all three enemies are gone, but the dialog appears only
		// after a further delay.
		Assert.False(On("ClearDialog"));
		Run("wait 0.5");
		Assert.True(On("ClearDialog") && !On("PlayDialog"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("3", TextOf("KillsMC"));
		Assert.Equal("2", TextOf("HeadshotsMC"));
		Assert.Equal("75 X 10", TextOf("LevelTimeMC"));
		Assert.Equal("1350", TextOf("GameScore"));
		Assert.Equal(1350, PlayerPrefs.GetInt("Scen1Score"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevelMoreThan5"));
		Run("key Escape");
		Assert.False(On("PauseDialog"));
	}

	[Fact]
	public void FailedShowsTheElapsedTimeAtOnceAndTheDialogLater() {
		LoadLevel(1);
		// Failed fills in the elapsed time at once; the dialog appears between 3 and 3.2 seconds
		// later, and Escape then neither pauses nor changes the status.
		Run("set Player Leveltimer 45", "set LevelControl kills 2", "call LevelControl GameStatusChange Failed");
		Assert.Equal("75 Sec", TextOf("LevelTime"));
		Run("wait 3");
		Assert.False(On("FailedDialog"));
		Run("wait 0.2");
		Assert.True(On("FailedDialog") && !On("PlayDialog"));
		Assert.Equal("2", TextOf("Kills"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Ads: interstitial asked", output.ToString());
		Run("key Escape");
		Assert.Equal(GameStatus.Failed, Status);
		Assert.False(On("PauseDialog"));
	}

	[Fact]
	public void RestartReloadsTheSameLevelWithTheLoadingSlider() {
		LoadLevel(2);
		LevelControl first = LevelControl.instance;
		// After 0.02 seconds the loading slider is already moving; by 0.12 seconds the same level
		// is reloaded with a new controller.
		Run("call LevelControl GameStatusChange Restart", "wait 0.02");
		Assert.True(On("Loading"));
		Assert.True(Find("LoadingSlider").GetComponent<Slider>().value > 0);
		Run("wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(first, LevelControl.instance);
		Assert.Equal(GameStatus.Playing, Status);
	}

	[Fact]
	public void MenuButtonsLoadTheMenuOnTheMapOrHome() {
		// True opens the menu on the map and false on the live view, and neither changes the
		// stored best level; OnClickHome loads the menu without a wait.
		PlayerPrefs.SetInt("currentLevelMoreThan5", 2);
		LoadLevel(1);
		Run("call LevelControl MenuButton_Click true", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(On("MapView"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevelMoreThan5"));
		LoadLevel(1);
		Run("call LevelControl MenuButton_Click false", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(On("LiveView") && !On("MapView"));
		LoadLevel(2);
		Run("call LevelControl OnClickHome");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MapInALevelLocksControlsUntilAClickOrEscapeClosesIt() {
		LoadLevel(1);
		// The in-level map hides the play dialog and joystick and locks controls; a mouse click
		// resumes play, and Escape closes the map rather than pausing.
		Run("call LevelControl MapButton_Click true");
		Assert.False(On("PlayDialog") || On("Joystick"));
		Assert.True(InputControl.lockControls);
		Run("key Mouse0");
		Assert.Equal(GameStatus.Resume, Status);
		Assert.True(On("PlayDialog"));
		Assert.False(InputControl.lockControls);
		Run("call LevelControl MapButton_Click true", "key Escape");
		Assert.True(On("PlayDialog") && !On("PauseDialog"));
	}

	[Fact]
	public void RateClicksAndOpensTheStore() {
		LoadLevel(1);
		// Rating plays the click sound and opens the developer's store page.
		Run("call LevelControl Rate_Click");
		Assert.Contains("PlayClipAtPoint Click", output.ToString());
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=com.example.games", output.ToString());
	}

	[Fact]
	public void ShopLocksAreRefreshedWhilePausedAndTheScrollbarMoves() {
		LoadLevel(1);
		// Lock0 is shown after the first 0.1 seconds; pausing refreshes the locks, hiding Lock0
		// while Lock1 to Lock4 stay shown.
		Run("wait 0.1");
		Assert.True(On("Lock0"));
		Run("key Escape", "call Shop Scroll true");
		Assert.False(On("Lock0"));
		Assert.True(On("Lock1") && On("Lock2") && On("Lock3") && On("Lock4"));
		// Scrolling one way reaches 1 after 2.1 seconds, and a single call the other way gives
		// 0.98.
		Run("wait 2.1");
		Assert.Equal(1f, Find("ShopScrollbar").GetComponent<Scrollbar>().value, 3);
		Run("call Shop Scroll false");
		Assert.Equal(0.98f, Find("ShopScrollbar").GetComponent<Scrollbar>().value, 3);
	}

	[Fact]
	public void EnemiesTurnTheirBackToTheTargetHorizontallySkippingDestroyedOnes() {
		LoadLevel(1);
		// The player sits 10 along x from the enemy and 5 above it. The height is ignored, and the
		// rotation (0, -0.7071, 0, 0.7071) is -90 degrees about y, which turns the enemy's forward
		// axis toward -x, away from the player.
		Run("set Enemy1 position 0,0,0", "set Player position 10,5,0");
		Quaternion turned = Find("Enemy1").transform.rotation;
		Assert.Equal(new[] { 0f, -0.7071f, 0f, 0.7071f }, new[] { turned.x, turned.y, turned.z, turned.w }, (a, b) => Math.Abs(a - b) < 1e-3);
		GameObject decoy = new GameObject("Decoy");
		decoy.transform.position = new Vector3(0, 0, 10);
		// The first target is destroyed before the frame, so the enemy turns from the player at x
		// = -10: +90 degrees, facing +x.
		Find("Enemy1").GetComponent<LookAtTarget>().target = new[] { decoy.transform, Find("Player").transform };
		Run("set Player position -10,0,0", "destroy Decoy", "wait 0.02");
		turned = Find("Enemy1").transform.rotation;
		Assert.Equal(new[] { 0f, 0.7071f, 0f, 0.7071f }, new[] { turned.x, turned.y, turned.z, turned.w }, (a, b) => Math.Abs(a - b) < 1e-3);
	}

	[Fact]
	public void MapIndicatorFollowsThePlayer() {
		LoadLevel(1);
		// The indicator keeps x, maps world z to -y and has z 0, so (3, 0, 2) gives (3, -2, 0).
		Run("set Player position 3,0,2");
		Vector3 indicator = Find("PlayerIndicator").transform.position;
		Assert.Equal((3f, -2f, 0f), (indicator.x, indicator.y, indicator.z));
	}

	[Fact]
	public void CameraTurnsAndMovesTowardTheLookTarget() {
		LoadLevel(1);
		// The values 0.3827 and 0.9239 are the sine and cosine of 22.5 degrees, so the camera has
		// turned 45 degrees about y, and it sits at (5, 0.5, 0).
		Run("set Enemy1 position 10,0,0", "call MainCamera lookTarget Enemy1");
		Transform cam = Find("MainCamera").transform;
		Assert.Equal(0.3827f, cam.rotation.y, 3);
		Assert.Equal(0.9239f, cam.rotation.w, 3);
		Assert.Equal((5f, 0.5f, 0f), (cam.position.x, cam.position.y, cam.position.z));
	}

	[Fact]
	public void PlayerDeathPutsTheCameraRigUnderANewParentWithAnimatorAndBlurOn() {
		LoadLevel(1);
		// On death the camera rig is moved under a new Camera Parent object, and its animator and
		// the camera's motion blur are switched on.
		Run("call LevelControl PlayerIsDead");
		Transform rig = Find("CameraRig").transform;
		Assert.Equal("Camera Parent", rig.parent.gameObject.name);
		Assert.True(rig.GetComponent<Animator>().enabled);
		Assert.True(Find("MainCamera").GetComponent<MotionBlur>().enabled);
	}

	[Fact]
	public void SoundHelpersPlayOnlyWhileSoundEffectsAreOn() {
		LoadLevel(1);
		// Each helper prints its play line while sound effects are 1. The output is cleared before
		// the second run so the first run's lines cannot satisfy the DoesNotContain checks.
		string[] sounds = { "call Sound PlayEffect Sound Shot", "call Sound PlayClipAtPoint Shot 1,2,3", "call Sound PlayButtonSound" };
		Run(sounds);
		Assert.Contains("PlayOneShot Shot volume 1", output.ToString());
		Assert.Contains("PlayClipAtPoint Shot at (1.0, 2.0, 3.0) volume 1", output.ToString());
		Assert.Contains("PlayClipAtPoint Click", output.ToString());
		Run("set Sound soundEffects 0");
		output.GetStringBuilder().Clear();
		Run(sounds);
		Assert.DoesNotContain("PlayOneShot", output.ToString());
		Assert.DoesNotContain("PlayClipAtPoint", output.ToString());
	}

	[Fact]
	public void LevelControllerLocksThePlayersControls() {
		LoadLevel(1);
		Run("call LevelControl lockControls");
		Assert.True(InputControl.lockControls);
	}

	[Fact]
	public void ScoresAddToTheirSceneTotalAndTheBestLevelIsNeverLowered() {
		// Levels 3 and 2 both add to Scen1Score (100 + 100 = 200) and level 6 adds to Scen2Score.
		// Level 6 is cleared last, yet the stored best level is still 2.
		foreach (int level in new[] { 3, 2, 6 }) {
			LoadLevel(level);
			Run("set Player Leveltimer 110", "call LevelControl GameStatusChange Clear");
		}
		Assert.Equal(200, PlayerPrefs.GetInt("Scen1Score"));
		Assert.Equal(100, PlayerPrefs.GetInt("Scen2Score"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevelMoreThan5"));
	}

	[Fact]
	public void StatusChangesAreRefusedWhenRepeatedLockedOrLoading() {
		LoadLevel(1);
		// The second Clear is refused, so the score is 100 rather than 200. While locked, Escape
		// does not pause, and a Pause sent during a Restart load is refused as well.
		Run("set Player Leveltimer 110", "call LevelControl GameStatusChange Clear", "call LevelControl GameStatusChange Clear");
		Assert.Equal(100, PlayerPrefs.GetInt("Scen1Score"));
		LoadLevel(1);
		Run("set LevelControl locked true", "key Escape");
		Assert.Equal(GameStatus.Playing, Status);
		Run("set LevelControl locked false", "call LevelControl GameStatusChange Restart", "call LevelControl GameStatusChange Pause");
		Assert.Equal(GameStatus.defaultStatus, Status);
		Assert.False(On("PauseDialog"));
	}

	[Fact]
	public void ASecondPauseKeepsTheSavedTimeScale() {
		LoadLevel(1);
		// The second Pause must not save the time scale of 0 left by the first, otherwise Resume
		// could not give 1.
		Run("call LevelControl GameStatusChange Pause", "call LevelControl GameStatusChange defaultStatus",
			"call LevelControl GameStatusChange Pause", "call LevelControl GameStatusChange Resume");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TriggerEndsAMissionOnlyWhenSetAndEnteredByThePlayer() {
		LoadLevel(1);
		// In level 1 the player entering the trigger ends nothing. In level 2 an enemy entering is
		// ignored, while the player entering clears the level.
		Run("call Mission OnTriggerEnter Player");
		Assert.Equal(GameStatus.Playing, Status);
		LoadLevel(2);
		Run("call Mission OnTriggerEnter Enemy1");
		Assert.Equal(GameStatus.Playing, Status);
		Run("call Mission OnTriggerEnter Player");
		Assert.Equal(GameStatus.Clear, Status);
	}
}
