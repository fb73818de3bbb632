/*
 * Draws one sprite from an NGUI atlas as a single quad, using its own serialized material.
 * Changing the atlas, sprite name or gray flag marks the widget changed, and OnUpdate then drops
 * the cached sprite data. OnFill looks the sprite up again by name, converts its pixel rectangle
 * to texture coordinates and emits four vertices through SimpleFill. Vertex colors encode each
 * corner and the gray state rather than a tint.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI CUSTOMALPH SPRITE")]
public class CustomAlphaSprite : UIWidget
{
    [SerializeField]
    private UIAtlas mAtlas;
    [SerializeField]
    private string mSpriteName;
    [SerializeField]
    private Shader mShader;
    [SerializeField]
    public Material mMat;

    private bool _isGray;
    /// <summary>
    /// Cached sprite data for mSpriteName; null until OnFill resolves it.
    /// </summary>
    private UISpriteData mSprite;

    public bool isGray
    {
        get
        {
            return _isGray;
        }
        set
        {
            if (_isGray != value)
            {
                _isGray = value;
                mChanged = true;
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    public string spriteName
    {
        get
        {
            return mSpriteName;
        }
        set
        {
            // Null and empty names are both stored as an empty string, and clearing an already
            // empty name does nothing.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteName)) return;
                mSpriteName = string.Empty;
                mSprite = null;
                mChanged = true;
            }
            else if (mSpriteName != value)
            {
                mSpriteName = value;
                mSprite = null;
                mChanged = true;
            }
        }
    }

    public UIAtlas atlas
    {
        get
        {
            return mAtlas;
        }
        set
        {
            if (mAtlas != value)
            {
                RemoveFromPanel();
                mAtlas = value;
                mSprite = null;
                // With no sprite chosen, the first sprite of the new atlas becomes the default; an
                // empty atlas leaves the name empty.
                if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
                    mSpriteName = mAtlas.spriteList[0].name;
                if (!string.IsNullOrEmpty(mSpriteName))
                {
                    // Blanking the name first makes the spriteName setter see a change, so it
                    // resets the cache even when the same name is kept.
                    string sprite = mSpriteName;
                    mSpriteName = "";
                    spriteName = sprite;
                    MarkAsChanged();
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (mChanged)
        {
            mSprite = null;
            mChanged = true;
        }
    }

    /// <summary>
    /// Always returns mMat; neither mShader nor the atlas supplies the material here.
    /// </summary>
    public override Material material
    {
        get
        {
            return mMat;
        }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mSprite;
    }

    /// <summary>
    /// True only once OnFill has cached the sprite, so before the first fill MakePixelPerfect
    /// returns without resizing.
    /// </summary>
    public bool isValid { get { return GetAtlasSprite() != null; } }

    public override void MakePixelPerfect()
    {
        if (!isValid)
            return;

        base.MakePixelPerfect();
        Texture tex = mainTexture;
        UISpriteData sp = GetAtlasSprite();

        if (tex != null && sp != null)
        {
            int w = Mathf.RoundToInt(mAtlas.pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
            int h = Mathf.RoundToInt(mAtlas.pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
            // Odd sizes are bumped to even so that half the size is a whole number; for example,
            // pixelSize 1 and width 31 with no padding give 32.
            if ((w & 1) == 1) ++w;
            if ((h & 1) == 1) ++h;
            width = w;
            height = h;
        }
    }

    public override Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;

            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;

            UISpriteData sp = mAtlas.GetSprite(mSpriteName);

            if (sp != null)
            {
                int left = sp.paddingLeft;
                int bottom = sp.paddingBottom;
                int right = sp.paddingRight;
                int top = sp.paddingTop;

                int w = sp.width + left + right;
                int h = sp.height + bottom + top;

                // An odd padded size gets one extra pixel on the right or top, matching
                // MakePixelPerfect. For example, a 9-pixel-wide unpadded sprite with mWidth 90 and
                // pivot offset 0.5 gives x0 -45, x1 45 and px 10, so right becomes 1 and x1 moves
                // to 35.
                if ((w & 1) != 0) ++right;
                if ((h & 1) != 0) ++top;

                float px = 1f / w * mWidth;
                float py = 1f / h * mHeight;

                x0 += left * px;
                x1 -= right * px;
                y0 += bottom * py;
                y1 -= top * py;
            }

            Vector4 br = border * mAtlas.pixelSize;

            float bl = br.x + br.z;
            float bb = br.y + br.w;

            // With a draw region of 0,0,1,1 the corners stay at x0,y0,x1,y1; smaller fractions
            // move them inward, but cx0 never goes beyond x1 - bl and cx1 never falls below x0 +
            // bl.
            float cx0 = Mathf.Lerp(x0, x1 - bl, mDrawRegion.x);
            float cy0 = Mathf.Lerp(y0, y1 - bb, mDrawRegion.y);

            float cx1 = Mathf.Lerp(x0 + bl, x1, mDrawRegion.z);
            float cy1 = Mathf.Lerp(y0 + bb, y1, mDrawRegion.w);

            return new Vector4(cx0, cy0, cx1, cy1);
        }
    }

    protected Rect mInnerUV = new Rect();
    protected Rect mOuterUV = new Rect();

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mAtlas.texture;
        // If the atlas has no sprite with this name, no geometry is added.
        if (mSprite == null) mSprite = mAtlas.GetSprite(mSpriteName);
        if (mSprite == null) return;
        // Both rects start in atlas pixels, with the inner one inset by the sprite's borders, and
        // are then scaled by the texture size into 0..1 coordinates.
        mOuterUV.Set(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
        mInnerUV.Set(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop,
                mSprite.width - mSprite.borderLeft - mSprite.borderRight,
                mSprite.height - mSprite.borderBottom - mSprite.borderTop);
        mOuterUV = NGUIMath.ConvertToTexCoords(mOuterUV, tex.width, tex.height);
        mInnerUV = NGUIMath.ConvertToTexCoords(mInnerUV, tex.width, tex.height);
        SimpleFill(verts, uvs, cols);
    }

    protected void SimpleFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Vector2 uvLT = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
        Vector2 uvRB = new Vector2(mOuterUV.xMax, mOuterUV.yMax);

        Vector4 pos = drawingDimensions;

        // Corners go bottom-left, top-left, top-right, bottom-right, and the UVs follow the same
        // order.
        verts.Add(new Vector3(pos.x, pos.y));
        verts.Add(new Vector3(pos.x, pos.w));
        verts.Add(new Vector3(pos.z, pos.w));
        verts.Add(new Vector3(pos.z, pos.y));

        uvs.Add(uvLT);
        uvs.Add(new Vector2(uvLT.x, uvRB.y));
        uvs.Add(uvRB);
        uvs.Add(new Vector2(uvRB.x, uvLT.y));

        // Red marks right-side corners and green marks top corners (0 or 255), while alpha carries
        // the gray flag: 255 when gray, 0 otherwise.
        if(_isGray)
        {
            cols.Add(new Color32(0,0,0,255));
            cols.Add(new Color32(0,255,0,255));
            cols.Add(new Color32(255,255,0,255));
            cols.Add(new Color32(255,0,0,255));
        }
        else
        {
            cols.Add(new Color32(0,0,0,0));
            cols.Add(new Color32(0,255,0,0));
            cols.Add(new Color32(255,255,0,0));
            cols.Add(new Color32(255,0,0,0));
        }
    }

    /// <summary>
    /// Editor context-menu action that flips the gray state through isGray so that a rebuild is
    /// flagged.
    /// </summary>
    [ContextMenu("setGray")]
    public void testUse()
    {
        isGray = !_isGray;
    }
}
