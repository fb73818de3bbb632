// Stand-in for spine-unity's SkeletonRenderer, SkeletonAnimation and AtlasAsset (Spine is not here; see README).
// A renderer that draws nothing: it keeps its state and runs the animation clock every frame.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	Skeleton mSkeleton;
	public Skeleton skeleton
	{
		get { if (mSkeleton == null) mSkeleton = new Skeleton(); return mSkeleton; }
	}
	// The game's modified copy: tint and render queue of the drawn skeleton.
	public Color customColor = new Color(1, 1, 1, 1);
	public int zIndex;
}

public class SkeletonAnimation : SkeletonRenderer
{
	Spine.AnimationState mState;
	bool ignoreTimeScale;
	float lastRealTime = -1;
	public float timeScale = 1;

	public Spine.AnimationState state
	{
		get
		{
			if (mState == null) mState = new Spine.AnimationState(new AnimationStateData(new SkeletonData()));
			return mState;
		}
	}

	// The animation on track 0; setting another name plays it looping (callers set "stand").
	public string AnimationName
	{
		get { TrackEntry e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
		set
		{
			if (value == AnimationName) return;
			if (string.IsNullOrEmpty(value)) state.ClearTracks();
			else state.SetAnimation(0, value, true);
		}
	}

	public void SetTimeScale(float scale)
	{
		timeScale = scale;
	}

	// True: the clock runs on real time, unaffected by Time.timeScale.
	public void SetIngoreTimeScale(bool ignore)
	{
		ignoreTimeScale = ignore;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? (lastRealTime < 0 ? 0 : now - lastRealTime) : Time.deltaTime;
		lastRealTime = now;
		state.Update(delta * timeScale);
	}
}

public class AtlasAsset : ScriptableObject
{
	Atlas atlas;
	public Atlas GetAtlas()
	{
		if (atlas == null) atlas = new Atlas();
		return atlas;
	}
}
