using UnityEngine;

/// <summary>
/// Snaps one free Pickable object onto targetSpot and holds that slot until it leaves.
/// </summary>
public class Magnet : MonoBehaviour
{
    public Transform targetSpot; // The exact spot the iron object will teleport to
    private GameObject currentIron; // Track the iron currently occupying the spot

    void OnTriggerEnter(Collider other)
    {
        // A parent means it is still being carried, so it is ignored.
        if (other.CompareTag("Pickable") && other.transform.parent == null)
        {
            // Check if the spot is empty or only holds this iron
            if (currentIron == null)
            {
                StartCoroutine(HandleIronEntry(other.gameObject));
            }
            else
            {
                Debug.Log("Magnet: Spot already occupied.");
            }
        }
    }

    private System.Collections.IEnumerator HandleIronEntry(GameObject iron)
    {
        // Optional: Wait a frame to handle rapid trigger transitions (if needed)
        yield return new WaitForSeconds(0.1f);

        // Check again to ensure no conflicts after the delay
        if (currentIron == null)
        {
            Debug.Log("Magnet: Moving iron to spot.");
            MoveIronToSpot(iron);
        }
    }

    private void MoveIronToSpot(GameObject iron)
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.PlayerLetGo, this.transform.position);
        // Teleport iron to the target spot
        iron.transform.position = targetSpot.position;
        currentIron = iron; // Mark the spot as occupied by this iron
        Debug.Log("Magnet: Spot occupied by iron.");
    }

    void OnTriggerExit(Collider other)
    {
        // Clear the reference if the iron exits the trigger
        if (other.gameObject == currentIron)
        {
            currentIron = null;
            Debug.Log("Magnet: Iron left the spot.");
        }
    }
}
