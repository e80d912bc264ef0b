// The level scenes: one builder for every level, from its name and its elements.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Make = Build;

public static class LevelScene
{
    const int BoardLayer = 0;
    const int PictogramLayer = 8;
    const int CompleteLayer = 10;
    const string NormalAtlas = "InterfaceSD";
    const string RetinaAtlas = "InterfaceHD";

    static readonly string[] InterfaceSprites = { "pointer", "glow", "message", "window", "hint", "reaction", "menu", "back",
        "book", "facebook", "first", "next", "prev", "close", "progress", "thumb", "freez", "button" };
    static readonly string[] Decorations = { "cloud", "tree" };

    public static void Build(string level, string[] elements)
    {
        UIAtlas visual = Art.Atlas(level, new[] { level }.Concat(elements.SelectMany(Frames)).Concat(Decorations));
        Engine.RegisterResource("Atlases/" + level, visual.gameObject);
        UIAtlas ui = Art.Atlas(NormalAtlas, InterfaceSprites);
        Engine.RegisterResource("Interface/" + NormalAtlas, ui.gameObject);
        Engine.RegisterResource("Interface/" + RetinaAtlas, Art.Atlas(RetinaAtlas, InterfaceSprites, 256).gameObject);

        // Awake order follows creation: the level name is set before the progress bar reads it.
        Make.Add<RandomPlayAnimation>(Make.Obj("RandomPlayAnimation"));
        Make.Add<GetAtlasActiv>(Make.Obj("GetAtlasActiv"));
        Services();
        GameObject board = Board(level, elements, ui, visual);
        GameObject startMessage, dialog;
        Hud(level, board, ui, visual, out startMessage, out dialog);
        Complete(ui);

        Vector3 first = Place(elements, "water"), last = Place(elements, "terra");
        UISprite pointer = Sprite("Pointer", null, ui, "pointer", 0, 0, 30);
        Prefab(pointer);
        Make.Add<TutorialScript>(board, "PointSprite", pointer,
            "MessageWindow", StepMessage(ui).gameObject, "Effect", Make.Effect("PointerEffect", 0.5f), "Dialog", dialog,
            "startMessage", startMessage, "FirstElementPosition", first + new Vector3(40, -60, -50),
            "LastElementPosition", last + new Vector3(40, -60, -50));
        Make.Add<StartMessageSettings>(board, "text", Localization.Get(level) + ". " + Localization.Get("taptocontinue"), "spriteName", level);
    }

    static IEnumerable<string> Frames(string element)
    {
        return new[] { element, element + "_1", element + "_2" };
    }

    static void Services()
    {
        Make.Add<FontManager>(Make.Obj("FontManager"), "languages", new[] { "English", "Russian" },
            "fontAtlases", new[] { Art.BitmapFont }, "fonts", new[] { Art.Font });
        GameObject audio = Make.Obj("Audio");
        Make.Add<AudioSource>(audio);
        AudioList list = Make.Add<AudioList>(Make.Obj("AudioList"), "Audio", Make.Prefab(audio));
        foreach (string clip in Art.Clips)
            list.AddEditAudioClip(Art.Clip(clip), clip);
        GameObject test = Make.Obj("TestAudio");
        Make.Add<AudioSource>(test);
        Make.Add<TestAudio>(test);
    }

    /// <summary>The game camera with the board controller, and the board: one element per key, the name labels, decorations.</summary>
    static GameObject Board(string level, string[] elements, UIAtlas ui, UIAtlas visual)
    {
        GameObject cameraObj = Make.Obj("GameCamera", null, 0, 0, -10);
        cameraObj.tag = "MainCamera";
        Camera cam = Make.Add<Camera>(cameraObj);
        cam.orthographic = true;
        cam.orthographicSize = 1;
        cam.cullingMask = (1 << BoardLayer) | (1 << PictogramLayer);
        Make.Add<ControllerGame_v2>(Make.Obj("Controller", cameraObj), "clickParticle", Make.Effect("ClickParticle", 0.4f));

        GameObject board = Make.Obj("Board");
        board.layer = BoardLayer;
        board.transform.localScale = Vector3.one * (2f / 768f);
        Make.Add<SelectAtlas>(Sprite("Background", board, null, level, 0, 0, 0).gameObject);

        GameObject decorations = Make.Obj("NatureDecorations");
        Make.Add<SelectAtlas>(Sprite("Cloud", decorations, null, "cloud", -520, 300, 1).gameObject);
        Make.Add<SelectAtlas>(Sprite("Tree", decorations, null, "tree", 560, -300, 1).gameObject);
        Make.Add<LoadLevelElement>(Make.Obj("LevelDecorations", board, 0, 0, 5), "levelArray", new[] { Make.Prefab(decorations) });

        GameObject particles = Make.Effect("CreateParticles", 0.5f);
        for (int i = 0; i < elements.Length; i++)
        {
            string key = elements[i];
            Vector3 at = Place(elements, key);
            GameObject element = Make.Obj(key, board, at.x, at.y);
            Make.Add<Element>(element);

            UISprite picture = Sprite("Visual", element, visual, key, 0, 0, 2);
            Make.Add<UILocalize>(picture.gameObject, "key", key);
            Make.Add<BoxCollider>(picture.gameObject).size = new Vector3(112, 112, 1);
            Make.Add<Visual>(picture.gameObject, "Sprites", Frames(key).ToArray(), "MaskList", new GameObject[0]);

            GameObject pictogram = Make.Obj("Pictogram", element);
            pictogram.layer = PictogramLayer;
            pictogram.tag = "Pictogram";
            Make.Add<UILocalize>(pictogram, "key", key);
            Make.Add<SphereCollider>(pictogram).radius = 48;
            GameObject icon = Sprite("Icon", pictogram, visual, key, 0, 0, 6).gameObject;
            GameObject glow = Sprite("Glow", pictogram, ui, "glow", 0, 0, 5).gameObject;
            GameObject label = Make.Label("Label", pictogram, "", 0, -72, 7).gameObject;
            Make.Add<Pictogram>(pictogram, "Icon", icon, "Glow", glow, "Label", label, "Particles", particles);
        }

        GameObject nameLabel = Make.Obj("NameLabel");
        UILabel text = Make.Add<UILabel>(nameLabel);
        text.bitmapFont = Art.BitmapFont;
        text.depth = 20;
        Make.Add<UILocalize>(nameLabel);
        Make.Add<LabelAnimation>(nameLabel);
        Make.Add<ElementNameShow>(Make.Obj("ElementNameShow", board, 0, 0, -60), "labelPrefab", Make.Prefab(nameLabel));
        return board;
    }

    /// <summary>Elements in a grid around the free centre where pairs meet: local pixels of the board.</summary>
    static Vector3 Place(string[] elements, string key)
    {
        int i = Array.IndexOf(elements, key);
        if (i < 0)
            return Vector3.zero;
        int columns = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(elements.Length * 2.0)));
        int rows = (elements.Length + columns - 1) / columns;
        float dx = Math.Min(300f, 1200f / columns), dy = Math.Min(300f, 560f / Math.Max(rows, 2));
        int row = i / columns, column = i % columns;
        int inRow = Math.Min(columns, elements.Length - row * columns);
        return new Vector3((column - (inRow - 1) / 2f) * dx, ((rows - 1) / 2f - row) * dy + (rows % 2 == 1 ? dy / 2 : 0), 0);
    }

    static UISprite StepMessage(UIAtlas ui)
    {
        UISprite step = Sprite("StepMessage", null, ui, "message", 0, -290, 25);
        step.width = 640;
        step.height = 96;
        Make.Label("StepLabel", step.gameObject, "", 0, 0, 26);
        Prefab(step);
        return step;
    }

    static void Hud(string level, GameObject board, UIAtlas ui, UIAtlas visual, out GameObject startMessage, out GameObject dialog)
    {
        GameObject hud = Make.UIRoot("UIRoot", Make.UILayer);
        hud.transform.position = new Vector3(0, 10, 0);
        Make.Add<LoadAtlasFromResources>(hud, "RetinaAtlasName", RetinaAtlas, "NormalAtlasName", NormalAtlas, "ImageName", "Interface");

        UISprite overlay = Sprite("FreezOverlay", hud, ui, "freez", 0, 0, 0);
        overlay.width = 1400;
        overlay.height = 800;
        Make.Add<FreezControl>(Make.Obj("FreezControl", hud), "FreezObject", overlay.gameObject);

        UISprite message = Sprite("Message", null, ui, "message", 0, 0, 40);
        Make.Label("MessageLabel", message.gameObject, "", 0, 0, 41);
        Make.Add<MessageManager>(Make.Obj("MessageManager", hud, 0, -250), "MessageObject", Prefab(message));

        GameObject bar = Make.Obj("ProgressBar", hud, -300, 340);
        Sprite("ProgressBack", bar, ui, "progress", 300, 0, 3).width = 600;
        Transform thumb = Sprite("Thumb", bar, ui, "thumb", 600, 0, 4).transform;
        Make.Add<UISlider>(bar, "thumb", thumb);
        GameObject particle = Make.Effect("ParticleProgress", 0.5f);
        particle.GetComponent<ParticleSystem>().startSpeed = 3f;
        Make.Add<ProgressBarController>(bar, "ParticleProgress", particle);

        HintButton<clickHint>("HintButton", hud, ui, "hint", 600);
        HintButton<clickHintElement>("ReactionHintButton", hud, ui, "reaction", 470);

        GameObject menu = Make.Button("MenuButton", hud, -600, -310, 110, 110);
        RotateButton rotate = Make.Add<RotateButton>(Sprite("MenuIcon", menu, ui, "menu", 0, 0, 12).gameObject);
        GameObject back = Make.Button("BackButton", hud, -600, -180, 110, 110);
        Sprite("BackIcon", back, ui, "back", 0, 0, 11);
        Make.Add<clickBack>(back);
        GameObject first = Make.Button("FirstElementButton", hud, -470, -310, 110, 110);
        Sprite("FirstElementIcon", first, ui, "book", 0, 0, 11);
        Make.Add<ShowBookFirstElemnt>(first);
        Make.Add<clickOther>(menu, "buttonArray", new[] { Make.Add<showButton>(back), Make.Add<showButton>(first) }, "Other", rotate);

        GameObject side = Make.Obj("AdditionalButtonPanel", hud);
        GameObject facebook = Make.Button("FacebookButton", side, 620, -40, 110, 110);
        Sprite("FacebookIcon", facebook, ui, "facebook", 0, 0, 11);
        GameObject book = Make.Button("BookButton", side, 620, 90, 110, 110);
        Sprite("BookIcon", book, ui, "book", 0, 0, 11);
        Make.Add<BookClick>(book);
        // A hair over 0.5 s: a slide whose lerp lands on the shown place as its timer runs out is hidden again at once.
        Make.Add<AdditionalButtonPanel>(side, "Facebook", Make.Add<ShowSideBar>(facebook, "ShowTime", 0.501f),
            "Book", Make.Add<ShowSideBar>(book, "ShowTime", 0.501f));

        Book(hud, ui, visual);

        startMessage = Make.Obj("StartMessage", hud, 0, 0, -20);
        GameObject startWindow = Window("StartWindow", startMessage, ui);
        UISprite picture = Sprite("StartPicture", startWindow, visual, level, 0, 60, 52);
        UILabel startText = Make.Label("StartText", startWindow, "", 0, -140, 53);
        Make.Add<StartMessage>(startMessage, "sprite", picture, "label", startText);
        Make.Add<SettingsClick>(startMessage, "SettingsWindow", startWindow);

        dialog = Make.Obj("TutorialDialog", hud, 0, 0, -20);
        GameObject dialogWindow = Window("DialogWindow", dialog, ui);
        Make.Label("DialogText", dialogWindow, "", 0, 60, 53);
        Make.Add<Notify>(Make.Button("DialogOk", dialogWindow, -120, -120), "target", board, "method", "OnOk");
        Make.Add<Notify>(Make.Button("DialogCancel", dialogWindow, 120, -120), "target", board, "method", "OnCancel");
        Make.Add<SettingsClick>(dialog, "SettingsWindow", dialogWindow);
    }

    static void HintButton<T>(string name, GameObject hud, UIAtlas ui, string sprite, float x) where T : Component
    {
        GameObject button = Make.Button(name, hud, x, -310, 110, 110);
        Sprite(name.Replace("Button", "Icon"), button, ui, sprite, 0, 0, 11);
        UISprite progress = Sprite(name.Replace("Button", "Progress"), button, ui, "progress", 0, 0, 12);
        Make.Label(name.Replace("Button", "Label"), button, "", 0, -70, 13);
        Make.Add<T>(button, "ProgressSprite", progress);
    }

    static void Book(GameObject hud, UIAtlas ui, UIAtlas visual)
    {
        GameObject holder = Make.Obj("BookOfKnowledge", hud, 0, 0, -30);
        GameObject book = Window("Book", holder, ui);
        UISprite image = Sprite("ElementImage", book, visual, null, 0, 110, 52);
        UISprite first = Sprite("FirstIngredient", book, visual, null, -260, -60, 52);
        UISprite second = Sprite("SecondIngredient", book, visual, null, 260, -60, 52);
        Make.Label("Plus", book, "+", 0, -60, 53);
        UILabel name = Make.Label("BookName", book, "", 0, 260, 53);
        UILabel description = Make.Label("BookDescription", book, "", 0, -200, 53);
        Make.Add<Notify>(Make.Button("PrevPage", book, -380, -290, 96, 96), "target", holder, "method", "PrevElement");
        Make.Add<Notify>(Make.Button("FirstPage", book, 0, -290, 96, 96), "target", holder, "method", "First");
        Make.Add<Notify>(Make.Button("NextPage", book, 380, -290, 96, 96), "target", holder, "method", "NextElemnt");
        GameObject close = Make.Button("CloseBook", book, 420, 260, 96, 96);
        Make.Add<Notify>(close, "target", holder, "method", "Close");
        Make.Add<Notify>(close, "target", holder, "method", "OnClose");
        Make.Add<SettingsClick>(holder, "SettingsWindow", book);
        Make.Add<BookOfKnowledge>(holder, "Book", book, "ImageElemnt", image, "FirstElement", first, "SecondElement", second,
            "ElementName", name, "ElementDescription", description);
    }

    /// <summary>The level complete panel under its own camera, which draws layer 10 only.</summary>
    static void Complete(UIAtlas ui)
    {
        GameObject root = Make.UIRoot("LevelCompleteRoot", CompleteLayer);
        root.transform.position = new Vector3(0, 20, 0);
        GameObject camera = root.transform.GetChild(0).gameObject;
        GameObject panel = Make.Obj("LevelComplete", camera, 0, 0, 700);
        AddClips(panel);
        UISprite back = Sprite("LevelCompleteWindow", panel, ui, "window", 0, 0, 60);
        back.width = 900;
        back.height = 640;
        UILabel caption = Make.Label("ScoreCaption", panel, "", -200, -160, 61);
        Make.Add<UILocalize>(caption.gameObject, "key", "score");
        GameObject close = Make.Button("CloseLevelButton", panel, 220, -260);
        Sprite("CloseLevelIcon", close, ui, "close", 0, 0, 61);
        Make.Add<Notify>(close, "target", panel, "method", "CloseLevel");
        GameObject reset = Make.Button("ResetLevelButton", panel, -220, -260);
        Sprite("ResetLevelIcon", reset, ui, "back", 0, 0, 61);
        Make.Add<Notify>(reset, "target", panel, "method", "ResetLevel");
        Make.Add<LevelComplete>(panel, "Error", Make.Label("ErrorLabel", panel, "", 0, 160, 61),
            "LongSeries", Make.Label("LongSeriesLabel", panel, "", 0, 80, 61),
            "FastSeries", Make.Label("FastSeriesLabel", panel, "", 0, 0, 61),
            "FastReaction", Make.Label("FastReactionLabel", panel, "", 0, -80, 61),
            "Score", Make.Label("ScoreLabel", panel, "", 100, -160, 61),
            "Close", Make.Add<UIButton>(close), "Back", Make.Add<UIButton>(reset),
            "EffectCalculate", Make.Effect("EffectCalculate", 0.5f), "speedUp", 1f);
        // The end of a level raises IsFreez itself before the panel opens, so its window must not wait for it.
        Make.Add<SettingsClick>(panel, "SettingsWindow", panel, "isFreez", false);
    }

    static GameObject Window(string name, GameObject parent, UIAtlas ui)
    {
        GameObject window = Make.Obj(name, parent);
        AddClips(window);
        UISprite back = Sprite(name + "Back", window, ui, "window", 0, 0, 50);
        back.width = 1000;
        back.height = 680;
        return window;
    }

    static void AddClips(GameObject window)
    {
        Animation animation = Make.Add<Animation>(window);
        animation.AddClip(new AnimationClip { name = "OpenWindow", length = 0.25f }, "OpenWindow");
        animation.AddClip(new AnimationClip { name = "CloseWindow", length = 0.25f }, "CloseWindow");
    }

    static UISprite Sprite(string name, GameObject parent, UIAtlas atlas, string sprite, float x, float y, int depth)
    {
        return Make.Sprite(name, parent, atlas, sprite, x, y, depth);
    }

    static GameObject Prefab(UISprite sprite)
    {
        return Make.Prefab(sprite.gameObject);
    }
}
