/*
 * Raises the Hear event through EventManager, with true from ExecuteEvent and false from
 * UnExecuteEvent.
 */
using UnityEngine;

public class ExecuteHearEvent : MonoBehaviour
{
    public void ExecuteEvent()
    {
        EventManager.ExecuteEvent(EventType.Hear, true);
    }

    public void UnExecuteEvent()
    {
        EventManager.ExecuteEvent(EventType.Hear, false);
    }
}
