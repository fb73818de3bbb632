// Stand-in for UnityEngine.GameObject (the Unity engine is not here; see README).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true, mKeep, mDying;
		// A placeholder stands in for an object of an unwritten scene or prefab (see Engine); an asset is a prefab, outside the scene;
		// mPrefab marks a prefab's objects and their copies.
		internal bool mPlaceholder, mAsset, mPrefab;
		internal bool mGuess;  // a placeholder child made when the running code looked it up (not one a prefab held)
		int mLayer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool placeholder, bool asset)
		{
			this.name = name;
			mPlaceholder = placeholder;
			mAsset = mPrefab = asset;
			Transform t = new Transform();
			t.mGameObject = this;
			mComponents.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored here, with no range check; Unity logs an error for a layer outside 0
		/// to 31 and keeps the old layer.
		/// </summary>
		public int layer { get { return mLayer; } set { mLayer = value; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (!t.mGameObject.mActive) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			Engine.RefreshTree(transform);
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name) { return Engine.FindInScene(name); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		// On a placeholder, GetComponent of a missing concrete component adds it.
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return mPlaceholder && Engine.CanAdd(type) ? AddComponent(type) : null;
		}
		public T[] GetComponents<T>() where T : Component { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			if (all.Length > 0) return all[0];
			// When the active search finds nothing, a placeholder falls back to its own matching
			// component, even while inactive, or gets one added; Unity would return null here.
			if (!mPlaceholder || !Engine.CanAdd(type)) return null;
			all = GetComponents(type);
			return all.Length > 0 ? all[0] : AddComponent(type);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			Collect(transform, type, includeInactive, r);
			return r.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> r)
		{
			GameObject go = t.mGameObject;
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) r.Add(c);
			foreach (Transform ch in t.mChildren) Collect(ch, type, includeInactive, r);
		}
		public T GetComponentInParent<T>() where T : Component { return (T)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.mGameObject.activeInHierarchy)
					foreach (Component c in t.mGameObject.mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return null;
		}
		static T[] Cast<T>(Component[] a) where T : Component
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)a[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = transform; t != null; t = t.parent) got |= t.mGameObject.Deliver(methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(transform, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(Transform t, string methodName, object value)
		{
			bool got = t.mGameObject.Deliver(methodName, value);
			foreach (Transform ch in t.mChildren.ToArray()) got |= Broadcast(ch, methodName, value);
			return got;
		}
		// Calls the method on every MonoBehaviour of this active object (enabled or not); true if one had it.
		internal bool Deliver(string methodName, object value)
		{
			if (mDestroyed || !activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed) continue;
				MethodInfo m = Engine.FindMessage(mb.GetType(), methodName, value);
				if (m == null) continue;
				got = true;
				Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			return got;
		}
	}
}
