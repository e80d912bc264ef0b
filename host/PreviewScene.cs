// The Preview scene: the plugin's helpers on their own, tapped through an orthographic main camera.
using UnityEngine;
using B = Build;

/// <summary>
/// Builds the Preview scene from scratch, so it expects an empty scene; the buttons sit in world
/// space at x -6 and are tapped through the main camera, while the slide show sits under the UI
/// root.
/// </summary>
public static class PreviewScene
{
    public static void Build()
    {
        GameObject camObj = B.Obj("Main Camera", null, 0, 0, -10);
        camObj.tag = "MainCamera";
        // The mask draws every layer except B.UILayer, so Runner.Point finds no main camera for
        // the slide show and asks NGUITools.FindCameraForLayer instead.
        B.Add<Camera>(camObj, "orthographic", true, "orthographicSize", 5f, "cullingMask", ~(1 << B.UILayer));

        GameObject ui = B.UIRoot("UI Root", B.UILayer);
        GameObject receiver = B.Obj("SlideShow", ui, 0, 300);
        // The SendMessageButton targets this object with "Disabled", which is how the slide is
        // turned off.
        B.Add<SlideShow>(receiver,
            "texture", B.Add<UITexture>(B.Obj("SlideTexture", receiver)),
            "sprite", B.Add<UISprite>(B.Obj("SlideSprite", receiver)),
            "labelText", B.Label("SlideText", receiver, "A message turns this slide off"),
            "labelTTC", B.Label("SlideTapToContinue", receiver, "tap to continue", 0, -40));

        // The three buttons are stacked 2 units apart at y 3, 1 and -1, each 3 by 1.5 units.
        B.Add<SALoadedSceneOnClick>(Button("LoadSceneButton", -6, 3), "levelName", "Earth");
        B.Add<SAOpenUrlOnClick>(Button("OpenUrlButton", -6, 1), "url", "https://example.com/preview");
        B.Add<SASendMessageOnClick>(Button("SendMessageButton", -6, -1), "Reciver", receiver, "MethodName", "Disabled");
        // Far enough ahead that Earth's camera, once settled at the origin, still shows it.
        B.Add<SA_BackButton>(Clickable("BackButton", 6, -4, 2, 1)).transform.position = new Vector3(6, -4, 20);

        GameObject label = B.Obj("Label", null, 0, 3);
        B.Add<SA_Label>(label);
        B.Add<TextMesh>(B.Obj("LabelText", label), "text", "Label");
        // The shadow sits 0.05 right, 0.05 down and 0.1 further along z than the text, so it shows
        // as an offset copy behind it.
        B.Add<TextMesh>(B.Obj("LabelShadow", label, 0.05f, -0.05f, 0.1f), "text", "Label");

        GameObject bar = B.Obj("StatusBar", null, 0, 4.5f);
        B.Add<SA_StatusBar>(bar,
            "title", B.Add<TextMesh>(B.Obj("StatusTitle", bar)),
            "shadow", B.Add<TextMesh>(B.Obj("StatusShadow", bar, 0.05f, -0.05f, 0.1f)));

        B.Add<SA_Texture>(Mesh("Texture", 2, 0, 2, 2));
        B.Add<XScaleModifayer>(Mesh("ScaledBar", 2, -3, 4, 1), "XMaxSize", 25f);
    }

    static GameObject Button(string name, float x, float y)
    {
        // Every button shares the 3 by 1.5 size; only the back button uses Clickable directly with
        // its own size.
        GameObject go = Clickable(name, x, y, 3, 1.5f);
        B.Add<DefaultPreviewButton>(go);
        return go;
    }

    static GameObject Clickable(string name, float x, float y, float width, float height)
    {
        // The BoxCollider is what Runner.Point aims at and what Runner.Send requires before it
        // accepts a click.
        GameObject go = Mesh(name, x, y, width, height);
        B.Add<BoxCollider>(go);
        return go;
    }

    /// <summary>A blank mesh of the given world size.</summary>
    static GameObject Mesh(string name, float x, float y, float width, float height)
    {
        GameObject go = B.Obj(name, null, x, y);
        // The scale alone sets the size, so width and height are in world units.
        go.transform.localScale = new Vector3(width, height, 1);
        B.Add<MeshRenderer>(go, "sharedMaterial", Art.Material(name));
        return go;
    }
}
