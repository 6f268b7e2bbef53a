/*
 * On a grave or lord's lair prop. While its tile is uncovered and skeletons are left in it (the
 * tile's value), it raises one every 10 seconds and hands it to MinionManager.
 */
using UnityEngine;

public class spawner : MonoBehaviour {

	public enum spawntype {GRAVE, HELL, CULT, GRAVEBOSS, HELLBOSS, CULTBOSS};
	public spawntype type;

	public Tile currentTile;

	public float spawnTimer = 10f;

	void Update () {
		if(currentTile.discovered && currentTile.value > 0){
			spawnTimer -= Time.deltaTime;
			if(spawnTimer <= 0f){
				spawnTimer = 10f;

				GameObject newSkellington = Instantiate(Resources.Load("creatures/skellington")) as GameObject;
				Skellington skellingtonScript = newSkellington.GetComponent<Skellington>();
				skellingtonScript.isEnemy = true;
				skellingtonScript.spawntype = type;
				skellingtonScript.health = 3;
				if(type == spawntype.GRAVEBOSS || type == spawntype.HELLBOSS || type == spawntype.CULTBOSS){
					skellingtonScript.health = 15; //a lord
				}
				skellingtonScript.moveToTile(currentTile, false);
				MinionManager.instance.subscribeActor(skellingtonScript);
				currentTile.value--;
			}
		}
	}
}
