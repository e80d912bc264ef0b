/// <summary>
/// Achievement visibility states: unlocked 0, revealed 1, hidden 2.
/// </summary>
public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}
