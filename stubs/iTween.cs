// Stand-in for the iTween tweening library: MoveTo and PunchScale, each done over the given time by
// an iTween component on the target, which removes itself when done.
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool scale;
	Vector3 from, to, punch;
	float time, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Add(target, false, target.transform.position, position, Vector3.zero, time);
	}

	// The scale swings out by amount and back to where it was.
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Add(target, true, target.transform.localScale, target.transform.localScale, amount, time);
	}

	static void Add(GameObject target, bool scale, Vector3 from, Vector3 to, Vector3 punch, float time)
	{
		iTween t = target.AddComponent<iTween>();
		t.scale = scale;
		t.from = from;
		t.to = to;
		t.punch = punch;
		t.time = time;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = elapsed >= time ? 1f : elapsed / time;
		Vector3 v = from + (to - from) * k + punch * (k < 1f ? (float)System.Math.Sin(k * System.Math.PI) : 0f);
		if (scale) transform.localScale = v;
		else transform.position = v;
		if (k >= 1f) Destroy(this);
	}
}
