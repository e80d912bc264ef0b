// Stand-in for the Android plugin's PreviewScreenUtil: an object's renderer bounds as a rectangle in screen pixels.
using UnityEngine;

public static class PreviewScreenUtil
{
    public static Rect getObjectBounds(GameObject go)
    {
        Bounds b = go.GetComponent<Renderer>().bounds;
        Vector3 min = Camera.main.WorldToScreenPoint(b.min);
        Vector3 max = Camera.main.WorldToScreenPoint(b.max);
        float x = System.Math.Min(min.x, max.x);
        float y = System.Math.Min(min.y, max.y);
        return new Rect(x, y, System.Math.Abs(max.x - min.x), System.Math.Abs(max.y - min.y));
    }
}
