/*
 * Builds distance fields over LevelGen.fullmap and runs two passes that use them. Each generate
 * method resets heatScore and visited to the map's size, seeds its source tiles with 0 and
 * everything else with 10000, and then floodFill spreads cost outward over walkable tiles: 10 per
 * orthogonal or depth step and 14 per diagonal. An instance holds one field at a time, so LevelGen
 * keeps separate instances such as entranceMap and treeMap. updateHouseLevel reads those two, so
 * they must be generated first.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeatMap {

	/// <summary>
	/// 10000 means unreached. Lower values mean a cheaper path to the nearest source.
	/// </summary>
	public int[,,] heatScore; //stores the scores

	/// <summary>
	/// Marks tiles already queued, so each tile is expanded at most once.
	/// </summary>
	public bool[,,] visited; //cached visited array

	//show areas with current discovered as discovered (exposing fog)
	public void updateFog(){
		Tile temp;

		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){

					temp = map[i,j,k];
					// Only discovered walkable tiles reveal their neighbours. Because the sweep
					// runs in array order, a tile revealed earlier in the same call can reveal
					// further tiles, so discovery can spread more than one ring per call.
					if(temp.discovered && temp.walkable){
						Tile[] neighbours = temp.getNeighbours();
						
						foreach (Tile t in neighbours){
							if(t!=null){
								t.discovered = true;
							}
						}
					}
				}
			}
		}

	}

	//update how good the home is based on available resources and tree access, also draws levels on houses
	public void updateHouseLevel(){

		// Each house adds 0.25, plus 0.75 if it reaches the entrance, plus 2 if it is also near a
		// tree. For example, one house that reaches the entrance and sits next to a tree gives
		// 3.0.
		float points = 0f;

		Tile temp;
		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){

					temp = map[i,j,k];
					if(temp.tType == Tile.tileType.HOME){
						points += 0.25f; //add value to minionPoints

						// A score below 10000 means floodFill reached this tile from the entrance
						// within its iteration limit.
						if(LevelGen.instance.entranceMap.heatScore[temp.x, temp.y, temp.depth] < 10000){ //if acessbile to entrance, claim to be a village level home (lv 2)
							points += 0.75f;
	
							// Levels only ever rise here. A house that loses access keeps its
							// level.
							if(temp.value <2){
								temp.value = 2;
								// The block is redrawn only when the house's depth is on screen,
								// because localmap holds only the current depth's blocks.
								if(LevelGen.instance.currentDepth == temp.depth){
									LevelGen.instance.localmap[temp.x,temp.y].ChangeTile(temp);
								}
							}

							//if close to tree, be a city level home (lv 3)
							if(LevelGen.instance.treeMap.heatScore[temp.x, temp.y, temp.depth] <= 14){ //one space away (diagonal heatscore = 14)
								points +=2f;

								if(temp.value < 3){
									temp.value = 3;
									if(LevelGen.instance.currentDepth == temp.depth){
										LevelGen.instance.localmap[temp.x,temp.y].ChangeTile(temp);
									}
								}
							}
						}
					}
				}
			}
		}

		StatusIndicator.instance.townPoints = points;
	}

	//flood fill heatscore on all tiles originating from openlist
	private void floodFill(List<Tile> openList, bool ignoregrass){

		// Expands in breadth-first rings, at most 50 of them. Tiles farther out stay at 10000.
		for(int i =0; i < 50; i++){ //clamp max iterations to 50

			List<Tile> newlist = new List<Tile>(); //prepare new open list

			foreach (Tile t in openList){ //for each tile in list
				
				// Each tile is expanded once, using its score at the moment it is expanded.
				int score = heatScore[t.x, t.y, t.depth];
				
				Tile[] neighbours = t.getNeighbours();
				for (int j = 0; j< neighbours.Length; j++){
					if(neighbours[j]!=null){
						
						// ignoregrass lets grass tiles carry the fill even though they are not
						// walkable.
						if(neighbours[j].walkable || (ignoregrass == true && neighbours[j].tType == Tile.tileType.GRASS)){ //if this tile is walkable, or we're ignoring grass

							int tilescore = score;
							// The neighbour index sets the step cost: above 7 is a depth step,
							// even is orthogonal, and odd is diagonal. For example, two diagonal
							// steps from a source give 28.
							if(j > 7){ //only move up or down a depth
								tilescore += 10;
							}else if(j%2 == 0){  //orthogonal neighbour
								tilescore += 10;
							}else{ //diagonal neighbour
								tilescore += 14;
							}

							// Keeps the lowest score over all the paths found.
							if(heatScore[neighbours[j].x, neighbours[j].y, neighbours[j].depth] > tilescore ){ //if this tile has a greater heat than the neighbour's current heat
								heatScore[neighbours[j].x, neighbours[j].y, neighbours[j].depth] = tilescore; //update neighbour's heat
							}

							if(!visited[neighbours[j].x, neighbours[j].y, neighbours[j].depth]){ //if we havn't visited this tile, add to openlist
								visited[neighbours[j].x, neighbours[j].y, neighbours[j].depth] = true;
								newlist.Add(neighbours[j]);
							}
						}
					}
				}
			}
			
			// Stops early once a ring adds no new tiles.
			if(newlist.Count == 0){ //if we're done, return
				break;
			}

			openList = newlist;
		}
	}

	//generate entrance map from dungeonloc
	public void generateEntranceMap(){

		heatScore = new int[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		visited = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];

		List<Tile> openList = new List<Tile>();

		//prepare all tiles
		Tile temp;
		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){
					temp = map[i,j,k];
					// Every tile is reset, and the arrays are sized mapSize × mapSize × maxDepth
					// to match fullmap.
					heatScore[temp.x, temp.y, temp.depth] = 10000; //set high pf

					visited[temp.x, temp.y, temp.depth] = false; //set to unvisited
				}
			}
		}
		
		//set start tile to pf
		Tile start = LevelGen.instance.dungeonEntrance;
		// The dungeon entrance is the only source.
		heatScore[start.x,start.y,start.depth] = 0;
		visited[start.x,start.y,start.depth] = true;
		openList.Add(start);
		
		floodFill(openList, false); //flood fill from start and don't ignore grass
	}

	//generate tree map from soil tiles
	public void generateTreeMap(){
		heatScore = new int[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		visited = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];

		List<Tile> openList = new List<Tile>();
		
		//prepare all tiles
		Tile temp;
		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){
					temp = map[i,j,k];
					if(temp.tType == Tile.tileType.TREE){
						// Every tree is a source, so each score is the distance to the nearest
						// tree.
						heatScore[temp.x, temp.y, temp.depth] = 0; //set to pf = 0
						visited[temp.x, temp.y, temp.depth] = true;
						openList.Add(temp);
					}else{ //else init to high pf
						heatScore[temp.x, temp.y, temp.depth] = 10000;
						visited[temp.x, temp.y, temp.depth] = false;
					}
				}
			}
		}

		floodFill(openList, false); //flood fill and don't ignore grass
	}

	//draw the home map
	public void generateHomeMap(){
		heatScore = new int[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		visited = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		
		List<Tile> openList = new List<Tile>();
		
		//prepare all tiles
		Tile temp;
		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){
					temp = map[i,j,k];
					if(temp.tType == Tile.tileType.HOME){
						heatScore[temp.x, temp.y, temp.depth] = 0; //set to pf = 0
						visited[temp.x, temp.y, temp.depth] = true;
						openList.Add(temp); //add to startlist
					}else{ //else init to high pf
						heatScore[temp.x, temp.y, temp.depth] = 10000;
						visited[temp.x, temp.y, temp.depth] = false;
					}
				}
			}
		}
		
		floodFill(openList, true); //flood fill from start and ignore grass
	}

	//generate map for closeness to tiles to dig
	public void generateDigMap(){
		heatScore = new int[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		visited = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize, LevelGen.instance.maxDepth];
		
		List<Tile> openList = new List<Tile>();
		
		//prepare all tiles
		Tile temp;
		Tile[,,] map = LevelGen.instance.fullmap;
		
		for(int i = 0; i < map.GetLength(0); i++){
			for(int j = 0; j < map.GetLength(1); j++){
				for(int k = 0; k < map.GetLength(2); k++){
					temp = map[i,j,k];
					// Tiles marked for digging are the sources, and the fill spreads from them
					// into walkable or grass neighbours.
					if(temp.markedForDig){
						heatScore[temp.x, temp.y, temp.depth] = 0; //set to pf = 0
						visited[temp.x, temp.y, temp.depth] = true;
						openList.Add(temp); //add to startlist
					}else{ //else init to high pf
						heatScore[temp.x, temp.y, temp.depth] = 10000;
						visited[temp.x, temp.y, temp.depth] = false;
					}
				}
			}
		}
		
		floodFill(openList, true); //flood fill from start and ignore grass
	}
}
