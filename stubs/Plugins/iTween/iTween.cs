// Stand-in for the iTween plug-in: MoveTo/MoveFrom, ScaleTo/ScaleFrom, RotateTo/RotateFrom add an iTween component to the target
// that eases its position / scale / rotation over "time" (after "delay") by Time.deltaTime in Update, then removes itself and
// sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" (default: the target) by SendMessage. Stop ends them.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, elastic, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	bool reverse;       // a From tween: starts at the given values and returns to the current ones
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal, started, stopped;
	Vector3 start, end;
	Vector3[] path;

	// ---- launching ----

	public static Hashtable Hash(params object[] args)
	{
		// An odd-length argument list drops its last key here, whereas iTween logs an error and
		// returns null.
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }

	/// Stops (without completion callbacks) every iTween on the target.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
	{
		if (target == null) return;
		var clean = new Hashtable();
		if (args != null) foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.reverse = reverse;
		tween.args = clean;
		// Only "time" sets the length here; iTween's "speed", "looptype", "onstart" and "onupdate"
		// keys are ignored by this stub.
		if (clean.Contains("time")) tween.time = Convert.ToSingle(clean["time"]);
		if (clean.Contains("delay")) tween.delay = Convert.ToSingle(clean["delay"]);
		if (clean.Contains("easetype")) tween.easeType = clean["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s) : (EaseType)clean["easetype"];
		if (clean.Contains("islocal")) tween.isLocal = (bool)clean["islocal"];
		// iTween also accepts a Transform[] path; this stub reads only a Vector3[] one.
		tween.path = clean["path"] as Vector3[];
	}

	// ---- playing ----

	Vector3 Current
	{
		get
		{
			if (kind == Kind.Scale) return transform.localScale;
			if (kind == Kind.Rotate) return isLocal ? transform.localEulerAngles : transform.eulerAngles;
			return isLocal ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == Kind.Scale) transform.localScale = value;
			else if (kind == Kind.Rotate) { if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value; }
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	/// The values the arguments name: a whole vector ("position"/"scale"/"rotation", a Vector3 or a Transform) and/or "x", "y", "z".
	Vector3 Given(Vector3 basis)
	{
		string key = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
		object whole = args[key];
		if (whole is Vector3 v) basis = v;
		else if (whole is Transform t) basis = kind == Kind.Move ? (isLocal ? t.localPosition : t.position) : kind == Kind.Scale ? t.localScale : t.eulerAngles;
		if (args.Contains("x")) basis.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) basis.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) basis.z = Convert.ToSingle(args["z"]);
		return basis;
	}

	void Begin()
	{
		started = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.started && !other.stopped && other.kind == kind) other.Dispose();
		Vector3 now = Current;
		if (path != null && path.Length > 0)
		{
			// Along a path: from where the object is, through each point in turn.
			var points = new Vector3[path.Length + 1];
			points[0] = now;
			Array.Copy(path, 0, points, 1, path.Length);
			path = points;
			start = now;
			end = points[points.Length - 1];
		}
		else if (reverse) { start = Given(now); end = now; }
		else { start = now; end = Given(now); }
		Current = start;
	}

	Vector3 At(float f)
	{
		// Angles blend component by component, so a rotation from 350 to 10 degrees turns 340
		// degrees backwards here, where iTween's RotateTo takes the 20-degree way.
		if (path == null || path.Length < 2) return start + (end - start) * f;
		float p = Mathf.Clamp01(f) * (path.Length - 1);
		int i = Mathf.Min((int)p, path.Length - 2);
		// The object moves along straight segments, each taking an equal share of the time; iTween
		// also gives each section an equal share but follows a Catmull-Rom curve through the same
		// points.
		return path[i] + (path[i + 1] - path[i]) * (p - i);
	}

	void Update()
	{
		if (stopped) return;
		// a copy made by Instantiate of an object in mid-tween: its arguments are not serialized, so it moves nothing
		if (args == null) { Dispose(); return; }
		// Always scaled time: the "ignoretimescale" key, which iTween honours, is ignored here.
		float dt = Time.deltaTime;
		if (!started)
		{
			if (delay > 0f) { delay -= dt; return; }
			Begin();
			dt = 0f;
		}
		elapsed += dt;
		if (elapsed < time) { Current = At(Ease(easeType, elapsed / time)); return; }

		Current = path != null && path.Length > 0 ? path[path.Length - 1] : end;
		Dispose();
		string callback = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(callback)) return;
		GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
		if (receiver == null) return;
		if (args.Contains("oncompleteparams")) receiver.SendMessage(callback, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		enabled = false;
		Destroy(this);
	}

	// ---- easing (Penner's curves) ----

	static float Ease(EaseType type, float t)
	{
		string name = type.ToString();
		if (type == EaseType.linear || type == EaseType.punch) return t;
		if (type == EaseType.spring) return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		if (type == EaseType.bounce) name = "easeOutBounce";
		if (type == EaseType.elastic) name = "easeOutElastic";
		Func<float, float> easeIn = In(name.Substring(name.StartsWith("easeInOut") ? 9 : name.StartsWith("easeOut") ? 7 : 6));
		// For Back this mirrors easeIn, so it overshoots less than iTween's easeInOutBack, which
		// scales its constant by 1.525.
		if (name.StartsWith("easeInOut")) return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
		if (name.StartsWith("easeOut")) return 1f - easeIn(1f - t);
		return easeIn(t);
	}

	static Func<float, float> In(string family)
	{
		switch (family)
		{
			case "Quad": return t => t * t;
			case "Cubic": return t => t * t * t;
			case "Quart": return t => t * t * t * t;
			case "Quint": return t => t * t * t * t * t;
			case "Sine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case "Expo": return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "Circ": return t => 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
			case "Back": return t => t * t * (2.70158f * t - 1.70158f);
			case "Bounce": return t => 1f - BounceOut(1f - t);
			case "Elastic": return t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
			default: return t => t;
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
