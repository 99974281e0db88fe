using UnityEngine;

public class IndicatorDistance : MonoBehaviour {
	// Set while the level's map is shown, so that a click or Escape closes it.
	public static bool isShowingMap = false;
}
