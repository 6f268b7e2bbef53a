/*
 * The visible cube for one cell at the current depth, redrawn from the Tile it holds. Each frame
 * it enables its collider only for solid blocks in dig mode, tints tiles marked for digging
 * yellow, and calls ChangeTile once a fogged tile becomes discovered. ChangeTile picks a material
 * from the tile's type and value, and spawns one child prop for stairs, spawners, houses, trees,
 * grass or roads, destroying any earlier prop first.
 */
using UnityEngine;

public class DiggableBlock : MonoBehaviour {

	public Tile tile; //cached Tile reference

	public GameObject prop; //the prop that's on us

	public int currentvalue = 0; 

	/// <summary>
	/// True while the fog material is shown. ChangeTile clears it, so Update redraws only once
	/// after discovery.
	/// </summary>
	public bool isFog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The collider is needed only for clicks, so OnMouseDown can fire only for solid blocks in
		// dig mode.
		if(BuildMenu.currentMode == BuildMenu.buildMode.DIG && tile.isBlock){ //enable collider
			collider.enabled = true;
		}else{ //disable collider
			collider.enabled = false;
		}

		if(tile.markedForDig){ //color tile yelow if marked for dig
			// The colour is set every frame, so the tint returns to white as soon as the mark is
			// cleared.
			renderer.material.color = Color.yellow;
		}else{
			renderer.material.color = Color.white;
		}

		//reveal
		if(tile.discovered && isFog){ //changetile to show uncovered props
			ChangeTile(tile);
		}

	}

	//if the user clicks on us with the dig tool, mark us for digging
	void OnMouseDown(){
		// A click toggles the mark, so a second click unmarks the tile. Rock and walkable tiles
		// can never be marked.
		if(BuildMenu.currentMode == BuildMenu.buildMode.DIG && tile.tType != Tile.tileType.ROCK && !tile.walkable){
			tile.markedForDig = !tile.markedForDig;
		}
	}

	//do legit digging animation
	public void digAnim(){
		// A punch of −1 on every axis over 0.15 s briefly squashes the block.
		iTween.PunchScale(gameObject, new Vector3(-1f,-1f,-1f),0.15f);
	}

	//change the tile that we're representing (mostly just changes colour and shows Props)
	public void ChangeTile(Tile t){
		tile = t;

		//destroy old prop
		if(prop != null){
			// The old prop is removed first so a block never carries two props. Tile types without
			// a prop end up with none.
			Destroy(prop);
		}

		//set coloured material
		if(!tile.discovered && LevelGen.instance.fogOfWarOn){
			// For an undiscovered tile with fog on, only the fog material is set. No prop is
			// spawned, and the renderer and collider keep their current enabled state.
			renderer.material = MaterialLibrary.instance.Fog;
			isFog = true;
		}else{
			isFog = false;

			// Open tiles draw no cube and take no clicks. A prop is a child with its own renderer,
			// so it still shows.
			if(!tile.isBlock){
				renderer.enabled = false;
				collider.enabled = false;
			}else{
				renderer.enabled = true;
				collider.enabled = true;
			}


			if(tile.tType == Tile.tileType.ROCK){
				renderer.material = MaterialLibrary.instance.Rock;
			}else if(tile.tType == Tile.tileType.SOIL){
				renderer.material = MaterialLibrary.instance.Soil;
			}else if(tile.tType == Tile.tileType.GOLD){
				// The gold material is chosen by value 1, 2 or 3. Any other value keeps the
				// current material.
				if(tile.value == 1){
					renderer.material = MaterialLibrary.instance.Gold;
				}else if(tile.value == 2){
					renderer.material = MaterialLibrary.instance.Gold2;
				}else if(tile.value == 3){
					renderer.material = MaterialLibrary.instance.Gold3;
				}
			}else if(tile.tType == Tile.tileType.RUBY){
				name="ruby";
				renderer.material = MaterialLibrary.instance.Ruby;
			}else if(tile.tType == Tile.tileType.EMERALD){
				name="emerald";
				renderer.material = MaterialLibrary.instance.Emerald;
			}
				

			//instantiate props
			if(tile.tType == Tile.tileType.STAIRS){ //upstairs
				name="stairs";
				prop = Instantiate(Resources.Load("props/stairs")) as GameObject;
				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;

			}else if(tile.tType == Tile.tileType.STAIRSDOWN){ //downstairs
				name="stairsdown";
				prop = Instantiate(Resources.Load("props/stairsdown")) as GameObject;
				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;

			}else if(tile.tType == Tile.tileType.GRAVE){ //yellow enemy spawn
				name="spawn";
				// The spawner prefab depends on the depth band: 0–5 grave, 6–10 hell, 11–15 cult.
				// For example, depth 7 loads hellspawn.
				if(tile.depth <= 5){
					prop = Instantiate(Resources.Load("props/gravespawn")) as GameObject;
				}else if(tile.depth <= 10){
					prop = Instantiate(Resources.Load("props/hellspawn")) as GameObject;
				}else if (tile.depth <= 15){
					prop = Instantiate(Resources.Load("props/cultspawn")) as GameObject;
				}

				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;
				// The spawner component is given the tile it sits on.
				prop.GetComponent<spawner>().currentTile = tile;
				prop.transform.Rotate(new Vector3(0, Random.Range(0f,360f),0));
			}else if(tile.tType == Tile.tileType.BOSS){ //magenta boss spawn
				name="boss";

				// Boss prefabs exist for depths 5, 10 and 15.
				if(tile.depth == 5){
					prop = Instantiate(Resources.Load("props/graveboss")) as GameObject;
				}else if(tile.depth == 10){
					prop = Instantiate(Resources.Load("props/hellboss")) as GameObject;
				}else if(tile.depth == 15){
					prop = Instantiate(Resources.Load("props/cultboss")) as GameObject;
				}

				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;
				prop.GetComponent<spawner>().currentTile = tile;
			}else if(tile.tType == Tile.tileType.HOME){ //house
				string temp = "shack";

				// The house model follows the level set by HeatMap.updateHouseLevel: value 2 gives
				// home_sm, 3 gives home, and anything else a shack.
				if(tile.value == 2){
					temp = "home_sm";
				}else if(tile.value ==3){
					temp = "home";
				}

				name = temp;
				prop = Instantiate(Resources.Load("props/"+temp)) as GameObject;
				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;
				prop.transform.Rotate(new Vector3(0, Random.Range(0f,360f),0));
			}else if(tile.tType == Tile.tileType.TREE){ //tree
				string temp = "tree";
				// The tree variant comes from the parity of x*y. For example, (3,4) gives 12,
				// which is even, so tree2 is loaded, while (3,5) gives 15, so tree is loaded.
				if(((t.x*t.y)%2) == 0){
					temp+="2";
				}

				name="tree";
				prop = Instantiate(Resources.Load("props/"+temp)) as GameObject;
				prop.transform.parent = transform;
				prop.transform.localPosition = Vector3.zero;
				prop.transform.Rotate(new Vector3(0, Random.Range(0f,360f),0));
			}else if(tile.tType == Tile.tileType.GRASS){ //grass
				name="grass";
				prop = Instantiate(Resources.Load("props/grass")) as GameObject;
				prop.transform.parent = transform;
				// Grass is sunk 0.4 to 0.5 below the block and tinted slightly, with each channel
				// between 0.9 and 1.
				prop.transform.localPosition = new Vector3(0,Random.Range(-0.4f,-0.5f),0);
				prop.renderer.material.color = new Color(Random.Range(0.9f, 1f), Random.Range(0.9f, 1f), Random.Range(0.9f, 1f));
			}else if(tile.tType == Tile.tileType.ROADTRACK){ //roads and tracks
				name="roadtrack";
				prop = Instantiate(Resources.Load("props/roadtrack")) as GameObject;

				prop.transform.parent = transform;
				prop.transform.localPosition = new Vector3(0,-0.4f,0);

				//use track meterial underground
				if(tile.depth > 0){
					prop.renderer.material = MaterialLibrary.instance.Track;
				}
			}
		}
	}

	public void OnDrawGizmos(){
		// Editor-only view: draws a green sphere on cells that MinionManager flags in inrange.
		if(MinionManager.instance.inrange[tile.x, tile.y, tile.depth]){
			Gizmos.color = Color.green;
			Gizmos.DrawSphere (this.transform.position, 0.2f);
		}
	}

}
