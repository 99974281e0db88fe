// Stand-in for the motion blur image effect: a behaviour that can be enabled, drawing nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour {
}
