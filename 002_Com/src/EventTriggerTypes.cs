/// <summary>
/// The pointer events that the pre-play fields report to PrePlayController through their
/// EventTrigger entries.
/// </summary>
public enum EventTriggerTypes
{
    PointerDown,
    BeginDrag,
    EndDrag,
    Drop
}
