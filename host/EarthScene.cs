// The Earth scene: the space menu (camera, planets, locations, decorations, cloud transition) and its UI (windows, buttons, notices).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Make = global::Build;

public static class EarthScene
{
    public const int PlanetLayer = 9, LocationLayer = 11, OccluderLayer = 12, CloudLayer = 13;
    public const string NormalAtlas = "InterfaceNormal", RetinaAtlas = "InterfaceRetina", AtlasImage = "Interface";
    public static readonly string[] Planets = { "earth", "mars", "jupiter" };
    const float PlanetRadius = 30, PlanetDistance = 100;

    static readonly string[] sprites = { "Background", "Button", "Window", "DayOn", "DayOff", "Message", "Freez", "Toggle", "Slide" };
    static UIAtlas atlas;

    public static void Build()
    {
        atlas = Art.Atlas(NormalAtlas, sprites);
        Engine.RegisterResource("Interface/" + NormalAtlas, atlas.gameObject);
        Engine.RegisterResource("Interface/" + RetinaAtlas, Art.Atlas(RetinaAtlas, sprites, 256).gameObject);

        // The UI comes first: its windows hide themselves (SettingsClick.Awake) before the camera's Awake loads the profile.
        GameObject fbDlg;
        BuildUI(out fbDlg);
        GameObject cloud = BuildCloud();
        GameObject audioList = BuildAudio();
        BuildSpace();

        GameObject camObj = Make.Obj("MainCamera");
        camObj.tag = "MainCamera";
        Make.Add<Camera>(camObj, "fieldOfView", 60f, "farClipPlane", 5000f, "cullingMask", ~((1 << Make.UILayer) | (1 << CloudLayer)));
        Make.Add<SpaceCameraControl>(camObj, "cloud", cloud, "audioList", audioList, "fbDlg", fbDlg);
    }

    static void BuildUI(out GameObject fbDlg)
    {
        GameObject root = Make.UIRoot("UI Root", Make.UILayer);
        root.transform.position = new Vector3(0, -5000, 0);
        Make.Add<LoadAtlasFromResources>(root, "RetinaAtlasName", RetinaAtlas, "NormalAtlasName", NormalAtlas, "ImageName", AtlasImage);
        Make.Add<FontManager>(root, "languages", new[] { "English", "Russian" }, "fontAtlases", new[] { Art.BitmapFont }, "fonts", new[] { Art.Font });
        GameObject panel = Make.Obj("Panel", root);
        Make.Add<UIPanel>(panel);

        GameObject overlay = Make.Sprite("FreezOverlay", panel, atlas, "Freez", 0, 0, 0).gameObject;
        Make.Set(overlay.GetComponent<UISprite>(), "width", 1400);
        Make.Set(overlay.GetComponent<UISprite>(), "height", 800);
        Make.Add<LerpAlpha>(overlay, "maxAlpha", 0.6f);
        Make.Add<FreezControl>(Make.Obj("FreezControl", panel), "FreezObject", overlay);

        GameObject money = Make.Obj("MoneyPanel", panel, -520, 340);
        Make.Label("Money", money);
        Make.Add<ShowMoney>(money);

        GameObject messages = Make.Obj("Messages", panel, 0, -250);
        GameObject message = Make.Obj("Message");
        message.layer = Make.UILayer;
        Make.Add<UISprite>(message, "atlas", atlas, "spriteName", "Message", "depth", 80, "width", 600, "height", 96);
        Make.Label("MessageText", message, "", 0, 0, 81);
        Make.Add<MessageManager>(messages, "MessageObject", Make.Prefab(message), "TimeOpened", 2f, "HeightWindow", 288f);

        GameObject slides = Make.Obj("SlideShow", panel);
        UISprite slideSprite = Make.Sprite("SlideBackground", slides, atlas, "Slide", 0, 0, 90);
        UITexture slideTexture = Make.Add<UITexture>(Make.Obj("SlideTexture", slides), "width", 1024, "height", 640, "depth", 91);
        UILabel slideText = Make.Label("SlideText", slides, "", 0, -260, 92);
        UILabel slideTap = Make.Label("SlideTapToContinue", slides, "", 0, -330, 92);
        Make.Add<SlideShow>(slides, "texture", slideTexture, "labelText", slideText, "labelTTC", slideTap, "sprite", slideSprite,
            "slideName", new[] { "s1", "s2", "s3", "s4" }, "slideText", new[] { "slide1", "slide2", "slide3", "slide4" });

        // Windows, each opened by a SettingsClick button.
        GameObject buttons = Make.Obj("Buttons", panel, 600, 0);
        Make.Add<ScaleForDpi>(buttons);

        GameObject daily = Window("DailyBonusWindow", panel, 50);
        Make.Add<DailyBonus>(daily, "EnableDay", Day("DayOn"), "DisableDay", Day("DayOff"), "DayObjWidth", 180f, "DayObjOffset", -540f);
        // Not a button: AlchemyPlayer finds it by name and opens its window once a day.
        Make.Add<SettingsClick>(Make.Obj("DailyBonusPanel", panel), "SettingsWindow", daily);

        GameObject settings = Window("SettingsWindow", panel, 50);
        GameObject about = Window("AboutWindow", panel, 60);
        Make.Add<ScrollText>(about, "topPosition", 200f, "label", Make.Label("AboutText", about, "A game of elements: combine them and discover the world.", 0, 0, 61));
        SettingsClick aboutClick = Make.Add<SettingsClick>(Make.Obj("AboutClick", settings), "SettingsWindow", about, "isFreez", false);
        UIToggle sound = Make.Add<UIToggle>(Button("SoundToggle", settings, -200, 150, settings, "SoundEnable"));
        UIToggle music = Make.Add<UIToggle>(Button("MusicToggle", settings, -200, 50, settings, "MainThemeEnable"));
        UIToggle fb = Make.Add<UIToggle>(Button("FacebookToggle", settings, -200, -50, settings, "FBLogout"));
        UIToggle dm = Make.Add<UIToggle>(Button("DevModeToggle", settings, -200, -150, settings, "DevelopMode"));
        Button("ResetAllButton", settings, 200, 150, settings, "ResetAllClick");
        Button("AboutButton", settings, 200, 50, settings, "AboutWindow");
        Button("WriteReviewButton", settings, 200, -50, settings, "WriteMessage");
        UIPopupList languages = Make.Add<UIPopupList>(Make.Obj("LanguageList", settings, 200, -150));
        Make.Add<Settings>(settings, "sound", sound, "music", music, "fb", fb, "dm", dm, "aboutWindow", aboutClick, "langugageList", languages);
        GameObject settingsButton = Opener("SettingsButton", buttons, 0, 240, settings);
        Button("SettingsClose", settings, 300, 250, settingsButton, "Close");

        GameObject ads = Make.Obj("AdsControl", panel, -600, 200);
        GameObject market = Window("MarketWindow", panel, 50);
        UILabel[] prices = new UILabel[4];
        string[] buy = { "BuyHintShow", "BuyHintElement", "BuyPackage", "BuyPackageFull", "LookYouTube", "LookMedia" };
        for (int i = 0; i < buy.Length; i++)
            Button(buy[i], market, -250, 200 - i * 80, market, buy[i]);
        string[] coins = { "buy100money", "buy500money", "buy1000money", "buy10000money", "buyMillionMoney" };
        string[] coinButtons = { "Buy100Money", "Buy500Money", "Buy1000Money", "Buy10000Money", "BuyMillionMoney" };
        for (int i = 0; i < coins.Length; i++)
            Button(coinButtons[i], market, 150, 200 - i * 80, market, coins[i]);
        for (int i = 0; i < prices.Length; i++)
            prices[i] = Make.Label("Price" + (i + 1), market, "", 300, 200 - i * 80, 52);
        GameObject marketVideo = Button("MarketVideoButton", market, 150, -200, ads, "ShowVideo");
        Button("MarketClose", market, 350, 280, market, "CloseWindow");
        Make.Add<MarketManaget>(market, "MoneyLabel", Make.Label("MarketMoney", market, "", 0, 300, 52), "MoneyOne", prices[0], "MoneyTwo", prices[1],
            "MoneyTree", prices[2], "MoneyFour", prices[3], "imageLogo", new Texture2D(64, 64));
        Opener("MarketButton", buttons, 0, 120, market);

        GameObject rate = Window("RateWindow", panel, 50);
        GameObject rateButton = Opener("RateButton", buttons, 0, 0, rate);
        Make.Add<RateGame>(rate, "settingsClick", rateButton.GetComponent<SettingsClick>());
        Button("RateOk", rate, -200, -100, rate, "RateOk");
        Button("RateCancel", rate, 0, -100, rate, "RateCancel");
        Button("RateLater", rate, 200, -100, rate, "RateWait");

        Make.Add<LeaderBordClick>(Button("LeaderboardButton", buttons, 0, -120, null, null));
        Make.Add<BackClick>(Button("BackButton", panel, -600, -320, null, null));

        GameObject adsMessage = Make.Obj("AdsMessage", null, 0, 200);
        adsMessage.layer = Make.UILayer;
        Make.Add<UISprite>(adsMessage, "atlas", atlas, "spriteName", "Message", "depth", 85, "width", 600, "height", 96);
        Make.Label("AdsMessageText", adsMessage, "", 0, 0, 86);
        GameObject video = Button("VideoButton", ads, 0, 0, ads, "ShowVideo");
        Make.Add<UnityAdsControl>(ads, "button", new[] { video.AddComponent<UIButton>(), marketVideo.AddComponent<UIButton>() },
            "MessageWindow", Make.Prefab(adsMessage));

        GameObject hooligans = Make.Obj("StreetHooligans", panel, -480, -200);
        GameObject promo = Button("StreetHooligansButton", hooligans, 0, 0, hooligans, "Click");
        Make.Add<StreetHooligans>(hooligans, "button", promo.AddComponent<UIButton>());

        fbDlg = Make.Sprite("FacebookDialog", panel, atlas, "Window", 0, 0, 70).gameObject;
        fbDlg.SetActive(false);
    }

    /// <summary>A window as SettingsClick expects it: hidden, with its open and close animations and a background.</summary>
    static GameObject Window(string name, GameObject parent, int depth)
    {
        GameObject go = Make.Obj(name, parent);
        Animation animation = Make.Add<Animation>(go);
        animation.AddClip(new AnimationClip { name = "OpenWindow", length = 0.3f }, "OpenWindow");
        animation.AddClip(new AnimationClip { name = "CloseWindow", length = 0.3f }, "CloseWindow");
        UISprite back = Make.Sprite(name + "Background", go, atlas, "Window", 0, 0, depth);
        back.width = 900;
        back.height = 640;
        go.SetActive(false);
        return go;
    }

    static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string method)
    {
        GameObject go = Make.Button(name, parent, x, y);
        UISprite s = Make.Add<UISprite>(go, "atlas", atlas, "spriteName", "Button", "depth", 55);
        s.width = 128;
        s.height = 64;
        if (target != null)
            Make.Add<Notify>(go, "target", target, "method", method);
        return go;
    }

    static GameObject Opener(string name, GameObject parent, float x, float y, GameObject window)
    {
        GameObject go = Button(name, parent, x, y, null, null);
        Make.Add<SettingsClick>(go, "SettingsWindow", window);
        return go;
    }

    static GameObject Day(string name)
    {
        GameObject go = Make.Obj(name);
        go.layer = Make.UILayer;
        Make.Add<UISprite>(go, "atlas", atlas, "spriteName", name, "depth", 52, "width", 160, "height", 200);
        Make.Add<DayDailyBonus>(go, "Count", Make.Label("DayCount", go, "", 0, -40, 53), "Day", Make.Label("DayNumber", go, "", 0, 60, 53));
        return Make.Prefab(go);
    }

    static GameObject BuildCloud()
    {
        GameObject cloud = Make.Obj("Cloud");
        cloud.layer = CloudLayer;
        GameObject upRight = Make.Obj("CloudUpRight", cloud);
        upRight.transform.localScale = new Vector3(2, 2, 1);
        Make.Add<MeshRenderer>(upRight, "sharedMaterial", Art.Material("Cloud"));
        GameObject downLeft = Make.Obj("CloudDownLeft", cloud);
        downLeft.transform.localScale = new Vector3(2, 2, 1);
        Make.Add<MeshRenderer>(downLeft, "sharedMaterial", Art.Material("Cloud"));
        TextMesh text = Make.Add<TextMesh>(Make.Obj("LoadingText", cloud, 0, -0.4f, -0.1f), "font", Art.Font);
        Make.Add<Camera>(Make.Obj("CloudCamera", cloud, 0, 0, -10), "orthographic", true, "orthographicSize", 1f, "cullingMask", 1 << CloudLayer);
        Make.Add<NewCloudMove>(cloud, "UpRightCloud", upRight.transform, "DownLeftCloud", downLeft.transform, "TextLoad", text, "timePlay", 1f);
        return cloud;
    }

    static GameObject BuildAudio()
    {
        GameObject audio = Make.Obj("Audio");
        Make.Add<AudioSource>(audio);
        GameObject list = Make.Obj("AudioList");
        AudioList audioList = Make.Add<AudioList>(list, "Audio", Make.Prefab(audio));
        foreach (string clip in Art.Clips)
            audioList.AddEditAudioClip(Art.Clip(clip, clip == "Back" ? 120f : 0.5f), clip);

        GameObject ambience = Make.Obj("SpaceAmbience");
        Make.Add<AudioSource>(ambience, "clip", Art.Clip("Ambience", 60f), "loop", true, "volume", 0.5f);
        Make.Add<AudioOffOn>(ambience);
        return list;
    }

    static void BuildSpace()
    {
        GameObject space = Make.Obj("Space");
        GameObject effect = Make.Effect("ConstructEffect", 1f);
        List<PlanetControl> planets = new List<PlanetControl>();
        for (int i = 0; i < Planets.Length; i++)
        {
            // Planet i sits straight ahead of the camera once Space has turned by i steps and the camera has moved i distances.
            Vector3 ahead = new Vector3(0, 0, i * 256f + PlanetDistance);
            GameObject planet = Make.Obj(Planets[i], space);
            planet.transform.localPosition = Quaternion.Euler(0, -i * 7.2f, 0) * ahead;
            planet.layer = PlanetLayer;
            Make.Add<SphereCollider>(planet, "radius", PlanetRadius);
            Make.Add<MeshRenderer>(planet, "sharedMaterial", Art.Material(Planets[i]));
            GameObject core = Make.Obj(Planets[i] + "Core", planet);
            core.layer = OccluderLayer;
            Make.Add<SphereCollider>(core, "radius", PlanetRadius - 2);
            planets.Add(Make.Add<PlanetControl>(planet, "PlanetName", Planets[i], "ClampRotate", 45f));
        }

        GameObject earth = planets[0].gameObject;
        Player.Level[] levels = (Player.Level[])xmlManager.LoadToResouces<Player.Level[]>("Levels");
        Vector3[] spots = { new Vector3(-0.4f, 0.3f, -0.87f), new Vector3(0.5f, -0.2f, -0.84f), new Vector3(0.1f, 0.8f, -0.6f), new Vector3(-0.6f, -0.6f, -0.5f) };
        List<GameObject> labels = new List<GameObject>();
        for (int i = 0; i < levels.Length; i++)
        {
            Vector3 at = spots[i % spots.Length].normalized * PlanetRadius;
            GameObject location = Make.Obj(levels[i].Name, earth, at.x, at.y, at.z);
            location.layer = LocationLayer;
            Make.Add<BoxCollider>(location, "size", new Vector3(4, 4, 4));
            Make.Add<MeshRenderer>(location);
            Make.Add<LevelOpenControl>(location, "MaterialOpened", Art.Material("LocationOpened"), "MaterialClosed", Art.Material("LocationClosed"));
            Vector3 up = at.normalized * 4;
            GameObject label = Make.Obj(levels[i].Name, location, up.x, up.y, up.z);
            Make.Add<TextMesh>(label, "font", Art.Font);
            labels.Add(label);
        }
        Make.Add<LevelScoreLabel>(earth, "LabelList", labels.ToArray(), "ColorOpen", Color.white, "ColorClosed", new Color(0.5f, 0.5f, 0.5f, 1f));

        string[] constructs = { "steam", "swamp", "lava", "dust" };
        for (int i = 0; i < constructs.Length; i++)
        {
            Vector3 at = Quaternion.Euler(0, 90 * i + 45, 0) * new Vector3(0, 0.5f, -0.87f) * PlanetRadius;
            GameObject construct = Make.Obj("Construct_" + constructs[i], earth, at.x, at.y, at.z);
            Make.Add<MeshRenderer>(Make.Obj("ConstructMesh_" + constructs[i], construct)).enabled = false;
            Make.Add<OpenedConstruct>(construct, "AttachElemnt", constructs[i], "ParticlesCreated", effect);
        }
        Make.Add<SpaceControl>(space, "planets", planets.ToArray(), "angleNext", 7.2f, "timeRotate", 1.2f, "distancePlanet", 256f);

        GameObject ship = Make.Obj("SpaceShip", null, 60, 30, 150);
        Make.Add<MeshRenderer>(ship);
        Make.Add<MoveSpaceShip>(ship, "rotateX", 1f, "rotateY", 45f);
        GameObject ufo = Make.Obj("UFO", null, -70, -25, 170);
        Make.Add<MeshRenderer>(Make.Obj("UFOBody", ufo));
        Make.Add<MoveUFO>(ufo, "rotateZ", 30f, "rotateX", 1f, "rotateY", 10f);
        GameObject galaxy = Make.Obj("Galaxy", null, 0, 0, 3000);
        galaxy.transform.localScale = new Vector3(8000, 5000, 1);
        Make.Add<MeshRenderer>(galaxy, "sharedMaterial", Art.Material("Galaxy"));
        Make.Add<GalaxyEffect>(galaxy, "speed", 100f);
        GameObject clouds = Make.Obj("SpaceClouds", null, 0, -60, 400);
        for (int i = 0; i < 2; i++)
            Make.Add<ParticleSystem>(Make.Obj("SpaceCloud" + (i + 1), clouds, i * 200 - 100, 0, 0), "loop", true, "startLifetime", 5f, "duration", 5f);
        Make.Add<CloudMove>(clouds);
    }
}
