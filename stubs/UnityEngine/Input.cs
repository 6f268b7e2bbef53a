// Stand-in for the Unity engine: input, time, screen, the immediate-mode GUI and the other static
// services that the scripts call. The host sets the input and reads what the GUI drew.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition; // host sets: screen pixels, from the bottom left
		public static bool mouseDown; // host only: the left button went down this frame
		public static Dictionary<string, float> axes = new Dictionary<string, float>(); // host only

		public static float GetAxis(string axisName)
		{
			float v;
			axes.TryGetValue(axisName, out v);
			return v;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Time
	{
		public static float deltaTime = 0.05f;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string>(); // host only: the texts drawn this frame
		public static string pressed; // host only: the start of the next button to click

		public static void Box(Rect position, string text) { drawn.Add(text); }

		public static string TextArea(Rect position, string text)
		{
			drawn.Add(text);
			return text;
		}

		public static bool Button(Rect position, string text)
		{
			drawn.Add(text);
			if (pressed == null || !text.StartsWith(pressed)) return false;
			pressed = null;
			return true;
		}
	}

	public class Event
	{
		public static Event current = new Event();

		// GUI coordinates run from the top left.
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
