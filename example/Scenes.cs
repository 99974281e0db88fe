// The example host's scenes: the menu (scene 0) and the levels (scenes 1 to 6), built from the real
// scripts with every field they read wired, as the engine would load them from the scene files.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Keeps one AudioClip per name, so a sound named in a typed command and the one wired here are
	/// the same object. This matters because Object equality is by reference. It is never cleared,
	/// so clips outlive every scene load and Engine.Reset.
	/// </summary>
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	/// <summary>Registers the scenes, reads the player prefs file, loads the menu and runs its first frame.</summary>
	public static void Start(string prefsFile) {
		// Builders must be registered before any load, since Load looks the index up in them and a
		// missing index throws.
		Engine.Register(0, Menu);
		for (int n = 1; n <= 6; n++) {
			// Copies n so each lambda captures its own value; the for loop's n is one shared
			// variable and would read 7 in every builder once the loop has ended.
			int level = n;
			Engine.Register(n, () => Level(level));
		}
		// Destroys every root object and clears timers before the menu is built, and reads the
		// prefs so the menu's scripts see them when they wake.
		Engine.Reset(prefsFile);
		Application.LoadLevel(0);
		// Building a scene only creates objects; the Awake and Start of its scripts run in this
		// first frame.
		Engine.Frame();
	}

	/// <summary>The sound asset of that name.</summary>
	public static AudioClip Clip(string name) {
		if (!clips.ContainsKey(name)) clips[name] = new AudioClip(name);
		return clips[name];
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject o = new GameObject(name);
		// The bool test treats a null parent and a destroyed one alike, giving a root object.
		o.transform.parent = parent ? parent.transform : null;
		// An inactive object keeps every behaviour on it and below it from waking or updating
		// until it and each of its parents are active.
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent) where T : Component {
		// Puts T on a new active child object of its own, not on the parent itself.
		return Make(name, parent).AddComponent<T>();
	}

	static void Sound() {
		// Each scene builds its own Sound object, because every load destroys the previous scene's
		// root objects.
		GameObject sound = Make("Sound");
		sound.AddComponent<AudioSource>().clip = Clip("Music");
		sound.AddComponent<PlaySound>().buttonClickSound = Clip("Click");
		sound.AddComponent<MyAudioSettings>();
	}

	static void Menu() {
		Sound();
		GameObject menuObj = Make("Menu");
		menuObj.AddComponent<MenuTimeScale>();
		MenuGUIManager menu = menuObj.AddComponent<MenuGUIManager>();
		menu.LiveView = Make("LiveView", menuObj);
		menu.soundOn = Make("SoundOn", menu.LiveView);
		menu.soundOff = Make("SoundOff", menu.LiveView);
		menu.musicOn = Make("MusicOn", menu.LiveView);
		menu.musicOff = Make("MusicOff", menu.LiveView);
		// MapView, SettingsPanel, QuitPanel and Loading start inactive. So GUIlevelManager1 on
		// MapView gets no Awake, and its static instance stays unset, until a frame after MapView
		// is turned on.
		menu.MapView = Make("MapView", menuObj, false);
		menu.levelScript2 = menu.MapView.AddComponent<GUIlevelManager1>();
		menu.SettingsPanel = Make("SettingsPanel", menuObj, false);
		menu.soundOnSetting = Make("SoundOnSetting", menu.SettingsPanel);
		menu.soundOffSetting = Make("SoundOffSetting", menu.SettingsPanel);
		menu.musicOnS = Make("MusicOnS", menu.SettingsPanel);
		menu.musicOffS = Make("MusicOffS", menu.SettingsPanel);
		menu.QuitPanel = Make("QuitPanel", menuObj, false);
		menu.LevelLoader = Add<Slider>("LoadingSlider", Make("Loading", menuObj, false));
	}

	/// <summary>Level n runs mission ((n-1) % 4) + 1; missions 2 and 3 end only by the trigger.</summary>
	static void Level(int n) {
		Sound();
		GameObject player = Make("Player");
		// Scripts find the player and the camera through these tags; Camera.main returns only an
		// active object tagged MainCamera.
		player.tag = "Player";
		player.AddComponent<Collider>();
		FPSPlayer fps = player.AddComponent<FPSPlayer>();
		GameObject rig = Make("CameraRig", player);
		rig.AddComponent<Animator>().enabled = false;
		GameObject cam = Make("MainCamera", rig);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MotionBlur>().enabled = false;
		RotationLerp follow = cam.AddComponent<RotationLerp>();
		follow.turnSpeed = 0.5f;
		follow.targetMoveSpeed = 0.5f;
		follow.camOffset = new Vector3(0, 1, 0);
		GameObject weapons = Make("Weapons", cam);
		cam.AddComponent<CameraKick>().weaponObj = weapons;
		GameObject[] order = new GameObject[8];
		// Eight weapons under the camera, the first four owned: i = 0 to 3 give haveWeapon true, 4
		// to 7 give false.
		for (int i = 0; i < order.Length; i++) {
			order[i] = Make("Weapon" + i, weapons);
			order[i].AddComponent<WeaponBehavior>().haveWeapon = i < 4;
		}
		weapons.AddComponent<PlayerWeapons>().weaponOrder = order;

		GameObject control = Make("LevelControl");
		// LevelControl, LevelController and GameScores share one object, so each can reach the
		// others by GetComponent.
		LevelControl level = control.AddComponent<LevelControl>();
		control.AddComponent<LevelController>();
		GameScores scores = control.AddComponent<GameScores>();
		level.fpsPlayerScript = fps;
		GameObject canvas = Make("Canvas");
		level.playDialog = Make("PlayDialog", canvas);
		level.Timetext = Add<Text>("Timer", level.playDialog);
		level.joystick = Make("Joystick", canvas);
		// The pause dialog starts inactive and holds the shop's five locks and its scrollbar, so
		// they stay asleep until the dialog is turned on.
		level.pauseDialog = Make("PauseDialog", canvas, false);
		ShopLockManager shop = Make("Shop", canvas).AddComponent<ShopLockManager>();
		shop.locks = new GameObject[5];
		for (int i = 0; i < shop.locks.Length; i++) shop.locks[i] = Make("Lock" + i, level.pauseDialog);
		shop.sb = Add<Scrollbar>("ShopScrollbar", level.pauseDialog);
		level.clearDialog = Make("ClearDialog", canvas, false);
		// These texts under the clear dialog are the ones GameScores.UpdateComplete fills; those
		// under the failed dialog are the ones UpdateFailed fills.
		level.LevelTimeMC = Add<Text>("LevelTimeMC", level.clearDialog);
		level.GameScoreText = Add<Text>("GameScore", level.clearDialog);
		scores.KillsMC = Add<Text>("KillsMC", level.clearDialog);
		scores.HeadshotsMC = Add<Text>("HeadshotsMC", level.clearDialog);
		level.failedDialog = Make("FailedDialog", canvas, false);
		level.LevelTime = Add<Text>("LevelTime", level.failedDialog);
		scores.Kills = Add<Text>("Kills", level.failedDialog);
		scores.Headshots = Add<Text>("Headshots", level.failedDialog);
		level.levelLoadingObj = Make("Loading", canvas, false);
		Add<Slider>("LoadingSlider", level.levelLoadingObj);
		level.Radar = Make("Radar", canvas);
		MapEnemyIndication map = Make("Map", canvas).AddComponent<MapEnemyIndication>();
		map.player = player.transform;
		// Built directly with RectTransform rather than through Make, because adding a Transform
		// type replaces the default one and the cast below needs a RectTransform.
		GameObject indicator = new GameObject("PlayerIndicator", typeof(RectTransform));
		indicator.transform.parent = map.transform;
		map.playerIndicator = (RectTransform)indicator.transform;

		MissionCompletionHandler mission = Make("Mission").AddComponent<MissionCompletionHandler>();
		mission.gameObject.AddComponent<Collider>();
		// Levels 1 to 6 map to missions 1, 2, 3, 4, 1, 2; level 6, for example, gives (6 - 1) % 4
		// + 1 = 2.
		mission.levelCounter = (n - 1) % 4 + 1;
		// True for missions 2 and 3, that is, levels 2, 3 and 6.
		mission.trigger = mission.levelCounter == 2 || mission.levelCounter == 3;
		mission.inst = Make("Instruction").AddComponent<Instruction>();
		mission.Enemies = new GameObject[3];
		for (int i = 0; i < mission.Enemies.Length; i++) {
			GameObject enemy = mission.Enemies[i] = Make("Enemy" + (i + 1));
			// Three enemies in a row 20 ahead at x = -10, 0 and 10 for i = 0, 1 and 2.
			enemy.transform.position = new Vector3(10 * i - 10, 0, 20);
			enemy.AddComponent<Collider>();
			enemy.AddComponent<LookAtTarget>().target = new Transform[0];
		}
	}
}
