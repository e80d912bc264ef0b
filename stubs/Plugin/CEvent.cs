// Stand-in for the Android plugin's CEvent: the event a data listener receives.
public class CEvent
{
}
