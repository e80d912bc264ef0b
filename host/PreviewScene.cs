// Placeholder, replaced by the scene's builder.
public static class PreviewScene
{
    public static void Build()
    {
    }
}
