/*
 * Implements a door trigger that opens when the linked BoxInteraction reports completion, or when
 * no box is linked. Otherwise it tells the player the door is locked. The completion check only
 * runs when the player enters, so finishing the box while already inside this trigger opens
 * nothing until the next entry. Once open, a left click while inside loads _sceneToLoad.
 * BoxInteraction also calls ShowMessage, which restarts the timer so the newest text stays for
 * messageDuration seconds.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class DoorInteraction : MonoBehaviour
{
    public BoxInteraction boxInteraction;
    public TMPro.TMP_Text messageText; 
    public float messageDuration = 2f;

    private bool isDoorOpen = false;
    /// <summary>
    /// Set and cleared by this trigger's enter and exit, so the click in Update only counts while
    /// the player is inside.
    /// </summary>
    private bool isPlayerInside = false;

    public string _sceneToLoad;

    private void Start()
    {
        messageText.gameObject.SetActive(false); 
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInside = true;
            if (boxInteraction == null || boxInteraction.IsCompleted)
            {
                OpenDoor();
            }
            else if (!boxInteraction.IsCompleted)
            {
                ShowMessage("Está cerrada.");
            }
        }
    }

    // The click is read each frame, as physics steps can skip frames.
    private void Update()
    {
        if (isPlayerInside && isDoorOpen)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ChangeScene();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInside = false;
        }
    }

    private void OpenDoor()
    {
        // Guards against repeats, so the opened message appears only on the first entry after
        // unlocking.
        if (!isDoorOpen)
        {
            isDoorOpen = true;
   
            Debug.Log("Open");

            ShowMessage("Ahora sí, está abierta :D");
        }
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene(_sceneToLoad);
        // SceneManager.LoadScene finishes on the next frame, so the static event table is emptied
        // before the new scene's objects start.
        EventManager._events.Clear();
    }

    public void ShowMessage(string message)
    {
        // Stops the previous DisplayMessage, so its pending hide cannot cut a newer message short.
        StopAllCoroutines();
        messageText.text = message;
        StartCoroutine(DisplayMessage());
    }

    private System.Collections.IEnumerator DisplayMessage()
    {
        messageText.gameObject.SetActive(true);
        yield return new WaitForSeconds(messageDuration);
        messageText.gameObject.SetActive(false);
    }
}
