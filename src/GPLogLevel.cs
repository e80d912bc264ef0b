/// <summary>
/// Log levels with ascending values from verbose 0 to error 3.
/// </summary>
public enum GPLogLevel
{
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}
