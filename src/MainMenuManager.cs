/*
 * Loads the named scene and clears EventManager's static event table, or quits the application;
 * Application.Quit has no effect in the Editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        EventManager._events.Clear();
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
