// The host: stands in for the Unity player and the game's scene. It builds in code what the scene
// and the prefabs held, runs frames of 0.05 s, turns typed commands into input and prints a text view
// of what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Every member is static and works on the one scene that Load builds, so Command and View need a
/// Load first: both read Camera.main, which indexes the first object tagged MainCamera.
/// </summary>
public static class Game
{
	/// <summary>
	/// Command returns this for an unknown command, an empty line, a missing argument or a number
	/// that does not parse.
	/// </summary>
	public const string Help = "commands: wait S | press LABEL | click X Y | hover X Y | wheel N | pan H V S | show | quit\n";

	/// <summary>
	/// Maps a material or prop name to its map character. Several names share one character, such
	/// as the three spawns as '+'. Cell prints '.' for any name not listed here.
	/// </summary>
	static Dictionary<string, char> legend = new Dictionary<string, char> {
		{ "Fog", '?' }, { "Rock", '#' }, { "Soil", ':' }, { "Gold", '1' }, { "Gold2", '2' }, { "Gold3", '3' }, { "Ruby", 'r' }, { "Emerald", 'e' },
		{ "grass", ',' }, { "roadtrack", '=' }, { "shack", 'h' }, { "home_sm", 'H' }, { "home", 'M' }, { "tree", 'T' }, { "tree2", 'T' },
		{ "stairs", '<' }, { "stairsdown", '>' }, { "gravespawn", '+' }, { "hellspawn", '+' }, { "cultspawn", '+' },
		{ "graveboss", 'L' }, { "hellboss", 'L' }, { "cultboss", 'L' } };

	public static void Main(string[] args)
	{
		// With no argument the tick count seeds UnityEngine.Random. Passing the same number again
		// reseeds it the same way.
		Load(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		Console.Write(View());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Console.Write(Command(line));
	}

	// A new game: the scene, the prefabs under their Resources paths, and one frame.
	public static void Load(int seed)
	{
		// Reset empties the scene, the pending destroys and the registered prefabs, so a second
		// Load starts from nothing.
		Engine.Reset();
		UnityEngine.Random.seed = seed;
		BuildMenu.currentMode = BuildMenu.buildMode.DIG; // statics start anew, as in a new player
		BuildMenu.buildPlacer = null;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 10f;
		camera.AddComponent<CamController>();
		// With orthographicSize 10 and a 768-pixel screen there are 768 / 2 / 10 = 38.4 pixels per
		// unit. From here the screen spans world z from -0.5 to 19.5 and x from about -3.8 to
		// 22.8.
		camera.transform.position = new Vector3(9.5f, 20f, 9.5f);
		new GameObject("DayLight").AddComponent<Light>();

		// Prefab takes the block out of the scene, so only the copies LevelGen makes are updated
		// and hit by clicks; the tag and collider travel with those copies.
		GameObject block = Prefab("block");
		block.tag = "tile";
		block.AddComponent<Collider>();
		new GameObject("LevelGen").AddComponent<LevelGen>().BlockPrefab = block.AddComponent<DiggableBlock>();
		new GameObject("MinionManager").AddComponent<MinionManager>();
		new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
		new GameObject("StatusIndicator").AddComponent<StatusIndicator>();
		Fill<Material>(new GameObject("MaterialLibrary").AddComponent<MaterialLibrary>());
		Fill<AudioClip>(new GameObject("SoundLibrary").AddComponent<SoundLibrary>());
		EffectManager effects = new GameObject("EffectManager").AddComponent<EffectManager>();
		effects.dustHitPrefab = Prefab("effects/dusthit");
		effects.skeletonHitPrefab = Prefab("effects/skeletonhit");
		effects.shotPrefab = Prefab("effects/shot");
		effects.shotPrefab.AddComponent<LineRenderer>();
		GameObject menu = new GameObject("BuildMenu");
		menu.AddComponent<BuildMenu>();
		menu.AddComponent<BuildPlacer>();
		new GameObject("Cursor").AddComponent<FollowMouse>();
		GameObject ground = new GameObject("Ground");
		// This slab lies below the tiles, so a downward click ray that misses every tile still
		// hits something.
		ground.AddComponent<Collider>().size = new Vector3(1000f, 1f, 1000f);
		ground.transform.position = new Vector3(9.5f, -1f, 9.5f);

		foreach (string p in new[] { "cantbuild", "roadtrack", "home", "home_sm", "shack", "tree", "tree2", "grass", "stairs", "stairsdown" })
			Prefab("props/" + p);
		string[] spawners = { "gravespawn", "hellspawn", "cultspawn", "graveboss", "hellboss", "cultboss" };
		// The index is cast to spawntype, so the array must follow the enum's order: gravespawn
		// becomes GRAVE (0) and cultboss becomes CULTBOSS (5).
		for (int i = 0; i < spawners.Length; i++) Prefab("props/" + spawners[i]).AddComponent<spawner>().type = (spawner.spawntype)i;
		GameObject trap = Prefab("props/spiketrap");
		trap.AddComponent<AudioSource>();
		trap.AddComponent<spiketrap>();
		GameObject sentry = Prefab("props/sentrygun");
		sentry.AddComponent<AudioSource>();
		sentry.AddComponent<sentrygun>();
		GameObject minion = Prefab("creatures/minion");
		minion.AddComponent<AudioSource>();
		minion.AddComponent<Minion>();
		Prefab("creatures/skellington").AddComponent<Skellington>();
		Prefab("Water").AddComponent<Water>();
		// This first frame runs every Start before the first view is printed.
		Engine.Frame();
	}

	// A blank placeholder with a renderer, loadable under path.
	static GameObject Prefab(string path)
	{
		// The object is named after the last path segment: "props/home_sm" gives "home_sm".
		// Instantiate copies that name, and Cell looks it up in legend.
		GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		g.AddComponent<Renderer>();
		Resources.Register(path, g);
		return g;
	}

	// Blank assets, named after the library's fields.
	static void Fill<T>(object library) where T : UnityEngine.Object, new()
	{
		// Every public field of type T gets a new blank asset named after the field. A Material
		// field named Rock would give a material named "Rock", the name Cell looks up in legend.
		foreach (FieldInfo f in library.GetType().GetFields())
			if (f.FieldType == typeof(T)) f.SetValue(library, new T { name = f.Name });
	}

	public static string Command(string line)
	{
		// Empty entries are dropped, so runs of spaces between words do no harm.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.Length > 0 ? w[0] : "")
			{
				case "wait":
					// Each second is 20 frames of 0.05 s, so "wait 1.5" runs 30 frames.
					Frames(Number(w[1]));
					return "";
				case "press":
					// The label is the rest of the line after "press", with inner spaces kept.
					// GUI.Button fires once, for the first button whose text starts with it. If no
					// button matches, the label stays set for later frames.
					GUI.pressed = line.Trim().Substring(5).Trim();
					Engine.Frame();
					return "";
				case "click":
				case "hover":
					// The grid cell (x, y) becomes a screen point a quarter unit east and south of
					// world (x, 0, y). The mouse stays there after the command.
					Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(int.Parse(w[1]) + 0.25f, 0f, int.Parse(w[2]) - 0.25f));
					// Only a click holds the button down, and only for this one frame.
					Input.mouseDown = w[0] == "click";
					Engine.Frame();
					Input.mouseDown = false;
					return "";
				case "wheel":
					// Each step of N is one frame at 0.1 of scroll in N's direction: "wheel -3"
					// gives three frames at -0.1.
					for (int i = 0; i < Math.Abs(int.Parse(w[1])); i++)
					{
						Input.axes["Mouse ScrollWheel"] = Math.Sign(int.Parse(w[1])) * 0.1f;
						Engine.Frame();
					}
					Input.axes.Clear();
					return "";
				case "pan":
					// Both axes are held for S seconds' worth of frames, then every axis is
					// cleared.
					Input.axes["Horizontal"] = Number(w[1]);
					Input.axes["Vertical"] = Number(w[2]);
					Frames(Number(w[3]));
					Input.axes.Clear();
					return "";
				case "show":
					return View();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
		return Help;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(float seconds)
	{
		// Seconds are rounded to whole frames: 0.3 gives 6 frames, and anything under half a frame
		// gives none.
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
	}

	// The GUI texts of the last frame, the clips played since the last view, the camera, the viewed
	// depth's cells on the screen (north up), then the build preview and the actors on that depth.
	public static string View()
	{
		StringBuilder v = new StringBuilder();
		// GUI.drawn holds only the last frame's texts, since each frame clears it. Line breaks
		// inside a box are flattened so each box stays on one line.
		v.AppendLine("GUI: " + string.Join(" | ", GUI.drawn).Replace("\n", " "));
		v.AppendLine("Sounds: " + string.Join(" ", AudioSource.played));
		// Clearing here makes the next view list only sounds played after this one.
		AudioSource.played.Clear();
		Vector3 c = Camera.main.transform.position;
		v.AppendLine("Camera: " + c.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + c.z.ToString("0.0", CultureInfo.InvariantCulture));
		LevelGen level = LevelGen.instance;
		// Rows run from the highest y down, so north is at the top. Each row starts with its y in
		// two digits.
		for (int y = level.mapSize - 1; y >= 0; y--)
		{
			v.Append(y.ToString("00") + " ");
			for (int x = 0; x < level.mapSize; x++) v.Append(Cell(level.localmap[x, y]));
			v.AppendLine();
		}
		// The ruler gives the last digit of x for the first 20 columns.
		v.AppendLine("   01234567890123456789");
		Marker(v, "Preview " + (BuildMenu.buildPlacer == null ? "" : BuildMenu.buildPlacer.name), BuildMenu.buildPlacer);
		Marker(v, "Can't build", BuildMenu.cantBuild);
		// Only actors on the depth being viewed are listed.
		foreach (Actor a in MinionManager.instance.actors)
			if (a.depth == level.currentDepth) v.AppendLine(a.GetType().Name + " at " + a.x + " " + a.y + ", health " + a.health);
		return v.ToString();
	}

	static char Cell(DiggableBlock block)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(block.transform.position);
		// A block whose screen point falls outside the screen prints a blank.
		if (s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) return ' ';
		// The getter gives the renderer its own copy with the same name and colour, so reading it
		// leaves the shared material alone.
		Material m = block.renderer.material;
		char ch;
		// The checks run in order: the exact yellow colour wins over everything, then a shown Fog
		// material, then a prop's name, then the name of a shown material.
		if (m.color.Equals(Color.yellow)) return '*';
		if (block.renderer.enabled && m.name == "Fog") return '?';
		if (block.prop != null) return legend.TryGetValue(block.prop.name, out ch) ? ch : '.';
		return block.renderer.enabled && legend.TryGetValue(m.name, out ch) ? ch : '.';
	}

	// BuildPlacer parks what it does not show at height 1000.
	static void Marker(StringBuilder v, string label, GameObject marker)
	{
		// A marker at height 0 or below, or at 1000 or above, is left out. A shown one prints its
		// x and z.
		if (marker != null && marker.transform.position.y > 0f && marker.transform.position.y < 1000f)
			v.AppendLine(label + " at " + marker.transform.position.x + " " + marker.transform.position.z);
	}
}
