// Stand-in for NGUI's UIAtlas: a material holding many named sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        // This is a plain list search; NGUI's replacement atlas is not followed here.
        foreach (UISpriteData sp in spriteList)
        {
            if (sp != null && sp.name == name)
            {
                return sp;
            }
        }
        return null;
    }
}
