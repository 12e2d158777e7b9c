/*
 * Implements a single-slot plate for the rat puzzle. An unparented Pickable-tagged collider
 * entering an empty plate is snapped to targetSpot and made non-kinematic if it has a Rigidbody.
 * It is then recorded as currentObjectOnPlate and passed to PuzzleRat. While an object is
 * recorded, later ones are refused with a warning and left where they are. The slot is cleared
 * when the recorded object leaves the trigger or when RemoveObjectFromPlate is called from
 * outside. Every branch writes its outcome to the console.
 */
using UnityEngine;

public class MagnetRatPlate : MonoBehaviour
{
    public Transform targetSpot; 
    public PuzzleRat platePuzzle; 
    private GameObject currentObjectOnPlate = null;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger entered by: " + other.name + ", Tag: " + other.tag);

        if (other.CompareTag("Pickable"))
        {
            // Objects that are children of another transform are refused, so only loose objects
            // can be placed.
            if (other.transform.parent == null) 
            {
                Debug.Log(other.name + " is not a child of another object.");

                // If the recorded object is destroyed, Unity's overloaded == makes this field
                // compare equal to null, so the plate counts as empty again.
                if (currentObjectOnPlate == null) 
                {
                    Debug.Log("The plate is empty. Moving " + other.name + " to the target spot.");
                    MoveObjectToSpot(other.gameObject);
                }
                else
                {
                    Debug.LogWarning("The plate already has an object: " + currentObjectOnPlate.name + ". " + other.name + " will not be moved.");
                }
            }
            else
            {
                Debug.LogWarning(other.name + " is attached to a parent object and cannot be placed on the plate.");
            }
        }
        else
        {
            Debug.LogWarning(other.name + " is not a 'Pickable' object.");
        }
    }

    private void MoveObjectToSpot(GameObject obj)
    {
        Debug.Log("Playing sound for placing " + obj.name + ".");
        AudioManager.instance.PlayOneShot(FMODEvents.instance.PlayerLetGo, transform.position);

        // Atraer físicamente el objeto al trasportador de metal
        obj.transform.position = targetSpot.position;
        Debug.Log($"{obj.name} snapped to target spot at position {targetSpot.position}.");

        // Asegurar que el Rigidbody sea no cinemático para interacción física.
        Rigidbody rb = obj.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Non-kinematic so the object rests on the plate under physics.
            rb.isKinematic = false;
            Debug.Log(obj.name + " Rigidbody set to non-kinematic.");
        }
        else
        {
            Debug.LogError(obj.name + " does not have a Rigidbody component!");
        }

        // Recorded even when the object has no Rigidbody, so the plate still counts as occupied.
        currentObjectOnPlate = obj;
        Debug.Log("Current object on plate updated to " + obj.name + ".");

        // Informar al puzzle del objeto que fue colocado.
        if (platePuzzle != null)
        {
            Debug.Log("Notifying PuzzleRat of the placed object: " + obj.name + ".");
            // The puzzle is notified after the slot is filled, so a RemoveObjectFromPlate call
            // made from its handler would clear this object.
            platePuzzle.HandleObjectPlacedOnPlate(obj);
        }
        else
        {
            Debug.LogError("PuzzleRat reference is missing!");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Matched by GameObject, so only the recorded object frees the slot; other objects leaving
        // change nothing.
        if (currentObjectOnPlate == other.gameObject)
        {
            Debug.Log(other.name + " is being removed from the plate.");
            RemoveObjectFromPlate();
        }
        else
        {
            Debug.Log(other.name + " exited the trigger, but it wasn't the current object on the plate.");
        }
    }


    /// <summary>
    /// Public, so other code can free the slot; calling it on an empty plate only logs a warning.
    /// </summary>
    public void RemoveObjectFromPlate()
    {
        if (currentObjectOnPlate != null)
        {
            Debug.Log("Removing " + currentObjectOnPlate.name + " from the plate.");
            currentObjectOnPlate = null;
        }
        else
        {
            Debug.LogWarning("No object is currently on the plate to remove.");
        }
    }
}
