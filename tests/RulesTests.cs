/*
 * Checks AlchemyPlayer's game rules with no scene loaded, each test on its own temporary data
 * folder. The constructor and Dispose reset Engine around every test, and AlchemyPlayer.Instance
 * then reads or builds the profile from that folder. Start must come first to select a level and
 * run a frame; Play lets real time pass so levelTime grows; Combine does what a level does after a
 * match. Relaunch resets Engine so the next Instance reloads from the save, which is how the tests
 * tell saved state from state held only in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of AlchemyPlayer / Player without a scene: profile, combining, score, statistics, hints, book.</summary>
public sealed class RulesTests : IDisposable
{
    /// <summary>
    /// A new GUID per test class instance, and xUnit makes one instance per test, so no two tests
    /// share a save file.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "rules-test-" + Guid.NewGuid().ToString("N"));

    public RulesTests()
    {
        // Engine is reset before DataPath is set, so the next AlchemyPlayer reads from this test's
        // folder.
        Engine.Reset();
        Engine.DataPath = data;
        // Engine output is kept in memory instead of going to the console; Dispose puts
        // Console.Out back.
        Engine.Output = new StringWriter();
        Directory.CreateDirectory(data);
    }

    public void Dispose()
    {
        // Resetting here drops the player, so the next test starts without it.
        Engine.Reset();
        Engine.Output = Console.Out;
    }

    string SavePath
    {
        // The file that Save writes and a relaunch reads; tests edit it to shape what gets loaded.
        get { return Path.Combine(data, "AlchemyPlayer.xml"); }
    }

    /// <summary>The persistent player with a level selected, after its first frame.</summary>
    static AlchemyPlayer Start(string level = "Nature")
    {
        AlchemyPlayer p = AlchemyPlayer.Instance;
        p.levelName = level;
        Engine.Step(0.02f);
        return p;
    }

    /// <summary>Lets real time pass before the next frame, which AlchemyPlayer.Update adds to the level's play time.</summary>
    static float Play(int ms)
    {
        Thread.Sleep(ms);
        Engine.Step(0.02f);
        Assert.Empty(Engine.Errors);
        // The level's accumulated play time, which callers use to work out the score they expect.
        return AlchemyPlayer.Instance.levelTime;
    }

    /// <summary>Combines as the level does: the result, when new, is then made visible.</summary>
    static string Combine(string a, string b)
    {
        string el = AlchemyPlayer.Instance.GetUnionElement(a, b);
        if (el != null)
            AlchemyPlayer.Instance.SetElementVisible(el, true);
        return el;
    }

    /// <summary>A new launch on the same data folder: everything goes and the profile is read from the save.</summary>
    static AlchemyPlayer Relaunch()
    {
        Engine.Reset();
        return AlchemyPlayer.Instance;
    }

    [Fact]
    public void FreshProfileFromResourcesWhenNoSave()
    {
        AlchemyPlayer p = AlchemyPlayer.Instance;
        // A fresh profile has no money, sound on, the tutorial on, a ready hint shown as "1",
        // water visible but not steam, and only Nature opened.
        Assert.Equal(0, p.Money);
        Assert.True(p.Sound);
        Assert.True(p.IsTutorial);
        Assert.Equal("1", p.elementHintTime);
        Assert.True(p.ElementIsVisible("water"));
        Assert.False(p.ElementIsVisible("steam"));
        Assert.Equal("water+fire", p.GetElementReaction("steam"));
        Assert.True(p.IsOpenedLevel("Nature"));
        Assert.False(p.IsOpenedLevel("WildLife"));
    }

    [Fact]
    public void CheckUpdateAddsNewBundledEntriesAndKeepsPlayerFlags()
    {
        AlchemyPlayer p = AlchemyPlayer.Instance;
        p.SetElementVisible("steam", true);
        p.Save();
        XDocument save = XDocument.Load(SavePath);
        // Drops the plant unit and the WildLife level, and changes steam's description and
        // Nature's Opened flag, so the relaunch can show what is merged from the bundle and what
        // is kept from the save.
        save.Descendants("Unit").Single(u => (string)u.Element("Name") == "plant").Remove();
        save.Descendants("Level").Single(l => (string)l.Element("Name") == "WildLife").Remove();
        save.Descendants("Unit").Single(u => (string)u.Element("Name") == "steam").Element("Description").Value = "old";
        save.Descendants("Level").Single(l => (string)l.Element("Name") == "Nature").Element("Opened").Value = "false";
        save.Save(SavePath);

        AlchemyPlayer q = Relaunch();
        // Flags from the save survive (steam visible, Nature closed), bundled text replaces the
        // edited description, and the removed entries return hidden or closed.
        Assert.True(q.ElementIsVisible("steam"));
        Assert.Equal("desc_steam", q.GetElementDescription("steam"));
        Assert.False(q.IsOpenedLevel("Nature"));
        Assert.Equal("life+air", q.GetElementReaction("plant"));
        Assert.False(q.ElementIsVisible("plant"));
        Assert.False(q.IsOpenedLevel("WildLife"));
        q.levelName = "WildLife";
        Assert.Equal(5, q.elementLevelCount);
        // The merged profile was written back, so the re-added entries are in the save file again.
        save = XDocument.Load(SavePath);
        Assert.Contains(save.Descendants("Unit"), u => (string)u.Element("Name") == "plant");
        Assert.Contains(save.Descendants("Level"), l => (string)l.Element("Name") == "WildLife");
    }

    [Fact]
    public void ResetLevelRestoresOnlyThatLevelAndDoesNotSave()
    {
        AlchemyPlayer p = Start();
        Play(30);
        Assert.Equal("steam", Combine("water", "fire"));
        p.SetElementVisible("life", true);
        p.NextLevelOpen();

        // Only Nature's discoveries are undone: steam hides again while water, life and the opened
        // WildLife stay, elementOpen returns to 4 and levelScore to 0.
        p.ResetLevel("Nature");
        Assert.False(p.ElementIsVisible("steam"));
        Assert.True(p.ElementIsVisible("water"));
        Assert.True(p.ElementIsVisible("life"));
        Assert.Equal(4, p.elementOpen);
        Assert.Equal(0f, p.levelScore);
        Assert.True(p.IsOpenedLevel("WildLife"));

        // The save still has steam visible, so the reset lived only in memory.
        AlchemyPlayer q = Relaunch();
        Assert.True(q.ElementIsVisible("steam"));
    }

    [Fact]
    public void CombiningScoresByErrorsAndTime()
    {
        AlchemyPlayer p = Start();
        // Each pair with no reaction returns null and counts as an error; these two give the
        // MaxError of 2.
        Assert.Null(p.GetUnionElement("water", "water"));
        Assert.Null(p.GetUnionElement("air", "air"));
        float t = Play(200);
        Assert.True(t >= 0.2f);

        Assert.Equal("swamp", Combine("terra", "water"));
        // With 2 errors and t = 0.2 s the score is 10000 × 5 / 2.2 ≈ 22727; it goes to both
        // levelScore and score, and levelTime starts again from 0.
        float expected = 10000f * (5f / (2 + t));
        Assert.Equal(expected, p.levelScore);
        Assert.Equal(expected, p.score);
        Assert.Equal(5, p.elementOpen);
        Assert.Equal(0f, p.levelTime);
        Assert.Equal(2, p.GetStatistic().MaxError);

        // A new element with no play time since the last discovery is not scored or counted.
        Assert.Equal("lava", p.GetUnionElement("fire", "terra"));
        Assert.Equal(5, p.elementOpen);

        // A known element again, in the stored order: found, not scored.
        Play(30);
        Assert.Equal("swamp", p.GetUnionElement("water", "terra"));
        Assert.Equal(5, p.elementOpen);
        Assert.Equal(expected, p.levelScore);
    }

    [Fact]
    public void StatisticsFollowTheStreaks()
    {
        AlchemyPlayer p = Start();
        // Four discoveries timed t1 = 0.3 s, t2 = 0.02 s, t3 = 0.15 s and t4 ≥ 5 s, with one
        // failed pair just before t2.
        float t1 = Play(300);
        Assert.Equal("steam", Combine("water", "fire"));
        Assert.Null(p.GetUnionElement("water", "water"));
        float t2 = Play(20);
        Assert.Equal("swamp", Combine("water", "terra"));
        float t3 = Play(150);
        Assert.Equal("lava", Combine("terra", "fire"));
        float t4 = Play(5100);
        Assert.True(t4 >= 5f);
        Assert.Equal("dust", Combine("air", "terra"));

        AlchemyPlayer.Statistic s = p.GetStatistic();
        // Per the asserts: the longest streak is 2, the fastest streak 3, the most errors 1, and
        // the fastest reaction is the smaller of t1 and t3, even though t2 was shorter.
        Assert.Equal(2, s.LongSeries);
        Assert.Equal(3, s.FastSeries);
        Assert.Equal(1, s.MaxError);
        Assert.Equal(Math.Min(t1, t3), s.FastReaction);
        Assert.True(t2 < s.FastReaction);
        // These four discoveries are enough to complete Nature.
        Assert.True(p.isLevelComplete);
    }

    [Theory]
    [InlineData(false, 0f, "03:00")]
    [InlineData(true, 1f, "1")]
    public void HintNamesAMakeableHiddenElement(bool devMode, float left, string shown)
    {
        AlchemyPlayer p = Start();
        // Without dev mode a hint uses the charge: progress drops to 0 and three minutes remain;
        // in dev mode it stays at 1 and shows "1".
        p.IsDevMode = devMode;
        string hint = p.GetElementHint();
        Assert.Equal("swamp", hint);
        Assert.False(p.ElementIsVisible(hint));
        // The hint is a hidden element whose every ingredient is already visible.
        Assert.All(p.GetElementReaction(hint).Split('+'), e => Assert.True(p.ElementIsVisible(e)));
        Assert.Equal(left, p.elementHintProgress);
        Assert.Equal(shown, p.elementHintTime);

        // The hint state is saved and survives a relaunch.
        Assert.Equal(shown, Relaunch().elementHintTime);
    }

    [Fact]
    public void HintRefillShowsRemainingTimeAsMinutesAndSeconds()
    {
        AlchemyPlayer.Instance.Save();
        XDocument save = XDocument.Load(SavePath);
        save.Root.Element("ElementHint").Value = "0.5";
        save.Save(SavePath);

        AlchemyPlayer p = Relaunch();
        Assert.Equal(0.5f, p.elementHintProgress);
        // A refill period of 180 s, half done, leaves (1 - 0.5) × 180 = 90 s, shown as 01:30.
        Assert.Equal("01:30", p.elementHintTime);
        Start();
        Play(300);
        Assert.True(p.elementHintProgress > 0.5f);
        // After 0.3 s of play about 89.7 s remain, shown as 01:29, so the seconds are truncated.
        Assert.Equal("01:29", p.elementHintTime);
    }

    [Fact]
    public void TimeFrozenOrPausedIsNotCounted()
    {
        AlchemyPlayer p = Start();
        float before = Play(30);
        // While IsFreez is 1 or StopAction is set, the 300 ms sleeps add no play time; only the 30
        // ms plays count, kept under 0.1 s.
        p.IsFreez = 1;
        Play(300);
        p.IsFreez = 0;
        p.StopAction = true;
        Play(300);
        p.StopAction = false;
        Assert.InRange(Play(30) - before, 0f, 0.1f);
    }

    [Fact]
    public void BookWalksVisibleElementsWithWrapAround()
    {
        AlchemyPlayer p = Start();
        Play(30);
        Assert.Equal("swamp", Combine("water", "terra"));

        // The book order here is water first, air and then swamp last; next after swamp wraps to
        // water and previous from water wraps to swamp.
        Assert.Equal("water", p.GetFirstElement());
        Assert.Equal("swamp", p.GetElementNext("air"));
        Assert.Equal("water", p.GetElementNext("swamp"));
        // An unknown name starts from the ends: next gives the first element and previous the
        // last.
        Assert.Equal("water", p.GetElementNext("unknown"));
        Assert.Equal("air", p.GetElementPrev("swamp"));
        Assert.Equal("swamp", p.GetElementPrev("water"));
        Assert.Equal("swamp", p.GetElementPrev("unknown"));

        p.levelName = "Earth";
        // Earth has no visible elements, so all three lookups return null.
        Assert.Null(p.GetFirstElement());
        Assert.Null(p.GetElementNext("water"));
        Assert.Null(p.GetElementPrev("water"));
    }
}
