/*
 * Plays the level scenes through Game and checks reactions, level completion, hints, the book, the
 * tutorial, the back button, the menu and animations. Nature builds a profile from a throwaway
 * WildLife run, then opens Nature directly or flies there from Earth, and dismisses the start text
 * so that commands reach the elements. Make taps two elements, drags one onto the other and waits
 * out the reaction; MakeAll repeats it for four pairs. Selection is read from the
 * ControllerGame_v2 under the main camera, and element parts are found by name, inactive ones
 * included.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>A profile past the tutorial (another level turns it off), on Nature with its start message tapped away;
    /// from Earth, through the clouds, or started on Nature.</summary>
    static Game Nature(bool fromEarth = false)
    {
        string data;
        using (Game first = new Game("WildLife"))
            data = first.Data;
        Game g = new Game(fromEarth ? "Earth" : "Nature", null, data);
        if (fromEarth)
            g.Do("wait 1.5", "tap Nature", "wait 1.3");
        // 1.2 s for the start text to appear, a tap at 50,50 away from the elements to dismiss it,
        // and 0.4 s for it to go.
        g.Do("wait 1.2", "tap 50 50", "wait 0.4");
        return g;
    }

    static ControllerGame_v2 Controller
    {
        get { return Camera.main.GetComponentInChildren<ControllerGame_v2>(); }
    }

    static Transform Part(string element, string name)
    {
        // First throws if the element has no child with that name, which fails the test.
        return GameObject.Find(element).GetComponentsInChildren<Transform>(true).First(t => t.name == name);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions count as equal within 0.01 units; the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    static void Make(Game g, string a, string b)
    {
        // Both elements are selected before the drag, and 2.2 s covers either the reaction or the
        // failed attempt.
        g.Do("tap " + a, "tap " + b, "drag " + a + " " + b, "wait 2.2");
    }

    [Fact]
    public void PlayLevel_PairsReactFailOrBounce()
    {
        using (Game g = Nature())
        {
            float bar = Object.FindObjectOfType<UISlider>().value;
            // Water is dragged to another spot, then water and fire are tapped: two selected, with
            // the name of the last one tapped shown.
            g.Do("tap water", "drag water 568 100", "tap water", "tap fire");
            Assert.Equal(2, Controller.selectCount);
            Assert.Contains("NameLabel(Clone): Fire", g.Screen());

            // 1.2 s after water is dragged onto fire, the water pictogram sits at the world
            // origin; a second later steam appears and the selection is cleared.
            g.Do("wait 1", "drag water fire", "wait 1.2");
            Near(Vector3.zero, Part("water", "Pictogram").position);
            g.Do("wait 1");
            Assert.Contains("NameLabel(Clone): Steam", g.Screen());
            Assert.True(Part("steam", "Visual").gameObject.activeSelf);
            Assert.Equal(0, Controller.selectCount);
            // The save marks steam visible with its reaction and counts 5 opened elements with a
            // score whose first digit is 1 to 9.
            Assert.Matches("<Name>steam</Name>\\s*<Reaction>water\\+fire</Reaction>\\s*<Description>desc_steam</Description>\\s*<Visible>true", g.SaveFile);
            Assert.Matches("<ElementOpened>5</ElementOpened>\\s*<Score>[1-9]", g.SaveFile);
            g.Do("wait 1");
            // The progress bar value has grown, and the book button has slid in to x 620-622.
            Assert.True(Object.FindObjectOfType<UISlider>().value > bar);
            Assert.InRange(GameObject.Find("BookButton").transform.localPosition.x, 620, 622);

            // A pair with no reaction logs an error line, sends the air pictogram back onto its
            // element and keeps both elements selected.
            g.Do("tap air", "tap water", "drag air water", "wait 2.2");
            Assert.Contains("Create element:Error:Air:Water", g.Log.ToString());
            Near(GameObject.Find("air").transform.position, Part("air", "Pictogram").position);
            Assert.Equal(2, Controller.selectCount);

            // Tapping the still-selected water lifts its pictogram above local y 20 within 0.05 s
            // and shows its name.
            g.Do("tap water", "wait 0.05");
            Assert.True(Part("water", "Pictogram").localPosition.y > 20);
            Assert.Contains("NameLabel(Clone): Water", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    /// <summary>Makes every element of Nature that is hidden at start.</summary>
    static void MakeAll(Game g)
    {
        Make(g, "water", "fire");
        Make(g, "water", "terra");
        Make(g, "terra", "fire");
        Make(g, "air", "terra");
    }

    [Fact]
    public void LevelComplete_TalliesOnceOpensNextLevelCloseAndReset()
    {
        using (Game g = Nature())
        {
            MakeAll(g);
            // No score right after the last reaction; 5 s later the tally starts at 0, and the
            // close button is not there yet.
            Assert.DoesNotContain("ScoreLabel", g.Screen());
            g.Do("wait 5");
            Assert.Contains("ScoreLabel: 0", g.Screen());
            // Assert.False on a GameObject uses UnityEngine.Object's bool conversion, which gives
            // false when Find returns null.
            Assert.False(GameObject.Find("CloseLevelButton"));
            g.Do("wait 6");
            string screen = g.Screen();
            // Once the tally ends, the shown number equals the player's score cut to an int, and
            // the error line shows 0 errors.
            int shown = int.Parse(Regex.Match(screen, "ScoreLabel: (\\d+)").Groups[1].Value);
            Assert.Equal((int)AlchemyPlayer.Instance.score, shown);
            Assert.Matches("ErrorLabel: 0 x = 10000", screen);
            Assert.Matches("<Name>WildLife</Name>\\s*<Opened>true", g.SaveFile);
            Assert.Contains("<isCalculate>true</isCalculate>", g.SaveFile);
            Assert.True(GameObject.Find("CloseLevelButton"));

            // Reset reloads Nature with steam hidden and the start text back; after 7.5 s the
            // elements take taps again and input is not held.
            g.Do("click ResetLevelButton", "wait 0.5");
            Assert.Equal("Nature", Application.loadedLevelName);
            Assert.False(Part("steam", "Visual").gameObject.activeSelf);
            Assert.Contains("StartText", g.Screen());
            g.Do("wait 7.5", "tap water", "tap fire");
            Assert.Equal(2, Controller.selectCount);
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void LevelComplete_CloseReturnsToEarth()
    {
        using (Game g = Nature(true))
        {
            MakeAll(g);
            // 11 s covers the whole tally before the close button is clicked; back on Earth the
            // new-location message shows.
            g.Do("wait 11", "click CloseLevelButton", "wait 2");
            Assert.Equal("Earth", Application.loadedLevelName);
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            Assert.Contains("MessageText: A new location is open!", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Hints_ShowAnElementOrMakeAReactionWhileCharged()
    {
        using (Game g = Nature())
        {
            // One element-hint charge: the click names one of the four elements hidden at start,
            // uses the charge (ElementHint 0) and turns the label into a 02 or 03 minute
            // countdown.
            Assert.Contains("HintLabel: x 1", g.Screen());
            g.Do("click HintButton");
            Assert.Matches("NameLabel\\(Clone\\): (Steam|Swamp|Lava|Dust)", g.Screen());
            Assert.Contains("<ElementHint>0", g.SaveFile);
            Assert.Matches("(?m)^HintLabel: 0[23]:[0-5]\\d", g.Screen());
            // A second click while the countdown runs shows nothing.
            g.Do("wait 2.1", "click HintButton");
            Assert.DoesNotContain("NameLabel", g.Screen());

            Assert.Contains("ReactionHintLabel: x 1", g.Screen());
            // The reaction hint makes a reaction itself (5 elements opened), and its countdown
            // reads 03 or 04 minutes; a second click does nothing either.
            g.Do("click ReactionHintButton", "wait 2.2");
            Assert.Matches("NameLabel\\(Clone\\): (Steam|Swamp|Lava|Dust)", g.Screen());
            Assert.Matches("<ElementOpened>5</ElementOpened>", g.SaveFile);
            Assert.Matches("ReactionHintLabel: 0[34]:[0-5]\\d", g.Screen());
            g.Do("wait 2.1", "click ReactionHintButton", "wait 2.2");
            Assert.DoesNotContain("NameLabel", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Book_OpensTurnsPagesSwipesAndCloses()
    {
        using (Game g = Nature())
        {
            Make(g, "water", "fire");
            // The book opens on the newest element, steam, with fire as its second ingredient, and
            // holds input.
            g.Do("click BookButton", "wait 0.3");
            string screen = g.Screen();
            Assert.Contains("BookName: Steam", screen);
            Assert.Contains("BookDescription: Water heated by fire.", screen);
            Assert.Equal("fire", GameObject.Find("SecondIngredient").GetComponent<UISprite>().spriteName);
            Assert.True(AlchemyPlayer.Instance.IsFreez > 0);

            // NextPage goes to Water, whose first ingredient sprite is empty; a leftward swipe
            // from Steam lands on Air, a rightward one comes back, and FirstPage goes to Water.
            g.Do("click NextPage");
            Assert.Contains("BookName: Water", g.Screen());
            Assert.Equal("", GameObject.Find("FirstIngredient").GetComponent<UISprite>().spriteName);
            g.Do("click PrevPage");
            Assert.Contains("BookName: Steam", g.Screen());
            g.Do("drag 900 300 200 300");
            Assert.Contains("BookName: Air", g.Screen());
            g.Do("drag 200 300 900 300");
            Assert.Contains("BookName: Steam", g.Screen());
            g.Do("click FirstPage");
            Assert.Contains("BookName: Water", g.Screen());

            // Closing releases the input hold; a tap then selects one element, and the
            // first-element button opens the book on Water.
            g.Do("click CloseBook", "wait 0.4");
            Assert.DoesNotContain("BookName", g.Screen());
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            g.Do("tap water");
            Assert.Equal(1, Controller.selectCount);
            g.Do("click FirstElementButton", "wait 0.3");
            Assert.Contains("BookName: Water", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Tutorial_GuidesTheFirstVisitOnly()
    {
        string data;
        // A fresh profile started on Nature runs the tutorial.
        using (Game g = new Game("Nature"))
        {
            data = g.Data;
            g.Do("wait 1.2");
            Assert.Contains("StartText: Nature. Tap to continue", g.Screen());
            g.Do("tap 50 50", "wait 1.6");
            Assert.Contains("StepLabel: Tap the water", g.Screen());
            Assert.NotNull(GameObject.Find("Pointer(Clone)"));
            // Input out of turn is ignored: tapping fire selects nothing, and the menu button
            // leaves the icon at 0 degrees.
            g.Do("tap fire", "click MenuButton", "wait 0.6");
            Assert.Equal(0, Controller.selectCount);
            Assert.Equal(0, GameObject.Find("MenuIcon").transform.rotation.eulerAngles.z, 1);
            // After water, fire is still ignored (one selected); the next step asks for earth, and
            // dragging water onto terra makes Swamp and records the tutorial as done in the save.
            g.Do("tap water", "wait 1.3", "tap fire");
            Assert.Equal(1, Controller.selectCount);
            Assert.Contains("StepLabel: Now tap the earth", g.Screen());
            g.Do("tap terra");
            Assert.Equal(2, Controller.selectCount);
            Assert.Contains("StepLabel: Drag one onto the other", g.Screen());
            g.Do("drag water terra", "wait 2.2");
            Assert.Contains("StepLabel: Well done! Keep discovering", g.Screen());
            Assert.Contains("NameLabel(Clone): Swamp", g.Screen());
            Assert.Contains("<Tutorial>false</Tutorial>", g.SaveFile);
            Assert.Empty(Engine.Errors);
        }
        // The same profile on Nature skips the start text and the steps, while a level not yet
        // visited still shows its start text.
        using (Game g = new Game("Nature", null, data))
        {
            g.Do("wait 3");
            Assert.DoesNotContain("Play tutorial", g.Log.ToString());
            Assert.DoesNotContain("StartText", g.Screen());
            Assert.DoesNotContain("StepLabel", g.Screen());
        }
        using (Game g = new Game("WildLife", null, data))
        {
            g.Do("wait 1.2");
            Assert.Contains("StartText: Wild life. Tap to continue", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Back_SavesAndReturnsToEarth()
    {
        using (Game g = Nature())
        {
            // One failed pair and then Back: the save records ReactionError 2, and the scene goes
            // to Earth.
            g.Do("tap air", "tap water", "drag air water", "wait 2.2", "click BackButton", "wait 0.5");
            Assert.Contains("<ReactionError>2</ReactionError>", g.SaveFile);
            Assert.Equal("Earth", Application.loadedLevelName);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void MenuAndSideBar_SlideOutAndBack()
    {
        using (Game g = Nature())
        {
            // While the menu is closed, the back button sits where the menu button is; opening it
            // slides the back button to local y -180 and turns the icon to 270 degrees.
            Transform menu = GameObject.Find("MenuButton").transform, back = GameObject.Find("BackButton").transform;
            Near(menu.position, back.position);
            g.Do("click MenuButton", "wait 0.6");
            Assert.Equal(-180, back.localPosition.y, 1);
            Assert.Equal(270, GameObject.Find("MenuIcon").transform.rotation.eulerAngles.z, 1);
            g.Do("click MenuButton", "wait 0.6");
            Near(menu.position, back.position);
            Assert.Equal(0, GameObject.Find("MenuIcon").transform.rotation.eulerAngles.z, 1);

            Transform book = GameObject.Find("BookButton").transform;
            // The book button is parked at x 1070, slides in to 620-622 after a reaction and goes
            // back after 5 s.
            Assert.Equal(1070, book.localPosition.x, 1);
            Make(g, "water", "fire");
            g.Do("wait 1");
            Assert.InRange(book.localPosition.x, 620, 622);
            g.Do("wait 5");
            Assert.Equal(1070, book.localPosition.x, 1);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void SceneAnimations_FadeFloatJellyParticlesAndDecorations()
    {
        using (Game g = Nature())
        {
            // Decorations spawn on Nature only; the WildLife run at the end checks that they are
            // absent.
            Assert.NotNull(GameObject.Find("NatureDecorations(Clone)"));
            g.Do("wait 3.5");
            Assert.Contains(Object.FindObjectsOfType<Visual>(), v => v.play);

            // Tapping water fades its icon in from alpha below 0.2 to above 0.9 over a second,
            // shows its glow and lifts its name label by more than 200; the label is gone 1.2 s
            // later.
            g.Do("tap water");
            UISprite icon = Part("water", "Icon").GetComponent<UISprite>();
            Assert.True(icon.color.a < 0.2f);
            Transform label = GameObject.Find("NameLabel(Clone)").transform;
            float y = label.localPosition.y;
            g.Do("wait 1");
            Assert.True(icon.color.a > 0.9f);
            Assert.True(Part("water", "Glow").gameObject.activeSelf);
            Assert.True(label.localPosition.y > y + 200);
            g.Do("wait 1.2");
            Assert.DoesNotContain("NameLabel", g.Screen());

            // A drag spawns a click particle, which is gone 1.2 s later.
            g.Do("drag water 568 100", "wait 0.1");
            Assert.NotNull(GameObject.Find("ClickParticle(Clone)"));
            g.Do("wait 1.2");
            Assert.Null(GameObject.Find("ClickParticle(Clone)"));

            g.Do("tap water", "tap fire", "wait 1", "drag water fire");
            Transform steam = Part("steam", "Visual");
            // Polls in 0.04 s steps, at most 100 times (4 s), until steam's visual turns on, so
            // the scale checks start when it appears: below 0.5 after 0.1 s, 1 after 1.5 s more.
            for (int i = 0; i < 100 && !steam.gameObject.activeSelf; i++)
                g.Do("wait 0.04");
            g.Do("wait 0.1");
            Assert.True(steam.localScale.x < 0.5f);
            g.Do("wait 1.5");
            Assert.Equal(1, steam.localScale.x, 2);
            Assert.Empty(Engine.Errors);
        }
        using (Game g = new Game("WildLife"))
            Assert.Null(GameObject.Find("NatureDecorations(Clone)"));
    }
}
