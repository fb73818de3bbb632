// Stand-in host for the Unity player: object registry, player loop, scenes and the text console (not Unity's API; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Drives the game without Unity: GameObjects and scripts register in lists here, and Frame
	/// paces to the target rate, advances time, sends Start, Update and LateUpdate by reflection,
	/// steps invokes and coroutines, then carries out due destroys and any requested scene load.
	/// Scenes and prefabs are built from the Scenes and Prefabs tables instead of asset files.
	/// Execute runs one console command against the active objects and returns what was logged
	/// meanwhile; Run interleaves input lines with frames.
	/// </summary>
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		// The start's prefab table: what a prefab held beyond a blank placeholder, applied when Resources.Load first makes it.
		public static Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
		public static string ResourcesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		static string persistentPath;
		public static string PersistentDataPath
		{
			get
			{
				// Unless set, the path is CardGame under the local application data folder, not
				// Unity's per-company, per-product folder; the folder is created on every read.
				if (persistentPath == null) persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CardGame");
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}
		public static TextWriter Output = Console.Out;

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<Type, Dictionary<string, List<MethodInfo>>> messages = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		static string pendingLevel;
		internal static string loadedLevel = "";
		static bool tableScene, quit;
		static readonly object logLock = new object();

		// Time, kept here and read through UnityEngine.Time.
		internal static Stopwatch clock = Stopwatch.StartNew();
		internal static float time, deltaTime, timeScale = 1f;
		internal static int frameCount;
		internal static double away;
		static double lastFrame = -1;

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.mAsset && !go.mDestroyed) yield return go;
		}

		// ---- placeholders and scenes ----
		public static GameObject Placeholder(string name) { return new GameObject(name, true, false); }
		internal static GameObject PlaceholderChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name, true, parent.mGameObject.mAsset);
			go.mPrefab = parent.mGameObject.mPrefab;
			go.mGuess = !parent.mGameObject.mAsset;
			go.layer = parent.mGameObject.layer;
			go.transform.SetParent(parent, false);
			return go;
		}
		static string PathOf(Transform t) { return t.mParent == null ? t.mGameObject.name : PathOf(t.mParent) + "/" + t.mGameObject.name; }

		// GameObject.Find: an active object by name or a/b path; in a scene from the table a missing one is made as a placeholder.
		internal static GameObject FindInScene(string name)
		{
			bool rooted = name.StartsWith("/");
			string path = name.Trim('/');
			string last = path.Substring(path.LastIndexOf('/') + 1);
			foreach (GameObject go in SceneObjects())
			{
				if (go.name != last || !go.activeInHierarchy) continue;
				string p = last == path && !rooted ? path : PathOf(go.transform);
				if (p == path || (!rooted && p.EndsWith("/" + path))) return go;
			}
			// Unity's Find would return null here. For 'UI/Panel/Ok' with only a root UI active, a
			// placeholder Panel is made under UI, then Ok under Panel, and Ok is returned.
			if (!tableScene || path.Length == 0) return null;
			string[] segs = path.Split('/');
			Transform t = null;
			foreach (GameObject go in SceneObjects())
				if (go.transform.mParent == null && go.name == segs[0] && go.activeInHierarchy) { t = go.transform; break; }
			if (t == null) t = Placeholder(segs[0]).transform;
			for (int i = 1; i < segs.Length; i++)
			{
				Transform c = null;
				foreach (Transform ch in t.mChildren) if (ch.mGameObject.name == segs[i] && ch.mGameObject.activeInHierarchy) { c = ch; break; }
				t = c != null ? c : PlaceholderChild(t, segs[i]).transform;
			}
			return t.mGameObject;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (name == null || !Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (go.transform.mParent == null && !go.mKeep) DestroyNow(go);
			loadedLevel = name;
			tableScene = true;
			build();
		}
		internal static void RequestLoad(string name) { pendingLevel = name; }

		// ---- components and the life cycle ----
		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(Transform)
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!CanAdd(type)) { Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (need != null && go.GetComponents(need).Length == 0 && CanAdd(need)) AddComponent(go, need);
			Component c = Attach(go, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.mPlaceholder) Copier.Fill(mb);
			c.Refresh();
			return c;
		}
		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			return c;
		}
		internal static void RefreshTree(Transform t)
		{
			foreach (Component c in t.mGameObject.mComponents.ToArray()) c.Refresh();
			foreach (Transform ch in t.mChildren.ToArray()) RefreshTree(ch);
		}

		internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) go = comp.mGameObject;
			else if (comp != null)
			{
				comp.Destroyed();
				comp.mDestroyed = true;
				comp.mGameObject.mComponents.Remove(comp);
				return;
			}
			if (go == null) { obj.mDestroyed = true; return; }
			if (go.mDying) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(go.transform, tree);
			foreach (GameObject g in tree) g.mDying = true;
			foreach (GameObject g in tree)
				foreach (Component c in g.mComponents.ToArray()) if (!c.mDestroyed) c.Destroyed();
			foreach (GameObject g in tree)
			{
				g.mDestroyed = true;
				foreach (Component c in g.mComponents) c.mDestroyed = true;
			}
			if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
			objects.RemoveAll(IsGone);
		}
		static bool IsGone(GameObject g) { return g.mDestroyed; }
		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.mGameObject);
			foreach (Transform c in t.mChildren) Collect(c, into);
		}

		// ---- messages by reflection ----
		// Methods of that name declared in the script's classes (most derived first), any access level.
		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> r;
			if (byName.TryGetValue(name, out r)) return r;
			r = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.ContainsGenericParameters) r.Add(m);
			byName[name] = r;
			return r;
		}
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) return m;
				// The first fit wins: a method with no parameters, or one whose single parameter
				// takes the value; a null value fits only a reference-type parameter.
				if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return null;
		}
		internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException, target); }
			catch (Exception e) { Debug.LogException(e, target); }
			return null;
		}
		internal static void Message(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				object r = Call(mb, m, null);
				if (r is IEnumerator && !mb.IsDead) StartCoroutine(mb, (IEnumerator)r, name);
				return;
			}
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.mOwner = owner; c.mRoutine = routine; c.mMethod = method;
			c.mStack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine c in coroutines)
				if (c.mOwner == (object)owner && (which == null || which == (object)c || which == c.mRoutine || (which is string && (string)which == c.mMethod)))
					c.mDone = true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.mDone) continue;
				if (c.mOwner.IsDead) { c.mDone = true; continue; }
				if (c.Ready(endOfFrame)) c.Step();
			}
			coroutines.RemoveAll(IsDone);
		}
		static bool IsDone(Coroutine c) { return c.mDone; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			Invocation i = new Invocation();
			i.owner = owner; i.method = method; i.at = time + delay; i.repeat = repeat;
			invokes.Add(i);
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(delegate(Invocation i) { return i.owner == (object)owner && (method == null || i.method == method); });
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(delegate(Invocation i) { return i.owner == (object)owner && (method == null || i.method == method); });
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.IsDead) { invokes.Remove(i); continue; }
				if (time < i.at || !invokes.Contains(i)) continue;
				// A repeating invoke moves on by one interval per run, so one that fell several
				// intervals behind runs once per frame until it catches up.
				if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
				MethodInfo m = FindMessage(i.owner.GetType(), i.method, null);
				if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// ---- the player loop ----
		public static void Frame()
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			double now = clock.Elapsed.TotalSeconds;
			if (lastFrame >= 0)
			{
				double wait = lastFrame + 1.0 / fps - now;
				if (wait > 0) { Thread.Sleep((int)(wait * 1000)); now = clock.Elapsed.TotalSeconds; }
			}
			// The first frame counts as 1/fps; later gaps are capped at a third of a second, so
			// after a 2-second stall time advances only 0.333 times timeScale.
			float dt = lastFrame < 0 ? 1f / fps : (float)Math.Min(now - lastFrame, 1.0 / 3);
			lastFrame = now;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;

			scripts.RemoveAll(IsDeadScript);
			MonoBehaviour[] all = scripts.ToArray();
			foreach (MonoBehaviour mb in all)
				if (mb.mOn && !mb.mStarted && !mb.IsDead) { mb.mStarted = true; Message(mb, "Start"); }
			foreach (MonoBehaviour mb in all)
				if (mb.mOn && mb.mStarted && !mb.IsDead) Message(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in all)
				if (mb.mOn && mb.mStarted && !mb.IsDead) Message(mb, "LateUpdate");
			RunCoroutines(true);
			// Up to 100 passes, so a destroy that schedules another with no delay has that one
			// carried out in this same frame too.
			for (int n = 0; n < 100; n++)
			{
				List<KeyValuePair<Object, float>> due = doomed.FindAll(delegate(KeyValuePair<Object, float> d) { return d.Value <= time; });
				if (due.Count == 0) break;
				doomed.RemoveAll(delegate(KeyValuePair<Object, float> d) { return d.Value <= time; });
				foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			}
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadScene(l); }
		}
		static bool IsDeadScript(MonoBehaviour mb) { return mb.IsDead; }

		public static bool RunUntil(Func<bool> done, float seconds)
		{
			double end = clock.Elapsed.TotalSeconds + seconds;
			while (true)
			{
				if (done()) return true;
				if (clock.Elapsed.TotalSeconds >= end) return false;
				Frame();
			}
		}
		// The player was away (the app paused): the real clock moves on by that much while no frame runs.
		public static void Away(float seconds) { away += seconds; }
		public static void RunFor(float seconds)
		{
			double end = clock.Elapsed.TotalSeconds + seconds;
			do Frame(); while (clock.Elapsed.TotalSeconds < end);
		}

		public static void Reset()
		{
			// OnDestroy may make new objects (a singleton's GetInstance): a few passes, then the rest go without callbacks.
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
				foreach (GameObject go in objects.ToArray()) DestroyNow(go.transform.root.gameObject);
			foreach (GameObject go in objects) go.mDestroyed = true;
			objects.Clear();
			scripts.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
			pendingLevel = null; loadedLevel = ""; tableScene = false; quit = false;
			Resources.prefabs.Clear();
			PlayerPrefs.Forget();
			time = deltaTime = 0f; timeScale = 1f; frameCount = 0; lastFrame = -1; away = 0;
			clock = Stopwatch.StartNew();
		}

		// ---- logging and the console ----
		internal static void Log(string line)
		{
			lock (logLock)
			{
				Output.WriteLine(line);
				Output.Flush();
			}
		}

		// The console's lookup: the last-created active object whose name is the given one or whose path ends with the given a/b path
		// ("X#n": the n-th such object on the screen, rows top to bottom, each left to right: one of a list's equal items).
		public static GameObject FindActive(string nameOrPath)
		{
			int hash = nameOrPath.LastIndexOf('#'), n;
			// For 'Card#2', every active object whose path ends in Card is collected, sorted top
			// row first and left to right within a row, and the second is returned; n below 1 or
			// past the count gives null, and a '#' at the very start is read as part of the name.
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n))
			{
				List<GameObject> all = new List<GameObject>();
				foreach (GameObject r in SceneObjects()) if (r.transform.mParent == null) Collect(r.transform, nameOrPath.Substring(0, hash).Trim().Trim('/'), all);
				for (int i = 1; i < all.Count; i++)
					for (int j = i; j > 0 && Before(all[j].transform.position, all[j - 1].transform.position); j--)
					{
						GameObject t = all[j]; all[j] = all[j - 1]; all[j - 1] = t;
					}
				return n >= 1 && n <= all.Count ? all[n - 1] : null;
			}
			string p = nameOrPath.Trim().Trim('/'), last = p.Substring(p.LastIndexOf('/') + 1);
			for (int i = objects.Count - 1; i >= 0; i--)
			{
				GameObject go = objects[i];
				if (go.name != last || go.mAsset || go.mDestroyed || !go.activeInHierarchy) continue;
				string path = go.name == p ? p : PathOf(go.transform);
				if (path == p || path.EndsWith("/" + p)) return go;
			}
			return null;
		}

		static bool Before(Vector3 a, Vector3 b) { return a.y > b.y || (a.y == b.y && a.x < b.x); }
		static void Collect(Transform t, string p, List<GameObject> found)
		{
			if (!t.mGameObject.activeInHierarchy) return;
			string path = PathOf(t);
			if (path == p || path.EndsWith("/" + p)) found.Add(t.mGameObject);
			foreach (Transform ch in t.mChildren) Collect(ch, p, found);
		}

		public static string Execute(string command)
		{
			string line = command.Trim();
			Log("> " + line);
			StringWriter captured = new StringWriter();
			TextWriter saved = Output;
			// Output is swapped under the log lock, so every line written during the command goes
			// both to the console and to the returned text.
			lock (logLock) Output = new Tee(saved, captured);
			try
			{
				int sp = line.IndexOf(' ');
				string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
				GameObject go;
				switch (verb)
				{
					case "": break;
					case "click":
						if ((go = Target(rest)) == null) break;
						go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
						go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
						Frame();
						break;
					case "drag":
						sp = rest.IndexOf(' ');
						if (sp < 0) { Log("drag needs a target: drag X TO"); break; }
						if ((go = Target(rest.Substring(0, sp))) != null) Drag(go, rest.Substring(sp + 1).Trim());
						break;
					case "type":
						sp = rest.IndexOf(' ');  // a name may hold spaces: the fewest words naming an active object
						while (sp > 0 && rest.IndexOf(' ', sp + 1) > 0 && FindActive(rest.Substring(0, sp)) == null) sp = rest.IndexOf(' ', sp + 1);
						// For 'type Chat Box hi there', with no active 'Chat' but an active 'Chat
						// Box', the name stops at 'Chat Box' and 'hi there' is typed; the last
						// word never joins the name.
						if ((go = Target(sp < 0 ? rest : rest.Substring(0, sp))) == null) break;
						string text = sp < 0 ? "" : rest.Substring(sp + 1);
						bool took = false;
						foreach (Component c in go.mComponents.ToArray()) if (!c.mDestroyed && c.ConsoleType(text)) { took = true; break; }
						if (!took) Log("nothing to type into: " + rest.Substring(0, sp < 0 ? rest.Length : sp));
						Frame();
						break;
					case "show":
						if (rest.Length == 0)
						{
							foreach (GameObject r in SceneObjects()) if (r.transform.mParent == null) Show(r.transform, 0);
						}
						else if ((go = Target(rest)) != null) Show(go.transform, 0);
						break;
					case "wait":
						float s;
						if (float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) RunFor(s);
						else Log("wait needs seconds: " + rest);
						break;
					case "quit": quit = true; break;
					default: Log("unknown command: " + verb + " (click X | drag X TO | type X TEXT | show [X] | wait S | quit)"); break;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			finally { lock (logLock) Output = saved; }
			return captured.ToString();
		}
		// A touch dragged from an object to where another is on screen, as NGUI's event camera delivers it to the touched
		// object: press, drag start, one move, drag end, release. The target is looked up once the drag has started (a
		// drag may light it up); without one the touch ends where it began.
		static void Drag(GameObject from, string to)
		{
			Camera cam = Camera.main;
			Vector2 start = cam.WorldToScreenPoint(from.transform.position);
			Touch(start, Vector2.zero);
			from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			from.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
			GameObject target = Target(to);
			Vector2 end = target != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : start;
			Touch(end, end - start);
			from.SendMessage("OnDrag", end - start, SendMessageOptions.DontRequireReceiver);
			Frame();
			from.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
			from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			Frame();
		}
		// NGUI's touch state (UICamera, in the NGUI assembly, which this one does not see): where the touch is and has moved.
		static void Touch(Vector2 pos, Vector2 moved)
		{
			Type camera = Type.GetType("UICamera, NGUI");
			if (camera == null) return;
			camera.GetField("lastTouchPosition").SetValue(null, pos);
			object touch = camera.GetField("currentTouch").GetValue(null);
			touch.GetType().GetField("pos").SetValue(touch, pos);
			touch.GetType().GetField("totalDelta").SetValue(touch, moved);
		}
		static GameObject Target(string name)
		{
			GameObject go = FindActive(name);
			if (go == null) Log("no active object: " + name);
			return go;
		}
		static void Show(Transform t, int depth)
		{
			GameObject go = t.mGameObject;
			if (!go.activeInHierarchy) return;
			StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
			foreach (Component c in go.mComponents)
			{
				string s = c.mDestroyed ? null : c.ConsoleText();
				if (s != null) sb.Append("  ").Append(s);
			}
			Log(sb.ToString());
			foreach (Transform ch in t.mChildren.ToArray()) Show(ch, depth + 1);
		}

		// The player loop with the console: lines are read on a background thread and run on this one, between frames.
		public static void Run(TextReader input)
		{
			Queue<string> lines = new Queue<string>();
			bool eof = false;
			Thread reader = new Thread(delegate()
			{
				string l;
				while ((l = input.ReadLine()) != null) lock (lines) lines.Enqueue(l);
				lock (lines) eof = true;
			});
			reader.IsBackground = true;
			reader.Start();
			quit = false;
			while (!quit)
			{
				string cmd = null;
				bool end;
				// The loop ends only once the reader has reached end of input and every queued
				// line has run; one command follows another at once, with no frame between unless
				// a command runs one.
				lock (lines) { if (lines.Count > 0) cmd = lines.Dequeue(); end = eof && lines.Count == 0 && cmd == null; }
				if (cmd != null) { Execute(cmd); continue; }
				if (end) break;
				Frame();
			}
		}

		class Tee : TextWriter
		{
			TextWriter a, b;
			public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
			public override Encoding Encoding { get { return a.Encoding; } }
			public override void Write(char c) { a.Write(c); b.Write(c); }
			public override void Write(string s) { a.Write(s); b.Write(s); }
			public override void WriteLine(string s) { a.WriteLine(s); b.WriteLine(s); }
			public override void Flush() { a.Flush(); }
		}
	}
}
