/// <summary>
/// Two message delivery modes: reliable as 0 and unreliable as 1.
/// </summary>
public enum GP_RTM_MessageType
{
	Reliable,
	Unreliable
}
