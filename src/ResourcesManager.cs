/*
 * Keeps the gold total; town-point income builds up in goldGenerator and is paid out in whole
 * coins.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour 
{
	private static ResourcesManager m_instance;
	public static ResourcesManager instance
	{
	
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.Find("ResourcesManager").GetComponent<ResourcesManager>();
            }
            return m_instance;
        }
	}
	
	public int gold=100;
	public float goldGenerator;
	
	
	public void Update()
	{
		// With 30 town points, 0.5 gold accrues per second, which pays one coin every 2 seconds.
		goldGenerator += StatusIndicator.instance.townPoints/60f * Time.deltaTime;
		while(goldGenerator >= 1f)
		{
			gold++;
			goldGenerator--;
		}
	}
	
	public void collect(int value)
	{
		gold+=value;
	}
	
	public bool spendGold(int spend)
	{
		if (spend > gold)
		{
			return false;
		}
		
		gold -= spend;
		return true;
	}
}
