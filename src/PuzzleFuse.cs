/*
 * Resolves the fuse puzzle on the Action event while the Player is inside this trigger. It raises
 * PuzzleOK, which other scripts use to destroy the invisible wall and the air conditioner object.
 * It also hides the machine sound object, plays the director and marks the blades' machine as off.
 * Entering the trigger also plays the muniequito's falling event.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PuzzleFuse : MonoBehaviour
{
    public bool isPlayerNear;
    public MuniequitoAnimator muniequito;
    public GameObject _machineSound;
    public RotatingBlades _rotatingBlades;
    public PlayableDirector playableDirector; // Asigna el PlayableDirector en el Inspector

    private void Start()
    {
        EventManager.SubscribeToEvent(EventType.Action, FinishLevel);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The falling event plays on every entry, not just the first.
            muniequito.PlayFallingEvent();
            isPlayerNear = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerNear = false;
        }
    }

    public void FinishLevel(params object[] parameterContainer)
    {
        if (isPlayerNear)
        {
            // Nothing stops a repeat, so each action press while near raises PuzzleOK and plays
            // the director again.
            EventManager.ExecuteEvent(EventType.PuzzleOK);
            Debug.LogWarning("Inicia animación");
            _machineSound.SetActive(false);

            playableDirector.Play();

            _rotatingBlades._isMachineOn = false;
        }
    }
}
