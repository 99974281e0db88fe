/*
 * An empty behaviour, which Scenes wires to each level's mission handler.
 */
using UnityEngine;

public class Instruction : MonoBehaviour {
}
