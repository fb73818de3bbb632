// Stand-in for iTween (not here; see README): each tween is an iTween component on the tweened object that
// moves, rotates, scales, shakes or runs a value over frames, then calls its "oncomplete" method by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuint, easeInOutCirc, easeInBack }
	public enum LoopType { none, loop, pingPong }

	// "moveto", "rotateto", "scaleto", "shakeposition" or "valueto" (what Stop's type matches the start of).
	string kind;
	Hashtable args;
	float delay, duration, clock;
	bool started, local;
	EaseType ease;
	LoopType loop;
	float[] from, to;
	object toValue;
	Vector3[] path;

	// Keys are read case-blind (callers write both "from" and "From").
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLower()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotateto", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scaleto", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scaleto", Hash("scale", scale, "time", time)); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, "shakeposition", Hash("amount", amount, "time", time)); }
	// Sends "onupdate" with the current value (float, Vector3 or Color, as "from"/"to") every frame.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "valueto", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.delay = Number("delay", args, 0);
	}

	public static void Stop(GameObject target) { Stop(target, false); }
	public static void Stop(GameObject target, bool includechildren)
	{
		foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Halt();
	}
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>()) if (t.kind == null || t.kind.StartsWith(type.ToLower())) t.Halt();
	}

	void Halt()
	{
		enabled = false;
		Destroy(this);
	}

	static float Number(string key, Hashtable args, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	// A value as up to four numbers: a float, a Vector3's x, y, z or a Color's r, g, b, a.
	static float[] Parts(object v)
	{
		if (v is Vector3) { Vector3 p = (Vector3)v; return new float[] { p.x, p.y, p.z, 0 }; }
		if (v is Color) { Color c = (Color)v; return new float[] { c.r, c.g, c.b, c.a }; }
		return new float[] { Convert.ToSingle(v), 0, 0, 0 };
	}

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	// Reads the arguments once the delay is over, from where the object is then. Defaults: 1 s, linear, no loop, world space.
	void Begin()
	{
		started = true;
		local = args.Contains("islocal") && (bool)args["islocal"];
		ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		if (kind == "moveto")
		{
			path = args["path"] as Vector3[];
			from = Parts(Position);
			to = path != null ? from : Parts(args["position"]);
		}
		else if (kind == "rotateto")
		{
			from = Parts(transform.localEulerAngles);
			to = Parts(args["rotation"]);
			// the short way round each axis
			for (int i = 0; i < 3; i++) to[i] = from[i] + ((to[i] - from[i]) % 360 + 540) % 360 - 180;
		}
		else if (kind == "scaleto")
		{
			from = Parts(transform.localScale);
			to = Parts(args["scale"]);
		}
		else if (kind == "shakeposition")
		{
			from = Parts(Position);
			to = Parts(args["amount"]);
		}
		else
		{
			from = Parts(args["from"]);
			toValue = args["to"];
			to = Parts(toValue);
		}
		duration = Number("time", args, 1);
		if (args.Contains("speed"))
		{
			float d = 0;
			for (int i = 0; i < 4; i++) d += (to[i] - from[i]) * (to[i] - from[i]);
			duration = (float)Math.Sqrt(d) / Number("speed", args, 1);
		}
	}

	void Update()
	{
		// a copy made by Instantiate carries no tween
		if (args == null) { Halt(); return; }
		clock += Time.deltaTime;
		if (clock < delay) return;
		if (!started) Begin();
		float t = duration <= 0 ? 1 : (clock - delay) / duration;
		bool done = loop == LoopType.none && t >= 1;
		if (done) t = 1;
		else if (loop == LoopType.loop) t = t % 1;
		else if (loop == LoopType.pingPong) { t = t % 2; if (t > 1) t = 2 - t; }
		Apply(t, done);
		if (done && enabled)
		{
			Halt();
			string method = args["oncomplete"] as string;
			GameObject target = args["oncompletetarget"] as GameObject;
			if (target == null) target = gameObject;
			if (method != null) target.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float t, bool done)
	{
		float e = Ease(ease, t);
		float[] v = new float[4];
		for (int i = 0; i < 4; i++) v[i] = from[i] + (to[i] - from[i]) * e;
		Vector3 p = new Vector3(v[0], v[1], v[2]);
		if (kind == "moveto")
		{
			if (path != null && path.Length > 1)
			{
				// along the points, each leg taking an equal share of the time
				float s = e * (path.Length - 1);
				int i = Math.Max(0, Math.Min((int)s, path.Length - 2));
				p = Vector3.Lerp(path[i], path[i + 1], s - i);
			}
			Position = p;
		}
		else if (kind == "rotateto") transform.localEulerAngles = p;
		else if (kind == "scaleto") transform.localScale = p;
		else if (kind == "shakeposition")
		{
			// a random offset within amount that dies down over the time; back in place at the end
			float k = done ? 0 : 1 - t;
			Position = new Vector3(from[0] + Shake(to[0], k), from[1] + Shake(to[1], k), from[2] + Shake(to[2], k));
		}
		else
		{
			object value = toValue is Color ? (object)new Color(v[0], v[1], v[2], v[3]) : toValue is Vector3 ? (object)p : (object)v[0];
			GameObject target = args["onupdatetarget"] as GameObject;
			if (target == null) target = gameObject;
			string method = args["onupdate"] as string;
			if (method != null) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	static float Shake(float amount, float k)
	{
		return amount * k * (UnityEngine.Random.value * 2 - 1);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuint: t = 1 - t; return 1 - t * t * t * t * t;
			case EaseType.easeInOutCirc:
				if (t < 0.5f) return (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2;
				t = 2 - 2 * t;
				return (1 + (float)Math.Sqrt(1 - t * t)) / 2;
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			default: return t;
		}
	}
}
