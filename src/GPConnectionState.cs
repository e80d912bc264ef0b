/// <summary>
/// Connection states in order: unconfigured, disconnected, connecting, connected, numbered 0 to 3.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
