using UnityEngine;

/// <summary>
/// Tracks whether the player is hearing, following the Hear event.
/// </summary>
public class FeedbackManager : MonoBehaviour
{
    public bool isHearing;

    private void Start()
    {
        EventManager.SubscribeToEvent(EventType.Hear, Hear);
    }

    void Hear(params object[] parameterContainer)
    {
        // The Hear event passes true on key down and false on key up.
        isHearing = (bool)parameterContainer[0];
    }
}
