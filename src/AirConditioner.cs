/*
 * Destroys its own game object when the PuzzleOK event is raised, through the subscription made in
 * Start.
 */
using UnityEngine;

public class AirConditioner : MonoBehaviour
{
    private void Start()
    {
        EventManager.SubscribeToEvent(EventType.PuzzleOK, StopSound);
    }
    public void StopSound(params object[] parameterContainer)
    {
        Destroy(this.gameObject);
    }
}
