// Stand-in for the Unity player loop, used by the host only: runs one frame (Start for new
// behaviours, OnMouseDown on what a click hits, Update, OnGUI, then the destroys that are due) and
// clears the scene for a new game.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static float time;
		internal static List<KeyValuePair<Object, float>> pending = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Frame()
		{
			GUI.drawn.Clear();
			bool starting = true;
			while (starting)
			{
				starting = false;
				foreach (MonoBehaviour b in Behaviours(GameObject.scene).Where(b => !b.started))
				{
					b.started = starting = true;
					Call(b, "Start");
				}
			}
			RaycastHit hit;
			if (Input.mouseDown && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				foreach (MonoBehaviour b in Behaviours(new[] { hit.collider.gameObject })) Call(b, "OnMouseDown");
			foreach (MonoBehaviour b in Behaviours(GameObject.scene)) Call(b, "Update");
			// OnGUI runs once per frame here. Unity calls it several times a frame, at least once
			// for layout and once for repaint.
			foreach (MonoBehaviour b in Behaviours(GameObject.scene)) Call(b, "OnGUI");
			time += Time.deltaTime;
			foreach (KeyValuePair<Object, float> due in pending.Where(p => p.Value <= time).ToList())
			{
				pending.Remove(due);
				Remove(due.Key);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in GameObject.scene.ToList()) Remove(g);
			pending.Clear();
			Resources.prefabs.Clear();
			Input.axes.Clear();
			GUI.pressed = null;
			AudioSource.played.Clear();
		}

		static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
		{
			return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static void Call(MonoBehaviour b, string message)
		{
			if (b.destroyed || (!b.started && message != "Start")) return;
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m != null) m.Invoke(b, null);
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)o;
			GameObject.scene.Remove(g);
			foreach (Component part in g.components) part.destroyed = true;
			foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
			g.transform.parent = null;
		}
	}
}
