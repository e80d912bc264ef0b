using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fonts per language: the lists run in the same order as languages. It reads only
/// Localization.language, since SlideShow asks for fonts before the profile exists.
/// </summary>
public class FontManager : MonoBehaviour {

    [SerializeField]
    private List<string> languages = new List<string>();
    [SerializeField]
    private List<UIFont> fontAtlases = new List<UIFont>();
    [SerializeField]
    private List<Font> fonts = new List<Font>();

    private static FontManager mInstance = null;

    public static FontManager instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = FindObjectOfType(typeof(FontManager)) as FontManager;
                if (null == mInstance)
                {
                    GameObject temp = new GameObject("FontManager");
                    mInstance = temp.AddComponent<FontManager>();
                }
            }
            return mInstance;
        }
    }

    public UIFont GetActualFontAtlases()
    {
        return Pick(fontAtlases);
    }

    public Font GetActualFont()
    {
        return Pick(fonts);
    }

    // The first entry stands for a language that has none of its own.
    private T Pick<T>(List<T> list) where T : class
    {
        if (null == list || list.Count == 0)
        {
            return null;
        }
        int index = languages.IndexOf(Localization.language);
        return (index > 0 && index < list.Count) ? list[index] : list[0];
    }
}
