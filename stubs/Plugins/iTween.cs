/*
 * Plug-in stand-in for iTween: MoveTo glides an object to a point and FadeTo takes the alpha of its
 * renderers to a value, each over a time, frame by frame. A new tween of the same kind on an object
 * replaces the one it had.
 */
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInOutQuart }

	private bool fade;
	private Vector3 from, to;
	private float fromAlpha, toAlpha, time, elapsed;
	private EaseType ease = EaseType.easeOutExpo;

	/// <summary>
	/// Reads only x, y, z, time and easetype from args. iTween also honours keys such as position,
	/// delay and oncomplete, which this stub ignores.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		if (args.Contains("x")) p.x = (float)args["x"];
		if (args.Contains("y")) p.y = (float)args["y"];
		if (args.Contains("z")) p.z = (float)args["z"];
		iTween tween = Begin(target, false, args.Contains("time") ? (float)args["time"] : 1f);
		tween.from = target.transform.position;
		tween.to = p;
		if (args.Contains("easetype")) tween.ease = (EaseType)args["easetype"];
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = Begin(target, false, time);
		tween.from = target.transform.position;
		tween.to = position;
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		iTween tween = Begin(target, true, time);
		Renderer r = target.GetComponentsInChildren<Renderer>().Length > 0 ? target.GetComponentsInChildren<Renderer>()[0] : null;
		tween.fromAlpha = r != null ? r.material.color.a : 1f;
		tween.toAlpha = alpha;
	}

	private static iTween Begin(GameObject target, bool fade, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.fade == fade) Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.fade = fade;
		tween.time = time;
		tween.ease = EaseType.easeOutExpo;
		return tween;
	}

	private float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (1 - t) * (1 - t) * (1 - t) * (1 - t);
			default: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = Ease(time <= 0 ? 1 : Mathf.Clamp01(elapsed / time));
		if (fade)
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				Color c = r.material.color;
				c.a = fromAlpha + (toAlpha - fromAlpha) * k;
				r.material.color = c;
			}
		}
		else
		{
			transform.position = from + (to - from) * k;
		}
		if (elapsed >= time) Destroy(this);
	}
}
