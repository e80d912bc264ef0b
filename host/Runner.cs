// The start's part of the Unity player: options, the first scene, the frame loop and the typed commands.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Runner
{
    /// <summary>
    /// Frame is 1/30 s, about 33.3 ms of game time per Engine.Step.
    /// </summary>
    public const int FramesPerSecond = 30;
    const float Frame = 1f / FramesPerSecond;

    /// <summary>
    /// When true, Frames sleeps so that steps keep pace with the wall clock; when false, frames run
    /// as fast as they can.
    /// </summary>
    readonly bool realTime;

    public Runner(bool realTime)
    {
        this.realTime = realTime;
    }

    /// <summary>Sets the engine up as the player would and loads the first scene.</summary>
    public static Runner Start(string dataPath, string platform, string scene, bool realTime)
    {
        // Static game state is cleared before each start, so a second Start in the same process
        // does not inherit messages, the hidden flag or the first level of an earlier run.
        Engine.Reset();
        Art.Reset();
        MessageManager.messagesSumm = 0;
        MessageManager.hideOne = false;
        SA_BackButton.firstLevel = string.Empty;
        Engine.DataPath = Path.GetFullPath(dataPath);
        Directory.CreateDirectory(Engine.DataPath);
        // A null platform means LinuxPlayer; a given name is matched case-insensitively, and a
        // name that is not a RuntimePlatform makes Enum.Parse throw.
        Engine.Platform = platform == null ? RuntimePlatform.LinuxPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
        Scenes.Register();
        // The scene is only loaded here, not stepped; the caller runs the first frame.
        Engine.LoadScene(scene);
        return new Runner(realTime);
    }

    public bool Quit
    {
        get { return Engine.QuitRequested; }
    }

    public void Frames(int count)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < count && !Quit; i++)
        {
            Engine.Step(Frame);
            if (realTime)
            {
                // Frame i should end at (i+1)*33.3 ms; at i=0 with 5 ms elapsed the runner sleeps
                // 28 ms. A late frame gets no sleep, so the next frames run back to back until the
                // clock is caught up.
                int ahead = (int)((i + 1) * Frame * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0)
                    Thread.Sleep(ahead);
            }
        }
    }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames: 0.5 gives 15 frames, while 0.01 gives 0 and steps
        // nothing.
        Frames((int)Math.Round(seconds * FramesPerSecond));
    }

    /// <summary>Runs one typed command; false once the program should end.</summary>
    public bool Execute(string line)
    {
        // A null separator splits on any whitespace, and empty entries are dropped, so extra
        // spaces do not shift the words.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return !Quit;
        switch (words[0])
        {
            case "wait":
                // The invariant culture fixes '.' as the decimal point whatever the machine's
                // locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Vector3? at = Point(words, 1);
                if (at.HasValue)
                {
                    // A tap is two frames, one with the button held and one released, so Input
                    // sees both the press and the release.
                    Press(at.Value, true);
                    Press(at.Value, false);
                }
                break;
            case "drag":
                Drag(words);
                break;
            case "click":
                // Only click checks for an enabled collider; call sends to any active object.
                Send(words.Length > 1 ? words[1] : string.Empty, "OnClick", true);
                break;
            case "call":
                // A call with no method word is ignored without a message.
                if (words.Length > 2)
                    Send(words[1], words[2]);
                break;
            case "show":
                Show();
                break;
            case "quit":
                // Returning false ends the program's loop without setting Quit.
                return false;
            default:
                Engine.Output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Quit;
    }

    void Press(Vector3 at, bool held)
    {
        Engine.SetMouse(at, held);
        // One frame is stepped after each change so that the game's Update reads the new mouse
        // state.
        Frames(1);
    }

    void Drag(string[] words)
    {
        Vector3? from = Point(words, 1);
        if (!from.HasValue)
            return;
        // A destination after two numbers starts at word 3, after a name at word 2: "drag 10 20
        // Fire" reads "Fire", while "drag Fire 10 20" reads "10 20".
        int next = char.IsDigit(words[1][0]) || words[1][0] == '-' ? 3 : 2;
        Vector3? to = Point(words, next);
        if (!to.HasValue)
            return;
        Press(from.Value, true);
        const int steps = 10;
        // The pointer moves through 10 held steps ending on the destination, so a drag takes 12
        // frames with the release.
        for (int i = 1; i <= steps; i++)
            Press(Vector3.Lerp(from.Value, to.Value, (float)i / steps), true);
        Press(to.Value, false);
    }

    /// <summary>"X Y" in screen pixels, or the name of an active object: its point on the screen of the camera that draws it.</summary>
    Vector3? Point(string[] words, int index)
    {
        if (index >= words.Length)
            return null;
        float x, y;
        // Two words are taken as pixels only if both parse as numbers; otherwise the first word is
        // looked up as an object name.
        if (index + 1 < words.Length && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[index + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return new Vector3(x, y, 0);
        GameObject go = GameObject.Find(words[index]);
        if (go == null)
        {
            Engine.Output.WriteLine("no active object " + words[index]);
            return null;
        }
        Camera cam = Camera.main;
        // The main camera is used unless its culling mask leaves out the object's layer.
        if (cam == null || (cam.cullingMask & (1 << go.layer)) == 0)
            cam = NGUITools.FindCameraForLayer(go.layer);
        if (cam == null)
        {
            Engine.Output.WriteLine("no camera draws " + words[index]);
            return null;
        }
        Collider collider = go.GetComponentInChildren<Collider>();
        // The centre of an enabled collider is aimed at, since that is where a ray must land;
        // without one the transform's position is used.
        Vector3 world = collider != null && collider.enabled ? collider.bounds.center : go.transform.position;
        Vector3 screen = cam.WorldToScreenPoint(world);
        return new Vector3(screen.x, screen.y, 0);
    }

    /// <summary>A button takes NGUI's tap only through an enabled collider; a notify target needs none.</summary>
    void Send(string name, string method, bool button = false)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Engine.Output.WriteLine("no active object " + name);
            return;
        }
        // Unlike Point, only the object itself is checked for a collider, not its children.
        Collider collider = go.GetComponent<Collider>();
        if (button && (collider == null || !collider.enabled))
        {
            Engine.Output.WriteLine(name + (collider == null ? " is not a button" : " is disabled"));
            return;
        }
        // DontRequireReceiver lets a missing method pass silently, and one frame then runs so its
        // effects show.
        go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }

    /// <summary>The screen as text: every active label and text mesh that has text.</summary>
    public void Show()
    {
        // Labels must be enabled to be listed; text meshes are listed whenever their object is
        // active and they have text.
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
            Engine.Output.WriteLine(label.name + ": " + label.text);
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(m => !string.IsNullOrEmpty(m.text)))
            Engine.Output.WriteLine(mesh.name + ": " + mesh.text);
    }
}
