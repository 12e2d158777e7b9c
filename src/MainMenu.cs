/*
 * Holds the main-menu button handlers. Starting the game raises LockCursor and then StartGame.
 * Exiting raises ExitGame, and the credits buttons show or hide the creditsMenu object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public GameObject creditsMenu;

    public void StartGame()
    {
        // The cursor is locked before StartGame is raised, so listeners to StartGame already find
        // it locked.
        LockCursor();
        EventManager.ExecuteEvent(EventType.StartGame);
    }

    public void ExitGame()
    {
        EventManager.ExecuteEvent(EventType.ExitGame);
    }
    public void ShowCredits()
    {
        creditsMenu.SetActive(true);
    }

    public void BackToMainMenu()
    {
        creditsMenu.SetActive(false);
    }
    void LockCursor()
    {
        EventManager.ExecuteEvent(EventType.LockCursor);
    }
}
