// Stand-in for NGUI's UITexture: a widget drawing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
