/// <summary>
/// Enumerates Female 0, Male 1 and Unknown 2 with explicit values.
/// </summary>
public enum GoogleGenger
{
	Unknown = 2,
	Male = 1,
	Female = 0
}
