// Stand-in for UnityEngine's built-in components: Camera, renderers, colliders, audio, particles, animation (the Unity engine is not here; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, nothing here renders, plays sound, collides or animates: each component only
	/// keeps the settings it is given, and Play and Stop mostly just set and clear a flag that
	/// isPlaying reports.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		Color mBackground = new Color(0.192f, 0.302f, 0.475f, 0f);
		bool mOrthographic = true;
		float mSize = 1f, mNear = 0.3f, mFar = 1000f, mDepth;
		int mMask = -1;

		public Color backgroundColor { get { return mBackground; } set { mBackground = value; } }
		public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
		public float orthographicSize { get { return mSize; } set { mSize = value; } }
		public float nearClipPlane { get { return mNear; } set { mNear = value; } }
		public float farClipPlane { get { return mFar; } set { mFar = value; } }
		public float depth { get { return mDepth; } set { mDepth = value; } }
		public int cullingMask { get { return mMask; } set { mMask = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// The cameras of the active scene: enabled, on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) r.Add((Camera)o);
				return r.ToArray();
			}
		}
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.name == "Main Camera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		// Every camera is treated as orthographic: the screen's height spans 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = Screen.height / 2f;
			return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / h * mSize, (p.y - h) / h * mSize, p.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float h = Screen.height / 2f;
			return new Vector3(l.x / mSize * h + Screen.width / 2f, l.y / mSize * h + h, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, mNear)), transform.forward); }
		/// <summary>
		/// Render draws nothing.
		/// </summary>
		public void Render() { }
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mMaterial;
		Renderer mOwner;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isVisible { get { return mEnabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; mOwner = null; } }
		// Like Unity, the first use of .material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (mOwner != this) { mMaterial = mMaterial == null ? new Material() : new Material(mMaterial); mOwner = this; }
				return mMaterial;
			}
			set { mMaterial = value; mOwner = this; }
		}
		public Material[] materials { get { return new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; }
	}
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}

	public class Collider : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		/// <summary>
		/// The bounds are always a zero-size box at the transform's position, whatever the
		/// collider's size or center, where Unity gives the world-space box around the collider's
		/// shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public sealed class BoxCollider : Collider
	{
		Vector3 mSize = Vector3.one, mCenter;
		public Vector3 size { get { return mSize; } set { mSize = value; } }
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public bool isTrigger { get; set; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip mClip;
		bool mLoop, mPlaying;
		float mVolume = 1f, mStarted;
		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
		public float pitch { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		// Plays "silently": it stops by itself once the clip's length has passed, unless it loops.
		public bool isPlaying
		{
			get
			{
				if (mPlaying && !mLoop && (mClip == null || Time.realtimeSinceStartup - mStarted >= mClip.length)) mPlaying = false;
				return mPlaying;
			}
		}
		public void Play() { mPlaying = true; mStarted = Time.realtimeSinceStartup; }
		public void Stop() { mPlaying = false; }
		/// <summary>
		/// Pause is the same as Stop: the next Play restarts the length countdown from the clip's
		/// beginning.
		/// </summary>
		public void Pause() { mPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class ParticleSystem : Component
	{
		bool mPlaying;
		float mDelay, mDuration = 5f, mSize = 1f, mSpeed = 5f;
		public float startDelay { get { return mDelay; } set { mDelay = value; } }
		public float startSize { get { return mSize; } set { mSize = value; } }
		public float startSpeed { get { return mSpeed; } set { mSpeed = value; } }
		public float duration { get { return mDuration; } }
		/// <summary>
		/// isPlaying stays true from Play until Stop, however long the duration and whether or not
		/// it loops; a non-looping system in Unity stops by itself.
		/// </summary>
		public bool isPlaying { get { return mPlaying; } }
		public bool loop { get; set; }
		public void Play() { mPlaying = true; }
		public void Play(bool withChildren) { mPlaying = true; }
		public void Stop() { mPlaying = false; }
		public void Stop(bool withChildren) { mPlaying = false; }
		public void Clear() { }
	}

	public sealed class Animation : Behaviour
	{
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public bool Play() { mPlaying = true; return true; }
		public bool Play(string animation) { mPlaying = true; return true; }
		public void Stop() { mPlaying = false; }
	}

	public sealed class Animator : Behaviour
	{
		float mSpeed = 1f;
		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		/// <summary>
		/// The returned state always reads as finished: normalizedTime is 1, length is 0, and
		/// IsName is false for every name.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimationInfo[] GetNextAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
		/// <summary>
		/// Play, SetTrigger and SetBool are ignored; no state ever changes.
		/// </summary>
		public void Play(string stateName) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}

	public struct AnimatorStateInfo
	{
		public float length { get { return 0f; } }
		public float normalizedTime { get { return 1f; } }
		public bool IsName(string name) { return false; }
	}

	public struct AnimationInfo
	{
		AnimationClip mClip;
		public AnimationClip clip { get { return mClip; } }
		public float weight { get { return 1f; } }
	}
}
