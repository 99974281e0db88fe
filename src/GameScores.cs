using UnityEngine;
using UnityEngine.UI;

public class GameScores : MonoBehaviour {

	public static GameScores instance;
	// Counted by whoever kills an enemy.
	public int kills = 0;
	public int headshots = 0;

	public Text Kills;
	public Text Headshots;
	public Text KillsMC;
	public Text HeadshotsMC;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Shows the counts on the clear dialog.
	/// </summary>
	public void UpdateComplete () {
		KillsMC.text = "" + kills;
		HeadshotsMC.text = "" + headshots;
	}

	/// <summary>
	/// Shows the counts on the failed dialog.
	/// </summary>
	public void UpdateFailed () {
		Kills.text = "" + kills;
		Headshots.text = "" + headshots;
	}
}
