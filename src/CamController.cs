/*
 * Pans the camera in its local axes by 0.2 units per unit of axis input each frame. Input is
 * zeroed when it would push x past 5 or −7, or z past 10 or −5, so the camera can end up at most
 * one step beyond a limit.
 */
using UnityEngine;

public class CamController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector2  p = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

		if(transform.position.x > 5 && p.x >0){
			p.x = 0;
		}
		if(transform.position.x < -7 && p.x <0){
			p.x = 0;
		}
		if(transform.position.z > 10 && p.y >0){
			p.y = 0;
		}
		if(transform.position.z < -5 && p.y <0){
			p.y = 0;
		}

		transform.Translate(new Vector3(p.x*0.2f, 0, p.y*0.2f));
	}
}
