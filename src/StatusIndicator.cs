/*
 * Keeps the town points (set by HeatMap.updateHouseLevel) and the kills, and decides when the game
 * is over: when the town has stood and then lost every house, or when the three lords are dead.
 * OnGUI shows the points and kills, and the end of the game.
 */
using UnityEngine;

public class StatusIndicator : MonoBehaviour {

	private static StatusIndicator m_instance;
	public static StatusIndicator instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = GameObject.Find("StatusIndicator").GetComponent<StatusIndicator>();
			}
			return m_instance;
		}
	}

	public bool gameOver = false;
	public float townPoints = 0f;

	public int kills = 0;
	public int lordsKilled = 0;

	public bool townStood = false; //true once the town has had houses

	public void registerDeath(spawner.spawntype type)
	{
		kills++;
		if (type == spawner.spawntype.GRAVEBOSS || type == spawner.spawntype.HELLBOSS || type == spawner.spawntype.CULTBOSS)
		{
			lordsKilled++;
		}
		if (lordsKilled >= 3)
		{
			gameOver = true;
		}
	}

	void Update()
	{
		//every house gives town points, so none means the town has fallen
		if (townPoints > 0f)
		{
			townStood = true;
		}
		else if (townStood)
		{
			gameOver = true;
		}
	}

	void OnGUI()
	{
		GUI.Box(new Rect(Screen.width-205, 5, 200, 50), "Town points: "+townPoints+"\nKills: "+kills);
		if (gameOver)
		{
			GUI.Box(new Rect(Screen.width/2-100, Screen.height/2-25, 200, 50), "Game Over");
		}
	}
}
