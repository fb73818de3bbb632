using UnityEngine;

/// <summary>
/// Round head picture: draws an atlas sprite cut to the ellipse inscribed in the widget.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Circle Texture")]
public class UICircleTexture : UIWidget
{
    [SerializeField]
    private UIAtlas mAtlas;
    [SerializeField]
    private string mSpriteName;
    /// <summary>
    /// Number of straight pieces of the rim.
    /// </summary>
    public int segments = 32;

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
                MarkAsChanged();
            }
        }
    }

    public string spriteName
    {
        get
        {
            return mSpriteName;
        }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }

    public override Material material
    {
        get
        {
            return (mAtlas != null) ? mAtlas.spriteMaterial : null;
        }
    }

    /// <summary>
    /// One quad per rim piece (the centre twice and two rim points), the sprite's rectangle mapped
    /// onto the widget's.
    /// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        UISpriteData sp = (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
        if (sp == null) return;
        Texture tex = mAtlas.texture;
        Rect uv = NGUIMath.ConvertToTexCoords(new Rect(sp.x, sp.y, sp.width, sp.height), tex.width, tex.height);
        Vector4 d = drawingDimensions;
        Color32 col = color;
        Vector2[] p = new Vector2[4];
        for (int i = 0; i < segments; ++i)
        {
            float a0 = Mathf.PI * 2f * i / segments;
            float a1 = Mathf.PI * 2f * (i + 1) / segments;
            // Unit coordinates in the widget: the centre, the rim at a1, the rim at a0, the centre.
            p[0] = new Vector2(0.5f, 0.5f);
            p[1] = new Vector2(0.5f + 0.5f * Mathf.Cos(a1), 0.5f + 0.5f * Mathf.Sin(a1));
            p[2] = new Vector2(0.5f + 0.5f * Mathf.Cos(a0), 0.5f + 0.5f * Mathf.Sin(a0));
            p[3] = p[0];
            for (int k = 0; k < 4; ++k)
            {
                verts.Add(new Vector3(Mathf.Lerp(d.x, d.z, p[k].x), Mathf.Lerp(d.y, d.w, p[k].y)));
                uvs.Add(new Vector2(Mathf.Lerp(uv.xMin, uv.xMax, p[k].x), Mathf.Lerp(uv.yMin, uv.yMax, p[k].y)));
                cols.Add(col);
            }
        }
    }
}
