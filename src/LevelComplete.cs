/*
 * Shows the end-of-level panel. It reads the player's statistics, turns each one into a bonus and,
 * on the first showing, counts each bonus up in turn and then the total score, adds the bonus to
 * the player and saves. Later showings print the final values at once. The Close and Back buttons
 * stay hidden until the sequence ends, and CloseLevel and ResetLevel leave the panel for the earth
 * scene or reload the same level.
 */
using UnityEngine;
using System.Collections;

public class LevelComplete : MonoBehaviour {
	
	[SerializeField]
	UILabel Error;
	[SerializeField]
	UILabel LongSeries;
	[SerializeField]
	UILabel FastSeries;
	[SerializeField]
	UILabel FastReaction;
	[SerializeField]
	UILabel Score;
	[SerializeField]
	UIButton Close;
	[SerializeField]
	UIButton Back;

	[SerializeField]
	GameObject EffectCalculate;

    [SerializeField]
    float speedUp = 10f;

	const float _error = 10000f;
	const float _long = 1000f;
	const float _fast = 1000f;
	const float _fastR = 10000f;

	private static LevelComplete lvl = null;
	/// <summary>
	/// When Awake has not set the cache, finds the first LevelComplete under the camera for layer
	/// 10, inactive ones included; returns null if there is none.
	/// </summary>
	public static LevelComplete Instance
	{
		get
		{
			if (null == lvl)
			{
				LevelComplete[] arr = NGUITools.FindCameraForLayer(10).GetComponentsInChildren<LevelComplete>(true);
				if (arr != null && arr.Length > 0)
				{
                    lvl = arr[0];
				}
			}
			return lvl;
		}
	}

    /// <summary>
    /// Overwrites the cached instance, so the panel that woke most recently is returned.
    /// </summary>
    void Awake()
    {
        lvl = this;
    }

    public void Show()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Level complete");
		gameObject.SetActive(true);
        GetComponent<SettingsClick>().Open(false);
		// The coroutine runs on this object, so deactivating the panel before it ends stops the
		// sequence partway.
		StartCoroutine_Auto(ShowStatistic());
	}

	IEnumerator ShowStatistic()
	{
        AudioList.Instance.PlayAudioClip("LevelComplete");
		Error.bitmapFont = FontManager.instance.GetActualFontAtlases();
		LongSeries.bitmapFont = FontManager.instance.GetActualFontAtlases();
		FastSeries.bitmapFont = FontManager.instance.GetActualFontAtlases();
		FastReaction.bitmapFont = FontManager.instance.GetActualFontAtlases();
		Score.bitmapFont = FontManager.instance.GetActualFontAtlases();
		AlchemyPlayer.Statistic statistic = AlchemyPlayer.Instance.GetStatistic();
		string x = Localization.Get("x");
		
		// Examples: MaxError 0 gives 10000 and MaxError 4 gives 2000; LongSeries 16 gives sqrt(16)
		// * 1000 = 4000; FastReaction 5 gives 10000 / 5 = 2000.
		float incError = _error / (statistic.MaxError + 1);
		float incLong = Mathf.Sqrt(statistic.LongSeries) * _long;
		float incFast = Mathf.Sqrt(statistic.FastSeries) * _fast;
		float incFastR = _fastR / (statistic.FastReaction);

		gameObject.SetActive(true);

		Error.text = statistic.MaxError + " " + x;
		LongSeries.text = statistic.LongSeries + " " + x;
		FastSeries.text = statistic.FastSeries + " " + x;
		FastReaction.text = statistic.FastReaction + " " + x;
		Score.text = "0";

		Close.gameObject.SetActive(false);
		Back.gameObject.SetActive(false);
        // isCalculate is set only after the bonus has been added and saved, so showing the panel
        // again does not add the bonus a second time.
        if (!AlchemyPlayer.Instance.isCalculate)
        {
            yield return new WaitForSeconds(0.75F);
            float t = 0f;
            float n = 0f;
            // Each loop counts from 0 to its bonus over speedUp seconds. t can pass speedUp by one
            // frame, and Mathf.Lerp clamps, so the last text shows the bonus truncated to an int.
            while (t <= speedUp)
            {
                t += Time.deltaTime;
                n = Mathf.Lerp(0f, incLong, t / speedUp);
                LongSeries.text = statistic.LongSeries + " " + x + " = " + (int)n;
                yield return null;
            }
            // Spawns the effect near the end of the label text; see getPosition.
            Instantiate(EffectCalculate, getPosition(LongSeries), EffectCalculate.transform.rotation);
            AudioList.Instance.PlayAudioClip("ElementShow");

            t = 0f;
            n = 0f;
            // The extra yield leaves one frame between one counter finishing and the next
            // starting.
            yield return null;
            while (t <= speedUp)
            {
                t += Time.deltaTime;
                n = Mathf.Lerp(0f, incFast, t / speedUp);
                FastSeries.text = statistic.FastSeries + " " + x + " = " + (int)n;
                yield return null;
            }
            Instantiate(EffectCalculate, getPosition(FastSeries), EffectCalculate.transform.rotation);
            AudioList.Instance.PlayAudioClip("ElementShow");

            t = 0f;
            n = 0f;
            yield return null;
            while (t <= speedUp)
            {
                t += Time.deltaTime;
                n = Mathf.Lerp(0f, incFastR, t / speedUp);
                FastReaction.text = statistic.FastReaction + " " + x + " = " + (int)n;
                yield return null;
            }
            Instantiate(EffectCalculate, getPosition(FastReaction), EffectCalculate.transform.rotation);
            AudioList.Instance.PlayAudioClip("ElementShow");

            t = 0f;
            n = 0f;
            yield return null;
            while (t <= speedUp)
            {
                t += Time.deltaTime;
                n = Mathf.Lerp(0f, incError, t / speedUp);
                Error.text = statistic.MaxError + " " + x + " = " + (int)n;
                yield return null;
            }
            Instantiate(EffectCalculate, getPosition(Error), EffectCalculate.transform.rotation);
            AudioList.Instance.PlayAudioClip("ElementShow");

            t = 0f;
            n = 0f;
            // The displayed total is the score before the bonus plus all four bonuses; the
            // player's score itself is raised only afterwards, by UpScore.
            float endScore = AlchemyPlayer.Instance.score + incError + incFast + incFastR + incLong;
            yield return null;
            while (t <= speedUp)
            {
                t += Time.deltaTime;
                n = Mathf.Lerp(0f, endScore, t / speedUp);
                Score.text = ((int)n).ToString();
                yield return null;
            }
            Instantiate(EffectCalculate, getPosition(Score), EffectCalculate.transform.rotation);
            AudioList.Instance.PlayAudioClip("ElementShow");
            AlchemyPlayer.Instance.UpScore(incError + incFast + incFastR + incLong);
            AlchemyPlayer.Instance.isCalculate = true;
            AlchemyPlayer.Instance.Save();
        }
        else
        {
            // These lines have no space between the count and the localized x, unlike the animated
            // branch.
            LongSeries.text = statistic.LongSeries + x + " = " + (int)incLong;
            FastSeries.text = statistic.FastSeries + x + " = " + (int)incFast;
            FastReaction.text = statistic.FastReaction + x + " = " + (int)incFastR;
            Error.text = statistic.MaxError + x + " = " + (int)incError;
            Score.text = ((int)AlchemyPlayer.Instance.score).ToString();
        }

        // Runs on both branches, so the next level is opened every time the panel is shown.
        AlchemyPlayer.Instance.NextLevelOpen();
		Close.gameObject.SetActive(true);
		Back.gameObject.SetActive(true);
        yield return null;
	}
	
	/// <summary>
	/// Estimates the position of the third-last character by treating all characters as equally
	/// wide. For example, a 10-character text on a label 200 wide gives 20 per character and an
	/// offset of 20 * 7 = 140 units, scaled by the world x scale and moved one unit back in z.
	/// </summary>
	Vector3 getPosition(UILabel lbl)
	{
		float count = lbl.text.Length;
		float wdt = lbl.width / count;
		return lbl.transform.position + Vector3.right*(wdt * (count - 3f)) * lbl.transform.lossyScale.x + Vector3.back;
	}


    public void CloseLevel()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Level complete", "Close level");
        AudioList.Instance.PlayAudioClip("ButtonClick");
        // Sets StopAction and clears IsFreez before handing off to MainGame, and ResetLevel does
        // the same after resetting the level by name.
        AlchemyPlayer.Instance.StopAction = true;
        AlchemyPlayer.Instance.IsFreez = 0;
        MainGame.Instance.LoadEarth();
		gameObject.SetActive(false);
	}

    public void ResetLevel()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Level complete", "Reset level");
        AudioList.Instance.PlayAudioClip("ButtonClick");
        AlchemyPlayer.Instance.ResetLevel(AlchemyPlayer.Instance.levelName);
        AlchemyPlayer.Instance.StopAction = true;
        AlchemyPlayer.Instance.IsFreez = 0;
        MainGame.Instance.LoadGame(AlchemyPlayer.Instance.levelName);
        gameObject.SetActive(false);
    }

}
