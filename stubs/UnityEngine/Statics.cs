// Stand-in for UnityEngine's static services: Time, Debug, Application, PlayerPrefs, Screen, Input, Physics, SystemInfo, GUI, attributes and enums (the Unity engine is not here; see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		/// <summary>
		/// Derived from the scaled delta, so it is 0 while timeScale is 0, unlike Unity, where the
		/// unscaled delta keeps the real frame time.
		/// </summary>
		public static float unscaledDeltaTime { get { return Engine.timeScale == 0f ? 0f : Engine.deltaTime / Engine.timeScale; } }
		public static float realtimeSinceStartup { get { return (float)(Engine.clock.Elapsed.TotalSeconds + Engine.away); } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Log("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Engine.Log("Error: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		static int frameRate = -1;
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath
		{
			get { string p = Path.Combine(Path.GetTempPath(), "CardGame"); Directory.CreateDirectory(p); return p; }
		}
		/// <summary>
		/// Fixed values: the platform is always LinuxPlayer and the code always runs as a player,
		/// never in the editor, whatever the host, where Unity reports the real ones.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only logs the URL, whereas Unity hands it to the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }
		/// <summary>
		/// Does nothing, whereas Unity closes the player.
		/// </summary>
		public static void Quit() { }
	}

	// Kept in <persistentDataPath>/PlayerPrefs.txt, one "kind key value" line each (escaped); written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Prefs
		{
			get
			{
				string f = FilePath;
				if (f == loadedFrom) return prefs;
				loadedFrom = f;
				prefs = new Dictionary<string, object>();
				if (File.Exists(f))
					foreach (string line in File.ReadAllLines(f, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
						else prefs[k] = v;
					}
				return prefs;
			}
		}
		internal static void Forget() { loadedFrom = null; }
		static void Put(string key, object value) { Prefs[key] = value; Save(); }
		static object Get(string key) { object v; Prefs.TryGetValue(key, out v); return v; }

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Prefs)
				sb.Append(p.Value is int ? "i" : (p.Value is float ? "f" : "s")).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t')
					.Append(Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1136 by 640 screen, not the real window size that Unity reports.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	// Nothing is ever pressed: the console delivers clicks as NGUI messages instead.
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static int touchCount { get { return 0; } }
	}

	public static class Physics
	{
		/// <summary>
		/// No colliders exist here, so every cast misses and gives an empty hit, where Unity tests
		/// the scene.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
	}

	public struct LayerMask
	{
		static List<string> names = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });
		int mMask;
		public int value { get { return mMask; } set { mMask = value; } }
		public static implicit operator int(LayerMask m) { return m.mMask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mMask = i; return m; }
		// The game's own layers (NGUI, Effect, ...) get the free numbers from 8 in the order they are first asked for.
		public static int NameToLayer(string name)
		{
			lock (names)
			{
				int i = names.IndexOf(name);
				// An unknown name is registered here instead of giving -1 as in Unity; only once
				// 32 layers are taken does it give -1.
				if (i < 0 && !string.IsNullOrEmpty(name) && names.Count < 32) { names.Add(name); i = names.Count - 1; }
				return i;
			}
		}
		public static string LayerToName(int layer) { lock (names) return layer >= 0 && layer < names.Count ? names[layer] : ""; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	// This machine's values.
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Device.MachineId(); } }
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString() + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return Device.CpuName(); } }
		public static int systemMemorySize { get { return Device.MemoryMB(); } }
		/// <summary>
		/// The graphics values are fixed (no memory, a null device, a 4096 texture size) rather
		/// than read from the GPU as Unity does.
		/// </summary>
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int maxTextureSize { get { return 4096; } }
	}

	static class Device
	{
		internal static string MachineId()
		{
			foreach (string f in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
				if (File.Exists(f)) { string s = File.ReadAllText(f).Trim(); if (s.Length > 0) return s; }
			return Environment.MachineName;
		}
		internal static string CpuName()
		{
			if (File.Exists("/proc/cpuinfo"))
				foreach (string l in File.ReadAllLines("/proc/cpuinfo"))
					if (l.StartsWith("model name")) return l.Substring(l.IndexOf(':') + 1).Trim();
			return "";
		}
		internal static int MemoryMB()
		{
			if (File.Exists("/proc/meminfo"))
				foreach (string l in File.ReadAllLines("/proc/meminfo"))
					if (l.StartsWith("MemTotal:")) return (int)(long.Parse(l.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
			return 0;
		}
		// The first network interface with a hardware address, as aa:bb:cc:dd:ee:ff.
		internal static string Mac()
		{
			try
			{
				foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				{
					byte[] b = n.GetPhysicalAddress().GetAddressBytes();
					if (b.Length == 6 && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
						return BitConverter.ToString(b).Replace('-', ':').ToLowerInvariant();
				}
			}
			catch (Exception) { }
			return "02:00:00:00:00:00";
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// Empty, so nothing vibrates, unlike Unity on a handheld device.
		/// </summary>
		public static void Vibrate() { }
	}

	public sealed class CrashReport
	{
		public string text { get { return ""; } }
		public static CrashReport lastReport { get { return null; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	[Serializable]
	public sealed class GUIStyle
	{
		GUIStyleState mNormal = new GUIStyleState();
		public GUIStyleState normal { get { return mNormal; } set { mNormal = value; } }
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		/// <summary>
		/// Draws nothing, whereas Unity draws the label in its immediate-mode GUI.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
