/*
 * Keeps a child panel's clipping aligned with its parent panel. Start caches the parent's world
 * corners and the child's local corners. Update runs only after the transform has moved: it maps
 * the parent corners into local space and sets clipOffset to how far the child's corners overshoot
 * them.
 */
using UnityEngine;
using System;
public class myClip : MonoBehaviour
{
    public UIPanel parent;
    public UIPanel self;       // set the child's UIPanel in this
    private Vector3 wbl;
	private Vector3 wtr;
	private Vector3 lbl;
	private Vector3 ltr;
	private Vector3 cachedPos;
	void Start ()
	{
		// Corners are captured once, so a parent panel that later resizes is not followed.
		if (parent)
		{
			self = GetComponent<UIPanel>();
			Vector3[] corners = parent.worldCorners;
			wbl = corners[0];
			wtr = corners[2];
			corners = self.localCorners;
			lbl = corners[0];
			ltr = corners[2];
			cachedPos = Vector3.zero;
		}
	}

	void Update ()
	{
		if (parent && !cachedPos.Equals(transform.position))
		{
			cachedPos = transform.position;
			Vector3 v1 = self.worldToLocal.MultiplyPoint3x4(wbl);
			Vector3 v2 = self.worldToLocal.MultiplyPoint3x4(wtr);
			Vector2 offset = Vector2.zero;
			// Example: lbl.y = -100 and v1.y = -80 give offset.y = 20. Each axis corrects only one
			// side, with the bottom or left edge checked first.
			if (lbl.y < v1.y)
			{
				offset.y = v1.y - lbl.y;
			}
			else if (ltr.y > v2.y)
			{
				offset.y = v2.y - ltr.y;
			}
			if (lbl.x < v1.x)
			{
				offset.x = v1.x - lbl.x;
			}
			else if (ltr.x > v2.x)
			{
				offset.x = v2.x - ltr.x;
			}
			self.clipOffset = offset;
		}
	}
}
