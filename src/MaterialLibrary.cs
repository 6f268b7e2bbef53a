/*
 * Holds the materials and stairs mesh set in the inspector; instance finds the scene object named
 * "MaterialLibrary" on first use and caches it.
 */
using UnityEngine;

public class MaterialLibrary : MonoBehaviour {
	
	public Material Rock;
	public Material Soil;
	public Material Gold;
	public Material Gold2;
	public Material Gold3;
	public Material Ruby;
	public Material Emerald;
	public Material Grass;
	public Material Tarmac;
	public Material Track;
	public Material Fog;
	
	public Mesh StairsUp;
	
	private static MaterialLibrary m_instance;
	public static MaterialLibrary instance
	{
	
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.Find("MaterialLibrary").GetComponent<MaterialLibrary>();
            }
            return m_instance;
        }
	}
	
	

}
