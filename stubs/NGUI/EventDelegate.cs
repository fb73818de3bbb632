// Replacement for NGUI's EventDelegate and BetterList<T> (NGUI is not here; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A callback, or a method of a script called by name. Copies of an object keep the by-name ones (pointed at the copy).
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot;
	[NonSerialized] Callback mCallback;

	EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			// Called through a delegate so that an exception reaches the caller as it is.
			Callback c = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m, false);
			if (c != null) c(); else m.Invoke(mTarget, null);
			return true;
		}
		Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
		return false;
	}

	// Runs a copy of the list, so handlers may change it; one-shot entries are removed before they run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			if (d.oneShot) list.Remove(d);
			d.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate d = new EventDelegate(callback);
		d.oneShot = oneShot;
		list.Add(d);
		return d;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev) { list.Add(ev); }
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(delegate(EventDelegate d) { return d != null && d.mCallback != null && d.mCallback.Equals(callback); }) > 0;
	}
}

// A list whose buffer and size are open to the caller.
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }
	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
	public void RemoveAt(int i)
	{
		Array.Copy(buffer, i + 1, buffer, i, --size - i);
		buffer[size] = default(T);
	}
	public void Clear() { Array.Clear(buffer, 0, size); size = 0; }
	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
