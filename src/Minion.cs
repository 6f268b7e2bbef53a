/*
 * Moves a digging creature across the dig heat map. Every second tick of MinionManager's
 * 0.1-second clock, it reads its tile's digMap score. It then switches between idle wandering,
 * walking toward lower scores, and digging the lowest-scoring neighbour. Dug-out tiles pay their
 * value into gold, and their blocks are redrawn only when their depth is on screen.
 */
using UnityEngine;


public class Minion : Actor {
	
	public enum minionState
	{
		IDLE,
		MOVINGTOJOB,
		WORKING
	}
	
	public minionState currentState;
	public int currentJobScore = 0;
	public int ticksPerMove = 2;
	public int moveTimer = 2;
	
	public override void Hide()
	{
		this.renderer.enabled = false;
		if (light != null)
		{
			light.enabled = false;
		}
	}
	
	/// <summary>
	/// The light is on only below the surface, where LevelGen turns the daylight off.
	/// </summary>
	public override void Show()
	{
		this.renderer.enabled = true;
		if (this.depth > 0)
		{
			if (light != null)
			{
				light.enabled = true;
			}
		}
		else
		{
			if (light != null)
			{
				light.enabled = false;
			}
		}
	}
	
	public override void OnTick()
	{
		moveTimer--;
		if (moveTimer <= 0)
		{
			moveTimer = ticksPerMove;
			currentJobScore = LevelGen.instance.digMap.heatScore[x,y,depth];
			currentTile = LevelGen.instance.fullmap[x,y,depth];
			
			if (currentState == minionState.IDLE)
			{
				// Any score below 10000 starts the walk; while walking, exactly 10000 returns it
				// to IDLE and 14 or lower switches it to WORKING.
				if (currentJobScore < 10000)
				{
					currentState = minionState.MOVINGTOJOB;
				}
				else
				{
					// randomly meander
					if (!moveInDirection(facing))
					{
						facing = randomDirection(true);
					}
				}
			}
			else if (currentState == minionState.MOVINGTOJOB)
			{
				facing = faceJob(LevelGen.instance.digMap);
				
				if (currentJobScore == 10000)
				{
					currentState = minionState.IDLE;
				}
				else if (currentJobScore <= 14)
				{
					currentState = minionState.WORKING;
				}
				moveInDirection(facing);
			}
			else if (currentState == minionState.WORKING)
			{
				if (currentJobScore > 14)
				{
					currentState = minionState.MOVINGTOJOB;
				}
				else
				{
					facing = faceJob(LevelGen.instance.digMap);
					dig(facing);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts from the current score and keeps the neighbour index with a strictly lower score, so
	/// ties keep the old facing. The index is used directly as the direction for moveInDirection
	/// and dig.
	/// </summary>
	public int faceJob(HeatMap map)
	{
		int bestJobScore = currentJobScore;
		int orientation = facing;
		Tile[] ns = currentTile.getNeighbours();
		for(int i = 0; i < 10; i++)
		{
			if (ns[i] != null)
			{
				int newScore = map.heatScore[ns[i].x,ns[i].y,ns[i].depth];
				if (newScore < bestJobScore)
				{
					bestJobScore = newScore;
					orientation = i;
				}
			}
		}
		
		return orientation;
	}
	

	
	public void dig(int direction)
	{
		Tile target = currentTile.getTileInDirection(direction);
		if (target != null)
		{
			// Each dig removes one health; at zero or below, the tile's value goes to
			// ResourcesManager, the tile becomes EMPTY and loses its dig mark.
			target.health--;
			if (target.health <= 0)
			{
				target.health = 0;
				ResourcesManager.instance.collect(target.value);
				target.tType = Tile.tileType.EMPTY;
				target.markedForDig = false;
			}
			
			if (LevelGen.instance.currentDepth == target.depth)
			{
				audio.PlayOneShot(SoundLibrary.instance.randomDig());
				LevelGen.instance.localmap[target.x,target.y].digAnim();
				if (target.health <= 0)
				{
					LevelGen.instance.localmap[target.x,target.y].ChangeTile(target);
					EffectManager.instance.spawnHit(target.x, target.y, EffectManager.instance.dustHitPrefab);
				}
			}
		}
		else
		{
			Debug.Log("digging null tile");
		}
	}
}
