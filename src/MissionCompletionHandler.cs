/*
 * Ends a level by driving LevelControl to Clear. Start runs the coroutine named Mission_ plus
 * levelCounter and stores the enemy count in PlayerPrefs. Missions 1 and 4 end once every listed
 * enemy is destroyed, and the Player entering the collider ends the mission when trigger is set.
 */
using UnityEngine;
using System.Collections;

public class MissionCompletionHandler : MonoBehaviour {
	public Instruction inst;
	public GameObject[] Enemies;
	public bool trigger = false;
	public int levelCounter = 1;
	public int totalEnemies = 0;
	// Use this for initialization
	void Start () {
		StartCoroutine ("Mission_" + levelCounter);
		totalEnemies=Enemies.Length;
		PlayerPrefs.SetInt ("TotalNoOfEnemis",totalEnemies);
		PlayerPrefs.SetInt ("NoOfEnemis",totalEnemies);
	}
	
	
	public IEnumerator Mission_1() {
		bool keepRunning = true;
		while(keepRunning) {
			int count = 0;
			// Destroyed objects test false, so count holds the enemies still alive; the list is
			// polled every 0.1 seconds.
			foreach(GameObject enemy in Enemies) {
				if(enemy) {
					count ++;
				}
			}
			if(count <= 0) {
				keepRunning = false;
			}
			yield return new WaitForSeconds(0.1f);
		}
		MissionComplete ();
	}
	
	//------------------------------------------------
	public IEnumerator Mission_2() {
		yield return new WaitForSeconds(0.1f);		
	}
	
	public IEnumerator Mission_3() {
		yield return new WaitForSeconds(0.1f);
	}
	//------------------------------------------------
	
	public IEnumerator Mission_4() {
		bool keepRunning = true;
		while(keepRunning) {
			int count = 0;
			foreach(GameObject enemy in Enemies) {
				if(enemy) {
					count ++;
				}
			}
			if(count <= 0) {
				keepRunning = false;
			}
			yield return new WaitForSeconds(0.1f);
		}			
		MissionComplete();
	}
	
	public void MissionComplete() {
		// Going through defaultStatus first hides the panels and makes Clear differ from the
		// current status, so the guard in GameStatusChange lets it through.
		LevelControl.instance.GameStatusChange (GameStatus.defaultStatus);
		LevelControl.instance.GameStatusChange (GameStatus.Clear);
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.tag == "Player" && trigger) {
			MissionComplete();
		}	
	}
}
