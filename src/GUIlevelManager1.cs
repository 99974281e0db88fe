using UnityEngine;

public class GUIlevelManager1 : MonoBehaviour {

	public static GUIlevelManager1 instance;
	public int selectedLevel = 1;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Starts loading the level selected on the map and returns the operation, so its progress can be shown.
	/// </summary>
	public AsyncOperation loadSelectedLevel () {
		return Application.LoadLevelAsync(selectedLevel);
	}
}
