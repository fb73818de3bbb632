// Stand-in for Unity's serialization as Instantiate and prefab loading use it: copies serialized fields, fills placeholders (the Unity engine is not here; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Clones by reflection instead of Unity's serializer. A GameObject is copied in two passes:
	/// first its tree, with new components of the same types and a map from every original object
	/// to its copy, then each component's fields, so a reference into the tree lands on the copy
	/// and one outside it stays on the original.
	/// </summary>
	static class Copier
	{
		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
		}
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly Mine = typeof(Object).Assembly;

		// Copies a GameObject tree (or a component's whole object) with its components; references into the tree point at the copies.
		internal static Object Instantiate(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			if (go == null)
			{
				Object o = (Object)New(original.GetType());
				// An object outside any GameObject, such as a ScriptableObject, gets every field
				// copied, private and unserialized ones included, where Unity copies only
				// serialized fields.
				CopyFields(original, o, new Dictionary<Object, Object>(new RefEq()), 0, true);
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			GameObject root = CopyTree(go.transform, null, map);
			foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0, false);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = place ? pos : go.transform.position;
			root.transform.localRotation = place ? rot : go.transform.rotation;
			Engine.RefreshTree(root.transform);
			return comp != null ? map[comp] : root;
		}
		static GameObject CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject o = src.mGameObject, c = new GameObject(o.name, o.mPlaceholder, false);
			c.mPrefab = o.mPrefab;
			c.mGuess = o.mGuess;
			c.mActive = o.mActive;
			c.layer = o.layer;
			Transform t = c.transform;
			t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
			if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
			map[o] = c; map[src] = t;
			foreach (Component k in o.mComponents)
				if (!(k is Transform) && !k.mDestroyed)
				{
					Component n = Engine.Attach(c, k.GetType());
					map[k] = n;
					if (k is Behaviour) ((Behaviour)n).mEnabled = ((Behaviour)k).mEnabled;
				}
			foreach (Transform ch in src.mChildren) if (!ch.IsDead) CopyTree(ch, t, map);
			return c;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}
		static bool Framework(Type t) { return t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Uri).Assembly; }
		// The kinds of values Unity serializes.
		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface || Framework(t)) return false;
			return t.Assembly == Mine || t.IsSerializable;
		}
		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
		}
		// Copies the serialized fields (every field, for the engine's own types) from a to b.
		static void CopyFields(object a, object b, Dictionary<Object, Object> map, int depth, bool all)
		{
			for (Type t = a.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool mine = all || t.Assembly == Mine;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (mine ? !f.IsInitOnly && !f.IsLiteral : Serialized(f) && SerializableType(f.FieldType))
						f.SetValue(b, CopyValue(f.GetValue(a), map, depth));
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth));
				return n;
			}
			// Beyond seven levels of nesting the nested object is not copied but shared by
			// original and clone, so a change through either shows in both, unlike Unity's
			// by-value copy.
			if (depth >= 7 || !SerializableType(t)) return v;
			object c = New(t);
			CopyFields(v, c, map, depth + 1, false);
			return c;
		}

		// A script added to a placeholder gets a placeholder in each null serialized UnityEngine.Object field (and a curve in each null curve field).
		static List<Type> filling = new List<Type>();
		internal static void Fill(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			filling.Add(type);
			try
			{
				for (Type t = type; t != null && t.Assembly != Mine; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						Type ft = f.FieldType;
						// Unity gives a serialized curve an (empty) curve rather than null.
						if (ft == typeof(AnimationCurve) && Serialized(f) && f.GetValue(mb) == null) { f.SetValue(mb, new AnimationCurve()); continue; }
						if (!Serialized(f) || !typeof(Object).IsAssignableFrom(ft) || filling.Contains(ft)) continue;
						if (!Object.IsNull((Object)f.GetValue(mb)) || mb.IsDead) continue;
						object v = null;
						if (ft == typeof(GameObject)) v = Child(mb, f.Name);
						else if (ft == typeof(Transform)) v = Child(mb, f.Name).transform;
						else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly.GetName().Name == "Assembly-CSharp")
						{
							// A game script the object points at: a scene sets it (the scene table), a prefab holds it in its own tree
							// (one that another field of the script points at is another object: two fields, two objects).
							if (!mb.gameObject.mPrefab || !Engine.CanAdd(ft)) continue;
							foreach (Component h in mb.transform.root.GetComponentsInChildren(ft, true)) if (v == null && !Points(mb, h)) v = h;
							if (v == null) v = Child(mb, f.Name).GetComponent(ft);
						}
						else if (typeof(Component).IsAssignableFrom(ft)) { if (Engine.CanAdd(ft)) v = Child(mb, f.Name).GetComponent(ft); }
						else if (!ft.IsAbstract) { Object o = (Object)New(ft); o.name = f.Name; v = o; }
						if (v != null) f.SetValue(mb, v);
					}
			}
			finally { filling.RemoveAt(filling.Count - 1); }
		}
		static bool Points(MonoBehaviour mb, Component c)
		{
			for (Type t = mb.GetType(); t != null && t.Assembly != Mine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) if (ReferenceEquals(f.GetValue(mb), c)) return true;
			return false;
		}
		static GameObject Child(MonoBehaviour mb, string name)
		{
			Transform t = mb.transform.Find(name);
			return t != null ? t.gameObject : Engine.PlaceholderChild(mb.transform, name);
		}
	}
}
