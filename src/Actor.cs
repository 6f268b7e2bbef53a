/*
 * Base for anything that stands on the grid. It keeps the actor's grid cell, depth and tile, hides
 * or shows it when the viewed depth changes, and moves it between tiles. Subclasses override Hide,
 * Show, OnTick, PostTick, trigger and inflictDamage. moveToTile is the one place where x, y, depth
 * and currentTile change together, and for enemies it also records the tile in MinionManager's
 * steppedon grid.
 */
using UnityEngine;

/**
class for representing someone that stands on the map
 **/
public class Actor : MonoBehaviour
{
	public int x; //grid coord
	public int y;

	public int depth; //depth that we're on (y-axis world coord)

	public Tile currentTile; //the block that we're standing on
	public int health;
	public bool isEnemy;
	public int facing;

	/// <summary>
	/// Cached so that Hide and Show run only when visibility changes, not on every frame.
	/// </summary>
	public bool showing; //cached boolean to tell us if we're showing or hidden

	public float heightOffset;

	//for every tick
	public virtual void Update () {

		//update Actor visibility based on if we're on the current level or not.
		if(depth != LevelGen.instance.currentDepth && showing){
			Hide ();
			showing = false;
		}else if( depth == LevelGen.instance.currentDepth && !showing){
			Show ();
			showing = true;
		}

	}

	//remove ourselves from game
	public virtual void destroy(){
		Destroy(gameObject);
	}

	//virtual function for hiding ourself
	public virtual void Hide(){
	}

	//virtual function for showing ourselves
	public virtual void Show(){
	}

	//move to a tile manually
	public bool moveToTile(Tile t, bool anim){

		if(t == null){
			return false;
		}

		// A tile is entered if it is walkable or is grass. Otherwise nothing changes and false is
		// returned.
		if(t.walkable || t.tType == Tile.tileType.GRASS){
			x = t.x; //update cached coords
			y = t.y;
			depth = t.depth;
			currentTile = t; //update tile

			if(anim){ //move with animation
				// Animated moves add random jitter of up to ±0.25 on x and ±0.5 on z, tweened over
				// 0.15 s. heightOffset sets the world height.
				iTween.MoveTo(this.gameObject, new Vector3(x+Random.Range(-0.25f,0.25f), heightOffset, y+Random.Range(-0.5f,0.5f)), 0.15f);
			}else{
				transform.position = new Vector3(x,heightOffset, y); //move to world grid position
			}
			//mark as steppedon
			if(isEnemy){
				MinionManager.instance.steppedon[x,y,depth] = true;
			}

			return true;
		}

		return false;
	}

	//try to move in direction

	public bool moveInDirection(int direction){
		// currentTile must already be set, because the neighbour is looked up from it.
		return this.moveToTile(currentTile.getTileInDirection(direction), true);

	}

	public int randomDirection(bool orthogonal){

		int r = Random.Range(0,8); //select random direction
		// The result is 0 to 7. With orthogonal set, an odd value drops by one (for example 5
		// becomes 4), so only 0, 2, 4 and 6 come out.
		if(orthogonal && (r%2)!=0){ //if orthogonal, round down
			r-=1;
		}
		return r;
	}

	//happens every update
	public virtual void OnTick(){
		
	} 

	public virtual void PostTick(){

	}

	//enemies do things when triggered
	public virtual void trigger(){

	}

	public virtual void inflictDamage(int damage){

	}


}
