/// <summary>
/// Holds an event ID and the point at which that event starts.
/// </summary>
public class LWFEventInfo
{
    public string eventID;
    public int eventStart;

    public LWFEventInfo(string eventID, int eventStart)
    {
        this.eventID = eventID;
        this.eventStart = eventStart;
    }
}
