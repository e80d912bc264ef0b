// Stand-in for the Unity engine's Input: mouse button 0 and the pointer, set by the start through Engine.SetMouse.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.mouseHeld && !Engine.mouseWasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !Engine.mouseHeld && Engine.mouseWasHeld;
        }
    }
}
