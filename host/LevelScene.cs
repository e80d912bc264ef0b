// Placeholder, replaced by the level scene's builder.
public static class LevelScene
{
    public static void Build(string level, string[] elements)
    {
    }
}
