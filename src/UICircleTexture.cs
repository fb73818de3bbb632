/*
 * An NGUI widget that keeps an atlas and a sprite name, and marks itself changed when either one
 * is set to a new value so that its panel rebuilds it.
 */
using UnityEngine;

/// <summary>
/// Round head picture: the atlas and the sprite of the head it shows.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Circle Texture")]
public class UICircleTexture : UIWidget
{
    [SerializeField]
    private UIAtlas mAtlas;
    [SerializeField]
    private string mSpriteName;

    public UIAtlas atlas
    {
        get
        {
            return mAtlas;
        }
        set
        {
            // Setting the same atlas again returns early and does nothing.
            if (mAtlas != value)
            {
                // The widget leaves its panel before the atlas changes, so it is added again under
                // the new atlas.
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
}
