using UnityEngine;

public class DragLayerMove : MonoBehaviour
{
	public Transform	m_obj5Trans;
	public float		m_bg4Rate=3.0f;
	public float		m_bg3Rate=10.0f;
	public float		m_bg2Rate=15.0f;
	public Transform	m_obj4Trans;
	public Transform 	m_obj3Trans;
	public Transform 	m_obj2Trans;

	public Transform	m_bg5Trans;
	public Transform	m_bg7Trans;

    public Transform    m_forgGroundTrans;
    public float        m_forgourRate = 0.5f;

    public Transform    m_cloudTrans;

	public bool 		m_springEnable = false;
	// Can not move if the widget fits on the panel
	public bool disableDragIfFits = false;
	
	/// <summary>
	/// Width of the m_bg5Trans layer, recomputed on every access, including four times per
	/// MoveRelative.
	/// </summary>
	float BgWidth
	{
		get
		{
			float width = 0.0f;
			
			width = NGUIMath.CalculateRelativeWidgetBounds(m_bg5Trans).size.x;

			return width;
		}
	}

	// Parent panel
	public UIPanel mPanel;
	/// <summary>
	/// -10 marks no touch owning the drag.
	/// </summary>
	int mDragID = -10;
	
	// Amount of momentum applied when panning
	Vector3 mMomentum = Vector3.zero;
	public float momentumAmount = 35f;
	// Cached to avoid generating garbage
	Plane mPlane;
	Vector3 mLastPos;
	bool mPressed = false;
	
	// Calculated bounds
	float mScroll = 0f;
	bool mCalculatedBounds = false;
	Bounds mBounds;
	
	/// <summary>
	/// Whether the contents of the panel can be moved by dragging.
	/// </summary>
	
	protected virtual bool shouldMove
	{
		get
		{
			if (!disableDragIfFits) return true;
			
			// Cache the panel and its clipping rect
			if (mPanel == null) mPanel = GetComponent<UIPanel>();

			Vector4 clip = mPanel.finalClipRegion;
			Bounds b = bounds;
			
			// A zero clip size means no clipping, so the whole screen is used as the half extent.
			float hx = (clip.z == 0f) ? Screen.width  : clip.z * 0.5f;
			float hy = (clip.w == 0f) ? Screen.height : clip.w * 0.5f;
			
			// Only horizontal overflow counts; this view scrolls sideways.
			if (b.min.x < clip.x - hx) return true;
			if (b.max.x > clip.x + hx) return true;
			return false;
		}
	}
	
	/// <summary>
	/// Calculate the bounds used by the widget.
	/// </summary>

	public Bounds bounds
	{
		get
		{
			// Cached until Press or ResetPosition clears the flag, so content resized during a
			// drag is not seen until the next press.
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(m_obj5Trans, m_obj5Trans);
			}
			return mBounds;
		}
	}

	/// <summary>
	/// Restrict the panel's contents to be within the panel's bounds.
	/// </summary>

	bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	/// <summary>
	/// Restrict the panel's contents to be within the panel's bounds.
	/// </summary>

	bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
		
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;

		// Corrections under one pixel are ignored to avoid jitter.
		if (constraint.magnitude > 1f)
		{
            if (m_springEnable && !instant)
            {

                Vector3 pos = m_obj5Trans.localPosition + constraint;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);

                SpringPanel.Begin(mPanel.gameObject, pos, 13f);
            }
            else
            {
                MoveRelative(constraint);
                mMomentum = Vector3.zero;
                mScroll = 0f;
            }
			
			return true;
		}
		return false;
	}



    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
    }

    void Start()
    {
		float scale = NGUITools.FindInParents<AutoResize>(gameObject).transform.localScale.x;

        // Clip region in unscaled units; the extra 4 hides seams at the screen edges.
        mPanel.baseClipRegion = new Vector4(0, 0, Screen.width/scale + 4.0f , Screen.height/scale);
       
        // Keeps the foreground a fixed 277 units above the bottom edge whatever the screen height.
        float diff = -Screen.height/scale/2 + 277;

        m_forgGroundTrans.localPosition = new Vector3(m_forgGroundTrans.localPosition.x, diff,
                                                    m_forgGroundTrans.localPosition.z);
    }
	
	// Can't move if less than an entire pixel of adjustment is necessary
	bool mShouldMove = false;
	// If the pan should move and dragging has been started
	bool mDragStarted = false;
	bool smoothDragStart = true;
	
	// Should the panning information be restricted to be within bounds
	bool restrictWithinPanel = true;
	
	bool iOSDragEmulation = true;
	// Position of last cursor -- need this and the delta to avoid snapping to last touch position on press
	Vector2 mDragStartOffset = Vector2.zero;

	public void Drag()
	{
        if (enabled && NGUITools.GetActive(m_obj5Trans.gameObject) && mShouldMove)
        {
			// The first touch that drags claims the drag until it is released.
			if (mDragID == -10) mDragID = UICamera.currentTouchID;
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			// First drag is the most important one -- it determines the drag plane
			// Subsequent touches are allowed to join as long as they are on the same side
			if (smoothDragStart && !mDragStarted)
			{
				mDragStarted = true;
				mDragStartOffset = UICamera.currentTouch.totalDelta;
			}

			Ray ray = smoothDragStart ? UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - mDragStartOffset)
				: UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

			float dist = 0f;
			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mLastPos;
				mLastPos = currentPos;
				
				offset = m_obj5Trans.InverseTransformDirection(offset);
				// Vertical and depth movement is dropped so the layers only pan horizontally.
				offset.y = 0f;
				offset.z = 0f;
				offset = m_obj5Trans.TransformDirection(offset);

				mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
				
				if (!iOSDragEmulation)
				{
					MoveAbsolute(offset);
				}
				else
				{
					Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);

                    // Beyond the edge, motion and momentum are halved to give a rubber-band feel.
                    if (constraint.magnitude > 1f)
                    {
                        MoveAbsolute(offset * 0.5f);
                        mMomentum *= 0.5f;
                    }
                    else
                    {
                        MoveAbsolute(offset);
                    }
				}

				if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
					RestrictWithinBounds(true, true, false);
			}
		}
	}
	
	/// <summary>
	/// Turns a world-space offset into a local one by removing the translation of the origin.
	/// </summary>
	void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = m_obj5Trans.InverseTransformPoint(absolute);
		Vector3 b = m_obj5Trans.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

    public virtual void MoveRelative(Vector3 relative)
    {
        m_obj5Trans.localPosition += relative;
        // Each layer x is the main layer x divided by its rate, e.g. x=-300 with rate 3 gives
        // -100; larger rates move slower.
        m_obj4Trans.localPosition = GetObjPos(BgWidth, m_bg4Rate, m_obj4Trans);
        m_obj3Trans.localPosition = GetObjPos(BgWidth, m_bg3Rate, m_obj3Trans);
        m_obj2Trans.localPosition = GetObjPos(BgWidth, m_bg2Rate, m_obj2Trans);
        // Rate 0.5 makes the foreground move twice as far as the main layer.
        m_forgGroundTrans.localPosition = GetObjPos(BgWidth, m_forgourRate, m_forgGroundTrans);
        m_cloudTrans.localPosition += relative;
        m_bg7Trans.localPosition += relative;


        // Shift the clip offset by the same amount
        Vector2 co = mPanel.clipOffset;
        // Moving the content and shifting the clip opposite keeps the visible window fixed on
        // screen.
        co.x -= relative.x;
        co.y -= relative.y;
        mPanel.clipOffset = co;
    }

    public Vector3 getM5Position()
    {
        Vector3 pos = m_obj5Trans.localPosition;
        pos.y = pos.z = 0;
        return pos;
    }

    private Vector3 GetObjPos(float width, float rate, Transform me)
    { 
        return new Vector3()
        {
            x = m_obj5Trans.localPosition.x / width * (width / rate),
            y = me.localPosition.y,
            z = me.localPosition.z
        };
    }

	
	public Vector2 relativePositionOnReset = Vector2.zero;
	[ContextMenu("Reset Clipping Position")]
	public void ResetPosition()
	{
        if (NGUITools.GetActive(this))
        {
            // Hack to make it possible to call this function on disabled objects
            mCalculatedBounds = false;
            SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y);
        }
	}

	/// <summary>
	/// Manually drag the view by the specified amount.
	/// </summary>
	public virtual void SetDragAmount (float x, float y)
	{
		DisableSpring();
		Bounds b = bounds;
		
		// A zero-size bounds would make the lerp range empty, so nothing is moved.
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		
		Vector4 clip = mPanel.finalClipRegion;
		clip.x = Mathf.Round(clip.x);
		clip.y = Mathf.Round(clip.y);
		clip.z = Mathf.Round(clip.z);
		clip.w = Mathf.Round(clip.w);
		
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		
		float left	= b.min.x + hx;
		float right	= b.max.x - hx;
		float bottom = b.min.y + hy;
		float top	= b.max.y - hy;
		
		if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left	-= mPanel.clipSoftness.x;
			right	+= mPanel.clipSoftness.x;
			bottom	-= mPanel.clipSoftness.y;
			top		+= mPanel.clipSoftness.y;
		}
		
		float lerpX = Mathf.Lerp(left, right, x);
		float lerpY = Mathf.Lerp(top, bottom, y);

        lerpX = Mathf.Round(lerpX);
        lerpY = Mathf.Round(lerpY);

		// Calculate the will-be clipped position
        Vector3 _tmpPos = m_obj5Trans.localPosition;
        // Only x is applied; the view never moves vertically here.
        _tmpPos.x += clip.x - lerpX;
        m_obj5Trans.localPosition = _tmpPos;

        clip.x = lerpX;
		
		// Update the clipped rectangle
		Vector4 cr = mPanel.baseClipRegion;
		mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

    public void Press(bool pressed)
    {
        if (smoothDragStart && pressed)
        {
            mDragStarted = false;
            mDragStartOffset = Vector2.zero;
        }
        if (enabled && NGUITools.GetActive(m_obj5Trans.gameObject))
        {
            // Remove the touch event, just in case
            if (!pressed && mDragID == UICamera.currentTouchID)
                mDragID = -10;

            // Bounds and whether moving is needed are recomputed at each press and release.
            mCalculatedBounds = false;
            mShouldMove = shouldMove;

            if (!mShouldMove)
            {
                return;
            }
            
            mPressed = pressed;

            if (pressed)
            {
                // Remove all momentum on touch
                mMomentum = Vector3.zero;

                // Stop the spring
                DisableSpring();

                // Remember the hit position
                mLastPos = UICamera.lastHit.point;

                // Create the plane to drag along
                mPlane = new Plane(m_obj5Trans.rotation * Vector3.back, mLastPos);

                // Round the clip erea
                Vector2 co = mPanel.clipOffset;
                co.x = Mathf.Round(co.x);
                co.y = Mathf.Round(co.y);
                mPanel.clipOffset = co;

                // Round the position
                Vector3 pos = m_obj5Trans.localPosition;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                m_obj5Trans.localPosition = pos;
            }
            else if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
            {
                RestrictWithinBounds(false, true, false);
            }
        }
    }

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
	}
	
	void Update()
	{
		
	}


    void LateUpdate()
    {

        if (!Application.isPlaying) return;

		float delta = RealTime.deltaTime;

		// Apply momentum（惯性效果）

		if (mShouldMove && !mPressed)
        {
            // mScroll feeds into momentum only when something sets it, and is otherwise 0.
            mMomentum -= m_obj5Trans.TransformDirection(new Vector3(mScroll * 0.05f, 0f, 0f));

            if (mMomentum.magnitude > 0.0001f)
            {
				mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
				Vector3 v = NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
				MoveAbsolute(v);


				if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
					RestrictWithinBounds(false, true, false);
                // While momentum remains, the final dampen below is skipped because it already
                // ran.
                return;
            }
            mScroll = 0f;
            mMomentum = Vector3.zero;
        }
        else
        {
            mScroll = 0f;
        }
		// Lets remaining momentum decay even while pressed or when moving is not needed.
		NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
    }
}
