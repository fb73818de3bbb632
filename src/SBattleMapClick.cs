/*
 * Converts the latest NGUI touch position into this object's local coordinates. It casts a ray
 * from the camera that renders this object's layer onto the plane the object lies in, then logs
 * the hit point on press and when OnDragTo is called.
 */
using UnityEngine;

public class SBattleMapClick:MonoBehaviour
{
	protected Camera mCam;
	protected Transform mTrans;

	private void Start()
	{
	}

	/// <summary>
	/// Looked up lazily; the search repeats on each access until a camera is found.
	/// </summary>
	public Camera cachedCamera
	{
		get
		{
			if(mCam == null)
			{
				mCam = NGUITools.FindCameraForLayer(gameObject.layer);
			}

			return mCam;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if(mTrans == null)
			{
				mTrans = transform;
			}

			return mTrans;
		}
	}

	private void OnPress(bool isPressed)
	{
		if(base.enabled && isPressed) //only pressed process
		{
			Transform curveT = cachedTransform;
			// The plane passes through the object's position with its normal along the object's
			// back axis, so the hit point lies in the object's own XY plane.
			Plane plane = new Plane(curveT.rotation * Vector3.back, curveT.position);
			float distance;
			Ray curveR = cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);

			// Raycast returns false when the ray is parallel to the plane or points away from it;
			// then nothing is logged.
			if(!plane.Raycast(curveR, out distance))
			{
				return;
			}

			Vector3 lastPos = curveT.InverseTransformPoint(curveR.GetPoint(distance));
			Debug.LogWarning("xxx is:" + lastPos.ToString());
		}
	}

	public void OnDragTo()
	{
		Transform curveT = this.cachedTransform;
		Plane plane = new Plane(curveT.rotation * Vector3.back, curveT.position);
		float distance;
		Ray ray = this.cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);

		if(!plane.Raycast(ray, out distance))
		{
			return;
		}
		else
		{
			Vector3 pos = curveT.InverseTransformPoint(ray.GetPoint(distance));
			Debug.LogWarning("point is:" + pos.ToString());
		}
	}
}
