/*
 * Hides the assigned message object at start and does nothing when none is assigned.
 */
using UnityEngine;

public class BuildCanvasSetOff : MonoBehaviour
{
    public GameObject message;

    private void OnValidate()
    {
    }

    void Start()
    {
        if (message != null)
        {
            message.SetActive(false);
        }
    }

}
