using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks up the nearest Pickable object in range on Action, and drops the held one on the next.
/// </summary>
public class PickUp : MonoBehaviour
{
    public Transform player;
    public Transform holdPoint;
    public float pickUpRange = 1.5f;
    public bool isHoldingObject;

    private GameObject heldObject;

    private void Start()
    {
        EventManager.SubscribeToEvent(EventType.Action, Action);
    }

    void Action(params object[] parameterContainer)
    {
        if (isHoldingObject)
        {
            Drop();
        }
        else
        {
            TryPickUp();
        }
    }

    /// <summary>
    /// Counts Pickable objects in range; an object with several colliders counts once.
    /// </summary>
    public int GetObjectsInRangeCount()
    {
        HashSet<GameObject> objectsInRange = new HashSet<GameObject>();

        foreach (Collider hit in Physics.OverlapSphere(player.position, pickUpRange))
        {
            if (hit.gameObject.CompareTag("Pickable"))
            {
                objectsInRange.Add(hit.gameObject);
            }
        }

        return objectsInRange.Count;
    }

    void TryPickUp()
    {
        GameObject nearest = null;
        float nearestDistance = float.MaxValue;

        foreach (Collider hit in Physics.OverlapSphere(player.position, pickUpRange))
        {
            // Objects with a parent are already held or placed somewhere.
            if (!hit.gameObject.CompareTag("Pickable") || hit.transform.parent != null)
                continue;

            float distance = Vector3.Distance(player.position, hit.transform.position);
            if (distance < nearestDistance)
            {
                nearest = hit.gameObject;
                nearestDistance = distance;
            }
        }

        if (nearest == null)
            return;

        heldObject = nearest;
        heldObject.transform.SetParent(holdPoint);
        heldObject.transform.localPosition = Vector3.zero;
        heldObject.GetComponent<Rigidbody>().isKinematic = true;
        isHoldingObject = true;
    }

    void Drop()
    {
        // SetParent keeps the world pose, so the object falls from where it was held.
        heldObject.transform.SetParent(null);
        heldObject.GetComponent<Rigidbody>().isKinematic = false;
        heldObject = null;
        isHoldingObject = false;
    }
}
