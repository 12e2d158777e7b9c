/*
 * Implements a hold-to-fill interaction. When the player enters the trigger, a slider and a prompt
 * appear. Holding the left mouse button while inside fills the slider at fillSpeed units per
 * second. Reaching the maximum hides the slider, spawns a particle effect, locks the box and sets
 * IsCompleted. DoorInteraction reads IsCompleted when the player enters its trigger, and the box
 * also asks the door to show its opened message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxInteraction : MonoBehaviour
{
    public Slider interactionSlider;
    /// <summary>
    /// Slider units per second; with a slider maximum of 1 and the default speed, about one second
    /// of holding completes the box.
    /// </summary>
    public float fillSpeed = 1f;
    public GameObject particleEffect; 
    public TMPro.TMP_Text messageText;  
    public DoorInteraction doorInteraction;

    private bool sliderShown = false;
    private bool isFilling = false;  
    private bool isInteractable = true; 

    public bool IsCompleted { get; private set; }


    private void Start()
    {
        interactionSlider.gameObject.SetActive(false);
        messageText.gameObject.SetActive(false); 
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && isInteractable && !sliderShown)
        {
            interactionSlider.gameObject.SetActive(true);
            sliderShown = true;

            ShowMessage("Click Izquierdo"); 
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Called once per physics step while the player stays inside; the fill is not reset on
        // exit, so leaving and coming back resumes from the same value.
        if (other.CompareTag("Player") && isInteractable && sliderShown && Input.GetMouseButton(0))
        {
            isFilling = true;
            messageText.gameObject.SetActive(false);
            interactionSlider.value += fillSpeed * Time.deltaTime;

            // Completion happens the step the value reaches maxValue, since the slider clamps the
            // value at its maximum.
            if (interactionSlider.value >= interactionSlider.maxValue)
            {
                CompleteInteraction();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && isFilling)
        {
            isFilling = false;
        }
    }

    private void CompleteInteraction()
    {
        interactionSlider.gameObject.SetActive(false);

        Instantiate(particleEffect, transform.position, Quaternion.identity);

        // With isInteractable false, neither OnTriggerEnter nor OnTriggerStay acts again, so the
        // box completes only once.
        isInteractable = false;
        sliderShown = false;
        IsCompleted = true;


        // The door reference is optional; without it, completion still sets IsCompleted.
        if (doorInteraction != null)
        {
            doorInteraction.ShowMessage("Se abrió la puerta!");
        }
    }

    private void ShowMessage(string message)
    {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
    }
}
