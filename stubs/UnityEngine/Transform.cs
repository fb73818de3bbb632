// Stand-in for UnityEngine.Transform (the Unity engine is not here; see README).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		Vector3 mPos = Vector3.zero, mScale = Vector3.one;
		Quaternion mRot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
		public Quaternion localRotation { get { return mRot; } set { mRot = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		public Vector3 localEulerAngles { get { return mRot.eulerAngles; } set { mRot = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return mParent == null ? mPos : mParent.TransformPoint(mPos); }
			set { mPos = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? mRot : mParent.rotation * mRot; }
			set { mRot = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = mPos + mRot * Vector3.Scale(mScale, p);
			return mParent == null ? v : mParent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (mParent == null ? p : mParent.InverseTransformPoint(p)) - mPos;
			return Div(Quaternion.Inverse(mRot) * v, mScale);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		static Vector3 Div(Vector3 a, Vector3 s) { return new Vector3(s.x == 0f ? 0f : a.x / s.x, s.y == 0f ? 0f : a.y / s.y, s.z == 0f ? 0f : a.z / s.z); }
		public Matrix4x4 localToWorldMatrix
		{
			get { Matrix4x4 m = Matrix4x4.TRS(mPos, mRot, mScale); return mParent == null ? m : mParent.localToWorldMatrix * m; }
		}
		public Matrix4x4 worldToLocalMatrix
		{
			get { Matrix4x4 m = Matrix4x4.InverseTRS(mPos, mRot, mScale); return mParent == null ? m : m * mParent.worldToLocalMatrix; }
		}
		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 v, Space relativeTo) { position += relativeTo == Space.World ? v : TransformDirection(v); }

		// Setting parent keeps the world position, rotation and (as near as it can) scale, as Unity does.
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			for (Transform t = p; t != null; t = t.mParent) if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				mScale = p == null ? ws : Div(ws, p.lossyScale);
			}
			Engine.RefreshTree(this);
		}
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.mParent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		// Each "/"-separated segment names a direct child; on a placeholder a missing child is created.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string seg in name.Split('/'))
			{
				if (seg.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.mChildren) if (c.mGameObject.name == seg && !c.IsDead) { found = c; break; }
				if (found == null)
				{
					if (!t.mGameObject.mPlaceholder) return null;
					// In a prefab's copy, an object of that name further down (held by the prefab or put there by the
					// code, not a guess) is no child: Find misses it as Unity's does, and a deeper search finds it.
					if (t.mGameObject.mPrefab && !t.mGameObject.mAsset && Held(t, seg)) return null;
					found = Engine.PlaceholderChild(t, seg).transform;
				}
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		static bool Held(Transform t, string name)
		{
			while (t.mParent != null && t.mParent.mGameObject.mPrefab) t = t.mParent;
			return HeldBelow(t, name);
		}
		static bool HeldBelow(Transform t, string name)
		{
			foreach (Transform c in t.mChildren)
				if (!c.IsDead && ((c.mGameObject.name == name && !c.mGameObject.mGuess) || HeldBelow(c, name))) return true;
			return false;
		}
	}

	public enum Space { World, Self }
}
