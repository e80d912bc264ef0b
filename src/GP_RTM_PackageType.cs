/// <summary>
/// Package delivery modes, RELIABLE 0 and UNRELIABLE 1, matching the message type values.
/// </summary>
public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}
