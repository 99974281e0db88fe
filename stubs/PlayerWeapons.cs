// Stand-in for the first-person character asset's weapon list: the weapons in their order.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour {
	public GameObject[] weaponOrder;
}
