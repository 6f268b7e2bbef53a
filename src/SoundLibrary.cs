/*
 * Holds three variants each of the spike, dig and shot clips plus two music clips, and returns one
 * clip of a trio at random. instance finds the scene object named "SoundLibrary" once and caches
 * it.
 */
using UnityEngine;

public class SoundLibrary : MonoBehaviour 
{
	public AudioClip spike1;
	public AudioClip spike2;
	public AudioClip spike3;
	
	public AudioClip dig1;
	public AudioClip dig2;
	public AudioClip dig3;
	
	public AudioClip shot1;
	public AudioClip shot2;
	public AudioClip shot3;

	public AudioClip peaceful;
	public AudioClip battle;

	private static SoundLibrary m_instance;
	public static SoundLibrary instance
	{
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.Find("SoundLibrary").GetComponent<SoundLibrary>();
            }
            return m_instance;
        }
	}
	
	
	public AudioClip randomShot()
	{
		// Unity's integer Random.Range excludes the maximum, so r is 0, 1 or 2 with equal odds and
		// the default branch is not reached.
		int r = Random.Range(0,3);
		switch(r)
		{
		case 0: 
			return this.shot1;
		case 1:
			return this.shot2;
		case 2:
			return this.shot3;
		default: return null;
		}
	}
	
	public AudioClip randomSpike()
	{
		int r = Random.Range(0,3);
		switch(r)
		{
		case 0: 
			return this.spike1;
		case 1:
			return this.spike2;
		case 2:
			return this.spike3;
		default: return null;
		}
	}
	
	public AudioClip randomDig()
	{
		int r = Random.Range(0,3);
		switch(r)
		{
		case 0: 
			return this.dig1;
		case 1:
			return this.dig2;
		case 2:
			return this.dig3;
		default: return null;
		}
	}
}
