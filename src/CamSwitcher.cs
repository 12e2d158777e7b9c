/*
 * Raises a Cinemachine virtual camera's priority while a layer-3 collider is inside this trigger,
 * and sets it to 0 on exit. On entry, TirarRaycast also casts a ray along that camera's forward
 * axis and stores the hit point in centerOfScene.
 */
using UnityEngine;
using Cinemachine;

public class CamSwitcher : MonoBehaviour
{
    [SerializeField] private CinemachineVirtualCamera activeCam;
    [SerializeField] private int newPriority = 1;
    private Vector3 centerOfScene;
    // Start is called before the first frame update
    void Start()
    {
    }
    Vector3 TirarRaycast()
    {
        // The ray starts at the virtual camera object's own transform, not at the main camera.
        Transform activeCamTransform = activeCam.GetComponent<Transform>();
        RaycastHit hit;

        // The mask (1 << 6) | (1 << 7) hits only layers 6 and 7, within 100 units.
        if (Physics.Raycast(activeCamTransform.position, activeCamTransform.forward, out hit, 100f, (1 << 6) | (1 << 7)))
        {
            centerOfScene = hit.point;
        }
        else
        {
            centerOfScene = Vector3.zero;
        }
        // Returns the offset from the camera to the hit point; a miss measures from the camera to
        // the world origin instead.
        return centerOfScene - activeCamTransform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 3) // se le ha puesto que el layer del player deba ser 3
        {
            // Cinemachine makes the highest-priority virtual camera live, so this camera takes
            // over only while its newPriority beats the others.
            activeCam.Priority = newPriority;
            TirarRaycast();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 3)
        {
            activeCam.Priority = 0;
        }
    }
}
