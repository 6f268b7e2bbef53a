/*
 * Moves this object to wherever the mouse ray hits a collider, at a fixed height of 1. It stays
 * put when the ray misses, and draws a small gizmo sphere when selected in the editor.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		RaycastHit hit = new RaycastHit ();
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity)) { //raycast the mouse
			transform.position = new Vector3(hit.point.x, 1f, hit.point.z);
		}
	
	}

	//show cursor
	void OnDrawGizmosSelected() {
		Gizmos.DrawSphere(transform.position, 0.1f);
	}
}
