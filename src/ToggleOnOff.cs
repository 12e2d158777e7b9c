/*
 * Each frame, turns objectToActivate on while monitoredObject is inactive, and off otherwise. The
 * activeSelf checks make it act and log only when the state actually changes.
 */
using UnityEngine;

public class ToggleOnOff : MonoBehaviour
{
    public GameObject monitoredObject;
    public GameObject objectToActivate;

    void Update()
    {
        // activeSelf reads the object's own flag, so a monitored object hidden only by an inactive
        // parent still counts as active.
        if (monitoredObject != null && !monitoredObject.activeSelf)
        {
            if (objectToActivate != null && !objectToActivate.activeSelf)
            {
                objectToActivate.SetActive(true);
                Debug.Log(objectToActivate.name + " is now ON");
            }
        }

        else if (objectToActivate != null && objectToActivate.activeSelf)
        {
            objectToActivate.SetActive(false);
            Debug.Log(objectToActivate.name + " is now OFF");
        }
    }

}
