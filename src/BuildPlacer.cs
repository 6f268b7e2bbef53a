/*
 * Each frame, turns the mouse position into a grid cell by raycasting, shows the preview or the
 * cant-build marker there, and on a left click calls tryBuild. tryBuild charges gold through
 * ResourcesManager.spendGold, and only when that succeeds does it set the tile type in
 * LevelGen.fullmap. It then redraws the shown block from localmap and passes traps, sentries and
 * houses to MinionManager.
 */
using UnityEngine;

public class BuildPlacer : MonoBehaviour {

	/// <summary>
	/// Shared with the BuildMenu labels. The trap (20), sentry (50) and house (100) prices are
	/// written as literals in both files.
	/// </summary>
	public const int COST_ROAD=5;
	public const int COST_TREE=20;
	
	public int xpos;
	public int ypos;


	public Vector3 mousehit;

	public bool onmap;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		RaycastHit hit = new RaycastHit ();

		if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) { //raycast the mouse
			mousehit = hit.point;
			xpos = Mathf.FloorToInt(hit.point.x);
			// x is floored directly, while z gets +1 before flooring. For example, a hit at (3.7,
			// 0, 4.2) gives cell (3, 5).
			ypos = Mathf.FloorToInt(hit.point.z+1);
			onmap = true;
		}else{
			// When the ray misses, xpos and ypos keep last frame's values.
			onmap = false;
		}

		if(BuildMenu.currentMode != BuildMenu.buildMode.DIG && BuildMenu.buildPlacer != null){ //if it's not for digging

			bool canbuild = LevelGen.instance.canBuild(xpos, ypos, LevelGen.instance.currentDepth);

			if(onmap && canbuild && !BuildMenu.cursorOnGUI){ //if it's within the boundries
				BuildMenu.buildPlacer.transform.position = new Vector3(xpos,0.5f,ypos);

				// Both objects stay in the scene. The one not wanted is moved to height 1000
				// instead of being disabled.
				BuildMenu.cantBuild.transform.position = new Vector3(xpos,1000f,ypos);

				if(Input.GetMouseButtonDown(0)){
					tryBuild();
				}
			}else{
				BuildMenu.buildPlacer.transform.position = new Vector3(xpos,1000f,ypos);
				BuildMenu.cantBuild.transform.position = new Vector3(xpos,1f,ypos);
			}
		}

	}

	//try build at cursor
	private void tryBuild(){
	
		// Because of short-circuiting, spendGold runs only in the branch matching the current
		// mode, so gold is charged at most once per click. A failed spend leaves the map
		// unchanged.
		if(BuildMenu.currentMode == BuildMenu.buildMode.SPIKETRAP && ResourcesManager.instance.spendGold(20)){
		
			LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth].tType = Tile.tileType.BUILDING;
			// fullmap holds the real tile. localmap[x, y] is the block showing that cell at the
			// current depth, and it must be redrawn through ChangeTile for the new prop to appear.
			LevelGen.instance.localmap[xpos, ypos].ChangeTile(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

			MinionManager.instance.placeTrap(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

		}else if(BuildMenu.currentMode == BuildMenu.buildMode.SENTRY && ResourcesManager.instance.spendGold(50)){
	
			LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth].tType = Tile.tileType.BUILDING;
			LevelGen.instance.localmap[xpos, ypos].ChangeTile(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

			MinionManager.instance.placeSentry(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

		}else if(BuildMenu.currentMode == BuildMenu.buildMode.ROADTRACK && ResourcesManager.instance.spendGold(BuildPlacer.COST_ROAD)){


			LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth].tType = Tile.tileType.ROADTRACK;
			LevelGen.instance.localmap[xpos, ypos].ChangeTile(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

		}else if(BuildMenu.currentMode == BuildMenu.buildMode.HOME && ResourcesManager.instance.spendGold(100)){

			LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth].tType = Tile.tileType.HOME;
			LevelGen.instance.localmap[xpos, ypos].ChangeTile(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

			// Every new house also spawns a minion on its tile.
			MinionManager.instance.spawnMinion(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);

		}else if(BuildMenu.currentMode == BuildMenu.buildMode.TREE && ResourcesManager.instance.spendGold(BuildPlacer.COST_TREE)){

			LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth].tType = Tile.tileType.TREE;
			LevelGen.instance.localmap[xpos, ypos].ChangeTile(LevelGen.instance.fullmap[xpos,ypos,LevelGen.instance.currentDepth]);
		}
	
	}

	private void OnDrawGizmos(){
	}

}
