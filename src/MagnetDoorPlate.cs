/*
 * When a Pickable-tagged collider with no parent enters the trigger, plays the let-go sound at the
 * plate and snaps the object to targetSpot. It then makes the object's Rigidbody non-kinematic and
 * reports the object to PlatePuzzle. The object must have a Rigidbody, since the component is used
 * without a null check.
 */
using UnityEngine;

public class MagnetDoorPlate : MonoBehaviour
{
    public Transform targetSpot;  
    public PlatePuzzle platePuzzle;  

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Pickable") && other.transform.parent == null) 
        {
            MoveIronToSpot(other.gameObject);
        }
    }

    private void MoveIronToSpot(GameObject iron)
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.PlayerLetGo, transform.position);

        iron.transform.position = targetSpot.position;
        iron.GetComponent<Rigidbody>().isKinematic = false;  
        Debug.Log("Object moved to target spot by Magnet.");


        platePuzzle.NotifyObjectPlacedOnPlate(iron);
    }

}
