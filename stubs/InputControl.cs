// Stand-in for the first-person character asset's input: whether the player's controls are locked.
using UnityEngine;

public class InputControl : MonoBehaviour {
	public static bool lockControls = false;
}
