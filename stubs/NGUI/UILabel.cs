// Stand-in for NGUI's UILabel: a widget showing text in a bitmap font.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public UIFont bitmapFont;
}
