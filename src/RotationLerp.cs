/*
 * Eases a transform toward a target while turning it to face the target.
 */
using UnityEngine;

public class RotationLerp : MonoBehaviour {
	public float turnSpeed {get; set;}
	public Vector3 camOffset {get; set;}
	public float targetMoveSpeed {get; set;}
	
	void Start () {}
	void Update () {}
	/// <summary>
	/// Each call covers a fixed fraction of the remaining gap, e.g. a turnSpeed of 0.1 turns a
	/// tenth of the way; Slerp and Lerp clamp the fraction to 0..1.
	/// </summary>
	void lookTarget(Transform _lookTarget){
		Quaternion rotation = Quaternion.LookRotation(_lookTarget.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, turnSpeed);
		transform.position = Vector3.Lerp(transform.position, _lookTarget.position + camOffset, targetMoveSpeed);
	}
}
