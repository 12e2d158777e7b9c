/*
 * Each frame, checks whether box1 and box2 both sit within positionTolerance of their targets. The
 * first time they do, it moves targetTransform 4 units along world X and sets the Animator's
 * "Moving" trigger. The O key performs the same move and trigger directly.
 */
using UnityEngine;

public class BoxPlacementChecker : MonoBehaviour
{
    [SerializeField] private Animator puzzleDone;
    public GameObject box1;
    public GameObject box2;
    public GameObject target1;
    public GameObject target2;

    public float positionTolerance;
    public bool isDone;
    public Transform targetTransform;

    void Update()
    {

        // Fires once: isDone stops the move and trigger from repeating while the boxes stay placed.
        if (!isDone && CheckBoxPosition(box1, target1) && CheckBoxPosition(box2, target2))
        {
            Debug.Log("done");
            isDone = true;
            // The move is relative, so each run shifts the target another 4 units.
            targetTransform.position += new Vector3(4,0,0);
            puzzleDone.SetTrigger("Moving");

        }

        // This path checks neither the boxes nor isDone, so every O press moves the target and
        // sets the trigger again.
        if (Input.GetKeyDown(KeyCode.O))
        {
            targetTransform.position += new Vector3(4, 0, 0);
            puzzleDone.SetTrigger("Moving");
        }

    }

    bool CheckBoxPosition(GameObject box, GameObject target)
    {
        // An unassigned box or target counts as not placed, so the puzzle cannot complete.
        if (box == null || target == null)
            return false;

        float distance = Vector3.Distance(box.transform.position, target.transform.position);
        // The test is inclusive: with a tolerance of 0.5, a box exactly 0.5 away counts as placed.
        return distance <= positionTolerance;
    }
}
