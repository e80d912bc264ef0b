/// <summary>
/// Banner size choices numbered from 1, ending with medium rectangle at 5.
/// </summary>
public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}
