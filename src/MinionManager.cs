/*
 * Runs the game clock. Every 0.1 seconds it regenerates the heat maps, ticks each actor, and
 * destroys and drops those at zero health or below. It then calls trigger and PostTick on the
 * survivors. steppedon and inrange are rebuilt empty each tick, so marks set during OnTick last
 * only for that tick's second pass. The spawn and place methods build actors from Resources
 * prefabs and add them to the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinionManager : MonoBehaviour 
{
	
	private static MinionManager m_instance;
	public static MinionManager instance
	{
	
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.Find("MinionManager").GetComponent<MinionManager>();
            }
            return m_instance;
        }
	}
	
	float ticklength = 0.1f;
	
	public List<Actor> actors;
	public List<spiketrap> traps;
	private float tickcounter;
	public bool[,,] steppedon;
	public bool[,,] inrange;
	
	public void StartGame()
	{
		// LevelGen.Start calls this after the map and dungeonEntrance exist; it resets the list
		// and spawns one minion at the entrance.
		steppedon = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize,LevelGen.instance.maxDepth];
		actors = new List<Actor>();
		spawnMinion(LevelGen.instance.dungeonEntrance);
	}
	
	public void OnGUI()
	{}
	
	public void spawnMinion(Tile t)
	{
		
		GameObject newMinion = Instantiate(Resources.Load("creatures/minion")) as GameObject;
		Minion minionScript = newMinion.GetComponent<Minion>();
		minionScript.health = 5;
		minionScript.moveToTile(t,false);
		subscribeActor(minionScript);
	}
	
	public void placeTrap(Tile tile)
	{
		GameObject newTrap = Instantiate(Resources.Load("props/spiketrap")) as GameObject;
		spiketrap trapScript = newTrap.GetComponent<spiketrap>();
		trapScript.moveToTile(tile, false);
		trapScript.health = 200;
		subscribeActor(trapScript);
	}
	
	public void placeSentry(Tile tile)
	{
		GameObject newSentry = Instantiate(Resources.Load("props/sentrygun")) as GameObject;
		sentrygun sentryScript = newSentry.GetComponent<sentrygun>();
		sentryScript.moveToTile(tile,false);
		sentryScript.health = 50;
		subscribeActor(sentryScript);
	}
	
	public void subscribeActor(Actor actor)
	{
		actors.Add(actor);
	}
	
	public void Update()
	{
		tickcounter -= Time.deltaTime;
		// tickcounter starts at 0, so the first Update ticks at once. After that, at most one tick
		// runs per frame, however long the frame was.
		if (tickcounter < 0f)
		{
			tickcounter = ticklength;
			LevelGen.instance.UpdateHeatMaps();
			
			List<Actor> survivingActors = new List<Actor>();
			
			steppedon = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize,LevelGen.instance.maxDepth];
			inrange = new bool[LevelGen.instance.mapSize,LevelGen.instance.mapSize,LevelGen.instance.maxDepth];
			
			foreach(Actor a in actors)
			{
				a.OnTick();
				if (a.health > 0)
				{
					survivingActors.Add(a);
				}
				else
				{
					a.destroy();
				}
			}
			
			// Actors hurt during this pass stay in the list until the next tick's health check.
			foreach(Actor a in survivingActors)
			{
				if(steppedon[a.x,a.y,a.depth])
				{
					a.trigger();
				}
				a.PostTick();
			}
			
			actors = survivingActors;
		}
	}
	
	/// <summary>
	/// Damages every actor on the target tile whose side is selected; friendlies are actors with
	/// isEnemy false.
	/// </summary>
	public void inflictDamage(Tile targettile, int damage, bool hurtFriendlies, bool hurtEnemies)
	{
		foreach(Actor a in actors)
		{
			if (a.x == targettile.x && a.y == targettile.y && a.depth == targettile.depth)
			{
				if (hurtFriendlies && !a.isEnemy)
				{
					a.inflictDamage(damage);
				}
				else if (hurtEnemies && a.isEnemy)
				{
					a.inflictDamage(damage);
				}
			}
		}
	}

}
