// Stand-in for UnityEngine's assets (TextAsset, Texture2D, AudioClip, Material, ...), Resources and AssetBundle (the Unity engine is not here; see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, no asset holds engine data: a texture is a Color array in memory, a clip is
	/// only a length, and Resources reads loose files under a folder instead of built assets. A
	/// missing path asked for as anything but a TextAsset usually still gives a blank object or a
	/// placeholder prefab, where Unity returns null.
	/// </summary>
	public class TextAsset : Object
	{
		internal byte[] mBytes = new byte[0];
		public string text { get { return WWW.Utf8(mBytes); } }
		public byte[] bytes { get { return mBytes; } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		internal int mWidth, mHeight;
		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] mPixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipmap arguments are ignored: every texture stores one Color per pixel
		/// and has no mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		internal Texture2D() : this(2, 2) { }
		public bool Resize(int width, int height) { mWidth = width; mHeight = height; mPixels = new Color[width * height]; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { return Resize(width, height); }
		public Color GetPixel(int x, int y) { return mPixels[Mathf.Clamp(y, 0, mHeight - 1) * mWidth + Mathf.Clamp(x, 0, mWidth - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < mWidth && y < mHeight) mPixels[y * mWidth + x] = c; }
		public Color[] GetPixels() { return (Color[])mPixels.Clone(); }
		/// <summary>
		/// The mip level is ignored, so every level returns the full-size pixels, where Unity
		/// returns the smaller mip.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, mPixels, Math.Min(colors.Length, mPixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public class AudioClip : Object
	{
		internal float mLength;
		public float length { get { return mLength; } }
	}

	public class Font : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// Never returns null: any name gives a new Shader of that name, where Unity's Shader.Find
		/// returns null for a shader it does not know.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		int mQueue = -1;
		Shader mShader;
		Texture mTexture;
		Color mColor = Color.white;
		public Material(Shader shader) { mShader = shader; }
		public Material(Material source) { mShader = source.mShader; mQueue = source.mQueue; mTexture = source.mTexture; mColor = source.mColor; name = source.name; }
		internal Material() { }
		public int renderQueue { get { return mQueue; } set { mQueue = value; } }
		public Shader shader { get { return mShader; } set { mShader = value; } }
		public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
		public Color color { get { return mColor; } set { mColor = value; } }
	}

	public class AnimationClip : Object
	{
		internal float mLength = 1f;
		public float length { get { return mLength; } }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// A TextAsset from Engine.ResourcesFolder when the file is there; else a blank asset of the asked type, or the path's placeholder prefab.
		public static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				TextAsset ta = ReadText(path);
				if (ta != null || type == typeof(TextAsset)) return ta;
				// Blank art shipped as an empty image or sound file stands for the missing asset of that kind.
				if (ta == null && art != null) return Blank(art, name);
			}
			if (type != null && type != typeof(Object) && type != typeof(GameObject))
				return typeof(Component).IsAssignableFrom(type) ? Prefab(path, name).GetComponent(type) : Blank(type, name);
			return Prefab(path, name);
		}
		static GameObject Prefab(string path, string name)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go) && go != null) return go;
			prefabs[path] = go = new GameObject(name, true, true);
			Action<GameObject> build;
			if (Engine.Prefabs.TryGetValue(path, out build)) build(go);
			return go;
		}
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		// <ResourcesFolder>/<path>.<any extension>, matched without regard to case as Unity does.
		static Type art;
		static TextAsset ReadText(string path)
		{
			art = null;
			string dir = Engine.ResourcesFolder;
			string[] segs = path.Split('/');
			for (int i = 0; i < segs.Length && dir != null; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string found = null;
				foreach (string e in i < segs.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
				{
					string n = Path.GetFileName(e);
					if (i == segs.Length - 1) n = Path.GetFileNameWithoutExtension(e);
					if (string.Equals(n, segs[i], StringComparison.OrdinalIgnoreCase)) { found = e; if (n == segs[i]) break; }
				}
				dir = found;
			}
			art = null;
			if (dir == null) return null;
			string ext = Path.GetExtension(dir).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg") art = typeof(Texture2D);
			if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") art = typeof(AudioClip);
			if (art != null) return null;
			TextAsset ta = new TextAsset();
			ta.name = segs[segs.Length - 1];
			ta.mBytes = File.ReadAllBytes(dir);
			return ta;
		}
		/// <summary>
		/// Unloads nothing; the operation is only returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// A blank bundle: it answers every name it is asked for (the server listed it for them).
	public class AssetBundle : Object
	{
		internal string mUrl = "";
		Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
		/// <summary>
		/// Always null here, and Unload below releases nothing.
		/// </summary>
		public Object mainAsset { get { return null; } }
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return Load(name, null); }
		// Untyped: a sound bundle (its name says "sound") gives an AudioClip, any other a placeholder prefab.
		public Object Load(string name, Type type)
		{
			if (type == null && mUrl.ToLowerInvariant().Contains("sound")) type = typeof(AudioClip);
			if (type == null || type == typeof(Object)) type = typeof(GameObject);
			string key = type.FullName + ":" + name;
			Object o;
			if (mLoaded.TryGetValue(key, out o) && o != null) return o;
			if (type == typeof(GameObject)) o = new GameObject(name, true, true);
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true, true).GetComponent(type);
			else o = Resources.Blank(type, name);
			mLoaded[key] = o;
			return o;
		}
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
