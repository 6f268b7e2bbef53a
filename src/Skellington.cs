/*
 * Moves a hostile creature across the home heat map with Minion's three-state pattern, but it acts
 * every fifth tick and mostly walks at random. When its score is low enough, it attacks a home or
 * building tile beside it or under it instead of digging. Its removal reports a death of its
 * spawntype to StatusIndicator.
 */
using UnityEngine;

public class Skellington : Actor {

	public enum skellingtonState
	{
		IDLE,
		MOVINGTOJOB,
		ATTACKING
	}
	
	public skellingtonState currentState;

	public spawner.spawntype spawntype;


	public int currentJobScore = 0;
	public int ticksPerMove = 5;
	public int moveTimer = 5;
	
	public float skipMoveChance = 0.7f;
	
	/// <summary>
	/// MinionManager calls this when health is at or below zero; the death is reported before the
	/// GameObject is destroyed.
	/// </summary>
	public override void destroy()
	{
		StatusIndicator.instance.registerDeath(spawntype);
		Destroy(this.gameObject);
	}
	
	
	public override void Hide()
	{
		this.renderer.enabled = false;
		if (light != null)
		{
			light.enabled = false;
		}
	}
	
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
			currentJobScore = LevelGen.instance.homeMap.heatScore[x,y,depth];
			currentTile = LevelGen.instance.fullmap[x,y,depth];
			if (currentState == skellingtonState.IDLE)
			{
				if (currentJobScore < 10000)
				{
					currentState = skellingtonState.MOVINGTOJOB;
				}
				else
				{
					// randomly meander
					if (!moveInDirection(facing))
					{
						facing = randomDirection(false);
					}
				}
			}
			else if (currentState == skellingtonState.MOVINGTOJOB)
			{
				// A value above 0.7 comes up about 30% of the time, so roughly seven moves in ten
				// pick a random direction instead of following the heat map.
				if (Random.Range(0f,1f) > skipMoveChance)
				{
					facing = faceJob(LevelGen.instance.homeMap);
				}
				else
				{
					facing = randomDirection(false);
				}
				
				
				// As with Minion, exactly 10000 returns it to IDLE and 14 or lower switches it to
				// ATTACKING.
				if (currentJobScore == 10000)
				{
					currentState = skellingtonState.IDLE;
				}
				else if (currentJobScore <= 14)
				{
					currentState = skellingtonState.ATTACKING;
				}
				moveInDirection(facing);
			}
			else if (currentState == skellingtonState.ATTACKING)
			{
				if (currentJobScore > 14)
				{
					currentState = skellingtonState.MOVINGTOJOB;
				}
				else
				{
					facing = faceJob(LevelGen.instance.homeMap);
					attack(facing);
				}
			}
		}
	}

	/// <summary>
	/// Same rule as Minion.faceJob: only a strictly lower neighbour score changes the facing.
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
	
	public void attack(int direction)
	{
		Tile target = currentTile.getTileInDirection(direction);
		if (target != null)
		{
			
			//only attack a tile if it's a home or building - to stop the thief destroying roads and stuff
			if (target.tType == Tile.tileType.HOME || target.tType == Tile.tileType.BUILDING)
			{
				target.health--;
				if (target.health <= 0)
				{
					target.health = 0;
					target.tType = Tile.tileType.EMPTY;
					target.markedForDig = false;
				}
				
				if (LevelGen.instance.currentDepth == target.depth)
				{
					LevelGen.instance.localmap[target.x,target.y].digAnim();
					if (target.health <= 0)
					{
						LevelGen.instance.localmap[target.x,target.y].ChangeTile(target);
					}
				}
			}
			else if(currentTile.tType == Tile.tileType.HOME || currentTile.tType == Tile.tileType.BUILDING)
			{
				// Reached when the faced tile is not a home or building but the tile underfoot is;
				// that tile takes the hit instead.
				currentTile.health--;
				if (currentTile.health <= 0)
				{
					currentTile.health = 0;
					currentTile.tType = Tile.tileType.EMPTY;
					currentTile.markedForDig = false;
				}
				
				if (LevelGen.instance.currentDepth == currentTile.depth)
				{
					LevelGen.instance.localmap[currentTile.x,currentTile.y].digAnim();
					if (currentTile.health <= 0)
					{
						LevelGen.instance.localmap[currentTile.x,currentTile.y].ChangeTile(currentTile);
					}
				}
			}
		}
		else
		{
			//we're trapped back on our floor
			currentState = skellingtonState.IDLE;
		}
	}
	
	/// <summary>
	/// Damage always applies, but the hit effect spawns only while the creature is shown.
	/// </summary>
	public override void inflictDamage(int damage)
	{
		health -= damage;
		
		if (this.showing)
		{
			EffectManager.instance.spawnHit(this.x, this.y, EffectManager.instance.skeletonHitPrefab);
		
		}
	}
}
