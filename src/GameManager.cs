using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the Pause, Restart and ExitGame events.
/// </summary>
public class GameManager : MonoBehaviour
{
    private void Start()
    {
        EventManager.SubscribeToEvent(EventType.Pause, Pause);
        EventManager.SubscribeToEvent(EventType.Restart, Restart);
        EventManager.SubscribeToEvent(EventType.ExitGame, ExitGame);
    }

    void Pause(params object[] parameterContainer)
    {
        // InputManager reads isGamePaused right after raising Pause to show the menu.
        InputManager.isGamePaused = !InputManager.isGamePaused;

        if (InputManager.isGamePaused)
        {
            EventManager.ExecuteEvent(EventType.UnlockCursor);
        }
        else
        {
            EventManager.ExecuteEvent(EventType.LockCursor);
        }
    }

    void Restart(params object[] parameterContainer)
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // Receivers of the old scene are dropped; the reloaded scene subscribes again.
        EventManager._events.Clear();
    }

    void ExitGame(params object[] parameterContainer)
    {
        Application.Quit();
    }
}
