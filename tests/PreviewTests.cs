/*
 * Drives the Preview scene through a Game harness: Do runs scripted taps and waits, Screen returns
 * the visible text, Log holds output and Engine.Errors gathers logged errors. Each test opens its
 * Game in a using block, so the scene is disposed when the test ends. The last test needs no scene
 * and checks BezierCurves on its own.
 */
using UnityEngine;
using Xunit;

public class PreviewTests
{
    [Fact]
    public void ButtonsOpenUrlSendMessageLoadSceneAndGoBack()
    {
        using (Game g = new Game("Preview"))
        {
            // Before any message is sent, the slide's text is on screen.
            Assert.Contains("SlideText: A message turns this slide off", g.Screen());
            // Steps run in order; the message from SendMessageButton hides the slide, and tapping
            // BackButton while still in Preview leaves the scene unchanged.
            g.Do("tap OpenUrlButton", "tap SendMessageButton", "tap BackButton");
            Assert.Contains("OpenURL: https://example.com/preview", g.Log.ToString());
            Assert.DoesNotContain("SlideText", g.Screen());
            Assert.Equal("Preview", Application.loadedLevelName);
            Assert.False(GameObject.Find("BackButton").GetComponent<Renderer>().enabled);

            // The 0.1 s wait lets the scene load finish before loadedLevelName is checked.
            g.Do("tap LoadSceneButton", "wait 0.1");
            Assert.Equal("Earth", Application.loadedLevelName);
            Assert.True(GameObject.Find("BackButton").GetComponent<Renderer>().enabled);
            Assert.NotNull(Object.FindObjectOfType<SALevelLoader>());

            // Going back from Earth restores Preview, with exactly one SA_BackButton and its
            // renderer hidden again.
            g.Do("tap BackButton", "wait 0.1");
            Assert.Equal("Preview", Application.loadedLevelName);
            Assert.Single(Object.FindObjectsOfType<SA_BackButton>());
            Assert.False(GameObject.Find("BackButton").GetComponent<Renderer>().enabled);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void LabelStatusBarAndTextureSetters()
    {
        using (Game g = new Game("Preview"))
        {
            // SA_StatusBar.text is static, set on the type rather than on an instance; label and
            // status bar each show their text twice, as text and shadow.
            GameObject.Find("Label").GetComponent<SA_Label>().text = "Hello";
            SA_StatusBar.text = "Ready";
            Texture2D picture = new Texture2D(8, 8);
            SA_Texture texture = GameObject.Find("Texture").GetComponent<SA_Texture>();
            texture.texture = picture;

            string screen = g.Screen();
            Assert.Contains("LabelText: Hello", screen);
            Assert.Contains("LabelShadow: Hello", screen);
            Assert.Contains("StatusTitle: Ready", screen);
            Assert.Contains("StatusShadow: Ready", screen);
            // Same checks identity: the setter hands this very Texture2D to the renderer's
            // material.
            Assert.Same(picture, texture.renderer.material.mainTexture);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void XScaleModifayerScalesToItsShareOfTheScreenWidth()
    {
        using (Game g = new Game("Preview"))
        {
            g.Do("wait 0.1");
            Bounds b = GameObject.Find("ScaledBar").GetComponent<Renderer>().bounds;
            // Projecting the bounds' corners to screen space gives the bar's width in pixels; on a
            // 1024-pixel screen a quarter share is 256 pixels.
            float width = Camera.main.WorldToScreenPoint(b.max).x - Camera.main.WorldToScreenPoint(b.min).x;
            Assert.Equal(Screen.width * 0.25f, width, 2);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ScreenPlacementPutsAnObjectAtAScreenAnchor()
    {
        using (Game g = new Game("Preview"))
        {
            GameObject go = GameObject.Find("Texture");
            // The offset points inward from the anchor: UpperRight with (64, 32) lands 64 pixels
            // left of the right edge and 32 below the top, at z 0.
            go.ScreenPlacement(ScreenPosition.UpperRight, new Vector2(64, 32));
            Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
            Assert.Equal(Screen.width - 64, screen.x, 2);
            Assert.Equal(Screen.height - 32, screen.y, 2);
            Assert.Equal(0, go.transform.position.z, 4);

            // The Transform overload without an offset puts the object on the corner itself.
            go.transform.ScreenPlacement(ScreenPosition.LowerLeft);
            screen = Camera.main.WorldToScreenPoint(go.transform.position);
            Assert.Equal(0, screen.x, 2);
            Assert.Equal(0, screen.y, 2);
        }
    }

    [Fact]
    public void BezierCurvesMovesAlongItsCurveBothWays()
    {
        // For these points at t = 0.5 the cubic Bezier is (P0 + 3P1 + 3P2 + P3) / 8 = (16/8, 24/8,
        // 0) = (2, 3, 0).
        Vector3 start = new Vector3(0, 0, 0), first = new Vector3(0, 4, 0), second = new Vector3(4, 4, 0), end = new Vector3(4, 0, 0);
        BezierCurves curve = new BezierCurves(start, first, second, end);
        Assert.Equal(start, curve.MoveForward(0));
        Assert.Equal(end, curve.MoveForward(1));
        Assert.Equal(new Vector3(2, 3, 0), curve.MoveForward(0.5f));
        // MoveBack runs from end to start, so MoveBack(t) matches MoveForward(1 - t), as 0.25
        // against 0.75 shows to four decimals.
        Assert.Equal(end, curve.MoveBack(0));
        Assert.Equal(start, curve.MoveBack(1));
        Vector3 back = curve.MoveBack(0.25f), forward = curve.MoveForward(0.75f);
        Assert.Equal(forward.x, back.x, 4);
        Assert.Equal(forward.y, back.y, 4);
    }
}
