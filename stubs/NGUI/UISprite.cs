// Stand-in for NGUI's UISprite: a widget drawing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    [SerializeField]
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(spriteName) : null;
    }

    public void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp != null)
        {
            // Only the sprite's size is copied; NGUI also weighs padding and pixel size.
            width = sp.width;
            height = sp.height;
        }
    }
}
