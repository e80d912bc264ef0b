// Stand-in for NGUI's UISpriteData: one named sprite of an atlas and its size in pixels.
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
