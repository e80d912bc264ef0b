// Stand-in for the Google Play Games leaderboard: signs in, keeps the best submitted score, shows it.
using UnityEngine;

public class AndroidLeaderboard
{
    private static AndroidLeaderboard instance;
    private bool signedIn;
    private int best;

    public static AndroidLeaderboard Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AndroidLeaderboard();
            }
            return instance;
        }
    }

    public void Init()
    {
        if (!signedIn)
        {
            signedIn = true;
            Engine.Output.WriteLine("Leaderboard: signed in");
        }
    }

    public void submitScodeById(int score)
    {
        if (score > best)
        {
            best = score;
        }
        Engine.Output.WriteLine("Leaderboard: score " + score);
    }

    public void showLeaderBoard()
    {
        Engine.Output.WriteLine("Leaderboard: best score " + best);
    }
}
