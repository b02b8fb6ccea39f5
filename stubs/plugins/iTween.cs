// Stand-in for the iTween animation plug-in, written from the game's calls. Each tween is a
// component on the tweened object: after "delay" it takes the object from its start to its target
// over "time" in scaled time (on a straight line), then sends "oncomplete" to "oncompletetarget"
// (default: the tweened object) with "oncompleteparams". A "loop" tween waits its delay again and
// repeats, sending oncomplete after each run. Stop ends an object's tweens. A tween that repeats
// one already running on the same object is dropped.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Launch adds a new iTween component for each call and reads time, delay, looptype and x, y, z
/// from the Hashtable. Update counts down the delay, then Begin checks for a running duplicate and
/// records the start and target once. Apply then interpolates each frame, through Read and Write on
/// the transform or through a UI Graphic's colour. Setting args to null stops a component at once,
/// ahead of Destroy.
/// </summary>
public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Rotate, Color, Shake, Punch }

	Kind kind;
	string method;
	Hashtable args;
	Vector3 amount;
	float time = 1f, delay, elapsed, waited;
	bool running, loop, prepared;
	Vector3 from, to;
	Color fromColor, toColor;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, "to", args);
	public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, Kind.Move, "from", args);
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.Move, "by", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, "to", args);
	public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, Kind.Scale, "from", args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, "to", args);
	public static void RotateBy(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, "by", args);
	public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, "add", args);
	public static void ColorTo(GameObject target, Hashtable args) => Launch(target, Kind.Color, "to", args);
	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, Kind.Color, "to", args);
	public static void ShakeRotation(GameObject target, Hashtable args) => Launch(target, Kind.Shake, "rotation", args);
	public static void PunchRotation(GameObject target, Hashtable args) => Launch(target, Kind.Punch, "rotation", args);

	public static void ColorFrom(GameObject target, Color color, float time) =>
		Launch(target, Kind.Color, "from", Hash("r", color.r, "g", color.g, "b", color.b, "a", color.a, "time", time));

	public static void ShakePosition(GameObject target, Vector3 amount, float time) =>
		Launch(target, Kind.Shake, "position", Hash("x", amount.x, "y", amount.y, "z", amount.z, "time", time));

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.running = false;
			tween.args = null;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, string method, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.method = method;
		tween.args = args;
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.loop = (args["looptype"] as string) == "loop";
		tween.amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
	}

	static float Number(Hashtable args, string key, float fallback) =>
		args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

	bool Local => kind == Kind.Move && args["islocal"] is bool local && local;

	void Update()
	{
		if (args == null) return;
		if (!running)
		{
			waited += Time.deltaTime;
			if (waited < delay || !Begin()) return;
		}
		elapsed += Time.deltaTime;
		Apply(time <= 0f ? 1f : Math.Min(1f, elapsed / time));
		if (elapsed < time) return;
		running = false;
		Hashtable finished = args;
		if (loop) waited = 0f;
		else { args = null; Destroy(this); }
		if (finished["oncomplete"] is string message)
			(finished["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message, finished["oncompleteparams"]);
	}

	// Reads the start and the target at the first run; false when the same tween already runs on
	// the object.
	bool Begin()
	{
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind && other.method == method && SameArguments(other.args, args))
			{
				args = null;
				Destroy(this);
				return false;
			}
		running = true;
		elapsed = 0f;
		if (prepared) return true;
		prepared = true;
		if (kind == Kind.Color)
		{
			Graphic graphic = GetComponent<Graphic>();
			Color now = graphic != null ? graphic.color : Color.white;
			var given = new Color(Number(args, "r", now.r), Number(args, "g", now.g), Number(args, "b", now.b),
				Number(args, args.ContainsKey("alpha") ? "alpha" : "a", now.a));
			fromColor = method == "from" ? given : now;
			toColor = method == "from" ? now : given;
			return true;
		}
		Vector3 current = Read();
		from = to = current;
		if (kind == Kind.Shake || kind == Kind.Punch) return true;
		Vector3 target = new Vector3(Axis("x", current.x), Axis("y", current.y), Axis("z", current.z));
		if (method == "by") target = current + (kind == Kind.Rotate ? amount * 360f : amount);
		if (method == "add") target = current + amount;
		if (kind == Kind.Rotate && method == "to")
			target = new Vector3(Near(current.x, target.x), Near(current.y, target.y), Near(current.z, target.z));
		if (method == "from") from = target;
		else to = target;
		return true;
	}

	float Axis(string key, float current) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;

	// The nearest turn to the target angle.
	static float Near(float current, float target)
	{
		float delta = (target - current) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return current + delta;
	}

	Vector3 Read()
	{
		switch (kind)
		{
			case Kind.Scale: return transform.localScale;
			case Kind.Rotate: return transform.eulerAngles;
			case Kind.Shake: return method == "position" ? transform.position : transform.eulerAngles;
			case Kind.Punch: return transform.eulerAngles;
			default: return Local ? transform.localPosition : transform.position;
		}
	}

	void Apply(float t)
	{
		switch (kind)
		{
			// Colour tweens here act only on a UI Graphic; with none they run their time and
			// complete with no change, unlike iTween, which tints the object's renderer material.
			case Kind.Color:
				Graphic graphic = GetComponent<Graphic>();
				if (graphic != null)
					graphic.color = new Color(fromColor.r + (toColor.r - fromColor.r) * t, fromColor.g + (toColor.g - fromColor.g) * t,
						fromColor.b + (toColor.b - fromColor.b) * t, fromColor.a + (toColor.a - fromColor.a) * t);
				return;
			case Kind.Shake:
				Vector3 offset = new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z)) * (1f - t);
				Write(from + offset);
				return;
			case Kind.Punch:
				Write(from + amount * (float)Math.Sin(t * Math.PI) * (1f - t));
				return;
			default:
				Write(Vector3.Lerp(from, to, t));
				return;
		}
	}

	static float Jitter(float range) => UnityEngine.Random.Range(-range, range);

	void Write(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Scale: transform.localScale = v; return;
			case Kind.Rotate:
			case Kind.Punch: transform.eulerAngles = v; return;
			case Kind.Shake: if (method == "position") transform.position = v; else transform.eulerAngles = v; return;
			default: if (Local) transform.localPosition = v; else transform.position = v; return;
		}
	}

	static bool SameArguments(Hashtable a, Hashtable b)
	{
		if (a == null || b == null || a.Count != b.Count) return false;
		foreach (DictionaryEntry e in b)
			if (!a.ContainsKey(e.Key) || !Equals(a[e.Key], e.Value)) return false;
		return true;
	}
}
