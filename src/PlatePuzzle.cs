/*
 * Runs a pressure-plate puzzle. An object handed in is locked to the plate, the plate animates,
 * and after a delay the object is judged by its layer. An object on deadRatLayer plays the
 * completion timeline, whose stopped event loads the win scene. Any other object is carried back
 * by the return animation and made pickable again. isObjectOnPlate and isPuzzleCompleted gate
 * NotifyObjectPlacedOnPlate, so one object is handled per cycle and none after completion.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class PlatePuzzle : MonoBehaviour
{
    public Animator plateAnimator;
    public GameObject plateObject;

    [Header("Delays")]
    public float checkObjectDelay = 2f;
    public float triggerAnimationDelay = 1f;

    /// <summary>
    /// A layer index compared directly with GameObject.layer, not a mask.
    /// </summary>
    public int deadRatLayer;

    [Header("Cinematic")]
    public PlayableDirector puzzleTimeline;

    private GameObject placedObject;
    private bool isObjectOnPlate = false;
    private bool isPuzzleCompleted = false;

    private void Start()
    {
        // Subscribed here and removed in OnDestroy, so puzzleTimeline must be assigned before
        // Start runs.
        puzzleTimeline.stopped += OnPuzzleTimelineStopped;
    }

    public void NotifyObjectPlacedOnPlate(GameObject obj)
    {
        // Calls made while an object is being handled, or after completion, are ignored, so
        // placedObject is never replaced mid-cycle.
        if (!isObjectOnPlate && !isPuzzleCompleted)
        {
            placedObject = obj;
            Debug.Log("PlatePuzzle: Object placed on plate: " + placedObject.name);
            PlaceObjectOnPlate(placedObject);
        }
    }

    private void PlaceObjectOnPlate(GameObject obj)
    {
        obj.transform.SetParent(plateObject.transform);
        // Clearing the tag makes the object unpickable until ReturnObject sets it back to
        // Pickable.
        obj.tag = "Untagged";
        Debug.Log("PlatePuzzle: Tag of object " + obj.name + " changed to Untagged.");

        isObjectOnPlate = true;
        Debug.Log("PlatePuzzle: Object " + obj.name + " is now a child of " + plateObject.name + " and unpickable.");

        StartCoroutine(TriggerPlateAnimation());
    }

    private IEnumerator TriggerPlateAnimation()
    {
        Debug.Log("PlatePuzzle: Waiting " + triggerAnimationDelay + " seconds before triggering plate animation...");
        yield return new WaitForSeconds(triggerAnimationDelay);

        plateAnimator.SetTrigger("Move");
        Debug.Log("PlatePuzzle: Plate move animation triggered.");

        // A fixed 1.5 seconds is allowed for the move animation; with default delays the check
        // happens 1 + 1.5 + 2 = 4.5 seconds after placement.
        yield return new WaitForSeconds(1.5f);

        Debug.Log("PlatePuzzle: Plate move animation completed. Waiting " + checkObjectDelay + " seconds to check object.");
        yield return new WaitForSeconds(checkObjectDelay);
        CheckObjectOnPlate();
    }

    private void CheckObjectOnPlate()
    {
        if (placedObject && placedObject.layer == deadRatLayer)
        {
            Debug.Log("PlatePuzzle: Correct object (DeadRat) placed. Starting puzzle completion timeline.");
            
            puzzleTimeline.Play();
            // isObjectOnPlate also stays true, so the plate accepts nothing more.
            isPuzzleCompleted = true;
        }
        else
        {
            Debug.Log("PlatePuzzle: Incorrect object placed. Starting return animation.");
            StartCoroutine(ReturnObject());
        }
    }

    private IEnumerator ReturnObject()
    {
        plateAnimator.SetTrigger("Return");
        Debug.Log("PlatePuzzle: Plate return animation triggered.");

        yield return new WaitForSeconds(1.5f);
        Debug.Log("PlatePuzzle: Plate return animation completed. Object is now pickable again.");
        placedObject.transform.SetParent(null);
        placedObject.tag = "Pickable";
        Debug.Log("PlatePuzzle: Tag of object " + placedObject.name + " changed back to Pickable.");

        // Clearing both fields reopens the plate for the next NotifyObjectPlacedOnPlate call.
        placedObject = null;
        isObjectOnPlate = false;
    }

    private void OnPuzzleTimelineStopped(PlayableDirector director)
    {
        if (director == puzzleTimeline)
        {
            Debug.Log("PlatePuzzle: Puzzle timeline finished. Loading winscene.");
            // A non-additive LoadScene completes on the next frame, so the shared event table is
            // cleared before the new scene's objects start.
            SceneManager.LoadScene("WinScreen");
            EventManager._events.Clear();
        }
    }

    private void OnDestroy()
    {
        puzzleTimeline.stopped -= OnPuzzleTimelineStopped;
    }
}
