/*
 * A water tile round the map, made by LevelGen.CreateWater, which sets its grid coords.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	public int x; //grid coord
	public int y;

	void Start () {
		transform.position = new Vector3(x, 0, y);
	}
}
