using UnityEngine;

/// <summary>
/// The element atlas of the loaded level, read once from Resources/Atlases by the level's name.
/// </summary>
public class GetAtlasActiv : MonoBehaviour {

    private static GetAtlasActiv instance = null;
    private UIAtlas visual = null;

    public static GetAtlasActiv Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(GetAtlasActiv)) as GetAtlasActiv;
            }
            return instance;
        }
    }

    public UIAtlas Visual
    {
        get
        {
            if (null == visual)
            {
                visual = LoadAtlasFromResources.LoadAtlas("Atlases/" + Application.loadedLevelName, Application.loadedLevelName);
            }
            return visual;
        }
    }
}
