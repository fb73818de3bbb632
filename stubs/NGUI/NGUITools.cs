// Replacement for NGUI's helpers NGUITools, NGUIMath, NGUIText and RealTime (NGUI is not here; see README).
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static bool fileAccess { get { return true; } }

	// Files live in Application.persistentDataPath; null bytes delete the file.
	public static bool Save(string fileName, byte[] bytes)
	{
		string path = Application.persistentDataPath + "/" + fileName;
		try
		{
			if (bytes == null) File.Delete(path);
			else File.WriteAllBytes(path, bytes);
			return true;
		}
		catch (IOException e) { Debug.LogError("NGUITools.Save: " + e.Message); return false; }
	}
	public static byte[] Load(string fileName)
	{
		string path = Application.persistentDataPath + "/" + fileName;
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	public static GameObject AddChild(GameObject parent) { return Attach(new GameObject(), parent); }
	public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach((GameObject)Object.Instantiate(prefab), parent); }
	static GameObject Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return go;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T w = child.AddComponent<T>();
		w.depth = depth;
		return w;
	}
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Fit(box);
		return box;
	}
	public static void UpdateWidgetCollider(GameObject go)
	{
		BoxCollider[] box = go.GetComponents<BoxCollider>();
		if (box.Length > 0) Fit(box[0]);
	}
	// The collider covers the object's widgets.
	static void Fit(BoxCollider box)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(box.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	// The nearest T on the object or its parents; when there is none, a placeholder object makes one (as GetComponent does).
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return go.GetComponent<T>();
	}
	public static T FindInParents<T>(Transform trans) where T : Component { return trans == null ? null : FindInParents<T>(trans.gameObject); }

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera c in Camera.allCameras) if ((c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}

	// Clickable: NGUI's event camera only hits enabled colliders; an object without one (a placeholder) counts as hit.
	internal static bool Hittable(Component c)
	{
		Collider[] cs = c.GetComponents<Collider>();
		return cs.Length == 0 || cs[0].enabled;
	}
	internal static List<Transform> ActiveChildren(Transform t)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform c in t) if (c.gameObject.activeSelf) list.Add(c);
		return list;
	}
	// By name; children of the same name keep their order.
	internal static void SortByName(List<Transform> list)
	{
		List<Transform> order = new List<Transform>(list);
		list.Sort(delegate(Transform a, Transform b)
		{
			int c = string.CompareOrdinal(a.name, b.name);
			return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b));
		});
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }
	// The box around the enabled widgets under content (itself included), in relativeTo's space; zero when there are none.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (relativeTo == null || content == null) return b;
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(c);
				if (any) b.Encapsulate(p);
				else { b = new Bounds(p, Vector3.zero); any = true; }
			}
		}
		return b;
	}

	// Pixel rectangle to UV rectangle (UVs start at the bottom).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}

	// Springs close the gap exponentially: strength is the rate per second.
	internal static float SpringFactor(float strength, float deltaTime) { return 1f - Mathf.Exp(-strength * deltaTime); }
	public static float SpringLerp(float from, float to, float strength, float deltaTime) { return Mathf.Lerp(from, to, SpringFactor(strength, deltaTime)); }
	// The velocity decays at that rate; returns the distance it covers over deltaTime.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (strength <= 0f) return velocity * deltaTime;
		float f = SpringFactor(strength, deltaTime);
		Vector3 moved = velocity * (f / strength);
		velocity = velocity * (1f - f);
		return moved;
	}
}

// Text measurement: a glyph is fontSize wide for CJK characters and half that for others.
public static class NGUIText
{
	public static UIFont bitmapFont;
	public static int fontSize = 16;
	static readonly Regex Symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisu]|/?su[bp]|/?c|url=[^\]]*|/url)\]");

	public static float GetGlyphWidth(int ch, int prev) { return ch == '\n' ? 0f : (ch >= 0x2E80 ? fontSize : fontSize * 0.5f); }

	// The end of the text that fits on one line (lines are unbounded here, so all of it).
	public static string GetEndOfLineThatFits(string text)
	{
		int i = text.LastIndexOf('\n');
		return i < 0 ? text : text.Substring(i + 1);
	}

	// Removes NGUI's markup: [rrggbb], [rrggbbaa], [-], [b], [i], [u], [s], [sub], [sup], [c], [url=...] and their closings.
	public static string StripSymbols(string text) { return text == null ? null : Symbols.Replace(text, ""); }

	// Breaks text into lines no wider than width (each holds at least one character), at most maxLines of them (0 = any).
	internal static string Wrap(string text, int size, float width, int maxLines, out int lines, out float widest, out bool all)
	{
		StringBuilder sb = new StringBuilder();
		int saved = fontSize;
		fontSize = size;
		lines = text.Length > 0 ? 1 : 0;
		widest = 0f;
		all = true;
		float w = 0f;
		foreach (char ch in text)
		{
			float g = GetGlyphWidth(ch, 0);
			if (ch == '\n' || (w > 0f && w + g > width))
			{
				if (maxLines > 0 && lines >= maxLines && sb.Length > 0) { all = false; break; }
				sb.Append('\n');
				++lines;
				w = 0f;
				if (ch == '\n') continue;
			}
			sb.Append(ch);
			w += g;
			widest = Mathf.Max(widest, w);
		}
		fontSize = saved;
		return sb.ToString();
	}
}

public static class RealTime
{
	static int mFrame = -1;
	static float mTime, mDelta;

	// Seconds of the real clock this frame, whatever Time.timeScale is.
	public static float deltaTime
	{
		get
		{
			int f = Time.frameCount;
			if (f == mFrame) return mDelta;
			float now = Time.realtimeSinceStartup;
			mDelta = f == mFrame + 1 ? Mathf.Clamp(now - mTime, 0f, 1f / 3f) : Time.unscaledDeltaTime;
			mTime = now;
			mFrame = f;
			return mDelta;
		}
	}
}
