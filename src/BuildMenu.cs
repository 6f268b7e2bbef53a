/*
 * Draws the IMGUI build menu with the gold total and one button per build option. Each button sets
 * the static currentMode and swaps the static buildPlacer preview object, which BuildPlacer reads
 * every frame. The road, house and tree buttons are drawn only at depth 0, so those modes can only
 * be chosen on the surface. The cantBuild marker is created once in Start and moved around rather
 * than recreated.
 */
using UnityEngine;

public class BuildMenu : MonoBehaviour {

	public enum buildMode {DIG, SPIKETRAP, SENTRY, ROADTRACK, HOME, TREE}; //current buildmenu state
	public static buildMode currentMode = buildMode.DIG;

	public static GameObject buildPlacer;
	public static GameObject cantBuild;

	/// <summary>
	/// Recomputed at the end of every OnGUI call. BuildPlacer checks it and ignores clicks while it
	/// is true.
	/// </summary>
	public static bool cursorOnGUI = false; //true if cursor is over GUI (don't process mouseclicks)

	// Use this for initialization
	public void Start () {

		cantBuild = Instantiate(Resources.Load("props/cantbuild")) as GameObject;
	}
	
	// Update is called once per frame
	public void OnGUI () {
		if(StatusIndicator.instance.gameOver){
			return;
		}

		string techstring = "Track";

		if(LevelGen.instance.currentDepth == 0){
			techstring = "Road";
		}

		GUI.Box(new Rect(5, 150, 200, 200), "Gold: "+ResourcesManager.instance.gold); 

		if(GUI.Button(new Rect(10,170,90,50),"Dig\nFREE")){
			currentMode = buildMode.DIG;
			// Dig mode has no preview object, so BuildPlacer's null check skips placement. The
			// cant-build marker is parked at height 1000, out of view.
			Destroy(buildPlacer);
			cantBuild.transform.position = new Vector3(0f, 1000f, 0f);
		}

		if(LevelGen.instance.currentDepth == 0){
			if(GUI.Button(new Rect(105,170,90,50), techstring+"\n"+BuildPlacer.COST_ROAD)){
				currentMode = buildMode.ROADTRACK;
				Destroy(buildPlacer);
				// Each mode destroys the previous preview before loading its own prefab, so only
				// one preview exists at a time.
				buildPlacer = Instantiate(Resources.Load("props/roadtrack")) as GameObject;

			}
			
			if(GUI.Button(new Rect(10,230,90,50), "House\n"+100)){
				currentMode = buildMode.HOME;
				Destroy(buildPlacer);
				buildPlacer = Instantiate(Resources.Load("props/home")) as GameObject;
			}
			
			if(GUI.Button(new Rect(105,230,90,50), "Tree\n"+BuildPlacer.COST_TREE)){
				currentMode = buildMode.TREE;
				Destroy(buildPlacer);
				buildPlacer = Instantiate(Resources.Load("props/tree")) as GameObject;
			}
		}

		if(GUI.Button(new Rect(10,290,90,50), "Spike Trap\n"+20)){
			currentMode = buildMode.SPIKETRAP;
			Destroy(buildPlacer);
			buildPlacer = Instantiate(Resources.Load("props/spiketrap")) as GameObject;

		}
		
		if(GUI.Button(new Rect(105,290,90,50),"Sentry Gun\n"+50)){
			currentMode = buildMode.SENTRY;
			Destroy(buildPlacer);
			buildPlacer = Instantiate(Resources.Load("props/sentrygun")) as GameObject;
		}


		// The test covers the menu's box, in GUI coordinates.
		cursorOnGUI = new Rect(5,150,200,200).Contains(Event.current.mousePosition);

	}
}
