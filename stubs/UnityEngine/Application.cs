// Stand-in for the Unity engine's Application and Screen: scene loads, platform, data folder, URLs and quit (logged).
namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName
        {
            get { return Engine.loadedLevelName; }
        }

        public static RuntimePlatform platform
        {
            get { return Engine.Platform; }
        }

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Engine.RequestLoad(name, true);
        }

        public static void OpenURL(string url)
        {
            // This is only logged; Unity opens the URL.
            Engine.Output.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // This is logged and flagged here; Unity closes the player.
            Engine.Output.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return Engine.ScreenWidth; }
        }

        public static int height
        {
            get { return Engine.ScreenHeight; }
        }

        public static float dpi
        {
            get { return Engine.Dpi; }
        }
    }
}
