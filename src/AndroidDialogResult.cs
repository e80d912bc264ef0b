/// <summary>
/// Lists six dialog outcomes: yes, no, rated, remind, declined and closed, numbered 0 to 5.
/// </summary>
public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
