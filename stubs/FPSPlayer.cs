// Stand-in for the first-person character asset's player: its hit points, and the level's seconds
// left, which count down on scaled time to 0.
using UnityEngine;

public class FPSPlayer : MonoBehaviour {
	public float hitPoints = 100f;
	public float Leveltimer = 120f;

	void Update () {
		Leveltimer = System.Math.Max(0f, Leveltimer - Time.deltaTime);
	}
}
