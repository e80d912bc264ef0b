using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>The start on Splash and Earth, driven by typed commands.</summary>
public class EarthTests
{
    /// <summary>Earth for a returning player seen today: no slide show, no daily bonus.</summary>
    static Game Earth(string platform = null, Action<string> prepare = null)
    {
        string data;
        // The first run only leaves a profile in a new data folder; disposing it resets the
        // engine, so the second Game starts on a clean engine but reads the same files.
        using (Game first = new Game("Earth"))
            data = first.Data;
        // prepare runs between the two runs, so whatever it writes into the save is what the
        // second run loads.
        if (prepare != null)
            prepare(data);
        return new Game("Earth", platform, data);
    }

    /// <summary>Edits the save as if the last visit was `hours` ago.</summary>
    static Action<string> LastVisit(double hours, int numDay = 2, int rate = 0)
    {
        // Rewrites three tags with regular expressions and leaves the rest of the save as it was.
        // For example, LastVisit(25) puts lastTimeIn 25 hours before now, NumDay 2 and Rate 0; the
        // daily-bonus theory expects that to grow the streak to 3.
        return data =>
        {
            string path = Path.Combine(data, "AlchemyPlayer.xml");
            // Local mode writes an ISO 8601 time that carries this machine's UTC offset.
            string when = XmlConvert.ToString(DateTime.Now.AddHours(-hours), XmlDateTimeSerializationMode.Local);
            // The pattern .* does not cross line breaks, so the lastTimeIn element has to open and
            // close on one line to be replaced.
            string xml = Regex.Replace(File.ReadAllText(path), "<lastTimeIn>.*</lastTimeIn>", "<lastTimeIn>" + when + "</lastTimeIn>");
            xml = Regex.Replace(xml, "<NumDay>\\d+</NumDay>", "<NumDay>" + numDay + "</NumDay>");
            // The Rate pattern allows a minus sign because RateWindow_Answers expects -1 after
            // Cancel.
            File.WriteAllText(path, Regex.Replace(xml, "<Rate>-?\\d+</Rate>", "<Rate>" + rate + "</Rate>"));
        };
    }

    static void WritePng(string path, int width, int height)
    {
        // Width and height each go into two bytes, high byte then low byte, so sizes above 65535
        // lose their upper bits; the atlas test writes 300 by 200.
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
            0, 0, (byte)(width >> 8), (byte)width, 0, 0, (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 };
        File.WriteAllBytes(path, png);
    }

    static int Count(string screen, string name)
    {
        // Counts labels by the exact prefix name plus colon and space, so a label whose name only
        // starts with name is not counted; a screen without that label gives 0.
        return screen.Split('\n').Count(l => l.StartsWith(name + ": "));
    }

    static AudioSource Theme
    {
        // First throws if no looping source with that clone name exists, which fails the calling
        // test instead of returning null.
        get { return UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.loop && s.name == "Audio(Clone)"); }
    }

    [Fact]
    public void Start_SplashFadesIntoEarthThenSlidesThenDailyBonus()
    {
        // The default Game starts on Splash with a fresh data folder, so this is a new player:
        // splash movie, slides and daily bonus all appear.
        using (Game g = new Game())
        {
            g.Do("wait 1");
            Assert.Contains("Movie: zastavka.mp4", g.Log.ToString());
            Assert.Equal("splash1136x640", GameObject.Find("Zastavka").GetComponent<UITexture>().mainTexture.name);
            Assert.Contains("SlideText: In the beginning there were four elements.", g.Screen());
            Assert.Contains("SlideTapToContinue: Tap to continue", g.Screen());
            // Five seconds later Splash has handed over to Earth and its root is gone, while the
            // slides stay up.
            g.Do("wait 5");
            Assert.Null(GameObject.Find("SplashRoot"));
            // Each tap advances one slide and 1.5 s lets its transition finish; after two taps the
            // last slide text is up and the bonus panel has no day labels yet (DayCount 0).
            g.Do("tap 300 300", "wait 1.5", "tap 300 300", "wait 1.5");
            Assert.Contains("SlideText: Open new locations on the planet.", g.Screen());
            Assert.Equal(0, Count(g.Screen(), "DayCount"));
            // The third tap closes the slides, and the daily bonus panel shows its seven day
            // labels.
            g.Do("tap 300 300", "wait 1.5");
            Assert.Equal(7, Count(g.Screen(), "DayCount"));
            Assert.Contains("DayNumber: > 6 Day", g.Screen());
            Assert.DoesNotContain("SlideText", g.Screen());
            // The save's lastTimeIn has to start with today's date, so the start must have written
            // the visit time.
            Assert.Matches("<lastTimeIn>" + DateTime.Now.ToString("yyyy-MM-dd"), g.SaveFile);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Start_AndroidOfflineSaysErrorAndQuits()
    {
        // Offline: the downloads go through a loopback port that nothing listens on.
        System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        // Port 0 lets the OS pick a free port; stopping the listener right away leaves that port
        // with nothing listening, so every download through the proxy is refused.
        closed.Start();
        WWW.Proxy = "http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        using (Game g = new Game("Splash", "Android"))
        {
            // At most 200 steps of 0.1 s game time; the 20 ms real sleep gives the refused
            // connections real time to fail, and the loop ends early once the runner has quit.
            for (int i = 0; i < 200 && !g.Runner.Quit; i++)
            {
                g.Do("wait 0.1");
                Thread.Sleep(20);
            }
            string log = g.Log.ToString();
            Assert.Contains("GUI: Loading resources", log);
            Assert.Contains("GUI: Error loading resources. Please connect to the Internet.", log);
            // Quit must be the last line logged, and no save file may exist by then.
            Assert.EndsWith("Application.Quit" + Environment.NewLine, log);
            Assert.False(File.Exists(Path.Combine(g.Data, "AlchemyPlayer.xml")));
            Assert.Empty(Engine.Errors);
        }
        // Cleared so the later tests, which run one at a time, see no proxy.
        WWW.Proxy = null;
    }

    [Fact]
    public void Profile_ReadBackOnTheNextStartAndAnUnreadableSaveGivesAFreshOne()
    {
        string data;
        using (Game g = Earth())
        {
            data = g.Data;
            // Sound off plus the 50 coins from the video give two changed values for the second
            // run to read back.
            g.Do("click SettingsButton", "wait 0.5", "click SoundToggle", "click SettingsClose", "wait 0.5", "click VideoButton", "wait 3");
            // \s* between the tags only allows whitespace, so Money must be followed directly by
            // Sound in the XML.
            Assert.Matches("<Money>50</Money>\\s*<Sound>false</Sound>", g.SaveFile);
        }
        // Same data folder, new engine: the profile comes from disk, and the slides stay hidden
        // because the player is already known.
        using (Game g = new Game("Earth", null, data))
        {
            g.Do("wait 1");
            Assert.Contains("Money: Money: 50", g.Screen());
            Assert.DoesNotContain("SlideText", g.Screen());
            Assert.Matches("<Sound>false</Sound>", g.SaveFile);
        }
        // A cut-off document that cannot be parsed; the third run must replace it with a fresh
        // profile (0 coins, sound on, slides again) and log no error.
        File.WriteAllText(Path.Combine(data, "AlchemyPlayer.xml"), "<Player><Money>oops");
        using (Game g = new Game("Earth", null, data))
        {
            g.Do("wait 1");
            Assert.Contains("Money: Money: 0", g.Screen());
            Assert.Contains("SlideText: In the beginning there were four elements.", g.Screen());
            Assert.Matches("<Money>0</Money>\\s*<Sound>true</Sound>", g.SaveFile);
            Assert.Empty(Engine.Errors);
        }
    }

    /// <summary>
    /// hoursAway goes to LastVisit with NumDay 2: 25 hours gives a third day (3 lit days, 60
    /// coins), 73 hours restarts the streak (NumDay 0, no coins), and 2 hours counts as the same
    /// day, so there is no panel and NumDay stays 2.
    /// </summary>
    [Theory]
    [InlineData(25, 3, 60, true)]
    [InlineData(73, 0, 0, true)]
    [InlineData(2, 2, 0, false)]
    public void DailyBonus_StreakGrowsRestartsOrWaits(double hoursAway, int streak, int coins, bool panel)
    {
        using (Game g = Earth(null, LastVisit(hoursAway)))
        {
            g.Do("wait 1");
            string screen = g.Screen();
            Assert.Equal(panel ? 7 : 0, Count(screen, "DayCount"));
            // Lit days are counted as DayOn clones among all UISprites; with no panel there are
            // none.
            Assert.Equal(panel ? streak : 0, UnityEngine.Object.FindObjectsOfType<UISprite>().Count(s => s.name == "DayOn(Clone)"));
            // The tap and the panel click close whatever is shown; then coins and NumDay are
            // checked in the label and the save for all three cases.
            g.Do("tap 300 300", "wait 1", "click DailyBonusPanel", "wait 1");
            Assert.Contains("Money: Money: " + coins, g.Screen());
            Assert.Matches("<Money>" + coins + "</Money>", g.SaveFile);
            Assert.Matches("<NumDay>" + streak + "</NumDay>", g.SaveFile);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void SpaceMenu_SwipesBetweenPlanetsTurnsEarthAndFliesIntoOpenLocations()
    {
        using (Game g = Earth())
        {
            Transform cam = Camera.main.transform;
            // A right-to-left drag across the screen moves to the next planet, which is locked and
            // says so; the camera ends at z 256, compared after rounding to one decimal place.
            g.Do("wait 1.5", "drag 1000 600 100 600", "wait 1.5");
            Assert.Equal(256, cam.position.z, 1);
            Assert.Contains("MessageText: This planet is locked", g.Screen());
            g.Do("drag 100 600 1000 600", "wait 1.5");
            Assert.Equal(0, cam.position.z, 1);

            Transform earth = GameObject.Find("earth").transform;
            // A drag on the planet turns Earth; before is read after the drag but ahead of the
            // wait, so the measured angle covers only that one second.
            g.Do("drag 568 320 700 400");
            Quaternion before = earth.rotation;
            g.Do("wait 1");
            // Angle between two rotations in degrees: 2·acos(|dot|). Abs treats q and -q as the
            // same rotation, and Min keeps a rounding result above 1 out of acos, which would
            // return NaN.
            double turned = 2 * Math.Acos(Math.Min(1, Math.Abs(Quaternion.Dot(before, earth.rotation)))) * 180 / Math.PI;
            Assert.InRange(turned, 50, 55);

            TextMesh[] labels = GameObject.Find("Space").GetComponentsInChildren<TextMesh>(true);
            // Passing true includes inactive labels; only Nature is named, and the next location
            // shows its unlock condition.
            Assert.Equal(new[] { "Nature", "Complete Nature to open" }, labels.Select(l => l.text));
            Assert.Equal("LocationOpened", GameObject.Find("Nature").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal("LocationClosed", GameObject.Find("WildLife").GetComponent<Renderer>().sharedMaterial.name);

            // A closed location ignores the tap: the scene stays Earth and no loading text
            // appears.
            g.Do("tap WildLife", "wait 1.5");
            Assert.Equal("Earth", Application.loadedLevelName);
            Assert.DoesNotContain("Loading", g.Screen());
            // 0.9 s after tapping Nature the loading text is up and the camera has moved past z
            // 20, but the scene only changes after another 0.2 s.
            g.Do("tap Nature", "wait 0.9");
            Assert.Contains("LoadingText: Loading...", g.Screen());
            Assert.True(cam.position.z > 20);
            g.Do("wait 0.2");
            Assert.Equal("Nature", Application.loadedLevelName);
            g.Do("wait 1");
            Assert.DoesNotContain("Loading", g.Screen());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Market_BuysWithEnoughCoinsOnly()
    {
        using (Game g = Earth())
        {
            g.Do("click MarketButton", "wait 0.5");
            Assert.Contains("MarketMoney: 0", g.Screen());
            // Each price line is matched by the Price prefix and the ': n/a' suffix; a fresh
            // profile shows four of them.
            Assert.Equal(4, g.Screen().Split('\n').Count(l => l.StartsWith("Price") && l.EndsWith(": n/a")));
            // Only the net result of this click sequence is checked: the link and analytics lines
            // in the log, 25 coins in the label and the save, and hint counts of 2 for elements
            // and 1 for reactions.
            g.Do("click BuyHintShow", "click LookYouTube", "click BuyHintShow", "click BuyHintElement", "click Buy100Money");
            Assert.Contains("OpenURL: https://www.youtube.com/watch?v=8X3YZVYXtsM", g.Log.ToString());
            Assert.Contains("Analytics: Earth:Buy 100 money", g.Log.ToString());
            Assert.Contains("MarketMoney: 25", g.Screen());
            Assert.Matches("<Money>25</Money>", g.SaveFile);
            Assert.Matches("<ElementHint>2</ElementHint>\\s*<ReactionHint>1</ReactionHint>", g.SaveFile);
            g.Do("click MarketClose", "wait 0.5");
            Assert.DoesNotContain("MarketMoney", g.Screen());
            // Closing the market has to release the input hold, so IsFreez is back to 0.
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Settings_TogglesAboutDevModeReviewAndResetAll()
    {
        using (Game g = Earth("IPhonePlayer"))
        {
            // With both toggles off the save holds Sound directly followed by MainTheme, both
            // false, and the theme source stops; turning music back on restarts it.
            g.Do("click SettingsButton", "wait 0.5", "click SoundToggle", "click MusicToggle", "wait 0.1");
            Assert.Matches("<Sound>false</Sound>\\s*<MainTheme>false</MainTheme>", g.SaveFile);
            Assert.False(Theme.isPlaying);
            g.Do("click MusicToggle", "wait 0.1");
            Assert.True(Theme.isPlaying);

            g.Do("click DevModeToggle", "click AboutButton", "wait 0.5");
            // DevMode is written to PlayerPrefs.txt in the data folder, as a tab-separated line,
            // not to the XML save.
            Assert.Contains("i\tDevMode\t1", File.ReadAllText(Path.Combine(g.Data, "PlayerPrefs.txt")));
            Assert.Contains("AboutText: A game of elements", g.Screen());
            // The tap closes the about text before the review button is clicked.
            g.Do("tap 300 300", "wait 0.5", "click WriteReviewButton");
            Assert.DoesNotContain("AboutText", g.Screen());
            Assert.Contains("OpenURL: https://itunes.apple.com/us/app/crafting-story/id000000000", g.Log.ToString());

            // Reset all shows a message, restarts the slides, closes settings and writes a profile
            // with Nature opened; after it the test also expects WildLife's label and material to
            // read as open.
            g.Do("click ResetAllButton", "wait 1");
            Assert.Contains("MessageText: Progress has been reset", g.Screen());
            Assert.Contains("SlideText: In the beginning there were four elements.", g.Screen());
            Assert.Null(GameObject.Find("SettingsWindow"));
            Assert.Matches("<Name>Nature</Name>\\s*<Opened>true</Opened>", g.SaveFile);
            Assert.Equal("Wild life", GameObject.Find("Space").GetComponentsInChildren<TextMesh>(true)[1].text);
            Assert.Equal("LocationOpened", GameObject.Find("WildLife").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Empty(Engine.Errors);
        }
    }

    /// <summary>
    /// Each answer closes the window and releases input; the stored rate is 2 for Ok, -1 for Cancel
    /// and 1 for Wait, and only Ok logs a link.
    /// </summary>
    [Theory]
    [InlineData("RateOk", 2, "OpenURL: http://game-studio.example")]
    [InlineData("RateCancel", -1, null)]
    [InlineData("RateWait", 1, null)]
    public void RateWindow_Answers(string answer, int rate, string url)
    {
        using (Game g = Earth())
        {
            g.Do("click RateButton", "wait 0.5");
            Assert.NotNull(GameObject.Find("RateWindow"));
            g.Do("call RateWindow " + answer, "wait 0.5");
            Assert.Null(GameObject.Find("RateWindow"));
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            if (url != null)
                Assert.Contains(url, g.Log.ToString());
            g.Do("click MarketButton", "wait 0.5", "click LookYouTube");
            Assert.Matches("<Rate>" + rate + "</Rate>", g.SaveFile);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void RateWindow_LaterTurnsToShowAfterADayAway()
    {
        // A stored Rate of 1 becomes 0 after a 25-hour absence but stays 1 after 2 hours; both
        // checks read the save right after the single frame the Game constructor runs.
        using (Game g = Earth(null, LastVisit(25, 0, 1)))
            Assert.Matches("<Rate>0</Rate>", g.SaveFile);
        using (Game g = Earth(null, LastVisit(2, 0, 1)))
            Assert.Matches("<Rate>1</Rate>", g.SaveFile);
    }

    [Fact]
    public void Leaderboard_EachSaveSubmitsTheButtonShowsTheBoard()
    {
        using (Game g = Earth())
        {
            // The market clicks have to produce a score 0 submission in the log; the leaderboard
            // button then logs an analytics event and a best-score request.
            g.Do("click MarketButton", "wait 0.5", "click LookYouTube", "click LeaderboardButton");
            string log = g.Log.ToString();
            Assert.Contains("Leaderboard: score 0", log);
            Assert.Contains("Analytics: Earth:Open leaderboard", log);
            Assert.Contains("Leaderboard: best score", log);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void VideoForCoins_CreditsFiftyOrSaysItFailed()
    {
        using (Game g = Earth())
        {
            // 0.2 s lets the scene settle before the click; half a second later the ad is running
            // and input is held (IsFreez 1).
            g.Do("wait 0.2", "click VideoButton", "wait 0.5");
            Assert.Equal(1, AlchemyPlayer.Instance.IsFreez);
            // 2.5 s more finishes the ad, with the reward message and 50 coins in the save; the
            // message is gone 6 s later.
            g.Do("wait 2.5");
            Assert.Contains("AdsMessageText: You got 50 coins!", g.Screen());
            Assert.Matches("<Money>50</Money>", g.SaveFile);
            g.Do("wait 6");
            Assert.DoesNotContain("AdsMessageText", g.Screen());
            // The fetch-failure flag is static, so finally clears it even if a command throws, and
            // later tests get working ads.
            try
            {
                UnityAds.failCampaignFetch = true;
                g.Do("click VideoButton", "wait 1");
            }
            finally
            {
                UnityAds.failCampaignFetch = false;
            }
            // A failed fetch shows its message, adds no coins and releases the input hold.
            Assert.Contains("AdsMessageText: No video is available now", g.Screen());
            Assert.Matches("<Money>50</Money>", g.SaveFile);
            Assert.Equal(0, AlchemyPlayer.Instance.IsFreez);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Messages_SlideUpHoldAndAPlanetTurnHidesOne()
    {
        using (Game g = Earth())
        {
            // Swiping to the locked planet raises a message from below y -200; 2 s later it rests
            // at y 1, and it is still there after 5 s more.
            g.Do("drag 1000 600 100 600", "wait 1.3");
            Transform first = GameObject.Find("Message(Clone)").transform;
            Assert.True(first.localPosition.y < -200);
            g.Do("wait 2");
            Assert.Equal(1, first.localPosition.y, 2);
            g.Do("wait 5");
            Assert.Equal(1, first.localPosition.y, 2);
            // A second swipe adds a new message and pushes the first down below 0; two MessageText
            // labels show until the first is destroyed 2 s later.
            g.Do("drag 1000 600 100 600", "wait 1.3");
            Assert.True(first.localPosition.y < 0);
            Assert.Equal(2, Count(g.Screen(), "MessageText"));
            g.Do("wait 2");
            // == here is UnityEngine.Object's operator, which counts a destroyed object as null;
            // Assert.Null would only see the C# reference, which is still set.
            Assert.True(first == null);
            Assert.Equal(1, Count(g.Screen(), "MessageText"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Audio_PlaysWithSoundOnThemeLoopsAndCrossFadesListEdits()
    {
        using (Game g = Earth())
        {
            // The ambience source is fetched once, so the same instance can be checked again after
            // sound is switched off.
            AudioSource ambience = GameObject.Find("SpaceAmbience").GetComponent<AudioSource>();
            g.Do("wait 0.1", "click LeaderboardButton");
            Assert.True(Theme.isPlaying);
            Assert.Equal("Back", Theme.clip.name);
            Assert.True(ambience.isPlaying);
            // The button click plays on its own source; a second later no source holds that clip,
            // so the test expects such sources to be removed after playing.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "ButtonClick");
            g.Do("wait 1");
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "ButtonClick");

            // With sound off the ambience stops, and a button click creates no click source.
            g.Do("click SettingsButton", "wait 0.5", "click SoundToggle", "wait 0.1", "click LeaderboardButton");
            Assert.False(ambience.isPlaying);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "ButtonClick");

            AudioList list = AudioList.Instance;
            // PitchMainTheme cross-fades to the Space clip at volume 0.5: 3.7 s in, the clip has
            // switched and the volume is still under 0.1; another 3.7 s brings it to 0.5.
            list.PitchMainTheme("Space", 0.5f);
            g.Do("wait 3.7");
            Assert.Equal("Space", Theme.clip.name);
            Assert.True(Theme.volume < 0.1f);
            g.Do("wait 3.7");
            Assert.Equal(0.5f, Theme.volume, 2);

            int count = list.Count;
            // A second add under the same name replaces the entry's clip: the count grows by one
            // only, and the entry at the old count holds the 2-second clip.
            list.AddEditAudioClip(Art.Clip("Extra", 1), "Extra");
            list.AddEditAudioClip(Art.Clip("Extra2", 2), "Extra");
            Assert.Equal(count + 1, list.Count);
            Assert.Equal("Extra", list.GetAudioClipName(count));
            Assert.Equal(2, list.GetAudioClip(count).length);
            Assert.Null(list.GetAudioClip("Extra"));
            // Removing by name and then the first entry leaves one fewer than the starting count.
            list.RemoveByName("Extra");
            list.RemoveByIndex(0);
            Assert.Equal(count - 1, list.Count);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void Back_OnEarthReturnsToTheLastLevel()
    {
        using (Game g = Earth())
        {
            // With no earlier level in this run, Back on Earth stays on Earth.
            g.Do("click BackButton", "wait 1.5");
            Assert.Equal("Earth", Application.loadedLevelName);
            // A trip to Nature and back to Earth has to leave exactly one AudioList and one
            // NewCloudMove.
            g.Do("tap Nature", "wait 2", "call MainGame LoadEarth", "wait 2");
            Assert.Equal("Earth", Application.loadedLevelName);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioList>());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<NewCloudMove>());
            // Now Back returns to Nature, the last level visited.
            g.Do("click BackButton", "wait 1.2");
            Assert.Equal("Nature", Application.loadedLevelName);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void FreezeOverlay_ShownAtTheWindowDepthWhileItHoldsTheInput()
    {
        using (Game g = Earth())
        {
            // GameObject.Find skips inactive objects, so the overlay is looked up among all
            // transforms under UI Root, inactive ones included.
            GameObject overlay = GameObject.Find("UI Root").GetComponentsInChildren<Transform>(true).First(t => t.name == "FreezOverlay").gameObject;
            g.Do("wait 0.1");
            Assert.False(overlay.activeSelf);
            // Opening settings activates the overlay at depth 49 and fades it in: alpha lies
            // between 0.05 and 0.4 after 0.5 s and reaches 0.6 after 2 s more.
            g.Do("click SettingsButton", "wait 0.5");
            Assert.True(overlay.activeSelf);
            Assert.Equal(49, overlay.GetComponent<UISprite>().depth);
            Assert.InRange(overlay.GetComponent<UISprite>().alpha, 0.05f, 0.4f);
            g.Do("wait 2");
            Assert.Equal(0.6f, overlay.GetComponent<UISprite>().alpha, 3);
            g.Do("click SettingsClose", "wait 0.5");
            Assert.False(overlay.activeSelf);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void SceneAnimations_PlanetsShipUfoGalaxyCloudsScaleScrollAndConstructs()
    {
        // The edit flips lava's Visible tag to true: the group captures the element's Name,
        // Reaction and Description, and ${1} puts that text back in front of the new value.
        using (Game g = Earth(null, data => File.WriteAllText(Path.Combine(data, "AlchemyPlayer.xml"),
            Regex.Replace(File.ReadAllText(Path.Combine(data, "AlchemyPlayer.xml")), "(<Name>lava</Name>\\s*<Reaction>[^<]*</Reaction>\\s*<Description>[^<]*</Description>\\s*<Visible>)false", "${1}true"))))
        {
            Transform mars = GameObject.Find("mars").transform, ship = GameObject.Find("SpaceShip").transform, ufo = GameObject.Find("UFOBody").transform;
            // Rotations are read before the first wait; a dot product below the threshold means
            // each one has turned during that second.
            Quaternion[] before = { mars.rotation, ship.rotation, ufo.localRotation };
            g.Do("wait 1");
            Assert.True(Quaternion.Dot(before[0], mars.rotation) < 0.9999f);
            Assert.True(Quaternion.Dot(before[1], ship.rotation) < 0.999f);
            Assert.True(Quaternion.Dot(before[2], ufo.localRotation) < 0.999f);
            Assert.True(GameObject.Find("SpaceCloud1").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(0.5f, GameObject.Find("Buttons").transform.localScale.x);

            // Construct meshes follow element visibility: lava, made visible in the save, is
            // shown, and steam is not.
            Assert.True(GameObject.Find("ConstructMesh_lava").GetComponent<Renderer>().enabled);
            Assert.False(GameObject.Find("ConstructMesh_steam").GetComponent<Renderer>().enabled);

            g.Do("drag 1000 600 100 600", "wait 1.5");
            Assert.Equal(2.56f, GameObject.Find("Galaxy").GetComponent<Renderer>().material.GetTextureOffset("_Background").x, 2);

            // The about text sits at y -610 1.4 s after opening, then scrolls up into the -500 to
            // 100 range over 3 s.
            g.Do("click SettingsButton", "wait 0.5", "click AboutButton", "wait 1.4");
            Transform about = GameObject.Find("AboutText").transform;
            Assert.Equal(-610, about.localPosition.y, 1);
            g.Do("wait 3");
            Assert.InRange(about.localPosition.y, -500, 100);

            // Marking steam visible and newly opened before Earth reloads plays the construct
            // effect: the mesh turns on between 2.3 s and 2.8 s, and the effect is gone 2 s after
            // that.
            AlchemyPlayer.Instance.SetElementVisible("steam", true);
            AlchemyPlayer.Instance.NewOpenedElement.Add("steam");
            g.Do("call MainGame LoadEarth", "wait 2.3");
            Assert.NotNull(GameObject.Find("ConstructEffect(Clone)"));
            Assert.False(GameObject.Find("ConstructMesh_steam").GetComponent<Renderer>().enabled);
            g.Do("wait 0.5");
            Assert.True(GameObject.Find("ConstructMesh_steam").GetComponent<Renderer>().enabled);
            g.Do("wait 2");
            Assert.Null(GameObject.Find("ConstructEffect(Clone)"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void SceneAnimations_PromoButtonSlidesInOnlyOnIPhone()
    {
        // On this platform the promo button slides in from left of -300 to x 0 within a second,
        // logs its link when clicked, and slides back out to -400.
        using (Game g = Earth("IPhonePlayer"))
        {
            Transform promo = GameObject.Find("StreetHooligansButton").transform;
            Assert.True(promo.localPosition.x < -300);
            g.Do("wait 1");
            Assert.Equal(0, promo.localPosition.x, 1);
            g.Do("click StreetHooligansButton");
            Assert.Contains("OpenURL: https://itunes.apple.com/us/app/street-hooligans/id829787464", g.Log.ToString());
            g.Do("wait 1");
            Assert.Equal(-400, promo.localPosition.x, 1);
        }
        // On the default platform the button stays parked at -400.
        using (Game g = Earth())
        {
            g.Do("wait 2");
            Assert.Equal(-400, GameObject.Find("StreetHooligansButton").transform.localPosition.x, 1);
        }
    }

    [Fact]
    public void Atlases_InterfaceAtlasPerScreenSizeAndFromTheDownloadedPngOnAndroid()
    {
        // The default screen height gives the normal atlas, and a height of 1536 gives the retina
        // atlas.
        using (Game g = new Game("Earth"))
        {
            g.Do("wait 0.1");
            Assert.Equal(EarthScene.NormalAtlas, GameObject.Find("SettingsButton").GetComponent<UISprite>().atlas.name);
        }
        int height = Engine.ScreenHeight;
        // Engine.ScreenHeight is static, so finally restores it for later tests even if an
        // assertion fails.
        try
        {
            Engine.ScreenHeight = 1536;
            using (Game g = new Game("Earth"))
            {
                g.Do("wait 0.1");
                Assert.Equal(EarthScene.RetinaAtlas, GameObject.Find("SettingsButton").GetComponent<UISprite>().atlas.name);
            }
        }
        finally
        {
            Engine.ScreenHeight = height;
        }
        // A new folder holding only a PNG named with the current version; on Android the interface
        // texture is loaded from it, so its size is the 300 by 200 passed to WritePng.
        string data = Path.Combine(Path.GetTempPath(), "earth-android-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        WritePng(Path.Combine(data, "Interface" + AlchemyPlayer.version + ".png"), 300, 200);
        using (Game g = new Game("Earth", "Android", data))
        {
            g.Do("wait 0.1");
            Texture texture = GameObject.Find("SettingsButton").GetComponent<UISprite>().atlas.spriteMaterial.mainTexture;
            Assert.Equal(300, texture.width);
            Assert.Equal(200, texture.height);
            Assert.Empty(Engine.Errors);
        }
        // Android with a new folder and no downloaded file ends with no atlas at all.
        using (Game g = new Game("Earth", "Android"))
        {
            g.Do("wait 0.1");
            Assert.Null(GameObject.Find("SettingsButton").GetComponent<UISprite>().atlas);
        }
    }
}
