/*
 * Resets the time scale to 1 and the physics step to 0.02 seconds when the scene loads.
 */
using UnityEngine;

public class MenuTimeScale : MonoBehaviour {

	void Awake () {
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
	}
	
	void FixedUpdates () {
		Time.timeScale = 1f;
	}
}
