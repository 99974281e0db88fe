// Stand-in for the first-person character asset's weapon: whether the player owns it.
using UnityEngine;

public class WeaponBehavior : MonoBehaviour {
	public bool haveWeapon = false;
}
