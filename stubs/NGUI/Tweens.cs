// Replacement for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor)
// and AnimationOrTween.Direction: NGUI is not here; see README.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

// Runs while enabled, over the frames: after delay it moves its factor from 0 to 1 (or back) in duration
// seconds and applies from..to at that factor (through animationCurve). A Once tween then disables itself
// and runs onFinished with UITweener.current set; Loop starts over and PingPong turns back, without end.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public static UITweener current;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public Style style;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mDir = 1f, mWait;
	bool mStarted;

	protected void Update()
	{
		float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDir;
		if (style == Style.Loop) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDir = -mDir;
		}
		bool done = style == Style.Once && (mDir > 0f ? mFactor >= 1f : mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (!done) return;
		enabled = false;
		UITweener prev = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = prev; }
	}

	void Sample(float f) { OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(f) : f); }
	protected abstract void OnUpdate(float factor);

	// Plays on from where it is (the delay only before the first play after a reset).
	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}
	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	// The game's own: with resetToBeginning it first jumps to the end, where a reverse play begins.
	public void PlayReverse(bool resetToBeginning)
	{
		if (resetToBeginning) Jump(1f);
		Play(false);
	}
	// Back to the start (factor 0, whichever way it last played), applied at once; the delay applies again.
	public void ResetToBeginning() { Jump(0f); }
	void Jump(float f)
	{
		mStarted = false;
		mFactor = f;
		Sample(f);
	}
	internal void Toggle() { Play(mDir < 0f || mFactor <= 0f); }

	// For the static Begin methods: this tween on go (added if missing), set to play once from the start.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null) t = go.AddComponent<T>();
		t.mStarted = false;
		t.mFactor = 0f;
		t.mDir = 1f;
		t.duration = duration;
		t.style = Style.Once;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	// The game's own member: kept, not used here.
	public int baseFrameRate;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f) { value = Vector3.LerpUnclamped(from, to, f); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = t.value;
		t.to = pos;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	// Repositions the UITable above on every step.
	public bool updateTable;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f)
	{
		value = Vector3.LerpUnclamped(from, to, f);
		if (!updateTable) return;
		UITable table = GetComponentInParent<UITable>();
		if (table != null) table.Reposition();
	}
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = t.value;
		t.to = scale;
		return t;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f) { value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f); }
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation t = Begin<TweenRotation>(go, duration);
		t.from = t.value.eulerAngles;
		t.to = rot.eulerAngles;
		return t;
	}
}

// The alpha of the UIRect (widget or panel) on the object.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mAlpha = 1f;

	UIRect Rect() { UIRect[] r = GetComponents<UIRect>(); return r.Length > 0 ? r[0] : null; }
	public float value
	{
		get { UIRect r = Rect(); return r != null ? r.alpha : mAlpha; }
		set { mAlpha = value; UIRect r = Rect(); if (r != null) r.alpha = value; }
	}
	protected override void OnUpdate(float f) { value = Mathf.LerpUnclamped(from, to, f); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.from = t.value;
		t.to = alpha;
		return t;
	}
}

// The colour of the widget on the object.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	UIWidget Widget() { UIWidget[] w = GetComponents<UIWidget>(); return w.Length > 0 ? w[0] : null; }
	public Color value
	{
		get { UIWidget w = Widget(); return w != null ? w.color : mColor; }
		set { mColor = value; UIWidget w = Widget(); if (w != null) w.color = value; }
	}
	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor t = Begin<TweenColor>(go, duration);
		t.from = t.value;
		t.to = color;
		return t;
	}
}
