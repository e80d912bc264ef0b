/*
 * Keeps the player's alchemy progress in one persistent singleton, AlchemyPlayer, which wraps a
 * Player profile that is saved to and loaded from an XML file. Player holds the element list, with
 * the reaction recipes and visibility flags, and the level list, with counts, scores and play
 * statistics. AlchemyPlayer tracks the current level as an index into that list. Each unpaused
 * frame it adds elapsed time to the hint charges and the level timer, and it scores each new
 * element found by combining two others. Load must run before levelName is set, because the setter
 * and most members read the profile's LevelArray.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AlchemyPlayer : MonoBehaviour
{

    /// <summary>
    /// Values are stored as plain ints in Player.Rate, so changing a number changes how existing
    /// saved profiles are read; Load turns waitRate into show after a day away.
    /// </summary>
    public enum GameRate
    {
        no = -1,
        waitRate = 1,
        rate = 2,
        show = 0

    }

    /// <summary>
    /// Seconds for a hint charge to refill from 0 to 1; Update adds elapsed/180 per counted frame,
    /// so 90 seconds of play raises ElementHint by 0.5.
    /// </summary>
    public const float _RelaxTimeElementHint = 180f;		// Секунды
    public const float _RelaxTimeReactionHint = 240f;	// Секунды
    public const float _ScaleIcon = 0.85f;
    /// <summary>
    /// Scale for discovery points: GetUnionElement adds _MaxScore * _TimeReaction / (errors +
    /// seconds).
    /// </summary>
    private const float _MaxScore = 10000f;

    public static readonly int version = 1;
    public static Color TextColor = new Color(0.195f, 0.289f, 0.43f);

    /// <summary>
    /// Reference reaction time in seconds, used both in the score formula and as the threshold for
    /// the fast series in Level.CalculateStatistic.
    /// </summary>
    private const float _TimeReaction = 5;
    private static AlchemyPlayer instance;
    /// <summary>
    /// Reuses an AlchemyPlayer already in the scene; otherwise creates a "Player" object that
    /// survives scene loads. Only in that second case does the getter call Load and then set
    /// levelName from the loaded scene. Load must come first, because the levelName setter walks
    /// mPlayer.LevelArray.
    /// </summary>
    public static AlchemyPlayer Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(AlchemyPlayer)) as AlchemyPlayer;
                if (null == instance)
                {
                    GameObject temp = new GameObject("Player");
                    instance = temp.AddComponent<AlchemyPlayer>();
                    DontDestroyOnLoad(temp);
                    instance.Load();
                    instance.levelName = Application.loadedLevelName;
                }
            }
            return instance;
        }
    }

    public bool ShowFacebookDialog	= false;
    public bool IsSlideShow			= false;
    /// <summary>
    /// A counter, not a flag: Update only counts time while it is 0, and ShowEndLevelWindow raises
    /// it by one.
    /// </summary>
    public int IsFreez				= 0;
    public int FreezDepth { get; set; }
    public bool IsPlaying			= false;
    public bool IsDevMode			= false;
    public bool MenuIsHide			= false;
    public bool StopAction			= false;

    public bool IsTutorial
    {
        get { return mPlayer.Tutorial; }
        set { mPlayer.Tutorial = value; }
    }

    private Player mPlayer;
    private string LevelName = string.Empty;
    public string BackLevelName = string.Empty;
    /// <summary>
    /// Names of elements found on the current level. The list is cleared when levelName matches a
    /// level and appended to by GetUnionElement.
    /// </summary>
    public List<string> NewOpenedElement = new List<string>();
    /// <summary>
    /// -1 means the current scene is not a known level; levelTime, levelScore, elementOpen, UpScore
    /// and similar members index LevelArray with it directly and so need it to be 0 or more.
    /// </summary>
    private int LevelIndex = -1;
    /// <summary>
    /// DateTime.MinValue is the sentinel for "no frame counted yet".
    /// </summary>
    private DateTime lastTime = DateTime.MinValue;
    public bool isNewLockation	= false;
    public string BuyLevelName  = null;

    public string levelName
    {
        get
        {
            return LevelName;
        }

        // A match stores the index, sets IsPlaying and BackLevelName, and clears NewOpenedElement.
        // Every non-matching entry before the match writes -1, so an unknown name ends at -1. With
        // an empty LevelArray the loop never runs and the old index stays. IsPlaying is never
        // cleared here.
        set
        {
            LevelName = value;
            for (int n = 0; n < mPlayer.LevelArray.Length; n++)
            {
                if (mPlayer.LevelArray[n].Name == LevelName)
                {
                    NewOpenedElement.Clear();
                    LevelIndex = n;
                    IsPlaying = true;
                    BackLevelName = value;
                    break;
                }
                else
                {
                    LevelIndex = -1;
                }
            }
        }
    }


    public bool isLevelComplete
    {
        get
        {
            // A level counts as complete when its opened count equals its element total; with no
            // current level it is false.
            return LevelIndex > -1 ?  mPlayer.LevelArray[LevelIndex].ElementOpened == mPlayer.LevelArray[LevelIndex].ElementSumm : false;
        }
    }

    /// <summary>
    /// Each money change is saved at once, and Save also submits the total score to the
    /// leaderboard.
    /// </summary>
    public void IncMoney(int Money)
    {
        mPlayer.Money += Money;
        Save();
    }

    public void DecMoney(int Money)
    {
        mPlayer.Money -= Money;
        Save();
    }

    /// <summary>
    /// Opens the first level whose name equals BuyLevelName, saves, refreshes level scores and
    /// shows a 6.1-second message. An empty name or no match does nothing, and BuyLevelName is not
    /// cleared afterward.
    /// </summary>
    public void OpenedLevel()
    {
        if(!string.IsNullOrEmpty(BuyLevelName))
        {
            foreach(var it in mPlayer.LevelArray)
            {
                if(it.Name == BuyLevelName)
                {
                    it.Opened = true;
                    Save();
                    SpaceControl.Instace.ResetScoreLevels();
                    MessageManager.Instance.ShowMessage(Localization.Get(BuyLevelName) + " " + Localization.Get("isOpen"), 6.1f, TextColor);
                    break;
                }
            }
        }
    }

    public int Money
    {
        get
        {
            return mPlayer.Money;
        }

    }

    public int Rate
    {
        get
        {
            return mPlayer.Rate;
        }

        set
        {
            mPlayer.Rate = value;
        }
    }

    public float elementHintProgress
    {
        get
        {
            // Below 1 the value is the fraction refilled so far; from 1 up it is a count of stored
            // hints, rounded. For example, 0.4 returns 0.4, and 3.2 returns 3.
            return mPlayer.ElementHint >= 1 ? Mathf.Round(mPlayer.ElementHint) : mPlayer.ElementHint;
        }
    }

    public string elementHintTime
    {
        get
        {
            // Below 1 it shows the time left to refill: ElementHint 0.25 gives 180 * 0.75 = 135 s,
            // which reads "02:15". From 1 up it shows the rounded count.
            return mPlayer.ElementHint >= 1 ? Mathf.Round(mPlayer.ElementHint).ToString() : TimeToText(_RelaxTimeElementHint * (1 - mPlayer.ElementHint));
        }
    }

    public float reactionHintProgress
    {
        get
        {
            return mPlayer.ReactionHint >= 1 ? Mathf.Round(mPlayer.ReactionHint) : mPlayer.ReactionHint;
        }
    }

    public string reactionHintTime
    {
        get
        {
            return mPlayer.ReactionHint >= 1 ? Mathf.Round(mPlayer.ReactionHint).ToString() : TimeToText(_RelaxTimeReactionHint * (1 - mPlayer.ReactionHint));
        }

    }

    /// <summary>
    /// Truncates to whole minutes and seconds and pads each to two digits: 135 becomes "02:15" and
    /// 605 becomes "10:05". Minutes do not roll into hours, so 3600 becomes "60:00".
    /// </summary>
    string TimeToText(float Seconds)
    {
        int Min = (int)(Seconds / 60);
        int Sec = (int)(Seconds - Min * 60);
        string Output = (Min >= 10 ? Min.ToString() : "0" + Min.ToString());
        Output += ":";
        Output += (Sec >= 10 ? Sec.ToString() : "0" + Sec.ToString());
        return Output;
    }

    public bool FacebookIsLogin
    {
        get
        {
            return mPlayer.FacebookLogin;
        }

        set
        {
            mPlayer.FacebookLogin = value;
        }
    }

    public float score
    {
        get
        {
            return mPlayer.score;
        }
    }

    public bool Sound
    {
        get
        {
            return mPlayer.Sound;
        }

        set
        {
            mPlayer.Sound = value;
        }
    }

    public bool MainTheme
    {
        get
        {
            return mPlayer.MainTheme;
        }

        set
        {
            mPlayer.MainTheme = value;
        }
    }

    public string Language
    {
        get
        {
            return mPlayer.Language;
        }

        set
        {
            mPlayer.Language = value;
        }
    }

    public int elementLevelCount
    {
        get
        {
            return mPlayer.LevelArray[LevelIndex].ElementSumm;
        }
    }

    public int elementOpen
    {
        get
        {
            return mPlayer.LevelArray[LevelIndex].ElementOpened;
        }
    }

    /// <summary>
    /// Moves the index forward for a moment to inspect the next level in array order, opens it if
    /// it is locked, sets isNewLockation, and then restores the index. On the last level nothing
    /// opens; with LevelIndex -1 it looks at the first level. It saves through mPlayer.Save, so no
    /// leaderboard score is submitted.
    /// </summary>
    public void NextLevelOpen()
    {
        LevelIndex++;
        if (LevelIndex < mPlayer.LevelArray.Length)
        {
            if (!mPlayer.LevelArray[LevelIndex].Opened)
            {
                isNewLockation = true;
                mPlayer.LevelArray[LevelIndex].Opened = true;
            }
        }
        LevelIndex--;
        mPlayer.Save();
    }

    /// <summary>
    /// Runs every frame. Time counts only while a level is playing, no action is stopped and
    /// nothing is frozen. The hint charges and the level timer are changed in memory only; nothing
    /// here saves.
    /// </summary>
    void Update()
    {
        if (IsPlaying && !StopAction && IsFreez == 0)
        {
            if (lastTime == DateTime.MinValue)
            {
                lastTime = DateTime.Now;
            }

            // The elapsed time is measured from the previous frame that was counted. A paused or
            // frozen frame clears lastTime, so the time spent that way is not counted.
            float time = (float)(DateTime.Now - lastTime).TotalMilliseconds / 1000;

            // A charge grows only while it is at most 1 and is clamped to 1, so stored charges
            // above 1, such as 2.0, are left alone, and 0.99 plus a long frame stops at 1.
            if (mPlayer.ReactionHint <= 1)
                mPlayer.ReactionHint = Mathf.Clamp01(mPlayer.ReactionHint + time / _RelaxTimeReactionHint);

            if (mPlayer.ElementHint <= 1)
                mPlayer.ElementHint = Mathf.Clamp01(mPlayer.ElementHint + time / _RelaxTimeElementHint);
            if (LevelIndex > -1)
            {
                // GetUnionElement zeroes PlayTime on each discovery, so this measures the time
                // since the previous new element.
                mPlayer.LevelArray[LevelIndex].PlayTime += time;
            }
            lastTime = DateTime.Now;
        }
        else
        {
            lastTime = DateTime.MinValue;
        }
    }

    public float levelTime
    {
        get { return mPlayer.LevelArray[LevelIndex].PlayTime; }
    }

    public float levelScore
    {
        get { return mPlayer.LevelArray[LevelIndex].Score; }
    }

    public bool isCalculate
    {
        get { return mPlayer.LevelArray[LevelIndex].isCalculate; }
        set { mPlayer.LevelArray[LevelIndex].isCalculate = value; }
    }

    public bool IsEndLevel(string lvlName)
    {
        return mPlayer.IsLevelEnd(lvlName);
    }

    /// <summary>
    /// Reads the dev flag from PlayerPrefs and loads the profile, and CheckUpdate merges in the
    /// bundled data and saves it. A never-stamped profile shows the daily panel at once. Otherwise
    /// the panel appears only when at least one whole day has passed since lastTimeIn: after 30
    /// hours Days is 1, and after 50 hours it is 2.
    /// </summary>
    public void Load()
    {
        IsDevMode = PlayerPrefs.GetInt("DevMode") == 1 ? true : false;
        mPlayer = Player.Load();
        mPlayer.CheckUpdate();
        if (mPlayer.lastTimeIn == DateTime.MinValue) { ShowDailyPanel(); return; }
        TimeSpan ts = DateTime.Now - mPlayer.lastTimeIn;
        Debug.Log(ts.ToString());
        if (ts.Days >= 1)
        {
            // A rating prompt that was waiting becomes ready to show; other Rate values are kept.
            mPlayer.Rate = mPlayer.Rate == (int)GameRate.waitRate ? (int)GameRate.show : mPlayer.Rate;
            Debug.Log("Show daily bonus panel");
            // A return after exactly one full day extends the daily streak, and any longer gap
            // resets it to 0.
            if (ts.Days < 2)
                mPlayer.NumDay++;
            else
                mPlayer.NumDay = 0;
            ShowDailyPanel();
        }
    }

    /// <summary>
    /// Stamps and saves lastTimeIn before looking for the panel, so the day count restarts even
    /// when no "DailyBonusPanel" object exists in the scene. lastTimeIn is therefore the time the
    /// panel was last due, not the last launch.
    /// </summary>
    private void ShowDailyPanel()
    {
        mPlayer.lastTimeIn = DateTime.Now;
        mPlayer.Save();
        GameObject dailyBonusPanel = GameObject.Find("DailyBonusPanel");
        if (null != dailyBonusPanel)
        {
            SettingsClick settingsClick = dailyBonusPanel.GetComponent<SettingsClick>();
            settingsClick.Open(true);
        }
    }

    public int NumderDay
    {
        get
        {
            return mPlayer.NumDay;
        }
    }
    
    /// <summary>
    /// Writes the whole profile to XML, then submits the sum of all level scores, truncated to int.
    /// </summary>
    public void Save()
    {
        mPlayer.Save();
        AndroidLeaderboard.Instance.submitScodeById((int)mPlayer.score);
    }

    public void ResetPlayer()
    {
        mPlayer.ResetPlayer();
    }

    public void ResetLevel(string LevelName)
    {
        mPlayer.ResetLevel(LevelName);
    }

    public bool ElementIsVisible(string ElementName)
    {
        return mPlayer.ElementIsVisible(ElementName);
    }

    public void SetElementVisible(string ElementName, bool Visible)
    {
        mPlayer.SetElementVisibled(ElementName, Visible);
    }

    public void UpScore(float score)
    {
        mPlayer.LevelArray[LevelIndex].Score += score;
    }

    /// <summary>
    /// Returns the product of the two elements, or null. A null result counts as a reaction error
    /// on the current level. A product that is not yet visible, with PlayTime above 0, is scored as
    /// a discovery. An already visible product changes nothing. The product is not marked visible
    /// here, so until the caller does so through SetElementVisible, repeating the reaction scores
    /// again.
    /// </summary>
    public string GetUnionElement(string Element1, string Element2)
    {
        string El = mPlayer.GetUnionElement(Element1, Element2);
        if (El == null)
        {
            mPlayer.LevelArray[LevelIndex].ReactionError++;

        }
        else if (!mPlayer.ElementIsVisible(El))
        {
            float er = mPlayer.LevelArray[LevelIndex].ReactionError;
            float t = mPlayer.LevelArray[LevelIndex].PlayTime;
            if (t > 0f)
            {
                // Statistics must be computed before ReactionError and PlayTime are reset, because
                // CalculateStatistic reads both.
                mPlayer.LevelArray[LevelIndex].CalculateStatistic(_TimeReaction);
                // With 2 errors and 8 s, the score rises by 10000 * 5 / 10 = 5000; with 0 errors
                // and 2.5 s, it rises by 20000.
                mPlayer.LevelArray[LevelIndex].Score += _MaxScore * (_TimeReaction / (er + t));
                mPlayer.LevelArray[LevelIndex].ReactionError = 0;
                mPlayer.LevelArray[LevelIndex].ElementOpened++;
                mPlayer.LevelArray[LevelIndex].PlayTime = 0;
                NewOpenedElement.Add(El);
                if (mPlayer.LevelArray[LevelIndex].ElementSumm == mPlayer.LevelArray[LevelIndex].ElementOpened)
                {
                    StartCoroutine(ShowEndLevelWindow());
                }
                IsTutorial = false;
            }
        }
        return El;
    }

    /// <summary>
    /// Waits 6 seconds, then freezes play by raising IsFreez, shows the level-complete window if it
    /// exists and plays a sound. Nothing here lowers IsFreez again.
    /// </summary>
    IEnumerator ShowEndLevelWindow()
    {
        yield return new WaitForSeconds(6.0f);
        IsFreez++;
        if (null != LevelComplete.Instance)
        {
            LevelComplete.Instance.Show();
        }
        AudioList.Instance.PlayAudioClip("ElementCreate", 0.6f);
    }

    public struct Statistic
    {
        public int      LongSeries;
        public int      FastSeries;
        public int      MaxError;
        public float    FastReaction;
    }

    public Statistic GetStatistic()
    {
        // FastReaction stays float.MaxValue until the level has an error-free discovery.
        return new Statistic()
        {
            FastReaction = mPlayer.LevelArray[LevelIndex].fastTime,
            MaxError = mPlayer.LevelArray[LevelIndex].maxError,
            FastSeries = mPlayer.LevelArray[LevelIndex].fastReaction,
            LongSeries = mPlayer.LevelArray[LevelIndex].maxReaction
        };
    }

    /// <summary>
    /// The hint search and the charge it uses are handled by Player.GetElementHint; it returns null
    /// when no new product can be made.
    /// </summary>
    public string GetElementHint()
    {
        return mPlayer.GetElementHint(LevelIndex);
    }

    /// <summary>
    /// Adds whole charges; once the value is above 1, Update no longer refills it.
    /// </summary>
    public void IncHintElement(int c)
    {
        mPlayer.ElementHint += c;
        Save();
    }

    public void IncHintReaction(int c)
    {
        mPlayer.ReactionHint += c;
        Save();
    }

    public void GetReactionHint(out string Element1, out string Element2)
    {
        mPlayer.GetReactionHint(LevelIndex, out Element1, out Element2);
    }

    /// <summary>
    /// In dev mode any level present in LevelArray counts as open; an unknown name is false in
    /// either mode.
    /// </summary>
    public bool IsOpenedLevel(string LevelName)
    {
        if (IsDevMode)
        {
            foreach (var it in mPlayer.LevelArray)
            {
                if (it.Name == LevelName)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return mPlayer.IsOpenedLevel(LevelName);
        }
    }

    public bool IsOpenedPlanet(string planetName)
    {
        return mPlayer.IsOpenedPlanet(planetName);
    }

    public float GetScoreLevel(string LevelName)
    {
        return mPlayer.GetScoreLevel(LevelName);
    }

    /// <summary>
    /// Scans forward with wraparound for a visible element, skipping ElementName itself. With A, B,
    /// C, D where A and C are visible, asking from C returns A; if C is the only visible element,
    /// it returns null. It reads ElementSumm entries of ElementName, so the array must hold at
    /// least that many.
    /// </summary>
    public string GetElementNext(string ElementName)
    {
        int current = -1;

        // The search wraps around. A name not found in the level leaves current at -1, and the
        // scan then starts from the first element.
        if (LevelIndex != -1)
        {
            int cnt = mPlayer.LevelArray[LevelIndex].ElementSumm;

            for (int n = 0; n < cnt; n++)
            {
                if (mPlayer.LevelArray[LevelIndex].ElementName[n] == ElementName)
                {
                    current = n;
                    break;
                }
            }

            for (int n = current + 1; n < cnt; n++)
            {
                if (ElementIsVisible(mPlayer.LevelArray[LevelIndex].ElementName[n]))
                {
                    return mPlayer.LevelArray[LevelIndex].ElementName[n];
                }
            }

            for (int n = 0; n < current; n++)
            {
                if (ElementIsVisible(mPlayer.LevelArray[LevelIndex].ElementName[n]))
                {
                    return mPlayer.LevelArray[LevelIndex].ElementName[n];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The requested element is skipped in both loops, so a level whose only visible element is the
    /// current one returns null.
    /// </summary>
    public string GetElementPrev(string ElementName)
    {
        int current = -1;

        // This searches backward with wraparound. A name not found leaves current at -1, so the
        // first loop does nothing and the second scans the whole list from the end.
        if (LevelIndex != -1)
        {
            int cnt = mPlayer.LevelArray[LevelIndex].ElementSumm;

            for (int n = 0; n < cnt; n++)
            {
                if (mPlayer.LevelArray[LevelIndex].ElementName[n] == ElementName)
                {
                    current = n;
                    break;
                }
            }

            for (int n = current - 1; n > -1; n--)
            {
                if (ElementIsVisible(mPlayer.LevelArray[LevelIndex].ElementName[n]))
                {
                    return mPlayer.LevelArray[LevelIndex].ElementName[n];
                }
            }

            for (int n = cnt - 1; n > current; n--)
            {
                if (ElementIsVisible(mPlayer.LevelArray[LevelIndex].ElementName[n]))
                {
                    return mPlayer.LevelArray[LevelIndex].ElementName[n];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first visible element in the level's listed order, or null outside a level.
    /// </summary>
    public string GetFirstElement()
    {
        if (LevelIndex != -1)
        {
            int cnt = mPlayer.LevelArray[LevelIndex].ElementSumm;

            for (int n = 0; n < cnt; n++)
            {
                if (ElementIsVisible(mPlayer.LevelArray[LevelIndex].ElementName[n]))
                {
                    return mPlayer.LevelArray[LevelIndex].ElementName[n];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Searches every element in the profile, not only those of the current level, and returns null
    /// for an unknown name.
    /// </summary>
    public string GetElementDescription(string ElementName)
    {
        foreach (var it in mPlayer.ElementArray)
        {
            if (it.Name == ElementName)
            {
                return it.Description;
            }
        }

        return null;
    }

    public string GetElementReaction(string ElementName)
    {
        foreach (var it in mPlayer.ElementArray)
        {
            if (it.Name == ElementName)
            {
                return it.Reaction;
            }
        }

        return null;
    }
}

/// <summary>
/// XML root of the saved profile; each public field is written by Save, and the field initializers
/// are the defaults for a fresh profile.
/// </summary>
[System.Xml.Serialization.XmlRoot("Player")]
public class Player
{
    /// <summary>
    /// The save name is appended to persistentDataPath; the other two are resource names for the
    /// bundled default element and level arrays.
    /// </summary>
    private const string _SaveFile = "/AlchemyPlayer.xml";
    private const string _ElementArray = "Elements";
    private const string _LevelArray = "Levels";

    [System.Xml.Serialization.XmlArray("ElementArray"), System.Xml.Serialization.XmlArrayItem("Unit")]
    public Unit[] ElementArray = new Unit[0];

    [System.Xml.Serialization.XmlArray("LevelArray"), System.Xml.Serialization.XmlArrayItem("Level")]
    public Level[] LevelArray = new Level[0];

    public int Money;
    public bool Sound = true;
    public bool MainTheme = true;
    public bool Tutorial = true;
    public string Language = "English";
    /// <summary>
    /// The whole part of a hint value is the number of ready hints and the fraction is refill
    /// progress; 1 means one hint is ready.
    /// </summary>
    public float ElementHint = 1;
    public float ReactionHint = 1;
    public bool FacebookLogin = false;
    /// <summary>
    /// MinValue marks a profile that has never been stamped, which makes Load show the daily panel
    /// at once.
    /// </summary>
    public DateTime lastTimeIn = System.DateTime.MinValue;
    public string timeState = "FirstIn";
    public int NumDay   = 0;
    public int Rate     = 0;

    /// <summary>
    /// An element. Reaction is the recipe text "first+second" that GetUnionElement matches, and
    /// Visible is what the hint search and the element navigation treat as already available.
    /// </summary>
    public class Unit
    {
        public string Name;
        public string Reaction;
        public string Description;
        public bool Visible;

        public Unit()
        {
            Name = string.Empty;
            Reaction = string.Empty;
            Description = string.Empty;
            Visible = false;
        }

        public Unit(string Name, string Reaction, string Description, bool Visible)
        {
            this.Name = Name;
            this.Reaction = Reaction;
            this.Description = Description;
            this.Visible = Visible;
        }
    }

    /// <summary>
    /// A level's progress. ReactionError and PlayTime cover only the stretch since the last
    /// discovery, and the counters below hold the best series.
    /// </summary>
    public class Level
    {
        public string Name;
        public bool Opened;
        public int ElementSumm;
        public int ElementOpened;
        public float Score;
        public string[] ElementName;
        public int ReactionError;
        public float PlayTime;
        public bool isCalculate = false;

        /// <summary>
        /// Each real* field is a running streak and its max or fast partner is the best value so
        /// far; fastTime stays float.MaxValue until the first error-free discovery.
        /// </summary>
        public int realReaction = 0;
        public int maxReaction = 0;
        public int realFastReaction = 0;
        public int fastReaction = 0;
        public int maxError = 0;
        public float fastTime = float.MaxValue;

        public Level()
        {
            Name = string.Empty;
            ElementSumm = 0;
            ReactionError = 0;
            PlayTime = 0f;
            Score = 0;
            ElementName = new string[0];
        }

        public Level(string Name, int ElementSumm, int ReactionError, float PlayTime)
        {
            this.Name = Name;
            this.ElementSumm = ElementSumm;
            this.ReactionError = ReactionError;
            this.PlayTime = PlayTime;
            ElementName = new string[ElementSumm];
        }

        /// <summary>
        /// Clears the score, timers and statistics, but keeps Opened, ElementOpened and
        /// ElementName.
        /// </summary>
        public void Reset()
        {
            isCalculate = false;
            realReaction = 0;
            maxReaction = 0;
            realFastReaction = 0;
            fastReaction = 0;
            maxError = 0;
            fastTime = float.MaxValue;
            PlayTime = 0f;
            ReactionError = 0;
            Score = 0f;
        }

        /// <summary>
        /// Given the errors and seconds since the previous discovery, it extends or breaks both
        /// streaks. Example with _time 5: a discovery with 0 errors in 3 s sets both streaks to 1
        /// and fastTime to 3. A following one with 2 errors in 7 s sets both streaks to 0 and
        /// maxError to 2, and keeps fastTime at 3.
        /// </summary>
        public void CalculateStatistic(float _time)
        {
            if (ReactionError == 0)
            {
                realReaction++;
                if (realReaction > maxReaction)
                    maxReaction = realReaction;
            }
            else
            {
                realReaction = 0;
            }
            if (PlayTime < _time)
            {
                realFastReaction++;
                if (fastReaction < realFastReaction)
                    fastReaction = realFastReaction;
            }
            else
            {
                realFastReaction = 0;
            }
            if (maxError < ReactionError)
                maxError = ReactionError;
            if (ReactionError == 0 && PlayTime < fastTime)
                fastTime = PlayTime;
        }
    }

    /// <summary>
    /// The total score is recomputed from every level on each read.
    /// </summary>
    public float score
    {
        get
        {
            float score = 0f;
            foreach (var it in LevelArray)
            {
                score += it.Score;
            }
            return score;
        }
    }

    /// <summary>
    /// Returns the isCalculate flag of the first level with that name; an unknown name gives false.
    /// </summary>
    public bool IsLevelEnd(string levelName)
    {
        foreach (var it in LevelArray)
        {
            if (it.Name == levelName)
            {
                return it.isCalculate;
            }
        }
        return false;
    }

    public static Player Load()
    {
        // A fresh profile plays the opening slide show and keeps lastTimeIn at MinValue so the
        // daily panel appears; a loaded profile disables the slide show instead.
        Player player = new Player();
        try
        {
            // Any failure to read the save, including a missing file, falls through to a fresh
            // profile built from the bundled resources. Nothing after the read is inside the try,
            // so a read profile is never replaced.
            player = xmlManager.LoadToXML<Player>(Application.persistentDataPath + _SaveFile) as Player;
        }
        catch
        {
            player.ElementArray = xmlManager.LoadToResouces<Unit[]>(_ElementArray) as Unit[];
            player.LevelArray = xmlManager.LoadToResouces<Level[]>(_LevelArray) as Level[];
            player.lastTimeIn = DateTime.MinValue;
            SlideShow ss = GameObject.FindObjectOfType<SlideShow>();
            if(null != ss)
            {
                ss.Play();
            }
            return player;
        }
        SlideShow slides = UnityEngine.Object.FindObjectOfType(typeof(SlideShow)) as SlideShow;
        if (null != slides)
        {
            slides.Disabled();
        }
        return player;
    }

    void Update()
    {

    }

    /// <summary>
    /// Rewrites the whole file with every public field of the profile.
    /// </summary>
    public void Save()
    {
        xmlManager.SaveToXML<Player>(this, Application.persistentDataPath + _SaveFile);
    }

    /// <summary>
    /// Keeps the Opened flags by position, reloads the default elements and levels, and reapplies
    /// the flags by index. The bundled level array must be at least as long as the old one, and it
    /// must list levels in the same order. Money, hints, settings and lastTimeIn are kept, and
    /// Tutorial turns back on.
    /// </summary>
    public void ResetPlayer()
    {
        List<bool> VisibleLevel = new List<bool>();
        int cnt = LevelArray.Length;
        for (int n = 0; n < cnt; n++)
        {
            VisibleLevel.Add(LevelArray[n].Opened);
        }

        ElementArray = xmlManager.LoadToResouces<Unit[]>(_ElementArray) as Unit[];
        LevelArray = xmlManager.LoadToResouces<Level[]>(_LevelArray) as Level[];
        Tutorial = true;

        for (int n = 0; n < cnt; n++)
        {
            LevelArray[n].Opened = VisibleLevel[n];
        }
        Save();
    }

    /// <summary>
    /// For the named level, each listed element takes its default visibility from the bundled data,
    /// and an element missing there becomes invisible. Visibility is global, so other levels that
    /// share these elements change too. The level entry is then swapped for the bundled one.
    /// Nothing is saved here.
    /// </summary>
    public void ResetLevel(string LevelName)
    {
        Unit[] unitArray = xmlManager.LoadToResouces<Unit[]>(_ElementArray) as Unit[];
        for (int ln = 0; ln < LevelArray.Length; ln++)
        {
            if (LevelName == LevelArray[ln].Name)
            {
                foreach (string it in LevelArray[ln].ElementName)
                {
                    bool visible = false;
                    foreach (var it2 in unitArray)
                    {
                        if (it2.Name == it)
                        {
                            visible = it2.Visible;
                            break;
                        }
                    }

                    foreach (var it2 in ElementArray)
                    {
                        if (it2.Name == it)
                        {
                            it2.Visible = visible;
                            break;
                        }
                    }

                }

                Level[] lvlArray = xmlManager.LoadToResouces<Level[]>(_LevelArray) as Level[];
                foreach (Level it in lvlArray)
                {
                    if (it.Name == LevelArray[ln].Name)
                    {
                        LevelArray[ln] = it;
                        break;
                    }
                }
            }
        }
    }

    public bool ElementIsVisible(string ElementName)
    {
        foreach (var it in ElementArray)
        {
            if (it.Name == ElementName)
            {
                return it.Visible;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike ElementIsVisible, this does not stop at the first match, so every element with that
    /// name is set; an unknown name does nothing.
    /// </summary>
    public void SetElementVisibled(string ElementName, bool Visible)
    {
        foreach (var it in ElementArray)
        {
            if (it.Name == ElementName)
            {
                it.Visible = Visible;
            }
        }
    }

    /// <summary>
    /// Accepts the pair in either order: "water" and "fire" match a Reaction of "water+fire" or
    /// "fire+water". The first matching element in array order wins.
    /// </summary>
    public string GetUnionElement(string Element1, string Element2)
    {
        string Element = null;

        foreach (var it in ElementArray)
        {
            if ((it.Reaction == Element1 + "+" + Element2) || (it.Reaction == Element2 + "+" + Element1))
            {
                Element = it.Name;
                break;
            }
        }

        return Element;
    }

    /// <summary>
    /// Tries every ordered pair of visible elements that belong to the level, including an element
    /// paired with itself. It returns the first product that is not yet visible and is neither
    /// input. A found hint uses one charge unless dev mode is on and is saved; finding none returns
    /// null and uses nothing.
    /// </summary>
    public string GetElementHint(int levelIndex)
    {
        List<string> list = new List<string>(LevelArray[levelIndex].ElementName);

        foreach (var el1 in ElementArray)
        {
            if (el1.Visible && list.Find(s => s == el1.Name) != null)
            {
                foreach (var el2 in ElementArray)
                {
                    if (el2.Visible && list.Find(s => s == el2.Name) != null)
                    {
                        string newElement = GetUnionElement(el1.Name, el2.Name);
                        if (newElement != null && newElement != el1.Name && newElement != el2.Name && !ElementIsVisible(newElement))
                        {
                            if (!AlchemyPlayer.Instance.IsDevMode)
                                ElementHint--;
                            Save();
                            return newElement;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same pair search as GetElementHint but hands back the two inputs; both are null
    /// when no pair qualifies.
    /// </summary>
    public void GetReactionHint(int levelIndex, out string Element1, out string Element2)
    {
        List<string> list = new List<string>(LevelArray[levelIndex].ElementName);

        foreach (var el1 in ElementArray)
        {
            if (el1.Visible && list.Find(s => s == el1.Name) != null)
            {
                foreach (var el2 in ElementArray)
                {
                    if (el2.Visible && list.Find(s => s == el2.Name) != null)
                    {
                        string newElement = GetUnionElement(el1.Name, el2.Name);
                        if (newElement != null && newElement != el1.Name && newElement != el2.Name && !ElementIsVisible(newElement))
                        {
                            Element1 = el1.Name;
                            Element2 = el2.Name;

                            if (!AlchemyPlayer.Instance.IsDevMode)
                                ReactionHint--;
                            Save();
                            return;
                        }
                    }
                }
            }
        }

        Element1 = null;
        Element2 = null;
    }

    public bool IsOpenedLevel(string LevelName)
    {
        foreach (var it in LevelArray)
        {
            if (it.Name == LevelName)
            {
                return it.Opened;
            }
        }
        return false;
    }

    public bool IsOpenedPlanet(string planetName)
    {
        // Only the planet named "earth" counts as open.
        return planetName == "earth";
    }

    public float GetScoreLevel(string LevelName)
    {
        foreach (var it in LevelArray)
        {
            if (it.Name == LevelName)
            {
                return it.Score;
            }
        }
        return 0f;
    }
    /// <summary>
    /// Обновление списков локаций и элементов без уничтожения пользовательских данных.
    /// </summary>
    public void CheckUpdate()
    {
        // Bundled elements missing from the save are appended; elements already saved keep their
        // Visible flag and take the bundled Description and Reaction. Saved entries absent from
        // the bundle are kept.
        List<Unit> newUnits = new List<Unit>(xmlManager.LoadToResouces<Unit[]>(_ElementArray) as Unit[]);
        List<Unit> paramUnits = new List<Unit>(ElementArray);
        foreach (var it in newUnits)
        {
            int indx = paramUnits.FindIndex(u => u.Name == it.Name);
            if (indx == -1)
            {
                paramUnits.Add(it);
            }
            else
            {
                paramUnits[indx].Description = it.Description;
                paramUnits[indx].Reaction = it.Reaction;
            }
        }
        ElementArray = paramUnits.ToArray();
        Debug.Log("Update element");

        List<Level> newLevels = new List<Level>(xmlManager.LoadToResouces<Level[]>(_LevelArray) as Level[]);
        List<Level> paramLevels = new List<Level>(LevelArray);
        foreach (var lvl in newLevels)
        {
            // A level already saved takes its element list and total from the bundle and keeps
            // Opened, Score and statistics; a new level is appended.
            int indx = paramLevels.FindIndex(l => l.Name == lvl.Name);
            if (indx == -1)
            {
                paramLevels.Add(lvl);
            }
            else
            {
                paramLevels[indx].ElementName = lvl.ElementName;
                paramLevels[indx].ElementSumm = lvl.ElementSumm;
                // The opened count only rises: a save with 3 and a bundle with 0 stays at 3, while
                // a bundle with 5 lifts it to 5.
                if (paramLevels[indx].ElementOpened < lvl.ElementOpened)
                    paramLevels[indx].ElementOpened = lvl.ElementOpened;
            }
        }

        LevelArray = paramLevels.ToArray();
        Debug.Log("Update level");


        Save();
    }
}
