/*
 * One cell of the level, held in LevelGen.fullmap. Setting tType also sets what the type implies:
 * whether it is a solid block, can be walked on or built on, and how many digs or hits it takes.
 * getNeighbours gives the eight cells round it by direction (0 north, then clockwise; even is
 * orthogonal, odd diagonal), and the cells that stairs lead to.
 */
using UnityEngine;

public class Tile {

	public enum tileType {EMPTY, ROCK, SOIL, GOLD, RUBY, EMERALD, GRASS, TREE, ROADTRACK, HOME, BUILDING, STAIRS, STAIRSDOWN, GRAVE, BOSS};

	public int x; //grid coord
	public int y;
	public int depth;

	public int health; //digs or hits left
	public int value; //gold in ore, skeletons left in a grave, level of a house

	public bool walkable;
	public bool isBlock;
	public bool buildable;
	public bool discovered; //not under the fog of war
	public bool markedForDig;
	public bool placed; //taken by a room while the level is generated

	private static int[] dirX = {0, 1, 1, 1, 0, -1, -1, -1};
	private static int[] dirY = {1, 1, 0, -1, -1, -1, 0, 1};

	private tileType m_tType;
	public tileType tType {
		get {
			return m_tType;
		}
		set {
			m_tType = value;
			isBlock = value == tileType.ROCK || value == tileType.SOIL || value == tileType.GOLD || value == tileType.RUBY || value == tileType.EMERALD;
			walkable = value == tileType.EMPTY || value == tileType.ROADTRACK || value == tileType.HOME || value == tileType.BUILDING
				|| value == tileType.STAIRS || value == tileType.STAIRSDOWN || value == tileType.GRAVE || value == tileType.BOSS;
			buildable = value == tileType.EMPTY || value == tileType.GRASS;

			switch(value){
			case tileType.SOIL:
				health = 3;
				break;
			case tileType.GOLD:
			case tileType.BUILDING:
				health = 5;
				break;
			case tileType.RUBY:
			case tileType.EMERALD:
				health = 8;
				break;
			case tileType.HOME:
				health = 10;
				break;
			default:
				health = 0;
				break;
			}
		}
	}

	//make a tile for a new level: grass on the surface, ore, rock or soil below
	public static Tile randomTile(int x, int y, int depth){
		Tile t = new Tile();
		t.x = x;
		t.y = y;
		t.depth = depth;

		if(depth == 0){
			t.tType = tileType.GRASS;
			t.discovered = true; //the surface is seen
			return t;
		}

		float r = Random.Range(0f, 1f);
		if(r < 0.2f){
			t.tType = tileType.ROCK;
		}else if(r < 0.3f){
			t.tType = tileType.GOLD;
			t.value = Random.Range(1, 4);
		}else if(r < 0.32f){
			t.tType = tileType.RUBY;
			t.value = 10;
		}else if(r < 0.34f){
			t.tType = tileType.EMERALD;
			t.value = 20;
		}else{
			t.tType = tileType.SOIL;
		}
		return t;
	}

	//0-7 the cells round us by direction, 8 the cell above our stairs, 9 the cell below our stairs down
	public Tile[] getNeighbours(){
		Tile[] neighbours = new Tile[10];
		Tile[,,] map = LevelGen.instance.fullmap;

		for(int i = 0; i < 8; i++){
			int nx = x + dirX[i];
			int ny = y + dirY[i];
			if(nx >= 0 && ny >= 0 && nx < map.GetLength(0) && ny < map.GetLength(1)){
				neighbours[i] = map[nx, ny, depth];
			}
		}

		if(tType == tileType.STAIRS && depth > 0){
			neighbours[8] = map[x, y, depth-1];
		}
		if(tType == tileType.STAIRSDOWN && depth < map.GetLength(2)-1){
			neighbours[9] = map[x, y, depth+1];
		}
		return neighbours;
	}

	public Tile getTileInDirection(int direction){
		return getNeighbours()[direction];
	}
}
