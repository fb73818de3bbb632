// Replacement for NGUI's layout and scrolling (UIGrid, UITable, UIScrollView, UIDragScrollView, SpringPanel): NGUI is not here; see README.
using System.Collections.Generic;
using UnityEngine;

// Places the active children in cells from its origin (right and down): along rows (Horizontal) or columns,
// maxPerLine to a line (0 = one line). At Start, and in the Update after repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	protected void Start() { Reposition(); }
	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public virtual void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform);
		Sort(list);
		for (int i = 0; i < list.Count; ++i)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 p = list[i].localPosition;
			if (arrangement == Arrangement.Horizontal) { p.x = a * cellWidth; p.y = -b * cellHeight; }
			else { p.x = b * cellWidth; p.y = -a * cellHeight; }
			list[i].localPosition = p;
		}
	}
	// The order of the cells: by name here.
	protected virtual void Sort(List<Transform> list) { NGUITools.SortByName(list); }
}

// Stacks the active children, by name, down from its origin: each one's widgets start below the previous one's, left edges at 0.
public class UITable : MonoBehaviour
{
	protected void Start() { Reposition(); }

	public virtual void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform);
		NGUITools.SortByName(list);
		float y = 0f;
		foreach (Transform t in list)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
			t.localPosition += new Vector3(-b.min.x, y - b.max.y, 0f);
			y -= b.size.y;
		}
	}
}

// Moves its content (the children) behind its panel's visible area: the object moves and the panel's clipOffset
// moves the other way, so the area stays where it is on the screen.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public Movement movement = Movement.Horizontal;
	// For Custom: which axes move (0 = not).
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIProgressBar verticalScrollBar;
	// The game's own members: alwaysTop keeps the view at the top of the content; optimizeParent is kept, not used here.
	public bool alwaysTop;
	Transform mOptimizeParent;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;
	UIPanel mPanel;

	public Transform optimizeParent { get { return mOptimizeParent; } set { mOptimizeParent = value; } }
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}
	// The content's widgets in this object's space, measured once until ResetPosition or UpdatePosition.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}
	bool canMoveX { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	bool canMoveY { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
	}
	// Shows the part of the content at x (0 left .. 1 right) and y (0 top .. 1 bottom), on the axes that move.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 r = panel.finalClipRegion;
		Vector3 d = Vector3.zero;
		if (canMoveX) d.x = Mathf.LerpUnclamped(b.min.x, b.max.x - r.z, x) + r.z * 0.5f - r.x;
		if (canMoveY) d.y = Mathf.LerpUnclamped(b.max.y, b.min.y + r.w, y) - r.w * 0.5f - r.y;
		MoveRelative(-d);
	}
	// Moves the content back within the visible area; instant, or by a spring. True if it had to move.
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveX) c.x = 0f;
		if (!canMoveY) c.y = 0f;
		if (c.sqrMagnitude < 0.01f) return false;
		if (instant) MoveRelative(c);
		else SpringPanel.Begin(gameObject, transform.localPosition + c, 13f);
		return true;
	}
	// Measures the content again and keeps the view within it.
	public void UpdatePosition()
	{
		mCalculatedBounds = false;
		if (alwaysTop) SetDragAmount(0f, 0f, false);
		else RestrictWithinBounds(true);
	}
	// Follows a touch that drags one of its items (UIDragScrollView) by its move on the screen, on the axes that move,
	// and stays within its content.
	public void Drag(Vector2 delta)
	{
		Camera cam = Camera.main;
		Vector3 a = cam.ScreenToWorldPoint(Vector3.zero), b = cam.ScreenToWorldPoint(delta);
		if (transform.parent != null)
		{
			a = transform.parent.InverseTransformPoint(a);
			b = transform.parent.InverseTransformPoint(b);
		}
		Vector3 d = new Vector3(canMoveX ? b.x - a.x : 0f, canMoveY ? b.y - a.y : 0f, 0f);
		MoveRelative(d);
		RestrictWithinBounds(true);
	}
	void MoveRelative(Vector3 d)
	{
		transform.localPosition += d;
		panel.clipOffset -= new Vector2(d.x, d.y);
	}
}

// Passes a drag of its object (an item of a list) to its scroll view, or else to the one above it.
public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;
	public UIScrollView scrollView { get { return mScroll; } set { mScroll = value; } }

	void OnDrag(Vector2 delta)
	{
		if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(transform);
		if (mScroll != null) mScroll.Drag(delta);
	}
}

// Moves the panel's object to target (its clipOffset the other way), closing the gap at strength per second.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	bool mRunning;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mRunning = true;
		sp.enabled = true;
		return sp;
	}
	void Update()
	{
		if (!mRunning) { enabled = false; return; }
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringFactor(strength, RealTime.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; mRunning = false; enabled = false; }
		transform.localPosition = after;
		UIPanel[] p = GetComponents<UIPanel>();
		if (p.Length > 0) p[0].clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
	}
}
