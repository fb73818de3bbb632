// Replacement for NGUI's widgets and panels (UIRect, UIWidget, UISprite, UITexture, UILabel, UIAtlas, UIPanel, UIRoot, UICamera, ...): NGUI is not here; see README.
// Nothing is drawn: widgets keep their state, and text is measured with a plain glyph width (NGUIText).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
	// Bottom left, top left, top right, bottom right.
	public abstract Vector3[] localCorners { get; }
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}
	protected virtual void OnInit() { }
	protected virtual void OnUpdate() { }
	protected void Start() { OnInit(); }
	protected void Update() { OnUpdate(); }
	internal static Vector3[] Corners(float x0, float y0, float x1, float y1)
	{
		return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	protected bool mChanged = true;
	protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
	Material mMat;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; mChanged = true; } }
	public int depth { get { return mDepth; } set { mDepth = value; mChanged = true; } }
	public int width { get { return mWidth; } set { mWidth = value; mChanged = true; } }
	public int height { get { return mHeight; } set { mHeight = value; mChanged = true; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; mChanged = true; } }
	// Where the pivot lies in the rectangle: (0,0) bottom left, (1,1) top right.
	public Vector2 pivotOffset { get { int p = (int)mPivot; return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f); } }
	public virtual Vector4 border { get { return Vector4.zero; } }
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}
	// The widget's rectangle (not the drawn region a subclass may trim, which can need its atlas).
	public override Vector3[] localCorners
	{
		get { Vector2 o = pivotOffset; float x0 = -o.x * mWidth, y0 = -o.y * mHeight; return Corners(x0, y0, x0 + mWidth, y0 + mHeight); }
	}
	public virtual Material material { get { return mMat; } set { mMat = value; mChanged = true; } }
	public virtual Texture mainTexture
	{
		get { Material m = material; return m != null ? m.mainTexture : null; }
		set { Material m = material; if (m != null) m.mainTexture = value; }
	}
	// Nothing is drawn here, so no widget has a draw call.
	public UIDrawCall drawCall { get { return null; } }
	public void RemoveFromPanel() { mChanged = true; }
	public virtual void MarkAsChanged() { mChanged = true; }
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[SerializeField] protected Type mType;
	[SerializeField] protected float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; mChanged = true; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); mChanged = true; } }
}

public class UISprite : UIBasicSprite
{
	// Not serialized, so a placeholder sprite gets no placeholder atlas object.
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; mChanged = true; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value == null ? "" : value; mChanged = true; } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

	// The atlas's data for the sprite. Art that is missing answers blank data of the widget's size,
	// so callers that size the widget by it keep its size.
	public UISpriteData GetAtlasSprite()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null) return sp;
		sp = new UISpriteData();
		sp.name = mSpriteName;
		sp.width = mWidth;
		sp.height = mHeight;
		return sp;
	}
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		width = sp.width + sp.paddingLeft + sp.paddingRight;
		height = sp.height + sp.paddingTop + sp.paddingBottom;
	}
	internal override string ConsoleText() { return "[sprite=" + mSpriteName + "]"; }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; mChanged = true; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; mChanged = true; } }
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		width = mTexture.width;
		height = mTexture.height;
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	UIFont mFont;
	Font mTrueTypeFont;
	public int fontSize = 16;
	public int spacingY;
	public int maxLineCount;
	public Overflow overflowMethod;
	public Effect effectStyle;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value == null ? "" : value; Fit(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

	// The size of the text as laid out: wrapped at the width unless the label resizes freely.
	public Vector2 printedSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.zero;
			int lines;
			float widest;
			bool all;
			NGUIText.Wrap(mText, fontSize, overflowMethod == Overflow.ResizeFreely ? float.MaxValue : mWidth, maxLineCount, out lines, out widest, out all);
			return new Vector2(widest, lines * (fontSize + spacingY) - spacingY);
		}
	}

	// The text wrapped at the width ('\n' added) as far as it fits in height (at least one line); true if all of it fits.
	public bool Wrap(string text, out string final, int height)
	{
		int max = Mathf.Max(1, (height + spacingY) / Mathf.Max(1, fontSize + spacingY));
		if (maxLineCount > 0) max = Mathf.Min(max, maxLineCount);
		int lines;
		float widest;
		bool all;
		final = NGUIText.Wrap(text, fontSize, mWidth, max, out lines, out widest, out all);
		return all;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Fit();
	}

	// A label that resizes takes the size of its text.
	void Fit()
	{
		mChanged = true;
		if (overflowMethod != Overflow.ResizeFreely && overflowMethod != Overflow.ResizeHeight) return;
		Vector2 s = printedSize;
		if (overflowMethod == Overflow.ResizeFreely) mWidth = Mathf.CeilToInt(s.x);
		mHeight = Mathf.CeilToInt(s.y);
	}

	internal override string ConsoleText() { return "\"" + mText.Replace("\n", "\\n") + "\""; }
}

// A bitmap font (no glyphs here: NGUIText measures text by character kind).
public class UIFont : MonoBehaviour { }

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

// An atlas holds the sprites listed in spriteList, and GetSprite answers null for a name it lacks; a blank one (blank
// art: on a placeholder, listing none) stands for the missing atlas and holds whatever sprite is asked of it.
public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }
	public Material spriteMaterial { get { return material; } set { material = value; } }
	public Texture texture { get { return material != null ? material.mainTexture : null; } }
	public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sp in mSprites) if (sp != null && sp.name == name) return sp;
		if (mSprites.Count > 0 || !gameObject.mPlaceholder) return null;
		UISpriteData blank = new UISpriteData();
		blank.name = name;
		return blank;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
	public int renderQueue;
}

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	public UIDrawCall.Clipping clipping;
	public Vector2 clipOffset;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public Vector4 baseClipRegion;
	public RenderQueue renderQueue;
	public int startingRenderQueue = 3000;
	// Nothing is drawn here, so the list stays empty.
	public BetterList<UIDrawCall> drawCalls = new BetterList<UIDrawCall>();

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	// The visible rectangle in the panel's space (centre x, y; size z, w), moved by clipOffset; without clipping the screen's size.
	public Vector4 finalClipRegion
	{
		get
		{
			Vector4 r = baseClipRegion;
			if (clipping == UIDrawCall.Clipping.None) { r.z = Screen.width; r.w = Screen.height; }
			r.x += clipOffset.x;
			r.y += clipOffset.y;
			return r;
		}
	}
	public float height { get { return finalClipRegion.w; } }
	public Matrix4x4 worldToLocal { get { return transform.worldToLocalMatrix; } }
	public override Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			return Corners(r.x - r.z * 0.5f, r.y - r.w * 0.5f, r.x + r.z * 0.5f, r.y + r.w * 0.5f);
		}
	}

	// How far content spanning min..max (panel space) must move so that it covers the visible area
	// when larger than it, or lies inside it when smaller.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 r = finalClipRegion;
		float hx = r.z * 0.5f, hy = r.w * 0.5f;
		if (clipping == UIDrawCall.Clipping.SoftClip) { hx -= clipSoftness.x; hy -= clipSoftness.y; }
		return new Vector3(Constrain(min.x, max.x, r.x - hx, r.x + hx), Constrain(min.y, max.y, r.y - hy, r.y + hy), 0f);
	}
	static float Constrain(float min, float max, float vmin, float vmax)
	{
		bool larger = max - min > vmax - vmin;
		if (larger ? min > vmin : min < vmin) return vmin - min;
		if (larger ? max < vmax : max > vmax) return vmax - max;
		return 0f;
	}
}

public class UIRoot : MonoBehaviour
{
	// One UI unit is one screen pixel here.
	public float pixelSizeAdjustment { get { return 1f; } }
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

// The touch state NGUI's event camera keeps; the console's click does not move it.
public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }
	public class MouseOrTouch
	{
		public Vector2 pos, totalDelta;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;
	public static Vector2 lastTouchPosition;
}

// Shows the atlas's sprites whose names start with namePrefix, in name order, framesPerSecond a second.
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	List<string> mFrames;
	int mIndex;
	float mDelta;
	bool mActive = true, mStopAtEnd;

	void Update()
	{
		if (mFrames == null) Rebuild();
		if (!mActive || mFrames.Count < 2 || framesPerSecond <= 0) return;
		for (mDelta += RealTime.deltaTime; mDelta >= 1f / framesPerSecond; mDelta -= 1f / framesPerSecond)
		{
			if (++mIndex < mFrames.Count) continue;
			// A loop that was asked to stop smoothly stops on its first frame.
			mIndex = loop ? 0 : mFrames.Count - 1;
			if (!loop || mStopAtEnd) { mActive = mStopAtEnd = false; break; }
		}
		Show();
	}
	void Rebuild()
	{
		mFrames = new List<string>();
		UISprite s = GetComponent<UISprite>();
		if (s != null && s.atlas != null)
			foreach (UISpriteData sp in s.atlas.spriteList) if (sp.name.StartsWith(namePrefix)) mFrames.Add(sp.name);
		mFrames.Sort(string.CompareOrdinal);
	}
	void Show()
	{
		UISprite s = GetComponent<UISprite>();
		if (s != null && mIndex < mFrames.Count) s.spriteName = mFrames[mIndex];
	}
	// The game's own members: play again from the first frame; go to the first frame and stop; stop at the end of this loop.
	public void Reset()
	{
		Rebuild();
		mIndex = 0; mDelta = 0f;
		mActive = true; mStopAtEnd = false;
		Show();
	}
	public void ResetAndStop()
	{
		Rebuild();
		mIndex = 0;
		mActive = false;
		Show();
	}
	public void SmoothStop() { mStopAtEnd = true; }
}
