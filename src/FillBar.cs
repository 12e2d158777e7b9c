/*
 * Fills a UI bar while E is held inside a trigger tagged Door. The bar climbs at fillSpeed per
 * second and stops at full. Once filling stops, a counter runs and zeroes the bar after resetTime
 * seconds. Leaving the trigger stops and zeroes it at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class FillBar : MonoBehaviour
{
    public Image progressBar; // Image referencing the progress bar
    public float fillSpeed = 0.5f; // Speed at which the bar fills (adjust as needed)
    public float resetTime = 1f; // Time to wait after releasing "E" (adjust as needed)

    private bool isFilling = false;
    private bool isInDoorTrigger = false;
    private float counter;

    void Update()
    {
        // Pressing E restarts the reset counter but keeps the current fill, so a quick re-press
        // continues from where the bar stopped.
        if (isInDoorTrigger && Input.GetKeyDown(KeyCode.E))
        {
            isFilling = true;
            counter = 0;
        }
        // Releasing E stops filling even outside the door trigger.
        if (Input.GetKeyUp(KeyCode.E))
        {
            
            isFilling = false;
        }

        if (isFilling)
        {
            FillProgressBar();
        }
        else if (!isFilling && progressBar.fillAmount > 0)
        {
            
            // This also runs after the bar reaches full, so a full bar empties resetTime seconds
            // later. For example, with fillSpeed 0.5 it fills in 2 seconds, then holds for 1
            // second.
            counter += Time.deltaTime;
            if (counter >= resetTime)
            {
                ResetProgressBar();
            }
        }
    }

    void FillProgressBar()
    {
        progressBar.fillAmount += fillSpeed * Time.deltaTime;
        // Clamping keeps the amount at 1 or below, because the last frame's step can overshoot.
        progressBar.fillAmount = Mathf.Clamp01(progressBar.fillAmount);

        if (progressBar.fillAmount >= 1f)
        {
            Debug.Log("DONE");
            isFilling = false;
        }
    }

    void ResetProgressBar()
    {
        progressBar.fillAmount = 0;
        counter = 0;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Door"))
        {
            isInDoorTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Door"))
        {
            isInDoorTrigger = false;
            isFilling = false; // Stop filling when leaving the trigger zone
            ResetProgressBar();
        }
    }
}
