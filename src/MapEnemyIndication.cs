/*
 * Moves a map marker by the player's displacement since Start, one unit per world unit. World x
 * shifts the marker right and world z shifts it down, e.g. moving 3 forward in z lowers it by 3.
 */
using UnityEngine;

public class MapEnemyIndication : MonoBehaviour {
	public Transform player;
	public RectTransform playerIndicator;
	Vector3 OriginalIndicatorPosition;
	Vector3 OriginalPosition;
	Vector3 offset = Vector3.zero;
	
	void Start(){
		player = !player ? GameObject.FindGameObjectWithTag("Player").transform : player;
		OriginalPosition = player.position;
		OriginalIndicatorPosition = playerIndicator.position;
	}
	// Update is called once per frame
	void Update () {
		offset =  player.position - OriginalPosition;
		print (offset);
		playerIndicator.position = new Vector3(OriginalIndicatorPosition.x + offset.x, OriginalIndicatorPosition.y - offset.z, OriginalIndicatorPosition.z);
	}
}
