// Stand-in for the Unity engine: the built-in components and assets that the scripts use
// (Renderer, LineRenderer, Collider, Light, AudioSource, Camera, Material, AudioClip, Mesh), and
// Resources.Load. There is no drawing and no sound device: the host reads their state instead.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		internal bool ownCopy;

		// The getter gives this renderer its own copy first, as Unity does.
		public Material material
		{
			get
			{
				if (!ownCopy) m_material = m_material == null ? new Material() : new Material(m_material);
				ownCopy = true;
				return m_material;
			}
			set { m_material = value; ownCopy = false; }
		}
	}

	// Nothing is drawn, so the line's points are not kept.
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	// A box of the given size round the object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Light : Component
	{
		public bool enabled = true;
	}

	public class AudioSource : Component
	{
		public static List<string> played = new List<string>(); // host only: the clips played so far

		public void PlayOneShot(AudioClip clip) { played.Add(clip.name); }
	}

	// A top-down orthographic camera: screen x runs along world x, screen y along world z.
	public class Camera : Component
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;

		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>(); } }

		float pixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) / pixelsPerUnit, c.y, c.z + (p.y - Screen.height / 2f) / pixelsPerUnit), new Vector3(0f, -1f, 0f));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * pixelsPerUnit, Screen.height / 2f + (p.z - c.z) * pixelsPerUnit, c.y - p.y);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	public class AudioClip : Object { }

	public class Mesh : Object { }

	public static class Resources
	{
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			prefabs.TryGetValue(path, out o);
			return o;
		}

		// Host only: makes a prefab loadable under path; it leaves the scene.
		public static void Register(string path, GameObject prefab)
		{
			GameObject.scene.Remove(prefab);
			prefabs[path] = prefab;
		}
	}
}
