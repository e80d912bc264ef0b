// Stand-in for NGUI's NGUITools: camera lookup by layer and the root of a hierarchy.
using UnityEngine;

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
        {
            Camera cam = o as Camera;
            if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && (cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }
}
