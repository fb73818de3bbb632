// Stand-in for UnityEngine.MonoBehaviour, its coroutines and yield instructions (the Unity engine is not here; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mOn, mStarted;

		// Awake once the object is active, OnEnable/OnDisable when "enabled and active" changes (see Engine).
		internal override void Refresh()
		{
			if (IsDead || mGameObject.mAsset) return;
			bool active = mGameObject.activeInHierarchy;
			if (active && !mAwoken) { mAwoken = true; Engine.Message(this, "Awake"); }
			if (IsDead) return;
			bool on = active && enabled && mGameObject.activeInHierarchy;
			if (on != mOn)
			{
				mOn = on;
				Engine.Message(this, on ? "OnEnable" : "OnDisable");
			}
			if (!mGameObject.activeInHierarchy) Engine.StopCoroutines(this, null);
		}
		internal override void Destroyed()
		{
			if (mOn) { mOn = false; Engine.Message(this, "OnDisable"); }
			Engine.StopCoroutines(this, null);
			Engine.CancelInvokes(this, null);
			if (mAwoken) Engine.Message(this, "OnDestroy");
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMessage(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = Engine.Call(this, m, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return e == null ? null : Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone = true;
		public bool isDone { get { return mDone; } }
		/// <summary>
		/// An operation counts as done from the moment it is created, so this property reads 1, and
		/// the stub never reports a fraction between 0 and 1, unlike Unity, which reports
		/// in-between values while an operation is still running.
		/// </summary>
		public float progress { get { return mDone ? 1f : 0f; } }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethod;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal int mWaitFrame;
		internal float mResumeAt;
		internal bool mDone;

		// Runs the coroutine until its next yield; an exception is logged and ends it.
		internal void Step()
		{
			while (!mDone)
			{
				IEnumerator top = mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, mOwner); mDone = true; return; }
				if (mDone) return;
				if (!more)
				{
					mStack.Pop();
					if (mStack.Count == 0) mDone = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { mStack.Push((IEnumerator)y); continue; }
				mWait = y;
				mWaitFrame = Time.frameCount;
				if (y is WaitForSeconds) mResumeAt = Time.time + ((WaitForSeconds)y).mSeconds;
				return;
			}
		}
		internal bool Ready(bool endOfFrame)
		{
			if (mWait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (mWait is WaitForSeconds) return Time.frameCount > mWaitFrame && Time.time >= mResumeAt;
			if (mWait is WWW) return ((WWW)mWait).isDone;
			if (mWait is AsyncOperation) return ((AsyncOperation)mWait).isDone;
			if (mWait is Coroutine) return ((Coroutine)mWait).mDone;
			return Time.frameCount > mWaitFrame;
		}
	}
}
