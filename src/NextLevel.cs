/*
 * Ends the level on the Action event while the Player stands in this trigger. If a timeline is
 * assigned, it plays it and loads BUILD_PUZZLE2 when the director stops. Without a timeline, it
 * loads at once. The event table is cleared in both cases.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class NextLevel : MonoBehaviour
{
    /// <summary>
    /// Set only by the trigger callbacks, so it is true exactly while a Player-tagged collider is
    /// inside.
    /// </summary>
    public bool isLevelFinished;
    [SerializeField] PlayableDirector cinematicTimeline; // Asigna el Timeline en el Inspector

    private void Start()
    {
        // Action fires on every action-key press, true or false alike, and FinishLevel ignores the
        // argument, so any press counts.
        EventManager.SubscribeToEvent(EventType.Action, FinishLevel);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isLevelFinished = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isLevelFinished = false;
        }
    }
    public void FinishLevel(params object[] parameterContainer)
    {
        if (isLevelFinished)
        {
            if (cinematicTimeline != null)
            {
                // Removed first so that repeated presses leave one handler.
                cinematicTimeline.stopped -= OnCinematicFinished;
                cinematicTimeline.stopped += OnCinematicFinished;
                cinematicTimeline.Play();
            }
            else
            {
                LoadNextLevel();
            }
        }
    }

    private void OnCinematicFinished(PlayableDirector director)
    {
        // The director check ignores stop events raised by any other director.
        if (cinematicTimeline == director)
        {
            // Unsubscribing before the load keeps a later stop from loading the scene twice.
            cinematicTimeline.stopped -= OnCinematicFinished;
            LoadNextLevel();
        }
    }

    private void LoadNextLevel()
    {
        SceneManager.LoadScene("BUILD_PUZZLE2");
        // Clearing after LoadScene drops this scene's handlers before the next scene subscribes
        // its own.
        EventManager._events.Clear();
    }
}
