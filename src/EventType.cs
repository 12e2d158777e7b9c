/// <summary>
/// Game events raised through EventManager.
/// </summary>
public enum EventType
{
    Action,
    Hear,
    Pause,
    Restart,
    PuzzleOK,
    StartGame,
    ExitGame,
    LockCursor,
    UnlockCursor
}
