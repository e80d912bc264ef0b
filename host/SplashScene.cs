// Placeholder, replaced by the scene's builder.
public static class SplashScene
{
    public static void Build()
    {
    }
}
