// Stand-in for the first-person character asset's camera kick: it holds the object of the weapons.
using UnityEngine;

public class CameraKick : MonoBehaviour {
	public GameObject weaponObj;
}
