// The Splash scene: a UI root holding the Zastavka projector texture and its sibling textures.
using UnityEngine;
using Make = global::Build;

public static class SplashScene
{
    public static void Build()
    {
        // The root is put on the UI layer, the same layer the Preview camera leaves out.
        GameObject root = Make.UIRoot("SplashRoot", Make.UILayer);
        GameObject panel = Make.Obj("SplashPanel", root);
        Make.Add<UIPanel>(panel);
        // The black background has depth -1, so it is drawn beneath the Zastavka texture (depth 0)
        // and the frame (depth 1).
        Make.Add<UITexture>(Make.Obj("SplashBackground", panel), "width", 2730, "height", 1536, "depth", -1, "color", Color.black);
        GameObject zastavka = Make.Obj("Zastavka", panel);
        Make.Add<UITexture>(zastavka, "width", 1024, "height", 768, "depth", 0);
        // The video and picture fields are given resource names, and the three GUI styles start
        // out as empty defaults.
        Make.Add<Zastavka>(zastavka, "Video", "zastavka", "Picture1136x640", "splash1136x640", "Picture1024x768", "splash1024x768",
            "guiStyleLabel", new GUIStyle(), "guiStyleProgress", new GUIStyle(), "guiStyleThumb", new GUIStyle());
        Make.Add<UITexture>(Make.Obj("SplashFrame", panel), "width", 1024, "height", 768, "depth", 1);
    }
}
