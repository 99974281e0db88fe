using UnityEngine;

public class LevelController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void lockControls(){
		InputControl.lockControls = true;
	}
}
