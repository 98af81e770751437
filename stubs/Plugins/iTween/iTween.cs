// Stands in for the iTween animation plug-in: a component on the target that moves, scales or
// tints it (its renderer's material and NGUI widget) over game time and removes itself at the
// end. A new tween of the same kind on an object takes over from the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCirc }

	enum Kind { Move, Scale, Color }

	Kind kind;
	Vector3 fromVector, toVector;
	Color fromColor, toColor;
	float time, elapsed;
	EaseType easeType;
	bool done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Kind.Move, time, EaseType.linear).toVector = position;
	}

	// Keys used by the callers: "x", "y" (world position), "time", "easetype".
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 position = target.transform.position;
		if (args.Contains("x")) position.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) position.y = Convert.ToSingle(args["y"]);
		float time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		EaseType ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		Launch(target, Kind.Move, time, ease).toVector = position;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, time, EaseType.linear).toVector = scale;
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		Launch(target, Kind.Color, time, EaseType.linear).toColor = color;
	}

	static iTween Launch(GameObject target, Kind kind, float time, EaseType ease)
	{
		iTween tween = null;
		foreach (iTween running in target.GetComponents<iTween>()) {
			if (running.kind == kind && !running.done) tween = running;
		}
		if (tween == null) {
			tween = target.AddComponent<iTween>();
			tween.kind = kind;
		}
		tween.time = time;
		tween.elapsed = 0f;
		tween.easeType = ease;
		if (kind == Kind.Color) {
			UIWidget widget = target.GetComponent<UIWidget>();
			Renderer renderer = target.GetComponent<Renderer>();
			tween.fromColor = widget != null ? widget.color : renderer != null ? renderer.material.color : Color.white;
		} else {
			tween.fromVector = kind == Kind.Move ? target.transform.position : target.transform.localScale;
		}
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float e = easeType == EaseType.easeInCirc ? 1f - Mathf.Sqrt(1f - t * t) : t;
		if (kind == Kind.Move) {
			transform.position = Vector3.Lerp(fromVector, toVector, e);
		} else if (kind == Kind.Scale) {
			transform.localScale = Vector3.Lerp(fromVector, toVector, e);
		} else {
			Color color = Color.Lerp(fromColor, toColor, e);
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = color;
			Renderer renderer = GetComponent<Renderer>();
			if (renderer != null) renderer.material.color = color;
		}
		if (t >= 1f) {
			done = true;
			Destroy(this);
		}
	}
}
