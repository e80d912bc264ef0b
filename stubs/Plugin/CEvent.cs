// Stand-in for the Android plugin's CEvent: the event a data listener receives.
public class CEvent
{
    public string name;
    public object target;

    public CEvent(string name, object target)
    {
        this.name = name;
        this.target = target;
    }
}
