// Placeholder, replaced by the scene's builder.
public static class EarthScene
{
    public static void Build()
    {
    }
}
