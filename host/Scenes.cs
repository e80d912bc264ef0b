// The start's scene list: Splash, Earth, one scene per level of Resources/Levels, Preview.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Splash", SplashScene.Build);
        Engine.RegisterScene("Earth", EarthScene.Build);
        foreach (Player.Level level in (Player.Level[])xmlManager.LoadToResouces<Player.Level[]>("Levels"))
        {
            Player.Level it = level;
            Engine.RegisterScene(it.Name, () => LevelScene.Build(it.Name, it.ElementName));
        }
        Engine.RegisterScene("Preview", PreviewScene.Build);
    }
}
