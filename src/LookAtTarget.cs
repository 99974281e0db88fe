/*
 * Turns this object about the vertical axis so that its back (-forward) faces the current target,
 * and moves on to the next array entry while a target is missing.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform[] target;
	private int index=0;

	void Update () {

		if (!target[index]) {
			index = ++index % target.Length;
		}
		else {
			Vector3 dir = new Vector3(target[index].position.x,transform.position.y,target[index].position.z) - transform.position;
			transform.rotation = Quaternion.FromToRotation(-Vector3.forward, dir.normalized);		
		}

	}

	void Awake () {

		// With no targets assigned, the Player-tagged object becomes the only target.
		if (target.Length <= 0) {
			target = new Transform[1];
			target[0] = GameObject.FindGameObjectWithTag("Player").transform;	
		}

	}
}
