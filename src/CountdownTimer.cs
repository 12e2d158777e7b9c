/*
 * Counts down 120 seconds and shows the time as MM:SS in a TextMeshPro label. When it reaches
 * zero, it loads the LoseScreen scene and clears EventManager's event table.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro; // Import TextMeshPro namespace

public class CountdownTimer : MonoBehaviour
{
    /// <summary>
    /// Fixed at 120 seconds, and not exposed to the Inspector.
    /// </summary>
    private float timeRemaining = 120f;
    public TextMeshProUGUI timerText;
    private bool timerIsRunning;

    void Start()
    {
        timerIsRunning = true;
        UpdateTimerUI();
    }

    void Update()
    {
        
        if (timerIsRunning)
        {
            if (timeRemaining > 0)
            {
                // Clamping at 0 keeps the display from going negative; the else branch then runs
                // on the following frame.
                timeRemaining = Mathf.Max(0, timeRemaining - Time.deltaTime);
                UpdateTimerUI();
            }
            else
            {
                timeRemaining = 0;
                timerIsRunning = false;
                LoadLoseScene();
            }
        }
       
    }

    void UpdateTimerUI()
    {
       
            // For example, 75.4 seconds gives FloorToInt(1.26) = 1 and FloorToInt(15.4) = 15,
            // shown as "01:15".
            int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    void LoadLoseScene()
    {
        SceneManager.LoadScene("LoseScreen");
        // LoadScene finishes the load in a later frame, so the table is cleared before the next
        // scene's objects subscribe.
        EventManager._events.Clear();
    }
}
