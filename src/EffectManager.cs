/*
 * Lazily found singleton that spawns short-lived effects. spawnHit places a prefab on the ground
 * plane at a grid cell and removes it after 1 s, and drawShot draws a two-point line from shooter
 * to target that is removed after 0.2 s.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	private static EffectManager m_instance; 

	public GameObject dustHitPrefab;
	public GameObject skeletonHitPrefab;

	public GameObject shotPrefab;

	public static EffectManager instance { //singleton
		get {
			if(m_instance == null){
				// Find runs only on the first access and needs a scene object named exactly
				// "EffectManager".
				m_instance = GameObject.Find("EffectManager").GetComponent<EffectManager>();
			}
			
			return m_instance;
		}
	}

	public void spawnHit(int x, int y, GameObject prefab){
		GameObject g = Instantiate(prefab) as GameObject;
		g.transform.position = new Vector3(x, 0, y);

		Destroy(g, 1f);
	}

	//make laser shot
	public void drawShot(int x1, int y1, int x2, int y2){
		
		GameObject g = Instantiate(shotPrefab) as GameObject;
		g.transform.position = new Vector3(x1, 0, y1);
		g.GetComponent<LineRenderer>().SetPosition(0,new Vector3(x1, 0, y1));
		g.GetComponent<LineRenderer>().SetPosition(1,new Vector3(x2, 0, y2));
		
		Destroy(g, 0.2f);
	}
}
