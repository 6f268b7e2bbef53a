/*
 * Builds a layered grid world and shows one layer at a time, switching layers with the mouse
 * wheel. GenerateMap fills fullmap with random Tile data, then carves stair rooms and grave sites
 * into it. It uses each Tile's placed flag so that features at one depth never overlap.
 * DisplayLevel turns a single depth slice into a fresh grid of DiggableBlock objects in localmap;
 * all other depths exist only as data. Other scripts read fullmap and the heat maps, and call
 * UpdateHeatMaps, placeBuilding and canBuild, through the instance property.
 */
using UnityEngine;

public class LevelGen : MonoBehaviour {
	
	private static LevelGen m_instance;
	/// <summary>
	/// Looks up the scene object named "LevelGen" on first use and caches its component; later
	/// calls return the cached one.
	/// </summary>
	public static LevelGen instance
	{
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.Find("LevelGen").GetComponent<LevelGen>();
            }
            return m_instance;
        }
    }
	
	public bool fogOfWarOn = true;
	public GameObject stairsBlock;
	public DiggableBlock BlockPrefab;
	
	
	/// <summary>
	/// Blocks for the depth now on screen only, indexed [x,y]; rebuilt each time DisplayLevel runs,
	/// so it matches currentDepth.
	/// </summary>
	public DiggableBlock[,] localmap;
	/// <summary>
	/// The whole world as data, indexed [x,y,depth] with depth 0 the surface; sized mapSize by
	/// mapSize by maxDepth in GenerateMap.
	/// </summary>
	public Tile[,,] fullmap;
	
	
	public HeatMap digMap;
	public HeatMap homeMap;
	public HeatMap entranceMap;
	public HeatMap treeMap;
	
	public int gold = 3;
	
	public int maxDepth = 16;
	public int currentDepth = 0;
	
	public int mapSize = 20;
	
	public Tile dungeonEntrance = null;
	
	// Use this for initialization
	void Start () {
	
		// Order matters here: fullmap and dungeonEntrance must exist before the heat maps are
		// built, before the level is drawn, and before StartGame spawns the first minion on
		// dungeonEntrance.
		GenerateMap(mapSize,maxDepth);
		
	
		digMap = new HeatMap();
		homeMap = new HeatMap();
		entranceMap = new HeatMap();
		treeMap = new HeatMap();
		CreateWater();
		
		DisplayLevel(currentDepth,mapSize);
		

        MinionManager.instance.StartGame();
	}
	
	void OnGUI()
	{
		if (StatusIndicator.instance.gameOver)
		{
			return;
		}
		GUI.TextArea(new Rect(5,25,200,25),"Depth: "+currentDepth);
	}
	
	// Update is called once per frame
	void Update () 
	{
		float mousewheel = Input.GetAxis("Mouse ScrollWheel");
		int newDepth = currentDepth;
		// Scrolling up moves one level shallower and scrolling down one level deeper; the result
		// is clamped to 0..maxDepth-1, so with maxDepth 16 the view stops at depth 15.
		if (mousewheel > 0f)
		{
			newDepth-=1;
		}
		else if (mousewheel < 0f)
		{
			newDepth+=1;
			
		}
		
		if (newDepth < 0)
		{
			newDepth = 0;
		}
		else if (newDepth >= maxDepth)
		{	
			newDepth = maxDepth-1;
		}
		
		// Blocks are rebuilt only when the depth actually changes, not every frame; the build
		// placer's actor is moved to the new depth so it stays on the shown layer.
		if (newDepth != currentDepth)
		{
			currentDepth = newDepth;
			DisplayLevel(currentDepth,mapSize);
			
			if(BuildMenu.buildPlacer != null)
			{
				Actor buildPlacerActor = BuildMenu.buildPlacer.GetComponent<Actor>();
				if (buildPlacerActor != null)
				{
					buildPlacerActor.depth = currentDepth;
				}
			}
		}
	}
	
	/// <summary>
	/// All four maps are regenerated before fog and house level are updated, so those two steps see
	/// this tick's scores; MinionManager calls this once per tick before any actor acts.
	/// </summary>
	public void UpdateHeatMaps()
	{
		//generate
		digMap.generateDigMap();
		homeMap.generateHomeMap();
		entranceMap.generateEntranceMap();
		treeMap.generateTreeMap();
		
		digMap.updateFog();
		entranceMap.updateHouseLevel();
	}
	
	
	
	void CreateWater()
	{
	
		
		GameObject waterPrefab = Resources.Load("Water") as GameObject;
		
		// Spawns water in a five-tile border around the map: for mapSize 20 the loops cover -5..24
		// on both axes, 900 cells, skip the 400 inside the map and leave 500 water objects.
		for( int i = -5; i < mapSize+5; i++ )
		{
			for( int j = -5; j < mapSize+5; j++ )
			{
				if ( i < 0 || i >= mapSize || j < 0 || j >= mapSize )
				{
					GameObject o = Instantiate(waterPrefab) as GameObject;
					Water w = o.GetComponent<Water>();
					w.x = i;
					w.y = j;
				}
			}
		}
	}
	
	
	void GenerateMap(int size, int depth)
	{
		fullmap = new Tile[size,size,depth];

		for( int x = 0; x < size; x++ )
		{
			for( int y = 0; y < size; y++ )
			{
				for ( int z = 0; z < depth; z++ )
				{
					fullmap[x,y,z] = Tile.randomTile(x,y,z);
				}
			}
		}
		
		//first stairsdown block placed at the center - this will be the entrance to the goblin caves and the fist stairs
		//down
		
		int startx = mapSize/2;
		int starty = mapSize/2;
		
		// placeStairRoom also turns fullmap[centre,centre,0] into STAIRSDOWN, and that surface
		// tile becomes dungeonEntrance.
		placeStairRoom(startx,starty,1);
		
		dungeonEntrance = fullmap[startx,starty,0];
		dungeonEntrance.discovered = true;
		
		
		// Integer Random.Range excludes its upper bound, so x and y fall in 2..mapSize-3 (2..17
		// for mapSize 20). This keeps the checkSpace windows and the 3x3 rooms inside the array.
		for( int depthnum = 2; depthnum < maxDepth; depthnum++ )
		{
			int stairx = Random.Range(2,mapSize-2);
			int stairy = Random.Range(2,mapSize-2);
			
			// The spot must be clear on this depth and the one above, because placeStairRoom also
			// writes the STAIRSDOWN tile at depthnum-1.
			while(checkSpace(stairx,stairy,depthnum) == false || checkSpace(stairx,stairy,depthnum-1) == false )
			{
				stairx = Random.Range(2,mapSize-2);
				stairy = Random.Range(2,mapSize-2);
			}
		
			placeStairRoom(stairx,stairy,depthnum);
			
			// markAsPlaced has just flagged the window checkSpace reads at this spot, so this loop
			// always draws a new position for the grave site.
			while(checkSpace(stairx,stairy,depthnum) == false )
			{
				stairx = Random.Range(2,mapSize-2);
				stairy = Random.Range(2,mapSize-2);
			}
			
			// Depths not divisible by five get a graveyard. With the default maxDepth of 16,
			// depths 5, 10 and 15 get the boss layout instead; any other multiple of five would
			// get neither.
			if (depthnum % 5 != 0 )
			{
				placegraveyard(stairx,stairy,depthnum);
			}
			else if (depthnum == 5 || depthnum == 10 || depthnum == 15) //the original set (because there are no more)
			{
				placeLordSkellington(stairx,stairy,depthnum);
			}
			
					
			while(checkSpace(stairx,stairy,depthnum) == false )
			{
				stairx = Random.Range(2,mapSize-2);
				stairy = Random.Range(2,mapSize-2);
			}
			
			// Depths 4, 9 and 14 get a second graveyard, at the fresh clear spot drawn just above.
			if (depthnum == 4 || depthnum == 9 || depthnum == 14) //the visitable graveyard sites
			{
				placegraveyard(stairx,stairy,depthnum);
			}
		}
		
		// On the surface, the tiles one and two steps lower in y from the entrance become a road
		// track and a home.
		fullmap[startx,starty-1,0].tType = Tile.tileType.ROADTRACK;
		
		fullmap[startx,starty-2,0].tType = Tile.tileType.HOME;
		
	}
	
	/// <summary>
	/// Only depth 0 keeps the daylight on. Fog takes the background colour, so surface and
	/// underground each fade into their own colour.
	/// </summary>
	void DisplayLevel(int depth, int size)
	{
		//change the colour for the level
		
		if (depth == 0)
		{
			Camera.main.backgroundColor = new Color(0.078125f,0.53515625f,0.8046875f);
			GameObject.Find("DayLight").GetComponent<Light>().enabled = true;
		}
		else
		{
			Camera.main.backgroundColor = new Color(0.1171875f,0.10546875f,0.08984375f);
			GameObject.Find("DayLight").GetComponent<Light>().enabled = false;
		}
		
		RenderSettings.fogColor = Camera.main.backgroundColor;
		
		
		//delete the existing blocks
		GameObject[] previousBlocks = GameObject.FindGameObjectsWithTag("tile");
		
		foreach(GameObject gob in previousBlocks)
		{
			Destroy(gob);
		}
		
		localmap = new DiggableBlock[size,size];
		
		
		
		for (int i = 0; i < size; i++)
		{
			for(int j = 0; j < size; j++ )
			{
				// Tile (i,j) is placed at world position (i,0,j), so tile y runs along world z.
				localmap[i,j] = getTilePrefab(fullmap[i,j,depth]);
				localmap[i,j].transform.parent = this.transform;
				localmap[i,j].transform.position = new Vector3(i,0,j);
				
			}
		}
	}		
	
	
	/// <summary>
	/// Creates one block from BlockPrefab and has it take on the given Tile.
	/// </summary>
	DiggableBlock getTilePrefab(Tile t)
	{
		DiggableBlock tileblock = Instantiate(BlockPrefab) as DiggableBlock;
		tileblock.ChangeTile(t);
		return tileblock;
	}
	
	
	/// <summary>
	/// Scans columns xpos-2..xpos+1 and rows ypos-2..ypos+1, a 4x4 window, and returns false at the
	/// first placed tile; for xpos 10 that is x 8..11.
	/// </summary>
	bool checkSpace(int xpos,int ypos, int depth)
	{
		for( int i = xpos - 2; i < xpos+2; i++ )
		{
			for( int j = ypos - 2; j < ypos + 2; j++ )
			{
				if(fullmap[i,j,depth].placed)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Flags the same 4x4 window that checkSpace reads, so a later checkSpace at this spot returns
	/// false.
	/// </summary>
	void markAsPlaced(int xpos, int ypos, int depth)
	{
		for( int i = xpos - 2; i < xpos+2; i++ )
		{
			for( int j = ypos - 2; j < ypos + 2; j++ )
			{
				fullmap[i,j,depth].placed = true;
			}
		}		
	}
	
	void placeStairRoom(int xpos, int ypos, int depth)
	{	
		//behind the centre is the stairs to the room above
		fullmap[xpos,ypos,depth-1].tType = Tile.tileType.STAIRSDOWN; //creates the above level by the side effect on the tile
		
		fullmap[xpos-1,ypos-1,depth].tType = Tile.tileType.EMPTY;
		fullmap[xpos,ypos-1,depth].tType = Tile.tileType.EMPTY;
		fullmap[xpos+1,ypos-1,depth].tType = Tile.tileType.EMPTY;
		
		fullmap[xpos-1,ypos,depth].tType = Tile.tileType.EMPTY;
		fullmap[xpos,ypos,depth].tType = Tile.tileType.STAIRS;
		fullmap[xpos+1,ypos,depth].tType = Tile.tileType.EMPTY;
		
		fullmap[xpos-1,ypos+1,depth].tType = Tile.tileType.EMPTY;
		fullmap[xpos,ypos+1,depth].tType = Tile.tileType.EMPTY;
		fullmap[xpos+1,ypos+1,depth].tType = Tile.tileType.EMPTY;
		
		markAsPlaced(xpos,ypos,depth);
	}
	
	/// <summary>
	/// Turns a 3x3 block into GRAVE tiles, each worth depth%5 (2 at depth 7, 4 at depth 4). A
	/// minion that digs one out passes that value to ResourcesManager.collect.
	/// </summary>
	void placegraveyard(int xpos, int ypos, int depth)
	{
		fullmap[xpos-1,ypos-1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos-1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos+1,ypos-1,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos+1,ypos,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos+1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos+1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos+1,ypos+1,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos-1,depth].value = depth%5;
		fullmap[xpos,ypos-1,depth].value = depth%5;
		fullmap[xpos+1,ypos-1,depth].value = depth%5;
		
		fullmap[xpos-1,ypos,depth].value = depth%5;
		fullmap[xpos,ypos,depth].value = depth%5;
		fullmap[xpos+1,ypos,depth].value = depth%5;
		
		fullmap[xpos-1,ypos+1,depth].value = depth%5;
		fullmap[xpos,ypos+1,depth].value = depth%5;
		fullmap[xpos+1,ypos+1,depth].value = depth%5;
		
		markAsPlaced(xpos,ypos,depth);
	}
	
	/// <summary>
	/// Same 3x3 GRAVE layout, but the centre is a BOSS tile worth 1 and the surrounding graves are
	/// worth 0.
	/// </summary>
	void placeLordSkellington(int xpos, int ypos, int depth)
	{
		fullmap[xpos-1,ypos-1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos-1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos+1,ypos-1,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos,depth].tType = Tile.tileType.BOSS;
		fullmap[xpos+1,ypos,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos+1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos,ypos+1,depth].tType = Tile.tileType.GRAVE;
		fullmap[xpos+1,ypos+1,depth].tType = Tile.tileType.GRAVE;
		
		fullmap[xpos-1,ypos-1,depth].value = 0;
		fullmap[xpos,ypos-1,depth].value = 0;
		fullmap[xpos+1,ypos-1,depth].value = 0;
		
		fullmap[xpos-1,ypos,depth].value = 0;
		fullmap[xpos,ypos,depth].value = 1;
		fullmap[xpos+1,ypos,depth].value = 0;
		
		fullmap[xpos-1,ypos+1,depth].value = 0;
		fullmap[xpos,ypos+1,depth].value = 0;
		fullmap[xpos+1,ypos+1,depth].value = 0;
		
		markAsPlaced(xpos,ypos,depth);
	}
	
	/// <summary>
	/// Changes the tile on the currently shown depth, clears its dig mark and redraws its block in
	/// localmap, which holds currentDepth. Returns false only for a null tile; the range check
	/// lives in canBuild, not here.
	/// </summary>
	public bool placeBuilding(int xpos, int ypos, Tile.tileType ttype, int health )
	{
		Tile target = fullmap[xpos,ypos, currentDepth];
		if (target != null)
		{
			target.tType = ttype;
			target.health = health;
			target.markedForDig = false;
			this.localmap[xpos,ypos].ChangeTile(this.localmap[xpos,ypos].tile);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns false for any coordinate or depth outside the map; otherwise returns the tile's
	/// buildable flag.
	/// </summary>
	public bool canBuild(int xpos, int ypos, int depth)
	{
		if (xpos >= 0 && xpos < instance.mapSize && ypos >= 0 && ypos < instance.mapSize
		&& depth >= 0 && depth < instance.maxDepth)
		{
			return fullmap[xpos, ypos, depth].buildable;
		}
		return false;
	}
}
