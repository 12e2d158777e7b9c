/*
 * Drives a rat sequence from objects placed on a plate. A cheese-layer object spawns a rat that
 * walks to the eating spot and turns on an eating sound. A poison object, detected by layer or by
 * an Identify flag, sends the existing rat to the spot, where it is replaced by a dead-rat prefab
 * and a death sound plays. Both walks share one coroutine that moves the rat's Rigidbody each
 * frame and stops early once currentRat is null. ratSpawned is never reset, so only one rat is
 * ever spawned.
 */
using System.Collections;
using UnityEngine;

public class PuzzleRat : MonoBehaviour
{
    public GameObject ratPrefab;
    public GameObject deadRatPrefab;
    public GameObject ratEatingSound;

    public Transform ratSpawnPoint;
    public Transform eatingSpot;

    public LayerMask cheeseLayer;
    public LayerMask poisonLayer;

    private GameObject currentRat;
    private Rigidbody ratRigidbody;

    private bool ratSpawned = false;

    public void HandleObjectPlacedOnPlate(GameObject placedObject)
    {
        // Cheese is checked first, so an object whose layer is in both masks counts as cheese.
        if (IsLayerMatch(placedObject, cheeseLayer))
        {
            if (!ratSpawned)
            {
                SpawnRat();
                StartCoroutine(RatMovesToCheese());
            }
        }
        else if (IsLayerMatch(placedObject, poisonLayer))
        {
            // Poison placed before any rat exists is ignored.
            if (ratSpawned && currentRat != null)
            {
                StartCoroutine(RatEatsPoison());
            }
        }
        // Requires an Identify component on objects of neither layer; poison flagged here or by
        // layer starts one coroutine.
        else if(placedObject.GetComponent<Identify>().IsPoison)
        {
            if (ratSpawned && currentRat != null)
            {
                StartCoroutine(RatEatsPoison());
            }
        }
    }

    private bool IsLayerMatch(GameObject obj, LayerMask layer)
    {
        // Example: an object on layer 9 gives bit 1 << 9 = 512, which matches only masks that
        // include 512.
        return ((layer.value & (1 << obj.layer)) != 0); 
    }

    private void SpawnRat()
    {
        currentRat = Instantiate(ratPrefab, ratSpawnPoint.position, Quaternion.identity);
        ratRigidbody = currentRat.GetComponent<Rigidbody>();
        ratSpawned = true;
        Debug.Log("PuzzleRat: Rat spawned and moving towards the plate.");
    }

    private IEnumerator RatMovesToCheese()
    {
        yield return MoveRatToPosition(eatingSpot.position);
        // A rat poisoned on its way never reaches the cheese.
        if (currentRat == null)
        {
            yield break;
        }
        Debug.Log("PuzzleRat: Rat has reached the cheese and eaten it.");

        ratEatingSound.SetActive(true);
    }

    private IEnumerator RatEatsPoison()
    {
        Debug.Log("PuzzleRat: Rat is moving to eat the poison.");
        yield return MoveRatToPosition(eatingSpot.position);

        // If the cheese walk is still running, its loop sees currentRat become null on the next
        // frame and RatMovesToCheese exits without turning the sound on.
        Destroy(currentRat);

        Debug.Log("PuzzleRat: Rat has eaten the poison and died.");
        Instantiate(deadRatPrefab, eatingSpot.position, Quaternion.identity);
        ratEatingSound.SetActive(false);
        AudioManager.instance.PlayOneShot(FMODEvents.instance.RatDie, this.transform.position);

        currentRat = null;
    }

    private IEnumerator MoveRatToPosition(Vector3 targetPosition)
    {
        float moveSpeed = 2.0f;

        // The rat keeps its own height; only x and z move toward the target.
        Vector3 flatTargetPosition = new Vector3(targetPosition.x, ratRigidbody.position.y, targetPosition.z);

        FaceTarget(flatTargetPosition);

        // Arrival is judged on horizontal distance within 0.1 units, at a fixed speed of 2 units
        // per second.
        while (currentRat != null && Vector3.Distance(new Vector3(currentRat.transform.position.x, 0, currentRat.transform.position.z), new Vector3(targetPosition.x, 0, targetPosition.z)) > 0.1f)
        {
            FaceTarget(flatTargetPosition);

            Vector3 newPosition = Vector3.MoveTowards(ratRigidbody.position, flatTargetPosition, moveSpeed * Time.deltaTime);
            ratRigidbody.MovePosition(newPosition);

            yield return null;
        }
    }

    private void FaceTarget(Vector3 flatTargetPosition)
    {
        // Turns the rat instantly to face the flat target, around the world up axis.
        Quaternion targetRotation = Quaternion.LookRotation((flatTargetPosition - currentRat.transform.position).normalized, Vector3.up);
        currentRat.transform.rotation = targetRotation;
    }
}
