/// <summary>
/// Passed to EventDisplayer.DisplayEvent: MissionEvent for completed missions, DailyEvent for the
/// daily banner.
/// </summary>
public enum EventDisplayType
{
    InfoEvent, MissionEvent, DailyEvent
}
