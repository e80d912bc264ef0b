using UnityEngine;

/// <summary>
/// Analytics hook: with no analytics service the event parts are joined by ':' and logged.
/// </summary>
public static class GameAnalistic
{
    public static void SendEvent(params string[] parts)
    {
        Debug.Log("Analytics: " + string.Join(":", parts));
    }
}
